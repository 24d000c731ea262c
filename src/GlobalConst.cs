/*
 * Compile-time constants: slash-terminated resource folder prefixes for UI, images, config,
 * effects, sound, fonts and animators, a background music path, and a stage limit of five.
 */
using UnityEngine;

public class GlobalConst
{
    public const string PATH_UI = "Prefabs/UI/";
    public const string PATH_IMAGE = "Image/";
    public const string PATH_CONFIG = "Config/";
    public const string PATH_EFFECT = "Effect/";
    public const string PATH_SOUND = "Sound/";
    public const string PATH_FONT = "Font/";
    public const string PATH_ANIMATOR = "Animator/";

    public const string SOUND_BGM = "Sound/Bgm";

    public const int MAX_STAGE_NUM = 5;

}
