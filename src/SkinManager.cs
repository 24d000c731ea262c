/*
 * Builds a lookup of skin data from config, keyed by ID, plus a list of the distinct skin types.
 * It answers queries by ID or type and gives the count of unlocked skins and the price of the next
 * purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Config;

public class SkinManager : MonoSingleton<SkinManager> {

    private Dictionary<uint, SkinData> skinDic = new Dictionary<uint, SkinData>();
	private List<int> skinTypeList = new List<int> ();

    void Start()
    {
        
    }

    void Update()
    {
    }

    public void InitSkinData(SkinConfigDataConfig config)
    {
        var list = config.GetDataList();
        for (int i = 0; i < list.Count; i++)
        {
            var temp = list[i];
            SkinData data = new SkinData();
            data.ID = temp.ID;
            data.SkinType = (SkinType)temp.Type;
            data.Icon = temp.Icon;
            data.Prefab = temp.Prefab;
            // Dictionary.Add throws ArgumentException on a duplicate ID; the type list keeps each
            // type once, in first-seen order.
            skinDic.Add(temp.ID, data);

			// Add SkinType
			int index = skinTypeList.FindIndex (v => v == (int)data.SkinType);
			if (index < 0) {
				skinTypeList.Add ((int)data.SkinType);
			}
        }
    }

    public SkinData GetSkinData(uint skinID)
    {
        if (skinDic.ContainsKey (skinID)) {
			return skinDic [skinID];
		} else {
			Debug.LogError ("no such id " + skinID);
			// Unknown IDs fall back to the skin with ID 0; if that is absent too, the indexer
			// throws KeyNotFoundException.
			return skinDic [0];
		}
    }

	public List<int> GetSkinTypeList(){
		return skinTypeList;
	}

	public List<SkinData> GetSpecSkinDataByType(int type)
	{
		List<SkinData> listSkinData = new List<SkinData> ();
		// mapping Type 
		foreach (var item in skinDic) {
			if ((int)item.Value.SkinType == type) {
				listSkinData.Add (item.Value);
			}
		}
		return listSkinData;
	}


	public int GetUnLockSkinNum() {
		int unlockedNum = 0;
		foreach (var item in skinDic) {
			if(PlayerData.Instance.GetCollectStatus(item.Value.ID) > 0)
				unlockedNum++;
		}
			
		return unlockedNum;
	}

	public int GetBuySkinPrice(){
		// The price doubles with each unlocked skin: 1 unlocked costs 100 and 3 cost 400, while
		// none gives 2 to the power -1, so 50.
		float times = Mathf.Pow (2, GetUnLockSkinNum () - 1);
		return (int)(100*times);
	}

	public string GetSkiPrefabPath(uint skinID)
	{
		if (skinDic.ContainsKey(skinID))
		{
			return skinDic[skinID].Prefab;
		}
		return null;
	}
}
