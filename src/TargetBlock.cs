/*
 * Lets a block break apart once the running ball has passed well above it, then removes the block
 * three seconds later.
 */
using UnityEngine;

public class TargetBlock : MonoBehaviour {

	private bool isSelfDestruction, isSelfDestroyed;
    private float startDestroyTime;

    public GameObject FragBase, WholeBase, Target;

    void Start()
    {
        isSelfDestroyed = false;

		if (LevelMaker.Instance.GetCurrentLevelInfo ().LevelType == 2)
		{
			// Self-destruction applies only on type 2 levels, and only to blocks more than 8 units
			// below LevelHeight.
			if(LevelMaker.Instance.GetCurrentLevelInfo().LevelHeight - transform.position.y > 8f)
			{
				isSelfDestruction = true;
			}
			else
			{
				isSelfDestruction = false;
			}
		}
		else
		{
			isSelfDestruction = false;
		}
    }

    void Update()
    {
        if(isSelfDestruction && PlayerControll.Instance.GetBallState() == BallState.BallState_Run)
        {
            // Fires once the ball is more than 4 units above this block; isSelfDestroyed limits it
            // to one time.
            if(PlayerControll.Instance.GetBallPosition().y - transform.position.y > 4f && !isSelfDestroyed)
            {
                SelfDestruction();
            }
        }

        if(isSelfDestroyed)
        {
            startDestroyTime += Time.deltaTime;

            if(startDestroyTime > 3f)
            {
                Destroy(gameObject);
            }
        }
    }

    void SelfDestruction()
    {
        isSelfDestroyed = true;
        FragBase.SetActive(true);
        WholeBase.SetActive(false);

        for (int i = 0; i < FragBase.transform.childCount; i++)
        {
            Rigidbody rb = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();
            // Each fragment gets an instant velocity change from a blast at the whole base's
            // position, with radius 2 and no upward bias; the target then gets physics by leaving
            // kinematic mode.
            rb.AddExplosionForce(1f, WholeBase.transform.position, 2f, 0f, ForceMode.VelocityChange);
        }

        Target.GetComponent<Rigidbody>().isKinematic = false;
    }
}
