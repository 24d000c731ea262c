/*
 * Shared enums for app language, vibration on or off, the ball's gameplay states (BallState_Start
 * is 1, so the later values run on to 9), image format and localized component kind, plus a struct
 * holding one level's ID, height, type and bonus gold.
 */
using UnityEngine;

public enum EAppLanguage
{
    Default = 0,
    Chinese = 1,
    English,
    DE
}

public enum VibrateState
{
    VibrateOn = 0,
    VibrateOff = 1
}

public enum BallState
{
    BallState_Start = 1,
    BallState_Movie,
    BallState_Run,
    BallState_AddForce,
    BallState_WaitCamGotoChest,
    BallState_GetBonus,
    BallState_ShowBonusCoin,
    BallSate_JumpToFloor,
    BallState_Dead
}

public enum IMGFormat
{
    Tga, //tga格式
    Jpg, //jpg格式
}

public enum LocalizationComType
{
    Text,
    UIText,
    Image
}


public struct LevelInfo
{
    public uint LevelID;
    public float LevelHeight;
    public int LevelType;
    public int LevelBonusGoldNum;
}
