// Stand-in for the vibrator plugin's Java class com.plugins.unity.vibrator.VibratorActivity: pulses are printed.
using System;

namespace com.plugins.unity.vibrator
{
    public class VibratorActivity
    {
        static readonly VibratorActivity instance = new VibratorActivity();

        public static VibratorActivity getInstance(string name) => instance;

        public void StartShock(long ms, int amplitude) => Console.WriteLine("Vibrate " + ms + " ms, amplitude " + amplitude);
    }
}
