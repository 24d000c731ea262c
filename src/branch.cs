/*
 * On level type 2, detaches a branch and lets it fall once the running ball is more than 4 units
 * above it, then destroys it three seconds later. Unlike blocks, every branch on such a level
 * qualifies, whatever its height.
 */
using UnityEngine;

public class branch : MonoBehaviour
{
    private bool isSelfDestruction;
    private bool isSelfDestroyed;
    private float startDestroyTime;

    // Use this for initialization
    void Start()
    {
        if (MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo().LevelType == 2)
        {
            isSelfDestruction = true;
        }
        else
        {
            isSelfDestruction = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isSelfDestruction)
        {
            // Checked only while the ball is in its run state; otherwise the branch stays put.
            if (MonoSingleton<PlayerControll>.Instance.GetBallState() == BallState.BallState_Run)
            {
                if (MonoSingleton<PlayerControll>.Instance.GetBallPosition().y - transform.position.y > 4 && !isSelfDestroyed)
                {
                    isSelfDestroyed = true;
                    // Detaching from the parent lets the branch move independently of the level
                    // piece it hung from.
                    transform.parent = null;
                    Rigidbody rg = GetComponent<Rigidbody>();
                    // Made dynamic first, so the push and spin take effect.
                    rg.isKinematic = false;

                    // Branches right of x 0.1 are nudged right and spun at -20 rad/s about Z, and
                    // the rest are nudged left and spun at +20, so each falls away from the centre
                    // line.
                    if (transform.position.x > 0.1f)
                    {
                        rg.AddForce(new Vector3(0.05f, 0f, 0f), ForceMode.Impulse);
                        rg.angularVelocity = new Vector3(0f, 0f, -20f);
                    }
                    else
                    {
                        rg.AddForce(new Vector3(-0.05f, 0f, 0f), ForceMode.Impulse);
                        rg.angularVelocity = new Vector3(0f, 0f, 20f);
                    }
                }
            }
        }

        if (isSelfDestroyed)
        {
            // The timer counts from the moment of release; after just over 3 seconds the branch is
            // destroyed.
            startDestroyTime += Time.deltaTime;

            if (startDestroyTime > 3)
            {
                Destroy(gameObject);
            }
        }
    }
}
