/*
 * Singleton that fetches the Java vibrator object in Start. StartVibrator passes the duration and
 * amplitude to its StartShock method unless the player's setting is VibrateOff.
 */
using UnityEngine;

public class VibrationManager : MonoSingleton<VibrationManager>
{

    AndroidJavaClass jc = null;
    AndroidJavaObject jo = null;
    // Use this for initialization

    void Start()
    {
        IniAnroid();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void IniAnroid()
    {
        if (jo == null)
        {
            jc = new AndroidJavaClass("com.plugins.unity.vibrator.VibratorActivity");
            jo = jc.CallStatic<AndroidJavaObject>("getInstance", "Main");
        }
    }
    public void StartVibrator(long time, int amplitude)
    {
        // The player's setting is checked on every call, so switching vibration off takes effect
        // at once.
        if (PlayerData.Instance.GetVibrate() == VibrateState.VibrateOff)
        {
            return;
        }
        jo.Call("StartShock", time, amplitude);
    }
}
