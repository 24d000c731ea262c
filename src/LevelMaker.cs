/*
 * Builds the vertical level, either by stacking blocks, coins, branches, glass and score rings
 * from a LevelConfig asset or by instantiating a whole level prefab, and in endless mode keeps
 * appending random chunks above the ball. MakeLevel picks the level entry and hands off to
 * MakeLevelByConfig or MakeLevelByPrefab. Both place the shared end ring, end platform, treasure
 * chest and side legs from GameData at the level's top height. HeithCache carries that top height
 * between calls: the fixed-level builders set it, GetLevelHeight reads it, and the endless methods
 * start it at StartY and raise it with each chunk. currentLevelInfo records the last build's id,
 * gold, height and type.
 */
using UnityEngine;
using Assets.Config;
using DG;
using DG.Tweening;

public class LevelMaker : MonoSingleton<LevelMaker>
{
    /// <summary>
    /// Y position where the first config item is placed and where endless mode starts stacking.
    /// </summary>
    public int StartY;
    /// <summary>
    /// Index into GameData.Blocks of the prefab copied for each GlassList entry.
    /// </summary>
    public int GlassIndex = 4;
    /// <summary>
    /// Minimum spacing for both glass rows and score ring rows; a smaller configured Interval is
    /// raised to this value.
    /// </summary>
    public float GlassInterval = 2;
    /// <summary>
    /// Vertical distance between consecutive coins in a GoldList row.
    /// </summary>
    public float CoinInterval = 3;
    /// <summary>
    /// Top Y of the most recently built level or endless chunk. Successful builds overwrite the
    /// initializer, while a config that fails to load leaves the previous value in place.
    /// </summary>
    public float HeithCache = 4;

    /// <summary>
    /// Filled in field by field by each build and read through GetCurrentLevelInfo.
    /// </summary>
    private LevelInfo currentLevelInfo = new LevelInfo();

    #region 常量
    /// <summary>
    /// Resources folder prefix added to a type 1 entry's Path to load its LevelConfig asset.
    /// </summary>
    private const string ConfigPathCache = "NewLevels/Config/";
    /// <summary>
    /// Resources folder prefix added to a type 2 entry's Path to load its level prefab.
    /// </summary>
    private const string PrefabPathCache = "NewLevels/Prefab/";

    #endregion

    #region 无限模式变量
    [System.Serializable]
    public struct InfinitInfo
    {
        /// <summary>
        /// Chunk pool for one difficulty tier; InfinitBuildLevel draws from it uniformly at random.
        /// </summary>
        public GameObject[] Prefab;
    }
    /// <summary>
    /// One pool per tier, indexed by GetDifficultLevel's result; a tier past the end is clamped to
    /// the last entry.
    /// </summary>
    public InfinitInfo[] InfinitPrefabs;
    /// <summary>
    /// Each endless chunk is placed this far above the previous one.
    /// </summary>
    public int InfinitPrefabHeight = 100;

    /// <summary>
    /// Number of chunks appended in one InfinitBuildLevel call.
    /// </summary>
    public int InfinitBuildNum = 3;
    /// <summary>
    /// When the built top is less than this far above the ball, UpdateLevel appends another batch.
    /// </summary>
    public int InfinitBuildDis = 100;
    public int[] InfinitChangeDifficultHeight;

    #endregion

