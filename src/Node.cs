using UnityEngine;
using DG.Tweening;

/// <summary>
/// One joint of a FishingRod. Width (0 at the base, 1 at the tip) is how far it follows the bend;
/// OriginalPos is its local rest position.
/// </summary>
public class Node
{
    private const float ShakeAmplitude = 0.2f;
    private const float ShakeDuration = 0.05f;
    private const int ShakeLoops = 6;

    public float Width;

    private Transform trans;
    private Tweener shakeTween;
    private float shakeStartX;
    private float shakeEndTime;

    public Vector3 OriginalPos { get; private set; }

    public Vector3 mLocalPostion
    {
        get { return trans.localPosition; }
        set { trans.localPosition = value; }
    }

    public void Init(Transform node)
    {
        trans = node;
        OriginalPos = node.localPosition;
    }

    /// <summary>
    /// A quick sideways wobble, widest at the tip; an even number of yoyo loops ends where it
    /// began. A shake that restarts a running one starts from the same place.
    /// </summary>
    public void Shake()
    {
        if (shakeTween != null && Time.time < shakeEndTime)
        {
            DOTween.Kill(shakeTween);
            Vector3 pos = trans.position;
            pos.x = shakeStartX;
            trans.position = pos;
        }
        shakeStartX = trans.position.x;
        shakeEndTime = Time.time + ShakeDuration * ShakeLoops;
        shakeTween = trans.DOMoveX(shakeStartX + ShakeAmplitude * Width, ShakeDuration).SetLoops(ShakeLoops, LoopType.Yoyo);
    }
}
