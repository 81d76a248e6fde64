/*
 * Queues and triggers device vibrations. Initialize runs at most once and tries to reach a
 * vibrator through the FakeAndroidJavaClass lookups. If that fails and useFallback is off, Awake
 * sets quit, which stops Update and the DelayedVibrate methods. DelayedVibrate stores a timed job
 * on the instance from Get, and Update fires and removes jobs whose time has come. The Vibrate
 * overloads use the vibrator on Android, or otherwise call Handheld.Vibrate when no instance
 * exists or useFallback is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VibrationManager : MonoBehaviour {
    /// <summary>
    /// A base job is a plain vibration; the subclasses add a length in milliseconds or a pattern
    /// with a repeat value.
    /// </summary>
    public class VibrationJob {
        public float time;
    }

    public class LengthyVibrationJob : VibrationJob {
        public long ms;
    }

    public class PatternedVibrationJob : VibrationJob {
        public long[] pattern;
        public int repeat;
    }

    static FakeAndroidJavaClass unityPlayer = null;
    static FakeAndroidJavaObject currentActivity;
    static FakeAndroidJavaObject vibrator;

    /// <summary>
    /// Shared across instances: initialized limits Initialize to one attempt, success records that
    /// a vibrator was found, and quit disables queuing and Update.
    /// </summary>
    static bool initialized;
    static bool success;
    static bool quit;

    public bool useFallback;
    private static VibrationManager instance;
    private List<VibrationJob> vibrationJobs = new List<VibrationJob>();

    void Awake() {
        instance = this;
        CustomAwake();
    }

    public static VibrationManager Get() {
        if (instance == null) {
            instance = FindObjectOfType<VibrationManager>();
        }

        if (instance == null) {
            GameObject obj = new GameObject();
            obj.name = "VibrationManager";
            instance = obj.AddComponent<VibrationManager>();
        }

        return instance;
    }

    void OnDestroy() {
        instance = null;
    }

    void CustomAwake() {
        Initialize();
        if (!success && !useFallback) {
            quit = true;
        }
    }

    static void Initialize() {
        if (initialized) {
            return;
        }

        initialized = true;

        // Each null lookup returns early and leaves success false, so later calls skip the
        // vibrator.
        try {
            unityPlayer = new FakeAndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (unityPlayer == null) {
                return;
            }

            currentActivity = unityPlayer.GetStatic<FakeAndroidJavaObject>("currentActivity");

            if (currentActivity == null) {
                return;
            }

            vibrator = currentActivity.Call<FakeAndroidJavaObject>("getSystemService", "vibrator");
            if (vibrator == null) {
                return;
            }
        } catch (Exception e) {
            Debug.Log("Could not load Android vibrator: " + e);
        }


        success = true;
    }

    void Update() {
        if (quit) {
            return;
        }


        // Removing at i steps back, so the job shifted into its place runs in the same frame.
        for (int i = 0; i < vibrationJobs.Count; i++) {
            // Jobs are due once Time.time reaches their time; several can fire in one frame.
            if (vibrationJobs[i].time <= Time.time) {
                Vibrate(vibrationJobs[i]);
                vibrationJobs.RemoveAt(i--);
            }
        }
    }

    static void Vibrate(VibrationJob job) {
        // The job's type picks the overload; a base VibrationJob falls through to the plain one.
        if (job is LengthyVibrationJob) {
            Vibrate((job as LengthyVibrationJob).ms);
        } else if (job is PatternedVibrationJob) {
            PatternedVibrationJob pj = (job as PatternedVibrationJob);
            Vibrate(pj.pattern, pj.repeat);
        } else {
            Vibrate();
        }
    }

    public static void Vibrate() {
        Initialize();

        if (isAndroid() && success) {
            vibrator.Call("vibrate");
        } else if (instance == null || instance.useFallback) {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Creates the manager through Get() when none exists yet.
    /// </summary>
    public static void DelayedVibrate(float delay) {
        if (quit) {
            return;
        }
        // Delay is in seconds of Time.time: delay 0.5 at time 10 fires on the first Update at or
        // after 10.5.
        Get().vibrationJobs.Add(new VibrationJob() { time = Time.time + delay });
    }

    public static void DelayedVibrate(float delay, long milliseconds) {
        if (quit) {
            return;
        }
        Get().vibrationJobs.Add(new LengthyVibrationJob(){ ms=milliseconds, time = Time.time + delay });
    }

    public static void DelayedVibrate(float delay, long[] pattern, int repeat=1) {
        if (quit) {
            return;
        }
        Get().vibrationJobs.Add(new PatternedVibrationJob(){ pattern=pattern, repeat=repeat, time = Time.time + delay});
    }

    public static void Vibrate(long milliseconds) {
        Initialize();

        if (isAndroid() && success) {
            vibrator.Call("vibrate", milliseconds);
        } else if (instance == null || instance.useFallback) {
            Handheld.Vibrate();
        }
    }

    public static void Vibrate(long[] pattern, int repeat=1) {
        Initialize();

        if (isAndroid() && success) {
            vibrator.Call("vibrate", pattern, repeat);
        } else if (instance == null || instance.useFallback) {
            Handheld.Vibrate();
        }
    }

    public static bool HasVibrator() {
        return isAndroid();
    }

    public static void Cancel() {
        Initialize();

        if (isAndroid() && success) {
            vibrator.Call("cancel");
        }
    }

    static bool isAndroid() {
        // Always false here, so every Vibrate takes the fallback branch, Cancel does nothing and
        // HasVibrator reports false.
        return false;
    }
}
