/// <summary>
/// Notification ids sent through MessageCenter to the screens.
/// </summary>
public class UINotificationDefine
{
    // Flight height as a 0..1 ratio of the level (float).
    public const uint UIRefreshProgress = 19;
    // A level was prepared (level id).
    public const uint UIRefreshlevel = 4097;
    // The ball reached the end ring.
    public const uint UINextLevelEnd = 4101;
    public const uint UIRefreshBestScore = 4624;
    public const uint UIRefreshScore = 4625;
    // Grade (1 great, 2 perfect) and combo.
    public const uint UIShowGradeText = 4627;
    public const uint UIRefreshGainedScore = 4628;
    // Coins gained (negative when spent); the labels re-read the balance.
    public const uint UIRefreshCoin = 4640;
    // Pointer: shown (1/0), x, y.
    public const uint UICommonOpertionTip = 8192;
}

public enum MessageConst
{
    MSG_OBSERVER_UI_UPDATA_COIN = 4640,
}
