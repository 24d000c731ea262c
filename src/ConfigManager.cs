using Assets.Config;

/// <summary>
/// Holds the config tables the game reads at run time. LoadConfig loads them all once at start
/// and hands the skin table to SkinManager.
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
    public ConstStringDataConfig ConstStringData { get; private set; }
    public ConstStringDataCNConfig ConstStringDataCN { get; private set; }
    public LevelIndexDataConfig LevelIndexData { get; private set; }

    public void LoadConfig()
    {
        ConstStringData = ConfigLoadTool.LoadConfig<ConstStringDataConfig, global::ConstStringData>();
        ConstStringDataCN = ConfigLoadTool.LoadConfig<ConstStringDataCNConfig, global::ConstStringDataCN>();
        LevelIndexData = ConfigLoadTool.LoadConfig<LevelIndexDataConfig, Assets.Config.LevelIndexData>();
        MonoSingleton<SkinManager>.Instance.InitSkinData(ConfigLoadTool.LoadConfig<SkinConfigDataConfig, SkinConfigData>());
    }
}
