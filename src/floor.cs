using UnityEngine;

public class floor : MonoBehaviour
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
        Debug.Log("Collide  by " + collision.gameObject.name);
        // Fails the game only when an object named Sphere on the Default layer touches the floor.
        if(collision.gameObject.layer == LayerMask.NameToLayer("Default") && collision.gameObject.name == "Sphere")
        {
            MonoSingleton<PlayerControll>.Instance.OnGameFail();
        }
    }
}
