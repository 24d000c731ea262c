/*
 * Drives the main camera through a small state machine: idle at start, locked to the ball at a
 * fixed offset while following, and, after GotoChest, a one-second swing around the end platform
 * while the field of view narrows. StartFollow records the offset and LateUpdate reapplies it
 * after the ball has moved each frame. The chest swing ends by handing control back to the player
 * controller. Win, StopFollow and Restart all switch to Stay, which leaves the camera untouched
 * until a new follow begins.
 */
using UnityEngine;
using DG.Tweening;


public class CameraControll : MonoSingleton<CameraControll>
{
    /// <summary>
    /// Start is before any follow, Stay is idle, Follow tracks the ball, and GoToChest runs the
    /// timed orbit.
    /// </summary>
    enum CamState
    {
        Start,
        Stay,
        Follow,
        GoToChest
    }

    private CamState currentState;


    private float StartYDis;
    private float StartXDis;
    private float lastYDis;
    private float lastTargetY;

    private GameObject followTarget;
    private Rigidbody followRigidBodyCache;

    private float currentYSpeed;

    public float DragForceMulti = 1f;

    public float MinAddForceDis = 3f;

    float smoothTime = 0.08f;//跟随时间
    Vector3 currentVelocity = Vector3.zero;

    Vector3 StartPos;
    Vector3 StartGoToChestPos;

    Quaternion StartRot;
    Quaternion StartGoToChestRot;


    float StartRotTime;
    float EndRotTime;

    Quaternion FinalRot;

    Camera controllCamera;

    private float targetFOV = 60;
    public float FOVSpeed = 10;

    // Use this for initialization
    void Start()
    {
        currentState = CamState.Start;

        StartPos = transform.position;
        StartRot = transform.rotation;

        controllCamera = GetComponent<Camera>();
    }

    public void StartFollow(GameObject target)
    {
        // A follow can only begin from Start or Stay, so a call during the chest orbit or an
        // active follow is ignored.
        if (currentState == CamState.Start || currentState == CamState.Stay)
        {
            followTarget = target;
            followRigidBodyCache = followTarget.GetComponent<Rigidbody>();

            lastYDis = target.transform.position.y - transform.position.y;

            currentState = CamState.Follow;

            currentYSpeed = 0;

            // This is the offset from ball to camera at this moment; LateUpdate re-adds it every
            // frame, so the camera keeps the same X and Y distance while its Z stays unchanged.
            StartYDis = transform.position.y - target.transform.position.y;
            StartXDis = transform.position.x - target.transform.position.x;

            lastTargetY = target.transform.position.y;
        }
    }

    public void StopFollow()
    {
        currentState = CamState.Stay;
    }

    public void Win()
    {
        currentState = CamState.Stay;
        float endY = transform.position.y;


        // Stay stops LateUpdate from moving the camera, so this one-second DOTween rise of 3 units
        // runs unopposed.
        transform.DOMoveY(endY+3, 1);
    }


    void LateUpdate()
    {
        // Tracking happens in LateUpdate so that it reads the ball's position after this frame's
        // movement.
        if (followTarget != null && currentState == CamState.Follow)
        {
            float YIncrase = followTarget.transform.position.y - lastTargetY;
            lastTargetY = followTarget.transform.position.y;

            Vector3 cameraEndPos = transform.position;
            cameraEndPos.y = StartYDis + followTarget.transform.position.y;
            cameraEndPos.x = StartXDis + followTarget.transform.position.x;

            transform.position = cameraEndPos;

        }else if(currentState == CamState.GoToChest)
        {
            Vector3 rotateCenterPos = MonoSingleton<GameData>.Instance.EndPlatRoot.transform.position;

            if (Time.time < EndRotTime)
            {
                // Progress runs from 0 to 1 over the one second set in GotoChest, so the orbit
                // rotation lerps from identity to FinalRot, which is -30 degrees about Y.
                Quaternion nowRot = Quaternion.Lerp(Quaternion.Euler(0,0,0), FinalRot, (Time.time - StartRotTime) / (EndRotTime - StartRotTime));

                // The FOV narrows linearly from 60 to 30; at half progress it is 45.
                float fieldOfView = 60f - 30 * (Time.time - StartRotTime) / (EndRotTime - StartRotTime);

                Vector3 todiffPos = (StartGoToChestPos - rotateCenterPos);
                // Rotates the starting offset from the platform centre by the current orbit angle,
                // so the camera circles the platform at a constant distance.
                todiffPos = nowRot * todiffPos + rotateCenterPos;
                transform.position = todiffPos;

                Vector3 finalRotEu = nowRot.eulerAngles;
                Vector3 startRotEU = StartGoToChestRot.eulerAngles;
                // Keeps the starting pitch and roll and adds the orbit yaw to the starting yaw, so
                // the view turns along with the orbit.
                finalRotEu.x = startRotEU.x;
                finalRotEu.z = startRotEU.z;
                finalRotEu.y += startRotEU.y;
                transform.localRotation = Quaternion.Euler(finalRotEu);
                controllCamera.fieldOfView = fieldOfView;
            }
            else
            {
                // Snaps to the final point, angle and FOV, drops to Stay and hands control to the
                // player's WaitGotoChest.
                Quaternion nowRot = FinalRot;
                Vector3 todiffPos = (StartGoToChestPos - rotateCenterPos);
                todiffPos = nowRot * todiffPos + rotateCenterPos;
                transform.position = todiffPos;
                transform.localRotation = Quaternion.Euler(StartGoToChestRot.eulerAngles.x, FinalRot.eulerAngles.y + StartGoToChestRot.eulerAngles.y, StartGoToChestRot.eulerAngles.z);
                controllCamera.fieldOfView = 30f;

                currentState = CamState.Stay;

                MonoSingleton<PlayerControll>.Instance.WaitGotoChest();
            }
        }



        // While following, the FOV eases toward the value set by SetTargetFov: it widens at
        // FOVSpeed per second and narrows twice as fast. The 0.1 band keeps it from jittering
        // around the target.
        if (currentState == CamState.Follow)
        {
            if (Mathf.Abs(targetFOV - controllCamera.fieldOfView) > 0.1f)
            {
                if (controllCamera.fieldOfView < targetFOV)
                {
                    controllCamera.fieldOfView += FOVSpeed * Time.deltaTime;
                }
                else
                {
                    controllCamera.fieldOfView -= FOVSpeed * 2 * Time.deltaTime;
                }
            }
        }

    }

    public void Restart()
    {
        currentState = CamState.Stay;

        // Returns to the pose recorded in Start with a 60 degree FOV; Stay lets a later
        // StartFollow take over.
        transform.position = StartPos;
        transform.localRotation = StartRot;
        controllCamera.fieldOfView = 60;
    }

    public void GotoChest()
    {
        currentState = CamState.GoToChest;

        // The pose captured here is the orbit's origin, while the platform position is read fresh
        // each frame in LateUpdate.
        StartGoToChestPos = transform.position;
        StartGoToChestRot = transform.localRotation;

        StartRotTime = Time.time;
        EndRotTime = StartRotTime + 1;

        FinalRot = Quaternion.Euler(0f, -30f, 0f);
    }

    public void SetTargetFov(float fov)
    {
        // Only applied while following; LateUpdate moves the FOV toward this value gradually.
        targetFOV = fov;
    }
}
