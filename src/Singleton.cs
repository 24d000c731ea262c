/*
 * Lazily creates one shared T on the first access to Instance and returns that same object
 * afterwards.
 */
using UnityEngine;


//-----------C#单例-------------
public class Singleton<T> where T : new()
{
    private static T instance = default(T);

    public Singleton() { }

    public static T Instance
    {
        get {
            if (instance == null)
            {
                instance = new T();//new一个新的，返回给引用
            }
            return instance;
        }
    }
}
