using UnityEngine;

/// <summary>
/// Component singleton. Instance is the scene's component of type T, else a new GameObject named
/// after the type that carries one. A destroyed instance compares equal to null, so the next read
/// looks again and finds (or makes) its replacement.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
