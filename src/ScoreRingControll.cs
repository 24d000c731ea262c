/*
 * Moves a score ring back and forth along x. On its first trigger contact it plays its particles,
 * hides its mesh and destroys itself a tenth of a second later.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class ScoreRingControll : MonoBehaviour {

    public MeshRenderer scoreRingMesh; 
    public ParticleSystem scoreRingPS; 

    private Tween moveTween;
    private bool isCollectable = true;

    void Start () {
		
	}

	void Update () {
		
	}

    public void StartMove(float delay)
    {
        Vector3 position = transform.position;
        position.x = -1.5f;
        transform.position = position;

        // Ping-pongs between x -1.5 and 1.5, two seconds per leg with eased ends, without end
        // after the given delay.
        moveTween = transform.DOMoveX(1.5f, 2f);
        moveTween.SetEase(Ease.InOutQuad);
        moveTween.SetLoops(-1, LoopType.Yoyo);
        moveTween.SetDelay(delay);
    }

    void OnTriggerEnter(Collider other)
    {
        if(isCollectable)
        {
            scoreRingPS.Play();
            scoreRingMesh.enabled = false;
            StartCoroutine(SelfDestruction(0.1f));
            // Blocks further triggers during the 0.1 second wait, and killing the tween stops it
            // moving the ring before destruction.
            isCollectable = false;

            if (moveTween != null)
            {
                transform.DOPause();
                DOTween.Kill(moveTween);
            }
        }
    }

    IEnumerator SelfDestruction(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
