/*
 * Holds a static, writable path name used for level data.
 */
using UnityEngine;

public class Defines
{
    public static string LevelPath = "Levels";
}
