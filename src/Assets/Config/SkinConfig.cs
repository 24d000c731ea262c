/*
 * Declares the skin row, keyed by ID, and its table type; after loading, only Icon has its newline
 * escapes converted, while Prefab is kept as read.
 */
namespace Assets.Config
{
    [System.Serializable]
    public class SkinConfigData : ConfigDataBase
    {
        public uint ID;

        public uint Type;

        public string Icon;

        public string Prefab;
        public override uint Key()
        {
            return this.ID;
        }

        public override void DeserializeMember()
        {
            base.DeserializeMember();
            Icon = ConfigParse.ReplaceNewLineSymbol(Icon);
        }
    }

    [System.Serializable]
    public class  SkinConfigDataConfig : ConfigBase<SkinConfigData>
    {

    }
  
}
