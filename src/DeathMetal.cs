using UnityEngine;

/// <summary>
/// Has no fields and no behaviour, so it can serve only as a tag.
/// </summary>
public class DeathMetal : MonoBehaviour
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
