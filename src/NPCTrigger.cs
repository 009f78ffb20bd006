/*
 * Makes the NPC react to obstacles ahead. Each frame it casts one ray forward from one unit above
 * the NPC, of length curSpeed * hideObsPerFrame. It walks from the hit collider up the parent
 * chain to the nearest ObstacleComponent, then sends npcControl the swipe for the first flag set
 * among up, down, left and right. Each hit also starts a 0.7 s pause through startAction.
 */
using UnityEngine;
using System.Collections;

public class NPCTrigger : MonoBehaviour {

    public NPCControl npcControl;

    public float curSpeed = 20.0f;

    public Transform mTrans;

    /// <summary>
    /// Scales the ray length: curSpeed 20 with 1 reaches 20 units.
    /// </summary>
    public float hideObsPerFrame=1f;

    public bool isShift;

    public int obstacleLayerMask;

    public void Awake()
    {
        mTrans = transform;
        obstacleLayerMask = 1 << LayerMask.NameToLayer("Obstacle");
    }

    // Update is called once per frame
    public void Update () {
        // Set during the 0.7 s pause after a hit.
        if (isShift)
            return;
        Ray ray = new Ray(mTrans.position + mTrans.up,  mTrans.forward);
        RaycastHit hitInfo;

        float fDis=curSpeed * hideObsPerFrame;

        Debug.DrawRay(mTrans.position + mTrans.up, mTrans.forward * curSpeed * hideObsPerFrame, Color.yellow);
        if (Physics.Raycast(ray, out hitInfo, fDis, obstacleLayerMask))
        {
			Debug.LogWarning("Raycast " + hitInfo.collider.gameObject.name);
			
			ObstacleComponent obsComp = null;
			Transform tr = hitInfo.collider.transform;
			
			// Stops at the nearest ancestor with the component, or at the root if none has it.
			while(tr!=null)
			{
				obsComp = tr.GetComponent<ObstacleComponent>();

				if(obsComp!=null)
				{
					break;
				}

				tr = tr.parent;
			}

            //障碍
		
            if (obsComp!=null)
            {
                // The pause starts even when the obstacle has none of the four flags set and no
                // swipe is sent.
                StartCoroutine("startAction");
                OnRaycastObject(obsComp);
            }
        }
	}

    IEnumerator startAction()
    {
        isShift = true;
        yield return new WaitForSeconds(0.7f);
        isShift = false;
    }

    void OnRaycastObject(ObstacleComponent obsComp)
    {
        Debug.LogWarning("NPC Trigger: "+obsComp.gameObject.name);
        if (obsComp != null)
        {
            // The priority order is up, then down, then left, then right; only one swipe is sent.
            if (obsComp.up)
                npcControl.HandleControl(SwipeDir.Up);
            else
            if (obsComp.down)
                npcControl.HandleControl(SwipeDir.Down);
            else
            if (obsComp.left)
                npcControl.HandleControl(SwipeDir.Left);
            else
                if (obsComp.right)
                    npcControl.HandleControl(SwipeDir.Right);
        }
    }
}