    // Use this for initialization
    void Start()
    {
        // BlockHeight is indexed with prefab indexes that are only range-checked against
        // Blocks.Length, so the two arrays must be parallel and non-empty. This check only logs;
        // it does not stop the game.
        if(GameData.Instance.Blocks.Length == 0 || GameData.Instance.BlockHeight.Length == 0 || GameData.Instance.Blocks.Length != GameData.Instance.BlockHeight.Length)
        {
            Debug.LogError("fatal error . wrong block and height config");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
       
    }

    public void MakeLevel(int LevelIndex)
    {
        // A type 1 config level may have parented the end roots to a block of the previous level.
        // Detaching them first lets the next build position them on their own.
        GameData.Instance.EndPlatRoot.transform.parent = null;
        GameData.Instance.EndRingRoot.transform.parent = null;
        LevelIndexData tempData = null;
        // Only indexes up to 200 are looked up directly; a higher index, or one with no entry,
        // falls through to the random substitute below.
        if (LevelIndex <= 200)
        {
           
            tempData = ConfigManager.Instance.LevelIndexData.GetData((uint)LevelIndex);
            
        }

        // Keeps drawing random indexes from 0 to 199 (the int overload of Random.Range excludes
        // the upper bound) until one has an entry, so level 250, for example, plays a random
        // existing layout.
        while(tempData == null)
        {
            int tempLevelIndex = Random.Range(0, 200);
            tempData = ConfigManager.Instance.LevelIndexData.GetData((uint)tempLevelIndex);
        }
        
        // Type 1 builds from a LevelConfig asset and type 2 from a level prefab. Any other type
        // builds nothing but still records the id and gold below.
        if(tempData.Type == 1)
        {
            MakeLevelByConfig(tempData.Path);
        }
        else if(tempData.Type == 2)
        {
            MakeLevelByPrefab(tempData.Path);
        }
        // Records the requested index, not the randomly substituted one.
        currentLevelInfo.LevelID = (uint)LevelIndex;
        currentLevelInfo.LevelBonusGoldNum = (int)tempData.Gold;
    }

    /// <summary>
    /// Stacks ItemList entries upward from StartY, with CurrenYPos as the running top. It then
    /// places the end pieces at that top and adds the coin, branch, glass and score ring lists.
    /// </summary>
    public void MakeLevelByConfig(string path)
    {
        
        string FullPath = ConfigPathCache + path;

        LevelConfig levelConfig = Resources.Load<LevelConfig>(FullPath);

        // A missing asset returns before HeithCache, the end pieces or currentLevelInfo are
        // touched, so they keep the previous level's values.
        if(levelConfig==null)
        {
            Debug.LogError("No level Find ," + FullPath);
            return;
        }
        float CurrenYPos = StartY;
        GameObject LastBlock=null;
        //main platforms
        for (int i = 0; i < levelConfig.ItemList.Length; i++)
        {
            int PrefabIndex = levelConfig.ItemList[i].PrefabIndex;
            // Indexes that are out of range, either too high or below -1, are turned into -1, so
            // the item becomes an empty gap instead of throwing an index exception.
            if (PrefabIndex >= GameData.Instance.Blocks.Length)
            {
                Debug.LogError("cant not find item as " + PrefabIndex);
                PrefabIndex = -1;
            }

            if(PrefabIndex<-1)
            {
                Debug.LogError("wrong item index as " + PrefabIndex);
                PrefabIndex = -1;
            }

            // -1 is a gap: nothing is created, but the top still rises by Size, so Size 5 leaves
            // five units of empty space.
            if (PrefabIndex == -1)
            {
                CurrenYPos += levelConfig.ItemList[i].Size;
                continue;
            }

            // Zero-height prefabs are placed unscaled at the current top. They neither raise the
            // top nor become LastBlock, so the next item starts at the same Y.
            if (GameData.Instance.BlockHeight[PrefabIndex] == 0)
            {
                GameObject go = GameObject.Instantiate(GameData.Instance.Blocks[PrefabIndex]);

                Vector3 tempPos = go.transform.position;
                tempPos.y = CurrenYPos;
                go.transform.position = tempPos;

                go.transform.parent = GameData.Instance.LevelRoot.transform;
            }
            else if(levelConfig.baseInfo.LevelType == 2)
            {

                // In type 2 levels prefab 0 is repeated Size times, with the fraction truncated,
                // as unit-high copies, while other prefabs are placed once and stretched. For
                // example, Size 3.7 gives three copies at Y, Y+1 and Y+2 and raises the top by 3,
                // not 3.7.
                int GlassNum = 1;
                if(PrefabIndex == 0)
                {
                    GlassNum = (int)levelConfig.ItemList[i].Size;
                }
                else
                {
                    GlassNum = 1;
                }

                for(int m=0;m<GlassNum;m++)
                {
                    GameObject go = GameObject.Instantiate(GameData.Instance.Blocks[PrefabIndex]);

                    Vector3 tempPos = go.transform.position;
                    tempPos.y = CurrenYPos;
                    go.transform.position = tempPos;

                    float tempScale;
                    if(PrefabIndex == 0)
                    {
                        tempScale = 1.0f;
                    }
                    else
                    {
                        // The vertical scale stretches the prefab's native height to the item's
                        // Size; Size 6 on a prefab of height 2 gives scale 3.
                        tempScale = levelConfig.ItemList[i].Size / GameData.Instance.BlockHeight[PrefabIndex];
                    }

                    float xScale = 1.0f;
                    go.transform.localScale = new Vector3(xScale, tempScale, 1.0f);
                    go.transform.parent = GameData.Instance.LevelRoot.transform;

                    // Inside the repeat loop LastBlock ends up as the last copy of the final item.
                    if(i == levelConfig.ItemList.Length-1)
                    {
                        LastBlock = go;
                    }

                    if(PrefabIndex == 0)
                    {
                        CurrenYPos += 1.0f;
                    }
                    else
                    {
                        CurrenYPos += levelConfig.ItemList[i].Size;
                    }

                    // Moving pieces start at x -4 and tween to x 4 over 2 seconds in an eased,
                    // endless back-and-forth loop, with the start held back by the item's Delay.
                    if(PrefabIndex == 0 && levelConfig.ItemList[i].IsMoveable == 1)
                    {
                        tempPos = go.transform.position;
                        tempPos.x = -4.0f;
                        go.transform.position = tempPos;
                        Tweener tweener = go.transform.DOMoveX(4, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                        tweener.SetDelay(levelConfig.ItemList[i].Delay);
                    }

                }
            }
            else
            {
                GameObject go = GameObject.Instantiate(GameData.Instance.Blocks[PrefabIndex]);

                Vector3 tempPos = go.transform.position;
                tempPos.y = CurrenYPos;
                go.transform.position = tempPos;

                // Same height stretch as in type 2 levels; here prefab 0 is stretched rather than
                // repeated.
                float tempScale = levelConfig.ItemList[i].Size / GameData.Instance.BlockHeight[PrefabIndex];

                float xScale = 1.0f;
                // Show type 1 narrows every block to 30% width.
                if(levelConfig.baseInfo.LevelShowType == 1)
                {
                    xScale *= 0.3f;
                }
                go.transform.localScale = new Vector3(xScale,tempScale,1.0f);

                // The child named target of prefab 6 has its x scale divided by 0.3. This cancels
                // the parent's narrowing, so the child keeps its original world width.
                if(levelConfig.baseInfo.LevelShowType == 1 && PrefabIndex == 6)
                {
                    Transform tempT = go.transform.Find("target");
                    if(tempT!=null)
                    {
                        Vector3 tempV1 = tempT.localScale;
                        tempV1.x /= xScale;
                        tempT.localScale = tempV1;
                    }
                }


                go.transform.parent = GameData.Instance.LevelRoot.transform;

                if(PrefabIndex == 0 && levelConfig.ItemList[i].IsMoveable == 1)
                {
                    tempPos = go.transform.position;
                    tempPos.x = -4.0f;
                    go.transform.position = tempPos;
                    Tweener tweener = go.transform.DOMoveX(4, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
                    tweener.SetDelay(levelConfig.ItemList[i].Delay);
                }

                // In type 1 levels, non-static items of prefabs 0, 11 and 12 become dynamic
                // rigidbodies that fall under gravity. The first item is left as the prefab set
                // it. These prefabs need a Rigidbody, or GetComponent returns null here.
                if (levelConfig.baseInfo.LevelType == 1)
                {
                    if (PrefabIndex == 0 || PrefabIndex == 11 || PrefabIndex == 12)
                    {
                        if (levelConfig.ItemList[i].IsStatic == 0)
                        {
                            if(i > 0)
                            {
                                Rigidbody rigidBody = go.GetComponent<Rigidbody>();
                                rigidBody.isKinematic = false;
                                rigidBody.useGravity = true;
                            }
                        }
                    }
                }

                // Only set when the last item is a placed block. If the last item is a gap or a
                // zero-height prefab, LastBlock stays null and the end pieces are not attached.
                if(i == levelConfig.ItemList.Length - 1)
                {
                    LastBlock = go;
                }

                CurrenYPos += levelConfig.ItemList[i].Size;
            }

            

        }
        
        // The final running top becomes the level height, which places the end ring, end platform
        // and legs and limits the branch loop.
        HeithCache = CurrenYPos;
        Vector3 tempPos1 = GameData.Instance.EndRingRoot.transform.position;
        tempPos1.y = HeithCache;
        GameData.Instance.EndRingRoot.transform.position = tempPos1;

        Vector3 tempPos2 = GameData.Instance.EndPlatRoot.transform.position;
        tempPos2.y = HeithCache;
        GameData.Instance.EndPlatRoot.transform.position = tempPos2;

        // Parenting the end pieces to the final block makes them move with it if it falls in a
        // type 1 level; MakeLevel undoes this before the next build.
        if(levelConfig.baseInfo.LevelType == 1)
        {
            if (LastBlock != null)
            {
                GameData.Instance.EndPlatRoot.transform.parent = LastBlock.transform;
                GameData.Instance.EndRingRoot.transform.parent = LastBlock.transform;
            }
        }

        GameData.Instance.EndPlatRoot.SetActive(true);
        // A new chest is created on each build and sits at the end platform's origin.
        GameObject chest = GameObject.Instantiate(GameData.Instance.TreasureChestPrefab);
        chest.transform.parent = GameData.Instance.EndPlatRoot.transform;
        chest.transform.localPosition = Vector3.zero;

        // ShowLegType 0 hides the legs and 1 shows and sizes them; any other value leaves them as
        // they were.
        if(levelConfig.baseInfo.ShowLegType == 0)
        {
            GameData.Instance.LeftLeg.SetActive(false);
            GameData.Instance.RightLeg.SetActive(false);
        }
        else if(levelConfig.baseInfo.ShowLegType == 1)
        {
            GameData.Instance.LeftLeg.SetActive(true);
            GameData.Instance.RightLeg.SetActive(true);

            // The legs are scaled to the height plus 4 and centred at height/2 - 2. For a height
            // of 40 that is scale 44 centred at 18, which for a unit-tall mesh covers Y -4 to 40.
            Vector3 tempScale = new Vector3(0.5f,HeithCache + 4.0f,0.5f);

            GameData.Instance.LeftLeg.transform.localScale = tempScale;
            GameData.Instance.RightLeg.transform.localScale = tempScale;
            tempPos1 = GameData.Instance.LeftLeg.transform.position;
            tempPos1.y = HeithCache / 2.0f - 2.0f;
            GameData.Instance.LeftLeg.transform.position = tempPos1;

            tempPos1 = GameData.Instance.RightLeg.transform.position;
            tempPos1.y = HeithCache / 2.0f - 2.0f;
            GameData.Instance.RightLeg.transform.position = tempPos1;
        }
        

        //Gold
        for (int i = 0; i < levelConfig.GoldList.Length; i++)
        {
            LevelConfig.GoldInfo gi = levelConfig.GoldList[i];

            // Column 1 places one column at the prefab's own x; any other value places pairs at x
            // -1 and x 1. Rows start at Ypos and climb by CoinInterval, so Ypos 10 with Row 3
            // gives 10, 13 and 16 at the default interval.
            if (gi.Column == 1)
            {
                for (int m = 0; m < gi.Row; m++)
                {
                    GameObject go = GameObject.Instantiate(GameData.Instance.GoldPrefab);
                    Vector3 tempPos = go.transform.position;
                    tempPos.y = gi.Ypos + (this.CoinInterval * m);
                    go.transform.position = tempPos;
                    go.transform.parent = GameData.Instance.LevelRoot.transform;

                    if(gi.IsMoveable == 1)
                    {
                        CoinControll tempC = go.GetComponent<CoinControll>();
                        // Each coin's StartMove delay is 0.1 larger than the one below it, which
                        // staggers the row.
                        tempC.StartMove(m * 0.1f);
                    }
                }
            }
            else
            {
                //两列
                for (int m = 0; m < gi.Row; m++)
                {
                    GameObject go = GameObject.Instantiate(GameData.Instance.GoldPrefab);
                    Vector3 tempPos = go.transform.position;
                    tempPos.x = -1.0f;
                    tempPos.y = gi.Ypos + (this.CoinInterval * m);
                    go.transform.position = tempPos;
                    go.transform.parent = GameData.Instance.LevelRoot.transform;

                    if (gi.IsMoveable == 1)
                    {
                        CoinControll tempC = go.GetComponent<CoinControll>();
                        tempC.StartMove(m * 0.1f);
                    }

                    GameObject go2 = GameObject.Instantiate(GameData.Instance.GoldPrefab);
                    // The second coin copies the first coin's position and replaces only x and y,
                    // so it shares the first coin's z.
                    tempPos2 = go.transform.position;
                    tempPos2.x = 1.0f;
                    tempPos2.y = gi.Ypos + (this.CoinInterval * m);
                    go2.transform.position = tempPos2;
                    go2.transform.parent = GameData.Instance.LevelRoot.transform;

                    if (gi.IsMoveable == 1)
                    {
                        CoinControll tempC = go2.GetComponent<CoinControll>();
                        tempC.StartMove(m * 0.1f);
                    }
                }
            }
           
        }

        //branch
        for(int i=2;i<HeithCache - 20.0f;i+=10)
        {
            // Branches are spaced 10 apart from Y 2 up to 20 below the top, alternating sides. The
            // test below is true for Y 2, 22, 42 and so on, which go on the right turned 180
            // degrees; Y 12, 32 and so on go on the left. For a height of 60 that gives right at 2
            // and 22, left at 12 and 32. BranchType picks the prefab from BranchList and, together
            // with LevelShowType, the x offset.
            GameObject go = GameObject.Instantiate(GameData.Instance.BranchList[levelConfig.baseInfo.BranchType]);
            if((i+20-2)%20==0)
            {
                // Show type 1 pulls branches closer to the centre to match its narrower blocks;
                // other show types leave the prefab's own position.
                if(levelConfig.baseInfo.LevelShowType == 0)
                {
                    if (levelConfig.baseInfo.BranchType == 0)
                    {
                        go.transform.position = new Vector3(3.5f, i, 6.0f);
                    }
                    else
                    {
                        go.transform.position = new Vector3(2.5f, i, 6.0f);
                    }
                }
                else if(levelConfig.baseInfo.LevelShowType == 1)
                {
                    if (levelConfig.baseInfo.BranchType == 0)
                    {
                        go.transform.position = new Vector3(1.75f, i, 6.0f);
                    }
                    else
                    {
                        go.transform.position = new Vector3(0.75f, i, 6.0f);
                    }
                }

                go.transform.Rotate(0.0f, 180.0f, 0.0f);
            }
            else
            {
                if (levelConfig.baseInfo.LevelShowType == 0)
                {
                    if (levelConfig.baseInfo.BranchType == 0)
                    {
                        go.transform.position = new Vector3(-3.5f, i, 6.0f);
                    }
                    else
                    {
                        go.transform.position = new Vector3(-2.5f, i, 6.0f);
                    }
                }
                else if (levelConfig.baseInfo.LevelShowType == 1)
                {
                    if (levelConfig.baseInfo.BranchType == 0)
                    {
                        go.transform.position = new Vector3(-1.75f, i, 6.0f);
                    }
                    else
                    {
                        go.transform.position = new Vector3(-0.75f, i, 6.0f);
                    }
                }
            }
            
            go.transform.parent = GameData.Instance.LevelRoot.transform;
        }

        //Glass
        if(levelConfig.GlassList!=null)
        {
            for(int i = 0;i<levelConfig.GlassList.Length;i++)
            {
                float tempInterval = levelConfig.GlassList[i].Interval;
                // Intervals below GlassInterval are raised to it, so with the default 2 a
                // configured 0.5 becomes 2.
                if (tempInterval < GlassInterval)
                {
                    tempInterval = GlassInterval;
                }

                LevelConfig.GlassInfo tempGinfo = levelConfig.GlassList[i];
                for (int m =0;m < tempGinfo.Row;m++)
                {
                    // Glass rows reuse the block prefab at GlassIndex, unscaled and at its own x.
                    GameObject go = Instantiate(GameData.Instance.Blocks[GlassIndex]);
                    Vector3 tempPos = go.transform.position;
                    tempPos.y = tempGinfo.Ypos + tempInterval * m;
                    go.transform.position = tempPos;

                    go.transform.parent = GameData.Instance.LevelRoot.transform;
                }
            }
        }

        //RingScore
        if(levelConfig.ScoreRingList!=null)
        {
            for(int i=0;i<levelConfig.ScoreRingList.Length;i++)
            {
                float tempInterval = levelConfig.ScoreRingList[i].Interval;
                // Score rings use GlassInterval as their minimum spacing too.
                if(tempInterval<GlassInterval)
                {
                    tempInterval = GlassInterval;
                }

                LevelConfig.ScoreRingInfo tempScoreInfor = levelConfig.ScoreRingList[i];
                for(int m=0;m<tempScoreInfor.Row;m++)
                {
                    GameObject go = Instantiate(GameData.Instance.ScoreRingPrefab);
                    Vector3 tempPos = go.transform.position;
                    tempPos.y = tempScoreInfor.Ypos + tempInterval * m;
                    go.transform.position = tempPos;

                    go.transform.parent = GameData.Instance.LevelRoot.transform;

                    if(tempScoreInfor.IsMoveable == 1)
                    {
                        ScoreRingControll tempC = go.GetComponent<ScoreRingControll>();
                        tempC.StartMove(m * 0.1f);
                    }
                }
            }
        }
        // Same value as HeithCache, recorded in the level info.
        currentLevelInfo.LevelHeight = CurrenYPos;
        currentLevelInfo.LevelType = levelConfig.baseInfo.LevelType;
    }

    /// <summary>
    /// Builds a whole level from one prefab whose child End marks the top. The end pieces and legs
    /// are placed from End's world Y, and the legs are shown whatever the level.
    /// </summary>
    public void MakeLevelByPrefab(string path)
    {
        string FullPath = PrefabPathCache + path;
        GameObject tempGO = Resources.Load<GameObject>(FullPath);
        GameObject go = Instantiate(tempGO);
        go.transform.parent = GameData.Instance.LevelRoot.transform;

        // Find with a plain name only checks direct children of the root, so End must sit directly
        // under the prefab root.
        Transform endTrans = go.transform.Find("End");
        // The End height is this level's height; a prefab level has no config type, so nothing in
        // it breaks up on its own.
        HeithCache = endTrans.position.y;
        currentLevelInfo.LevelHeight = HeithCache;
        currentLevelInfo.LevelType = 0;
        //proccess end
        Vector3 tempPos = GameData.Instance.EndRingRoot.transform.position;
        tempPos.y = endTrans.position.y;
        GameData.Instance.EndRingRoot.transform.position = tempPos;
        
        GameData.Instance.EndPlatRoot.SetActive(true);
        tempPos = GameData.Instance.EndPlatRoot.transform.position;
        tempPos.y = endTrans.position.y;
        GameData.Instance.EndPlatRoot.transform.position = tempPos;

        GameObject chest = GameObject.Instantiate(GameData.Instance.TreasureChestPrefab);
        chest.transform.parent = GameData.Instance.EndPlatRoot.transform;
        chest.transform.localPosition = Vector3.zero;

        GameData.Instance.LeftLeg.SetActive(true);
        GameData.Instance.RightLeg.SetActive(true);

        // Same leg sizing as config levels: the height plus 4 tall, centred at height/2 - 2.
        Vector3 tempScale = new Vector3(0.5f, endTrans.position.y + 4.0f, 0.5f);

        GameData.Instance.LeftLeg.transform.localScale = tempScale;
        GameData.Instance.RightLeg.transform.localScale = tempScale;
        tempPos = GameData.Instance.LeftLeg.transform.position;
        tempPos.y = endTrans.position.y / 2.0f - 2.0f;
        GameData.Instance.LeftLeg.transform.position = tempPos;

        tempPos = GameData.Instance.RightLeg.transform.position;
        tempPos.y = endTrans.position.y / 2.0f - 2.0f;
        GameData.Instance.RightLeg.transform.position = tempPos;
    }

    public int GetLevelHeight()
    {
        // Truncates toward zero, so 37.8 is reported as 37.
        return (int)HeithCache;
    }

    public LevelInfo GetCurrentLevelInfo()
    {
        return currentLevelInfo;
    }

    #region 无限模式
    /// <summary>
    /// Appends InfinitBuildNum random chunks from one tier, each placed at the current top and
    /// raising it by InfinitPrefabHeight. From a top of 0, three chunks of height 100 land at 0,
    /// 100 and 200 and leave the top at 300.
    /// </summary>
    public void InfinitBuildLevel(int difficultLevel)
    {
        // A tier beyond the configured pools reuses the last pool.
        if (difficultLevel >= InfinitPrefabs.Length)
        {
            difficultLevel = InfinitPrefabs.Length - 1;
        }

        InfinitInfo tempInfinitInfo = InfinitPrefabs[difficultLevel];
        for (int i = 0; i < this.InfinitBuildNum; i++)
        {
            int randomIndex = Random.Range(0, tempInfinitInfo.Prefab.Length);
            GameObject tempPrefab = tempInfinitInfo.Prefab[randomIndex];
            GameObject go = Instantiate(tempPrefab);
            Vector3 tempPos = go.transform.position;
            tempPos.y = this.HeithCache;
            go.transform.position = tempPos;
            HeithCache += this.InfinitPrefabHeight;
        }
    }

    /// <summary>
    /// Resets the top to StartY and parks the end ring and platform far away at -100 on every axis,
    /// since endless mode has no end. It then builds the first batch.
    /// </summary>
    public void MakeInfinitLevel()
    {
        HeithCache = StartY;
        GameData.Instance.EndRingRoot.transform.position = new Vector3(-100.0f, -100.0f, -100.0f);
        GameData.Instance.EndPlatRoot.transform.position = new Vector3(-100.0f, -100.0f, -100.0f);
        InfinitBuildLevel(GetDifficultLevel(HeithCache));
    }

    public void UpdateLevel()
    {
        Vector3 tempBallPos = PlayerControll.Instance.GetBallPosition();

        // Builds ahead once the gap between the top and the ball drops below InfinitBuildDis. With
        // the top at 300 and the ball at 210, the gap of 90 is under 100, so a batch is appended
        // and the top moves to 600.
        if ((this.HeithCache - tempBallPos.y) < this.InfinitBuildDis)
        {
            InfinitBuildLevel(GetDifficultLevel(HeithCache));
        }
    }

    /// <summary>
    /// Maps a height to a tier: below 500 is 0, below 1500 is 1, below 10000 is 2, below 15000 is
    /// 3, otherwise 4, so 1200 gives 1. Callers here pass the top of the built section, not the
    /// ball's height.
    /// </summary>
    public int GetDifficultLevel(float height)
    {
        if(height < 500)
        {
            return 0;
        }

        if(height<1500)
        {
            return 1;
        }

        if(height<10000)
        {
            return 2;
        }

        if(height<15000)
        {
            return 3;
        }

        return 4;
    }
    #endregion 
}
