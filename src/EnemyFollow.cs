using UnityEngine;

public class EnemyFollow : MonoBehaviour {

    private Transform Self;                         //-自身
    public humansState EnemyState;                  //----角色状态
    public EnemyAnimSc enemyAnim;                   //-敌人的动画脚本
		

	// Use this for initialization
	void Start () {
        Self = transform;
	}
	
	// Update is called once per frame
	void Update () {
        // The animation script is driven every frame; Self and EnemyState are never read here.
        enemyAnim.PlayAnims();
    }
}
