/*
 * Same shape as ConstStringData under its own type names, so its resource path is
 * Config/ConstStringDataCN.
 */
using System;
using Assets.Config;

[Serializable]
public class ConstStringDataCN : ConfigDataBase
{
    public uint ID;

    public string Content;
    public override uint Key()
    {
        return this.ID;
    }

    public override void DeserializeMember()
    {
        base.DeserializeMember();
        Content = ConfigParse.ReplaceNewLineSymbol(Content);
    }
}

[Serializable]
public class ConstStringDataCNConfig : ConfigBase<ConstStringDataCN>
{

}
