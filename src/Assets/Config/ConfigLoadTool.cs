/*
 * Reads a config table written with BinaryFormatter, either from a Resources TextAsset or from a
 * caller's stream, then calls DeserializeDataMember on the table before returning it.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Config
{
    public class ConfigLoadTool
    {
        public static T LoadConfig<T,F>() where T : ConfigBase<F> where F:ConfigDataBase
        {
            string configName = typeof(F).ToString();
            // Keeps only the text after the last dot, so Assets.Config.TestConfigData gives the
            // path Config/TestConfigData.
            configName = configName.Substring(configName.LastIndexOf('.') + 1);
            var path = string.Format(ConfigConst.ConfigLoadPath, configName);

            IFormatter bf = new BinaryFormatter();

            Stream oStream = null;
            

            var tex = Resources.Load<TextAsset>(path);
            oStream = new MemoryStream(tex.bytes);

            var data = (T)bf.Deserialize(oStream);
            oStream.Close();
            data.DeserializeDataMember();

            return data;
        }

        /// <summary>
        /// Returns null for a null stream; otherwise the stream is closed after reading.
        /// </summary>
        public static T LoadConfig<T, F>(Stream stream) where T : ConfigBase<F> where F : ConfigDataBase
        {
            if (stream == null)
            {
                return null;
            }

            IFormatter bf = new BinaryFormatter();

            // 读取binary
            var data = (T)bf.Deserialize(stream);
            stream.Close();
            data.DeserializeDataMember();

            return data;
        }
    }
}
