/*
 * Breaks a level block into pieces once the ball has climbed past it, on level type 2 only, and
 * removes the block three seconds later. Start decides once whether this block is eligible. Update
 * then watches the ball's height each frame, calls SelfDestruction at most once, and counts down
 * the removal delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseBlock : MonoBehaviour
{

    private bool isSelfDestruction;
    private bool isSelfDestroyed;
    private float startDestroyTime;
    public GameObject FragBase;
    public GameObject WholeBase;

    List<GameObject> fragList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        if(MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo().LevelType == 2)
        {
            // Only blocks more than 8 units below the level height qualify; e.g. level height 30
            // and block at y 20 gives 10, so it will break.
            if(MonoSingleton<LevelMaker>.Instance.GetCurrentLevelInfo().LevelHeight - transform.position.y > 8)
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
            // Fires once the ball is more than 4 units above the block; the isSelfDestroyed check
            // keeps it to a single break.
            if (MonoSingleton<PlayerControll>.Instance.GetBallPosition().y - transform.position.y > 4 && !isSelfDestroyed)
            {
                SelfDestruction();
            }
        }

        if (isSelfDestroyed)
        {
            // The timer counts from zero at the break; after just over 3 seconds the whole object,
            // fragments included, is destroyed.
            startDestroyTime += Time.deltaTime;

            if(startDestroyTime > 3)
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

        for (int i=0;i< FragBase.transform.childCount;i++)
        {
            Rigidbody rg = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();
            // Impulse of strength 1 from the intact mesh's centre with radius 2 and no upward
            // modifier; every fragment child needs a Rigidbody.
            rg.AddExplosionForce(1, WholeBase.transform.position, 2.0f, 0.0f, ForceMode.Impulse);
            fragList.Add(rg.gameObject);
        }

        WholeBase.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("trigger by " + other.gameObject.name);
    }

}
