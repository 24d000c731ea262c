/*
 * Test panel for vibration. Two sliders set the amplitude and duration, and their labels mirror
 * the values at Start and on each change. StartVibrator restarts a coroutine that fires ten
 * vibration calls 0.1 s apart through a Java plugin object, which is fetched once on first use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TestVibrator : MonoBehaviour
{
    public Slider slider_amplitude;
    public Text text_sider_amplitude;
    public Slider slider_milliseconds;
    public Text text_sider_milliseconds;
    AndroidJavaClass jc = null;
    AndroidJavaObject jo = null;
    // Use this for initialization
    void Start()
    {
        OnValueChange_Sider_amplitude();
        OnValueChange_Sider_milliseconds();
    }

    public void OnValueChange_Sider_amplitude()
    {
        text_sider_amplitude.text = slider_amplitude.value.ToString();
    }

    public void OnValueChange_Sider_milliseconds()
    {
        text_sider_milliseconds.text = slider_milliseconds.value.ToString();
    }

    void IniAnroid()
    {
        if (jo == null)
        {
            jc = new AndroidJavaClass("com.plugins.unity.vibrator.VibratorActivity");
            jo = jc.CallStatic<AndroidJavaObject>("getInstance", "Main");
        }
    }
    public void StartVibrator()
    {
        // Stopping by name first keeps only one burst running when the button is pressed again.
        StopCoroutine("BuyAnimator");
        StartCoroutine("BuyAnimator");
    }

    IEnumerator BuyAnimator()
    {
        // The slider values are read once, so moving a slider mid-burst does not change that
        // burst. The loop makes 9 calls with 0.1 s waits, and a tenth call follows the loop.
        long time = (int)slider_milliseconds.value;
        int amplitude = (int)slider_amplitude.value;
        int count = 9;
        while (count > 0)
        {
            StartVibrator(time, amplitude);
            count--;
            yield return new WaitForSeconds(0.1f);
        }
        StartVibrator(time, amplitude);
    }
    public void StartVibrator(long time, int amplitude)
    {
        IniAnroid();
        jo.Call("StartShock", time, amplitude);
    }
}
