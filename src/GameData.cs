using UnityEngine;

/// <summary>
/// Scene references and tuning values, set in the inspector (the world prefab) and read by the
/// level builders, the ball and the UI. The initializers are the inspector defaults.
/// </summary>
public class GameData : MonoSingleton<GameData>
{
    #region scene roots
    public GameObject LevelRoot;
    public GameObject EndPlatRoot;
    public GameObject EndRingRoot;
    public GameObject CameraRoot;
    public GameObject HitOnPSRoot;
    public GameObject HitFailPSRoot;
    public GameObject BGRoot;
    public GameObject LeftLeg;
    public GameObject RightLeg;
    #endregion

    #region prefabs
    public GameObject[] Blocks = new GameObject[0];
    // Height each block prefab is modelled at, one per Blocks entry; 0 places it unscaled.
    public int[] BlockHeight = new int[0];
    public GameObject GoldPrefab;
    public GameObject TreasureChestPrefab;
    public GameObject ScoreRingPrefab;
    // Indexed by the level's branch type.
    public GameObject[] BranchList = new GameObject[0];
    public GameObject[] BGPrefabs = new GameObject[0];
    // Indexed by skin id.
    public GameObject[] BallSkins = new GameObject[0];
    // StoreUI's skin sprite names under Skins/, one per store slot.
    public string[] SkinPath = new string[0];
    #endregion

    #region launch
    // Force per pixel of pull.
    public float ForceMulti = 0.05f;
    // A pull at or under this is ignored.
    public float MinForce = 2f;
    public float MaxForce = 20f;
    // Share of MaxForce added to a powered launch.
    public float PowerForceMulti = 0.3f;
    // Spin per second per unit of launch force.
    public float BallRotateMulti = 20f;
    // Above this pull the camera widens its view and the band shakes.
    public float ChangeFovForce = 10f;
    public float ChangeFovMulti = 1f;
    public float XShakeMulti = 5f;
    // Cap on the band's wobble after a landing.
    public float MaxInterialForce = 5f;
    #endregion

    #region score
    // Hit speeds under PerfectSpeed are perfect, under GreatSpeed great.
    public float PerfectSpeed = 3f;
    public float GreatSpeed = 8f;
    public int PerfectScore = 10;
    public int GreatScore = 5;
    #endregion

    // Highest coin combo; the sounds go CollectItem1 up to CollectItem8.
    public int MAX_CONTINOUS_NUM = 8;
    // Seconds FailUI's Continue stays offered.
    public float ResetContinousTime = 5f;
}
