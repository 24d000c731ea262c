using UnityEngine;

/// <summary>
/// Level goal: when the ball reaches it while running, plays the win effects and announces victory.
/// </summary>
public class EndPoint : MonoBehaviour
{
    public ParticleSystem EndPS;
    public Animator EndAnim;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("end point trigger by " + other.gameObject.name);

        // Only a ball in the Run state counts as finishing, so touches in any other state are
        // ignored.
        if (MonoSingleton<PlayerControll>.Instance.GetBallState() != BallState.BallState_Run)
        {
            Debug.Log("not pass, state is  " + MonoSingleton<PlayerControll>.Instance.GetBallState());
            return;
        }

        EndAnim.SetTrigger("win");
        MonoSingleton<SoundManager>.Instance.PlaySound("victory", 1f, 1f);
        // Stopping before playing restarts the particle effect from the beginning even if it is
        // already running.
        EndPS.Stop();
        EndPS.Play();
        MonoSingleton<PlayerControll>.Instance.EndGameShow();

        // The end-ring notification, with no arguments; listeners registered on it react to the win.
        MessageCenter.Instance.SendNotification(UINotificationDefine.UINextLevelEnd);
    }
}
