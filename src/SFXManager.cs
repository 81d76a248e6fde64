/*
 * Plays sound effects on pooled objects that carry an AudioSource and an SFXMonitor, optionally
 * after a delay, at a position, with a random pitch, or using a clip picked from a list. Playback
 * runs in a coroutine on the singleton, which waits, checks recent plays, then sets up and starts
 * a pooled source. Start times are kept per clip in a static dictionary, so callers can skip a
 * clip that started within isPlayingThreshold seconds. The SFXMonitor on each object reports
 * progress to an optional ISFXListener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : SingletonBehaviour<SFXManager> {
    #region attributes
    public GameObject sfxBaseObject;

    public float baseVolume = 0.8f;

    /// <summary>
    /// Window in seconds, on the realtime clock, during which a clip counts as playing after it was
    /// started.
    /// </summary>
    public float isPlayingThreshold;

    public delegate void GetSFXListener(SFXMonitor listener);

    /// <summary>
    /// Maps each clip to the realtimeSinceStartup value of its latest start; entries are never
    /// removed.
    /// </summary>
    private static Dictionary<AudioClip, float> playing = new Dictionary<AudioClip, float>();
    #endregion attributes

    #region functions
    #region object functions
    protected override void OnInitialize() { CustomAwake(); }
    protected override void OnEnabling() { }
    protected override void OnDestroying() { }

    /// <summary>
    /// Creates a base object with both components when none is assigned. An assigned object missing
    /// either component only logs an error and is still used.
    /// </summary>
    private void CustomAwake() {
        if (sfxBaseObject == null) {
            sfxBaseObject = new GameObject("SFX Base");
            sfxBaseObject.transform.parent = transform;
            sfxBaseObject.transform.localPosition = Vector3.zero;
            sfxBaseObject.AddComponent<AudioSource>();
            sfxBaseObject.AddComponent<SFXMonitor>();
        } else if (sfxBaseObject.GetComponent<AudioSource>() == null || sfxBaseObject.GetComponent<SFXMonitor>() == null) {
            Debug.LogError("SFXManager: sfxBaseObject does not contain an AudioSource of SFXMonitor!");
        }
    }

    /// <summary>
    /// Takes an object from Pool.get based on sfxBaseObject and moves it to the given world
    /// position.
    /// </summary>
    private static AudioSource GetSoundObject(Vector3 position) {
        GameObject obj = Pool.get(SFXManager.Get().sfxBaseObject);
        Dump.me(obj);
        obj.transform.position = position;
        return obj.GetComponent<AudioSource>();
    }
    #endregion object functions
    #region static functions
    #region pitchy
    public static void PlayPitchyRandom(List<AudioClip> clips, float delay = 0f, bool checkPlaying = false) {
        PlayPitchyRandom(clips, Vector3.zero, delay, checkPlaying);
    }
    /// <summary>
    /// The list is checked here, so the chosen clip is passed on with checkPlaying false. A list
    /// counts as playing if any of its clips does.
    /// </summary>
    public static void PlayPitchyRandom(List<AudioClip> clips, Vector3 position, float delay = 0f, bool checkPlaying = false) {
        if (clips.Count == 0) {
            return;
        }
        if (checkPlaying && IsPlaying(clips)) {
            //already playing
            return;
        }

        PlayPitchy(clips.GetRandom(), position, delay, false);
    }

    public static void PlayPitchy(AudioClip clip, float delay = 0f, bool checkPlaying = false) {
        PlayPitchy(clip, Vector3.zero, delay, checkPlaying);
    }
    /// <summary>
    /// Unlike Play, this does not check whether the singleton exists.
    /// </summary>
    public static void PlayPitchy(AudioClip clip, Vector3 position, float delay = 0f, bool checkPlaying = false) {
        Get().StartCoroutine(Get().PlayPitchyDelayed(clip, position, delay, checkPlaying));
    }
    /// <summary>
    /// Delays at or below 1e-07 are treated as zero and nothing is yielded, so the sound starts
    /// inside the StartCoroutine call. The pitch is drawn between 0.9 and 1.1 through
    /// Randomg.Range.
    /// </summary>
    private IEnumerator PlayPitchyDelayed(AudioClip clip, Vector3 position, float delay = 0f, bool checkPlaying = false) {
        if (delay > 1e-07f) {
            yield return new WaitForSeconds(delay);
        }

        if (checkPlaying && IsPlaying(clip)) {
            //already playing
            yield break;
        }

        AudioSource source = GetSoundObject(position);
        source.pitch = Randomg.Range(0.9f, 1.1f);
        source.clip = clip;
        source.volume = baseVolume;
        source.Play();
        // A pooled object may still hold the listener of an earlier sound.
        source.GetComponent<SFXMonitor>().listener = null;

        SetPlaying(clip);
    }
    #endregion pitchy
    #region normal
    /// <summary>
    /// These overloads fill in position zero, the singleton's baseVolume, pitch 1 and delay 0 where
    /// no value is given, and all end in the Play overload that takes a volume and a bool.
    /// </summary>
    public static void PlayRandom(List<AudioClip> clips, bool checkPlaying = false) {
        PlayRandom(clips, Vector3.zero, Get().baseVolume, 1, 0, checkPlaying);
    }
    public static void PlayRandom(List<AudioClip> clips, float delay, bool checkPlaying = false) {
        PlayRandom(clips, Vector3.zero, Get().baseVolume, 1, delay, checkPlaying);
    }
    public static void PlayRandom(List<AudioClip> clips, float pitch, float delay, bool checkPlaying = false) {
        PlayRandom(clips, Vector3.zero, Get().baseVolume, pitch, delay, checkPlaying);
    }
    public static void PlayRandom(List<AudioClip> clips, float volume, float pitch, float delay, bool checkPlaying = false) {
        PlayRandom(clips, Vector3.zero, volume, pitch, delay, checkPlaying);
    }
    public static void PlayRandom(List<AudioClip> clips, Vector3 position, float volume, float pitch, float delay, bool checkPlaying) {
        if (clips.Count == 0) {
            return;
        }

        Play(clips.GetRandom(), position, volume, pitch, delay, checkPlaying);
    }

    /// <summary>
    /// Resolves to the overload that takes pitch and delay, so the clip plays at baseVolume, pitch
    /// 1, with no delay.
    /// </summary>
    public static void Play(AudioClip clip, ISFXListener listener, bool checkPlaying = false) {
        Play(clip, Vector3.zero, 1, 0, listener, checkPlaying);

    }
    public static void Play(AudioClip clip, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false) {
        Play(clip, Vector3.zero, pitch, delay, listener, checkPlaying);
    }
    /// <summary>
    /// Returns silently when no SFXManager instance exists; the volume here is always baseVolume.
    /// </summary>
    public static void Play(AudioClip clip, Vector3 position, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false) {
        if (SFXManager.Get() == null) {
            return;
        }

        SFXManager.Get().StartCoroutine(SFXManager.Get().PlayDelayed(clip, position, SFXManager.Get().baseVolume, pitch, delay, listener, checkPlaying));
    }
    public static void Play(AudioClip clip, Vector3 position, float volume, float pitch, float delay, ISFXListener listener = null, bool checkPlaying = false) {
        if (SFXManager.Get() == null) {
            return;
        }

        SFXManager.Get().StartCoroutine(SFXManager.Get().PlayDelayed(clip, position, volume, pitch, delay, listener, checkPlaying));
    }
    public static void Play(AudioClip clip, Vector3 position, float volume, float pitch, float delay, bool checkPlaying) {
        if (SFXManager.Get() == null) {
            return;
        }

        SFXManager.Get().StartCoroutine(SFXManager.Get().PlayDelayed(clip, position, volume, pitch, delay, null, checkPlaying));
    }
    /// <summary>
    /// The listener is assigned after Play, and SFXMonitor raises OnSFXStart on its first Update
    /// that finds the source playing.
    /// </summary>
    private IEnumerator PlayDelayed(AudioClip clip, Vector3 position, float volume = 1, float pitch = 1, float delay = 0, ISFXListener listener = null, bool checkPlaying = false) {
        if (delay > 1e-07f) {
            yield return new WaitForSeconds(delay);
        }

        if (checkPlaying && IsPlaying(clip)) {
            //already playing
            yield break;
        }
        
        AudioSource source = GetSoundObject(position);
        source.pitch = pitch;
        source.clip = clip;
        source.volume = volume;
        source.Play();
        source.GetComponent<SFXMonitor>().listener = listener;

        SetPlaying(clip);
    }
    #endregion normal
    #region checking if a clip is playing
    /// <summary>
    /// Records the start time even when the clip is already present, overwriting the earlier time;
    /// null clips are not tracked.
    /// </summary>
    private static void SetPlaying(AudioClip clip) {
        if (playing == null) {
            return;
        }
        if (clip == null) {
            return;
        }

        if (!playing.ContainsKey(clip)) {
            playing.Add(clip, 0f);
        }

        playing[clip] = Time.realtimeSinceStartup;
    }

    public static bool IsPlaying(List<AudioClip> clips) {
        foreach (AudioClip clip in clips) {
            if (IsPlaying(clip)) {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Example: with a threshold of 0.1 and a clip started at 10.00, at 10.05 the check is 10.00
    /// &gt; 9.95, so the clip counts as playing; at 10.20 it no longer does. This measures time
    /// since the start, not whether the source is still audible.
    /// </summary>
    public static bool IsPlaying(AudioClip clip) {
        if (playing.ContainsKey(clip)) {
            return playing[clip] > Time.realtimeSinceStartup - SFXManager.Get().isPlayingThreshold;
        }

        return false;
    }
    #endregion checking if a clip is playing
    #endregion static functions
    #endregion functions
}
