using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers on game time. MyGameManager calls Update once a frame; a due timer calls back once per
/// frame at most. Callbacks may add and remove timers; one removed during a pass does not fire.
/// </summary>
public class Scheduler : Singleton<Scheduler>
{
    private class Timer
    {
        public float Interval;
        public float Due;
        public bool Repeat;
        public Action Callback;
        public bool Removed;
    }

    private readonly List<Timer> timers = new List<Timer>();

    public void AddTimer(float seconds, bool repeat, Action callback)
    {
        if (callback == null)
        {
            return;
        }
        timers.Add(new Timer { Interval = seconds, Due = Time.time + seconds, Repeat = repeat, Callback = callback });
    }

    /// <summary>
    /// Removes every timer with this callback (equal delegates: same method, same target).
    /// </summary>
    public void RemoveTimer(Action callback)
    {
        for (int i = timers.Count - 1; i >= 0; i--)
        {
            if (timers[i].Callback == callback)
            {
                timers[i].Removed = true;
                timers.RemoveAt(i);
            }
        }
    }

    public void Update()
    {
        float now = Time.time;
        foreach (Timer timer in timers.ToArray())
        {
            if (timer.Removed || timer.Due > now)
            {
                continue;
            }
            // The owner of the callback is gone.
            UnityEngine.Object owner = timer.Callback.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                timer.Removed = true;
                timers.Remove(timer);
                continue;
            }
            if (timer.Repeat)
            {
                timer.Due = now + timer.Interval;
            }
            else
            {
                timer.Removed = true;
                timers.Remove(timer);
            }
            timer.Callback();
        }
    }
}
