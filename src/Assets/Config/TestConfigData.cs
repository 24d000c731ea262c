/*
 * Declares the test row, keyed by ID, and its table type; after loading, Content gets its newline
 * escapes converted while Name is kept as read.
 */
namespace Assets.Config
{
    [System.Serializable]
    public class TestConfigData : ConfigDataBase
    {
        public uint ID;

        public string Name;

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

    [System.Serializable]
    public class TestConfigDataConfig : ConfigBase<TestConfigData>
    {


    }
}
