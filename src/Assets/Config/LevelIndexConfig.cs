/*
 * Declares the level index row, keyed by ID, and its table type; after loading, each row's Path
 * has its newline escapes converted.
 */
namespace Assets.Config
{
    [System.Serializable]
    public class LevelIndexData : ConfigDataBase
    {
        public uint ID;

        public uint Type;

        public string Path;

        public uint Gold;
        public override uint Key()
        {
            return this.ID;
        }

        public override void DeserializeMember()
        {
            base.DeserializeMember();
            Path = ConfigParse.ReplaceNewLineSymbol(Path);
        }
    }

    [System.Serializable]
    public class LevelIndexDataConfig : ConfigBase<LevelIndexData>
    {

    }
}
