/*
 * Arms a checkpoint once the running ball is more than 2 units above it, by firing the animator's
 * activate trigger and enabling its box collider.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    Animator CPAnimator;

    public BoxCollider box;

    // Use this for initialization
    void Start()
    {
        CPAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The trigger is set again on every frame in which both conditions hold.
        if (MonoSingleton<PlayerControll>.Instance.GetBallState() == BallState.BallState_Run)
        {
            if (MonoSingleton<PlayerControll>.Instance.transform.position.y - transform.position.y > 2)
            {
                CPAnimator.SetTrigger("activate");
                box.enabled = true;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("cp was collide by " + collision.gameObject.name);
    }

}
