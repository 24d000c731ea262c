/*
 * On Start, loads the ConstStringData and TestConfigData tables from Resources and logs every
 * TestConfigData row. It then looks up the first row again by its ID to show GetData.
 */
using UnityEngine;

namespace Assets.Config.Sample
{
    public class ConfigUseSample : MonoBehaviour
    {
        public ConstStringDataConfig ConstStringData;
        public TestConfigDataConfig TestConfigData;

        // Use this for initialization
        void Start()
        {
            LoadConfig();
        }

        public void LoadConfig()
        {
            // The row type's name picks the resource path for each table.
            ConstStringData = ConfigLoadTool.LoadConfig<ConstStringDataConfig, ConstStringData>();
            TestConfigData = ConfigLoadTool.LoadConfig<TestConfigDataConfig, TestConfigData>();
            var lists = TestConfigData.GetDataList();
            

            for (int i = 0; i < lists.Count; i++)
            {
                Debug.Log(lists[i].ID + " " + lists[i].Content + "  "+ lists[i].Name);
            }

            // Needs at least one row, since lists[0] is read here.
            var data = TestConfigData.GetData(lists[0].ID);

            Debug.Log(data.ID + " " + data.Content + " " + data.Name);
        }
    }
}
