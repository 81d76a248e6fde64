/*
 * Checks the app's sound, vibration, battery, camera, resolution and NFC components against what
 * they leave behind: playing AudioSources and Pool children, a private list of vibration jobs, UI
 * sizes and sprites, Screen and Time values, Host flags and log lines. Each test calls Load or
 * Host.LoadScene, issues Run commands such as wait, send, set and key, and then asserts on objects
 * found by name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Sounds, vibration, battery, camera, resolution, settings and NFC.
public class DeviceJobsTests : AppTest
{
    class Listener : ISFXListener
    {
        public List<string> heard = new List<string>();
        public void OnSFXStart(AudioSource source) => heard.Add("start");
        public void OnSFXUpdate(AudioSource source, float time) => heard.Add("update");
        public void OnSFXEnd(AudioSource source) => heard.Add("end");
    }

    static int Playing() => Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying);

    [Fact]
    public void SoundsPlayWhenDueOnPooledSourcesSkipRepeatsAndReportToTheirListener()
    {
        Load();
        var clip = AudioClip.Create("beep", 0.5f);
        var listener = new Listener();
        SFXManager.Play(clip, listener);
        SFXManager.Play(clip, 1, 0, null, true);
        SFXManager.PlayPitchy(clip, 0.3f);
        SFXManager.PlayRandom(new List<AudioClip> { clip }, 0.3f);
        // One source sounds at once and three by 0.4 seconds, so one of the four calls never
        // plays. With the clip 0.5 long, all of them have ended by 0.9 seconds.
        Assert.Equal(1, Playing());
        Run("wait 0.4");
        Assert.Equal(3, Playing());
        Run("wait 0.5");
        Assert.Equal(0, Playing());
        // Three sources were needed at the peak, and all three remain children of Pool after they
        // finish.
        Assert.Equal(3, Find("Pool").transform.childCount);
        // Distinct collapses the repeated update callbacks, leaving the order start, update, end.
        Assert.Equal(new[] { "start", "update", "end" }, listener.heard.Distinct());
        listener.heard.Clear();
        SFXManager.PlayPitchy(clip);                                        // reuses the listener's pooled object
        Run("wait 0.6");
        // The reused object no longer reports to the earlier listener.
        Assert.Empty(listener.heard);
        SFXManager.Play(clip, 1, 0, null, true);
        // With nothing else sounding, the repeat-flagged call now plays, and Pool then lists two
        // children where it had three.
        Assert.Equal((1, 2), (Playing(), Find("Pool").transform.childCount));
    }

    [Fact]
    public void DelayedVibrationsRunWhenDue()
    {
        Load();
        // vibrationJobs is private, so it is read through reflection on the scene's
        // VibrationManager.
        var jobs = (IList)typeof(VibrationManager).GetField("vibrationJobs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<VibrationManager>("VibrationManager"));
        VibrationManager.DelayedVibrate(0.5f);
        VibrationManager.DelayedVibrate(0.5f, 100);
        Run("send EffectsManager VibrateTiny", "wait 0.4");
        // Both jobs queued for 0.5 seconds are still pending at 0.4. After 0.2 more (0.6 in all),
        // both have run and left the list.
        Assert.Equal(2, jobs.Count);
        Run("wait 0.2");
        Assert.Empty(jobs);
        Assert.False(Logged("Error"));
    }

    [Fact]
    public void DelayedVibrationBeforeAnyManagerCreatesOne()
    {
        var quit = typeof(VibrationManager).GetField("quit", BindingFlags.NonPublic | BindingFlags.Static);
        quit.SetValue(null, false);                                         // a manager without a vibrator or fallback turns it on
        Host.LoadScene(() => { });
        VibrationManager.DelayedVibrate(0.5f);
        Assert.NotNull(Object.FindObjectOfType<VibrationManager>());
        // The static keeps its value between tests, so it is put back after the manager created
        // here has changed it.
        quit.SetValue(null, false);
    }

    [Fact]
    public void BatteryShowsLevelAndStatusAndTheCameraFillsTheScreenHeight()
    {
        // The reading is set before Load, so the first value the app can read is 0.5 and Charging.
        Host.SetBattery(0.5f, BatteryStatus.Charging);
        Load();
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.1");
        var level = (RectTransform)Find("BatteryLevel").transform;
        Assert.Equal((20f, "charging"), (level.sizeDelta.y, Find<Image>("BatteryStatus").sprite.texture.name));
        var camera = Find<RawImage>("CameraView");
        Assert.True(((WebCamTexture)camera.texture).isPlaying);
        // The camera view takes the 1920 by 1080 screen size that Host.Reset sets.
        Assert.Equal(new Vector2(1920, 1080), ((RectTransform)camera.transform).sizeDelta);
        Host.SetBattery(1, BatteryStatus.Full);
        Run("wait 2.1");
        // The status sprite follows the new reading within 2.1 seconds while the bar still shows
        // 20. At level 1 the bar reaches 40, twice its height at 0.5, only after 5 more seconds.
        Assert.Equal((20f, "full"), (level.sizeDelta.y, Find<Image>("BatteryStatus").sprite.texture.name));
        Run("wait 5");
        Assert.Equal(40, level.sizeDelta.y);
    }

    [Fact]
    public void ResolutionScalesTheStartSizeAndKeysSetTimeScalePauseAndQuit()
    {
        Load();
        // sleepTimeout and runInBackground differ from the SystemSetting and false that Host.Reset
        // leaves, while Cursor.visible stays true.
        Assert.Equal((SleepTimeout.NeverSleep, true, true), (Screen.sleepTimeout, Cursor.visible, Application.runInBackground));
        Run("send ResolutionManager SetHalfResolution", "send ResolutionManager SetQuarterResolution");
        // Each setting scales the original 1920 by 1080, not the current size: half then quarter
        // gives 480 by 270, not 240 by 135.
        Assert.Equal((480, 270), (Screen.width, Screen.height));
        Run("send ResolutionManager SetThreeQuarterResolution");
        Assert.Equal((1440, 810), (Screen.width, Screen.height));
        Run("send ResolutionManager SetOriginalResolution", "key PageUp", "key PageUp", "key PageDown");
        // Two PageUp presses and one PageDown leave timeScale at 1.25.
        Assert.Equal((1920, 1080, 1.25f), (Screen.width, Screen.height, Time.timeScale));
        Run("key End");
        Assert.Equal(10, Time.timeScale);
        Run("key Home", "key P");
        // Home returns timeScale to 1, and P asks for a break without quitting.
        Assert.Equal((1f, true, false), (Time.timeScale, Host.BreakRequested, Host.QuitRequested));
        Run("key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void NfcDebugButtonsRaiseReadAndLost()
    {
        Load();
        int lost = 0;
        Find<NFCListenerManager>("NFCListener").OnNfcTagLost.AddListener(() => lost++);
        Run("send NFCListener DebugRead", "send NFCListener DebugLost");
        Assert.True(Logged("NFC tag read: TAG-1"));
        Assert.Equal(1, lost);
    }
}
