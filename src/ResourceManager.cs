/*
 * Caches each sprite by path after its first Resources.Load; an entry that now compares equal to
 * null is loaded again, and a missing sprite is logged, not cached, and returned as null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads sprites under Image/, each path once.
/// </summary>
public class ResourceManager : MonoSingleton<ResourceManager>
{
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public Sprite LoadSprite(string path)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(GlobalConst.PATH_IMAGE + path);
            if (sprite == null)
            {
                Debug.LogWarning("no sprite " + GlobalConst.PATH_IMAGE + path);
                return null;
            }
            sprites[path] = sprite;
        }
        return sprite;
    }
}
