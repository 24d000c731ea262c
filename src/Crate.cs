/*
 * Shatters a crate on OnBeakHit: it swaps the intact mesh for fragments, scatters them and hides
 * the intact crate.
 */
using UnityEngine;
using System.Collections;

public class Crate : MonoBehaviour
{
    public GameObject FragBase;
    public GameObject WholeBase;

    private Rigidbody rigidbody;

    // Use this for initialization
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnBeakHit()
    {
        FragBase.SetActive(true);
        WholeBase.SetActive(false);

        for (int i = 0; i < FragBase.transform.childCount; i++)
        {
            Rigidbody rg = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();

            // Each fragment gets an impulse of 10 from the intact mesh's centre with radius 10,
            // plus a random spin of up to 1.8 rad/s on each axis.
            rg.AddExplosionForce(10f, WholeBase.transform.position, 10f, 0.0f, ForceMode.Impulse);

            rg.angularVelocity = new Vector3(Random.Range(0f, 1.8f), Random.Range(0f, 1.8f), Random.Range(0f, 1.8f));
        }

        // Fragments move under the level root before the intact mesh's parent is deactivated, so
        // they stay active and keep falling.
        FragBase.transform.parent = MonoSingleton<GameData>.Instance.LevelRoot.transform;
        WholeBase.transform.parent.gameObject.SetActive(false);

        // The crate's own body stops reacting to physics.
        rigidbody.isKinematic = true;
    }

    IEnumerator SelfDestruction()
    {
        yield return new WaitForSeconds(1);
        Destroy(FragBase);
    }
}
