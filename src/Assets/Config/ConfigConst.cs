/*
 * Holds shared path strings; ConfigLoadPath and Namespace each take one {0} argument through
 * string.Format.
 */
namespace Assets.Config
{
    public class ConfigConst
    {
        public static string ConfigLoadPath = "Config/{0}";
        public static string DestinationPath = "Assets/Resources/Config/";
        public static string ExcelPath = "Assets/ConfigFrame/Sample/Excel";
        public static string ConfigScriptPath = "Assets/ConfigScripts/";
        public static string Namespace = "Assets.Config.{0}";
    }
}
