/*
 * Breaks a metal piece into fragments on level type 2. Only pieces more than 8 units below the
 * level height qualify, and they break once the ball is more than 4 units above them. The object
 * is destroyed about three seconds after breaking. Start fixes eligibility once; Update triggers
 * the single break and runs the removal timer.
 */
using UnityEngine;

public class Metal : MonoBehaviour
{
    private bool isSelfDestruction;
    private bool isSelfDestroyed;
    private float startDestroyTime;

    private float YScale = 1;

    private float YSize = 1;

    public GameObject FragBase;
    public GameObject WholeBase;
    // Use this for initialization
    void Start()
    {
        LevelInfo levelInfo = MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo();

        YSize = YScale * transform.localScale.y;

        if (levelInfo.LevelType == 2)
        {
            // E.g. level height 25 with the piece at y 10 gives 15, which is over 8, so the piece
            // is eligible.
            if (MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo().LevelHeight - transform.position.y > 8)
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

    // Update is called once per frame
    void Update()
    {
        if (isSelfDestruction)
        {
            // !isSelfDestroyed limits this to one break even though the ball stays above.
            if (MonoSingleton<PlayerControll>.Instance.GetBallPosition().y - transform.position.y > 4 && !isSelfDestroyed)
            {
                SelfDestruction();
            }
        }

        if (isSelfDestroyed)
        {
            startDestroyTime += Time.deltaTime;

            // The count starts at the break, so removal comes just over 3 seconds after it.
            if (startDestroyTime > 3)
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
            Rigidbody rg = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();
            // Impulse of 1 from the intact mesh's centre with radius 2; each fragment child must
            // carry a Rigidbody.
            rg.AddExplosionForce(1, WholeBase.transform.position, 2.0f, 0.0f, ForceMode.Impulse);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
    }
    private void OnCollisionEnter(Collision collision)
    {
    }
}
