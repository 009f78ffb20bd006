/*
 * Holds a list of road entries written as scene_ground_obstacle and turns the entry at ID into
 * SceneID, GroundID and ObstaclesID. StringToID reads the current entry and then, unless isLoop is
 * set, advances ID with wraparound, switching GroundManager into boss mode when the next entry is
 * a boss marker. CreateConfig, run from the context menu, replaces the list with a generated one.
 */
using UnityEngine;

public class GroundsConfig : MonoBehaviour {

	[HideInInspector]
	public int SceneID = 1;	//场景ID
	
	public int ID = 0;
	public bool isLoop = false;

	/*前个ID代表SceneID，中间ID代表伞下有多少个预设，后个ID代表预设的障碍物的ID*/
	public string[] Config = new string[]
	{
		"1_1_0",//身份之界_1
		"1_1_1",//身份之界_2
		"1_0_2",//身份之界_3
		"1_0_3",//身份之界_4
		"1_1_0",//身份之界_5
		"1_1_1",//身份之界_6
		"1_1_2",//身份之界_7
		"1_1_3",//身份之界_8
		"1_1_4",//身份之界_9
		
		"1_2_0",//尘壁沙丘
		"1_2_1",
		"1_2_2",
		"1_2_3",
		"1_2_4",
		
		"1_3_0",//天痕深谷
		"1_3_1",
		"1_3_2",
		"1_3_3",
		"1_3_4",
		
		"1_4_0",//红岩平顶
		"1_4_1",
		"1_4_2",
		"1_4_3",
		"1_4_4",
		"1_4_5",
		"1_4_6",
		"1_4_7",
		"1_4_8",
		"1_4_9",

		
		"2_0_0",//火车
		"2_0_1",
		"2_0_2",
	};

	[HideInInspector]
	public int GroundID;
	[HideInInspector]
	public int ObstaclesID;
	string[] strs;
	/// <summary>
	/// 解析伞的字符数组的到地形ID和障碍物ID
	/// </summary>
	public void StringToID()
	{
		strs = Config[ID].Split('_');
		// An entry without exactly three parts leaves the previous IDs in place.
		if(strs.Length == 3) 
		{
			SceneID = int.Parse(strs[0]);
			GroundID = int.Parse(strs[1]);
			ObstaclesID = int.Parse(strs[2]);
			Debug.Log("ID:" + ID + " str:" + Config[ID] + " GroundID:" + GroundID + " ObstaclesID:" + ObstaclesID);
		}
		if(isLoop == false)
		{
			ID++;
			// Wraps to the start: with the 32 default entries, ID 31 becomes 0.
			ID %= Config.Length;
			strs = Config[ID].Split('_');
			
			// When the next entry's middle field is "Boss", boss mode starts and that entry is
			// skipped, wrapping again so a Boss entry in the last slot leads back to the start.
			if(strs[1] == "Boss")
			{
				GroundManager.instance.groundType = GroundType.Boss;
				ID++;
				ID %= Config.Length;
				Debug.Log("ID:" + ID + " Enter Boss Scene!!");
			}
		}
	}

	public int GetSceneId(int id)
	{
		strs = Config[id].Split('_');
		// Returns only the first field, so "2_0_1" gives 2.
		return System.Convert.ToInt32(strs[0]);
	}

	[ContextMenu("CreateConfig")]
	void CreateConfig()
	{
		int[] nums = new int[]
		{13, 13, 26, 13, 11};
		int[] stripsNum = new int[]
		{10, 5, 5, 5, 3};
		int[] obstaclesNum = new int[] 
		{10, 5, 5, 5, 3};
		int index = 1;

		int length = 0;
		for(int i = 0; i < nums.Length; i ++)
		{
			length += nums[i];
		}
		for(int i = 0; i < stripsNum.Length; i ++)
		{
			length += stripsNum[i];
		}
		for(int i = 0; i < obstaclesNum.Length; i ++)
		{
			length += obstaclesNum[i];
		}
		// The default counts add up to 76 + 28 + 28 = 132 entries.
		Config = new string[length];

		int configIndex = 0;
		int sceneID = 1;
		for(int i = 0; i < nums.Length; i ++)
		{
			for(int j = 0; j < nums[i]; j ++)
			{
				Config[configIndex] = sceneID + "_" + index + "_" + j;
				configIndex ++;
			}
			index ++;
		}

		// Ground numbers restart at 1 for each scene, so the first scene 2 entry, at index 76, is
		// 2_1_0.
		index = 1;
		sceneID = 2;
		for(int i = 0; i < stripsNum.Length; i ++)
		{
			for(int j = 0; j < stripsNum[i]; j ++)
			{
				Config[configIndex] = sceneID + "_" + index + "_" + j;
				configIndex ++;
			}
			index ++;
		}

		sceneID = 3;
		index = 1;
		for(int i = 0; i < obstaclesNum.Length; i ++)
		{
			for(int j = 0; j < obstaclesNum[i]; j ++)
			{
				Config[configIndex] = sceneID + "_" + index + "_" + j;
				configIndex ++;
			}
			index ++;
		}
	}
}
