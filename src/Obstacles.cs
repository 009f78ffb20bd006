/*
 * Selects one of several variant objects by a stored ID and drives its ObstacleGroup through show
 * and putback. SetObstacleID starts a coroutine that deactivates the other variants, waits a
 * frame, activates the chosen one and calls ShowObstacles. OnDisableObstacle starts the putback,
 * and the completion callback deactivates the variant and hands this object to AssetManager.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour 
{
    public int ID;
    public GameObject[] obstacle;
    /// <summary>
    /// Guards OnDisableObstacle so that a second call during putback does nothing; SetActive clears
    /// it.
    /// </summary>
    bool isInDisable = false;
    private ObstacleGroup obstacleGroup;
    public void SetObstacleID(int id)
    {
        ID = id - 1;    //存放到xml中的时候ID全部+1
        // For example, a stored 3 becomes index 2, which is valid only if obstacle has at least
        // three entries.
        if (ID >= 0 &&  ID < obstacle.Length && obstacle[ID] != null)
        {
            StartCoroutine("SetActive");
        }
        else
        {
            Debug.LogWarning("障碍物数据错误： ID = " + ID + " obstacle Length = " + obstacle.Length);
        }
	}

    IEnumerator SetActive()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null && obstacle[i].activeSelf == true && i != ID)
    			obstacle[i].SetActiveRecursively(false);
        }

		// The chosen variant is activated one frame after the others are switched off.
		yield return 1;

		obstacle[ID].SetActiveRecursively(true);
		obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();
		if(obstacleGroup != null) obstacleGroup.ShowObstacles();
		isInDisable = false;
    }

    public void OnDisableObstacle()
    {
        if (!isInDisable)
        {
            isInDisable = true;
            if (obstacleGroup != null)
            {
                obstacleGroup.PutbackObstacles();
            }
            else
            {
                // Without an ObstacleGroup, the completion step runs at once instead of after the
                // coroutine.
                OnPutbackObstaclesObstacleOver();
            }
        }
    }

    public void OnPutbackObstaclesObstacleOver()
    {
        if(obstacle != null && ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            obstacle[ID].SetActiveRecursively(false);
        }
        
        AssetManager.instance.addObject(gameObject);
        System.GC.Collect();
    }

    public string GetObstacleName()
    {
		if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
            return gameObject.name + obstacle[ID].name;
        else
            return gameObject.name;
    }

    [ContextMenu("HideObstacles")]
    public void HideObstacles()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null)
            {
                obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();
                obstacle[i].SetActive(false); 
            }
        }
    }
}
