/*
 * Holds one page of skin cards. SetValue creates a card for each SkinData under RT_ItemParent and
 * keeps them in allitem. The other methods answer queries across those cards: clearing the
 * highlight, listing cards that are still locked, and finding the card in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkinGroup : MonoBehaviour
{
    public GameObject Obj_SkinItem;
    public RectTransform RT_ItemParent;
    List<SkinItem> allitem = new List<SkinItem>();
    public int Price
    {
        get { return this.mPrice; }
    }

    private int mPrice;

    public void SetValue(List<SkinData> groupdata, Action<SkinItem> Func)
    {
        // Appends to allitem, so a second call adds more cards beside the ones already created.
        // Each card is filled before it is activated.
        for (int i = 0; i < groupdata.Count; i++)
        {
            GameObject go = CommonFunction.InstantiateGameObject(Obj_SkinItem, RT_ItemParent);
            SkinItem item = go.GetComponent<SkinItem>();
            allitem.Add(item);
            item.SetValue(groupdata[i], Func);
            go.SetActive(true);
        }
    }

    public void UpdateValue()
    {     
    }

    public void ResetChoose()
    {
        for (int i = 0; i < allitem.Count; i++)
        {
            allitem[i].UpdateChooseState(false);
        }
    }

    /// <summary>
    /// Returns the cards whose UnlockState is false, the ones not yet collected. SkinUI draws the
    /// random purchase from this list.
    /// </summary>
    public List<SkinItem> GetUnlockSkin()
    {
        List<SkinItem> canChooseSkin = new List<SkinItem>();
        for (int i = 0; i < allitem.Count; i++)
        {
            if (!allitem[i].UnlockState)
            {
                canChooseSkin.Add(allitem[i]);
            }
        }
        return canChooseSkin;
    }
    public void UpdateUseState()
    {
        for (int i = 0; i < this.allitem.Count; i++)
        {
            this.allitem[i].UpdateUseState();
        }
    }
    public SkinItem GetUseSkin()
    {
        // Returns the first card flagged as in use, or null if none is.
        for (int i = 0; i < this.allitem.Count; i++)
        {
            if(this.allitem[i].UseState)
            {
                return this.allitem[i];
            }
        }
        return null;
    }
}
