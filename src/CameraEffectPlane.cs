/*
 * Builds two full-screen textured quads at startup and leaves both inactive: a water-droplet
 * overlay attached to the main camera and a second overlay on the UI layer. Awake finds the camera
 * that draws the UI layer. TouchBound converts a screen rectangle into that camera's world
 * coordinates, and CreatPlane turns the four corners into a single-quad mesh with the given
 * material. If no UI camera exists, neither overlay is created, and both fields keep whatever the
 * inspector assigned.
 */
using UnityEngine;

/// <summary>
/// Plain data holder for a gesture's start and end points and their times.
/// </summary>
public class Swipe
{
    public Vector3 start=new Vector3();
    public Vector3 end=new Vector3();
    public float startTime;
    public float endTime;
}

public class CameraEffectPlane : MonoBehaviour {
    public Camera Cam;

    public Transform MainCam;
    public GameObject WaterDroplet, Spe;
    
    public Material WaterDropletMat;
    public Material SpeMat;

    void Awake()
    {
        Cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));//寻找对应的UICam

        

        // Both overlays need this camera for their corner positions, so without it Awake stops
        // before creating either one.
        if (Cam == null) return;

        //创建雨滴效果
        WaterDroplet = TouchBound("UI_WaterDroplet", new Rect(0, 0, Screen.width, Screen.height), 2, Cam, WaterDropletMat);
        //将雨滴效果跟随镜头
        WaterDroplet.transform.parent = MainCam;
        // Setting the parent alone keeps the world pose, so local position and rotation are reset
        // here to pin the quad at a fixed offset from the camera.
        WaterDroplet.transform.localPosition = new Vector3(0, 0, -0.6f);
        WaterDroplet.transform.localRotation = Quaternion.identity;
        //先隐藏雨滴效果
        WaterDroplet.SetActive(false);

        //创建高速飞行出现的光圈效果
        Spe = TouchBound("Rainbow", new Rect(0, 0, Screen.width, Screen.height), 1, Cam, SpeMat);
        // Unlike the droplets, this quad stays unparented, moves to the UI layer and sits at a
        // fixed world position.
        Spe.layer = LayerMask.NameToLayer("UI");
        Spe.transform.position = new Vector3(0, 0, -0.6f);
        Spe.SetActive(false);
  
    }

    /// <summary>
    /// 可触摸平面（屏幕边界）
    /// </summary>
    /// <returns></returns>
    GameObject TouchBound(string Name,Rect Bound,int deep,Camera uiCam,Material mat)
    {
        // Screen coordinates start at the bottom-left, so for the full-screen rect point1 is
        // bottom-left, point2 top-left, point3 top-right and point4 bottom-right; deep is the
        // distance from the camera used in the conversion.
        Vector3 point1 = new Vector3(Bound.x, Bound.y, deep);
        Vector3 point2 = new Vector3(Bound.x, Bound.height + Bound.y, deep);
        Vector3 point3 = new Vector3(Bound.width + Bound.x, Bound.height + Bound.y, deep);
        Vector3 point4 = new Vector3(Bound.width + Bound.x, Bound.y, deep);    

        // Only x and y come from the converted point; z is replaced by deep, so the mesh lies flat
        // at z = deep in the UI camera's world units.
        Vector3 V1 = new Vector3(uiCam.ScreenToWorldPoint(point1).x, uiCam.ScreenToWorldPoint(point1).y, deep);
        Vector3 V2 = new Vector3(uiCam.ScreenToWorldPoint(point2).x, uiCam.ScreenToWorldPoint(point2).y, deep);
        Vector3 V3 = new Vector3(uiCam.ScreenToWorldPoint(point3).x, uiCam.ScreenToWorldPoint(point3).y, deep);
        Vector3 V4 = new Vector3(uiCam.ScreenToWorldPoint(point4).x, uiCam.ScreenToWorldPoint(point4).y, deep);
        
        return CreatPlane(Name, V1, V2, V3, V4,mat);

      
    }


    GameObject CreatPlane(string Name, Vector3 vertices1, Vector3 vertices2, Vector3 vertices3, Vector3 vertices4,Material mat)
    {
        //创建平面网格
        GameObject plane = new GameObject();
        MeshFilter mf = plane.AddComponent<MeshFilter>();
        MeshRenderer mr = plane.AddComponent<MeshRenderer>();
        plane.name = Name;
        //初始化网格
        Mesh planeMesh = new Mesh();
        // With TouchBound's corners the vertex array below is bottom-left, bottom-right, top-left,
        // top-right. Triangles 0-2-1 and 1-2-3 then wind clockwise when seen by a camera looking
        // along +z, which Unity treats as the front face. The UVs map the same order onto texture
        // corners (0,0), (1,0), (0,1), (1,1).
        mf.mesh = planeMesh;
        //设定网格顶点
        planeMesh.vertices = new Vector3[] { vertices1, 
                                                    vertices4, 
                                                    vertices2, 
                                                    vertices3};
        //设定网格三角形
        planeMesh.triangles = new int[] { 0, 2, 1,
                                                 1, 2, 3 };

        //设定网格发线
        planeMesh.normals = new Vector3[] {  Vector3.back, 
                                                     Vector3.back, 
                                                     Vector3.back, 
                                                     Vector3.back };
        //设定网格UV坐标（贴图坐标）
        planeMesh.uv = new Vector2[] { new Vector2(0, 0), 
                                            new Vector2(1, 0), 
                                            new Vector2(0, 1),
                                            new Vector2(1, 1)
                                         };

        //设定渲染材质
        plane.renderer.material = mat;

        // The mesh and material are set here, but the returned object is not parented or
        // positioned; callers do that.
        return plane;
    }
     /// <summary>
     /// Editor-only helper run from the component's context menu; builds a 2x2 quad around the
     /// origin with no material.
     /// </summary>
     [ContextMenu("CreateNewPlane")]
    void CreateNewPlane()
    {
         CreatPlane("NewPlane", new Vector3(1, 1, 0), new Vector3(-1, 1, 0), new Vector3(-1, -1, 0), new Vector3(1, -1, 0),null);
    }
}
