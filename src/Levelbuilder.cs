/*
 * Builds one level at a time from a Resources prefab and caches handles to its named points.
 * LoadLevel destroys the previous root, instantiates the prefab for the index, then looks up the
 * start, end, camera and final-box children. The getters only return those cached values, so they
 * yield null before a successful load.
 */
using UnityEngine;

public class Levelbuilder : MonoSingleton<Levelbuilder>
{
    GameObject currentLevelRoot;
    Transform currentStart;
    Transform currentEnd;
    Transform currentStartCam;
    GameObject currentFinalBox;
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="levelIndex"></param>
    public void LoadLevel(int levelIndex)
    {
        // Unity destroys the old root at frame end; the handles are cleared now so that a failed
        // load leaves them null.
        if (currentLevelRoot != null)
        {
            GameObject.Destroy(currentLevelRoot);
            currentStart = null;
            currentStartCam = null;
            currentEnd = null;
            currentFinalBox = null;
        }

        // Prefabs are looked up by index as "<LevelPath>/<index>". A missing prefab is logged and
        // no level is built.
        string resourcePath = Defines.LevelPath + "/" + levelIndex;
        GameObject levelPrefab = Resources.Load(resourcePath) as GameObject;

        if (levelPrefab == null)
        {
            Debug.LogError("no level prefab was found : " + levelIndex);
            return;
        }

        currentLevelRoot = GameObject.Instantiate(levelPrefab);
        // Transform.Find returns null for a missing child, so a prefab that lacks one of these
        // points leaves that handle null.
        currentStart = currentLevelRoot.transform.Find("StartPoint");
        currentEnd = currentLevelRoot.transform.Find("EndPoint");
        currentStartCam = currentLevelRoot.transform.Find("CameraPoint");
        Transform box = currentLevelRoot.transform.Find("Final/box");
        if (box != null) currentFinalBox = box.gameObject;
    }

    /// <summary>
    /// 获取出生位置
    /// </summary>
    /// <returns></returns>
    public Transform GetCurrentLevelStart()
    {
        return currentStart;
    }

    /// <summary>
    /// 获取终点高度
    /// </summary>
    /// <returns></returns>
    public float GetLevelLength()
    {
        // The end point's world Y is the length; for example, an EndPoint at y=120 gives 120. With
        // no loaded EndPoint, this throws.
        return currentEnd.position.y;
    }


    /// <summary>
    /// 获取初始相机
    /// </summary>
    /// <returns></returns>
    public Transform GetStartCameraTrans()
    {
        return currentStartCam;
    }

    public GameObject GetFinalBox()
    {
        return currentFinalBox;
    }
}
