/*
 * Holds three player position objects on a boat for Inspector assignment.
 */
using UnityEngine;

public class BoatDates : MonoBehaviour {
    public BoatPoses boatPoses;		
}

[System.Serializable]
public class BoatPoses
{
		public GameObject Pos_Player_I;
		public GameObject Pos_Player_II;
		public GameObject Pos_Player_III;
}
