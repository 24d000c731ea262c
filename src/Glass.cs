/*
 * Shatters a glass pane in one of two ways. Both swap the intact mesh for fragments, push each
 * fragment away from a centre point, reparent them under the level root and play the breaking
 * sound. RushDestruction uses a centre just below the pane and a push of 5. SelfDestruction drops
 * the centre 5 units further and pushes with 20.
 */
using UnityEngine;

public class Glass : MonoBehaviour
{
    public GameObject FragBase;
    public GameObject WholeBase;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RushDestruction()
    {
        FragBase.SetActive(true);
        WholeBase.SetActive(false);

        Vector3 Cpos = WholeBase.transform.position;
        // The centre sits one local Y scale below the intact mesh, so fragments fly away from its
        // underside.
        Cpos.y -= transform.localScale.y;

        for (int i = 0; i < FragBase.transform.childCount; i++)
        {
            Rigidbody rg = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();

            Vector3 Dis = rg.transform.position - Cpos;

            rg.AddForce(5f * Dis.normalized, ForceMode.Impulse);

            // Each fragment spins about the axis from the centre to itself at 2 rad/s.
            rg.angularVelocity = (-Cpos + rg.transform.position).normalized * 2.0f;
        }

        FragBase.transform.parent = MonoSingleton<GameData>.Instance.LevelRoot.transform;
        WholeBase.transform.parent.gameObject.SetActive(false);

        MonoSingleton<SoundManager>.Instance.PlaySound("glassbroken", 1f, 1f);
    }

    public void SelfDestruction()
    {
        FragBase.SetActive(true);
        WholeBase.SetActive(false);

        Vector3 Cpos = WholeBase.transform.position;
        // The lower centre makes push directions mostly upward; e.g. with Y scale 1, a fragment
        // level with the mesh centre sits 6 units above it.
        Cpos.y -= 5f;
        Cpos.y -= transform.localScale.y;

        for (int i = 0; i < FragBase.transform.childCount; i++)
        {
            Rigidbody rg = FragBase.transform.GetChild(i).GetComponent<Rigidbody>();

            Vector3 RgPos = rg.transform.position;
            Vector3 Dis = RgPos - Cpos;

            rg.AddForce(20f * Dis.normalized,ForceMode.Impulse);

            rg.angularVelocity = (-Cpos + rg.transform.position).normalized * 2.0f;
        }

        FragBase.transform.parent = MonoSingleton<GameData>.Instance.LevelRoot.transform;
        WholeBase.transform.parent.gameObject.SetActive(false);

        MonoSingleton<SoundManager>.Instance.PlaySound("glassbroken", 1f, 1f);
    }
}
