using UnityEngine;

public class MenuSounds : MonoBehaviour
{
    /// <summary>
    /// Clips are only held here; this class never plays them.
    /// </summary>
    public AudioClip[] roles;

	// Use this for initialization
	void Start () {
        
        
	}
	
	// Update is called once per frame
	void Update () {

	}
}
