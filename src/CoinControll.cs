/*
 * Controls a coin that is either collected by trigger or shown as a chest reward. Collecting it
 * adds one coin, notifies the game manager and UI, plays its effect, hides the mesh and destroys
 * the object a second later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CoinControll : MonoBehaviour
{
    MeshRenderer coinMesh;
    ParticleSystem coinPS;
    Animator coinAnim;

    Tween moveTween;

    bool isCollectable = true;

    // Use this for initialization
    void Start()
    {
        coinMesh = GetComponent<MeshRenderer>();
        coinPS = GetComponent<ParticleSystem>();
        coinAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Places the coin at x -3 and tweens it to x 3 and back forever with easing, starting after
    /// the given delay.
    /// </summary>
    public void StartMove(float delay)
    {
        Vector3 initPos = transform.position;
        initPos.x = -3;
        transform.position = initPos;
        moveTween = transform.DOMoveX(3f, 1f);
        moveTween.SetEase(Ease.InOutQuart);
        moveTween.SetLoops(-1,LoopType.Yoyo);
        moveTween.SetDelay(delay);
    }

    private void OnTriggerEnter(Collider other)
    {
        // isCollectable lets only the first trigger entry count; later ones are ignored while the
        // object waits to be destroyed.
        if (isCollectable)
        {
            MonoSingleton<PlayerData>.Instance.AddCoin(1);
            MonoSingleton<MyGameManager>.Instance.OnGetCoinInGame();
            Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIRefreshCoin, 1);
            coinPS.Play();
            coinMesh.enabled = false;
            StartCoroutine(SelfDestruction(1));
            isCollectable = false;
            coinAnim.SetTrigger("collect");

            // Stops the sideways loop so the coin stays where it was collected; moveTween is null
            // for coins that never had StartMove called.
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
        Destroy(this.gameObject);
    }

    public void ChestCoinShow()
    {
        Vector3 endPlatPos = MonoSingleton<GameData>.Instance.EndPlatRoot.transform.position;

        transform.position = endPlatPos;
        transform.localScale = Vector3.zero;

        // The coin grows from zero scale while rising 8 units above the end platform, both over
        // 0.5 seconds. When the rise completes, it plays the collect effect and is removed a
        // second later; no coin is added on this path.
        transform.DOScale(Vector3.one, 0.5f);

        Tweener tweener = transform.DOMoveY(endPlatPos.y + 8, 0.5f);

        MonoSingleton<SoundManager>.Instance.PlaySound("CollectItem8", 1.0f, 1.0f);

        tweener.OnComplete(() => {
            coinAnim.SetTrigger("collect");
            coinPS.Play();
            coinMesh.enabled = false;
            StartCoroutine(SelfDestruction(1));
        });
    }
}
