using UnityEngine;

public class CheckPointPlat : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        // Passes this platform's height plus one unit to the player on first contact.
        MonoSingleton<PlayerControll>.Instance.OnCollideToCheckPointPlat(transform.position.y+1f);
    }

    private void OnCollisionStay(Collision collision)
    {
        // Called on every physics step while the contact lasts.
        MonoSingleton<PlayerControll>.Instance.ReduceYRot();
    }
}
