/*
 * Chooses shaders by device memory at start. Below 600 MB, it puts cheaper unlit shaders on the
 * river and crystal materials and sets the static isLow flag, which other code reads to skip
 * costly effects.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {

    public Material crystalMat;
    public Material redCrystalMat;
    public Material riverMat;
    /// <summary>
    /// 决定是否能开启一些耗费性能的效果，比如勾线，扭曲效果
    /// </summary>
    public static bool isLow;
    void Start()
    {
        
        if (SystemInfo.systemMemorySize < 600)
        {
            isLow = true;
            riverMat.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
            crystalMat.shader = Shader.Find("Unlit/Texture");
            redCrystalMat.shader = Shader.Find("Unlit/Texture");
        }
        else
        {
            isLow = false;
            riverMat.shader = Shader.Find("URS/River");
            crystalMat.shader = Shader.Find("URS/Diffuse_Reflect");
            redCrystalMat.shader = Shader.Find("URS/Diffuse_Reflect");
        }
    }

    void Update()
    {

    }
}
