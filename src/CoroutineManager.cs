/*
 * Lazily created singleton host: the first read of Instance builds a new GameObject with this
 * component, so non-MonoBehaviour code can run coroutines through AddCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour {
    static CoroutineManager instance;

    public static CoroutineManager Instance {
        get {
            if (instance == null)
            {
                instance = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
            }
            return instance;
        }
    }

    public void AddCoroutine (IEnumerator cur) {
        StartCoroutine(cur);
    }
}
