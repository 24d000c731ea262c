using UnityEngine;

public class GlassCube : MonoBehaviour
{
    public Glass glass;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A solid hit uses the stronger upward burst, while a trigger pass uses the gentler one.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        glass.SelfDestruction();
    }

    private void OnTriggerEnter(Collider other)
    {
        glass.RushDestruction();
    }
}
