using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs actions after a delay from its own Update, so a zero delay runs on the next frame, never at
/// once. It lives across screen changes.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer instance;

    class Delay
    {
        public float time;
        public int frame;
        public Action action;
    }

    readonly List<Delay> delays = new List<Delay>();

    public static Timer Instance
    {
        get
        {
            if (!instance)
            {
                instance = new GameObject("Timer").AddComponent<Timer>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public void DelayInvoke(float seconds, Action action)
    {
        delays.Add(new Delay { time = Time.time + seconds, frame = Time.frameCount, action = action });
    }

    void Update()
    {
        // The small margin keeps float sums of frame steps from missing a due time by one frame.
        foreach (var delay in delays.Where(d => d.time <= Time.time + 0.0001f && d.frame < Time.frameCount).OrderBy(d => d.time).ToList())
        {
            delays.Remove(delay);
            delay.action();
        }
    }
}
