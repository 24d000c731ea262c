using UnityEngine;

/// <summary>
/// Carries no fields or behaviour, so adding it changes nothing at runtime.
/// </summary>
public class CommonData : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
