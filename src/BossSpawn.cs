/*
 * On each enable, waits one second, asks the boss manager for boss ID, and gives any returned boss
 * this object's position and rotation.
 */
using System.Collections;
using UnityEngine;

public class BossSpawn : MonoBehaviour {
  public int ID;
  private void OnEnable() {
    StartCoroutine("CreateBoss");
  }
  
  private IEnumerator CreateBoss() {
    yield return new WaitForSeconds(1f);
    var go = GameControl.instance.bossManager.CreateBoss(ID);
    if (go != null) {
      go.transform.position = transform.position;
      go.transform.rotation = transform.rotation;
    }
  }
}
