/*
 * Reassigns the skybox texture on every GUI event, mapping the one-based SceneID 1 to array index
 * 0.
 */
using UnityEngine;

public class SkyBoxSet : MonoBehaviour {

    public Texture2D[] skyBoxs = new Texture2D[4];
    public Material mat;
    public GroundManager groundsManager;
    
    void OnGUI() {

        mat.mainTexture = skyBoxs[groundsManager.SceneID-1];
    }


}
