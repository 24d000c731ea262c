/*
 * Compile-time constants for banner show, interval and close timings, a banner close limit, an
 * idle time, and pass and fail level ad counts.
 */
using UnityEngine;

public class GameADParammeter
{
    public const float BannerShowTime = 40f;
    public const float BannerIntervalTime = 10f;
    public const float BannerCloseIntervalTime = 60f;
    public const int BannerMaxCloseCount = 3;

    public const float NoActionTime = 45f;

    public const int PassLevelADCount = 10;
    public const int FailLevelADCount = 1;
}
