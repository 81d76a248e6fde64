/*
 * Applies app-wide options from inspector flags. Start pushes screen sleep, cursor visibility and
 * background running to the engine. Update watches keys to quit, pause the editor or, in debug
 * builds, change the time scale, and a pause can quit the app. Get returns the live instance,
 * finding or creating one, and the static setters write both the engine value and that instance's
 * flag.
 */
using UnityEngine;

public class GeneralSettings : MonoBehaviour {

    private static GeneralSettings instance;

    public bool showCursor = true;
    public bool runInBackground = true;
    public bool screenCanSleep;
    public bool quitOnUnfocus;
    public bool quitOnEscape = true;
    public bool pauseEditorOnP = true;

    public bool crashReportingDevelopment = true;
    [Header("Unity Game Performance")]
    public bool crashReportingEditor;
    public bool crashReportingLive = true;

    void Awake() {
        instance = this;
        CustomAwake();
    }

    /// <summary>
    /// Searches the scene before making a new GameObject, so repeated calls return the same
    /// instance.
    /// </summary>
    public static GeneralSettings Get() {
        if (instance == null) {
            instance = FindObjectOfType<GeneralSettings>();
        }

        if (instance == null) {
            GameObject obj = new GameObject();
            obj.name = "GeneralSettings";
            instance = obj.AddComponent<GeneralSettings>();
        }

        return instance;
    }

    void OnDestroy() {
        instance = null;
    }

    void CustomAwake() {
    }

    void Start() {
        // basic
        SetScreenCanSleep(screenCanSleep);
        ShowCursor(showCursor);
        SetRunInBackground(runInBackground);
    }

    void OnApplicationPause(bool value) {
        // Quits only when quitOnUnfocus is set and the callback reports that the app is being
        // paused.
        if (quitOnUnfocus && value) {
            Application.Quit();
        }
    }

    void Update() {
        if (quitOnEscape && Input.GetKeyUp(KeyCode.Escape)) {
            Application.Quit();
        }

        if (pauseEditorOnP && Input.GetKeyDown(KeyCode.P)) {
            Debug.Break();
        }

        if (Debug.isDebugBuild) {
            if (Input.GetKeyUp(KeyCode.PageUp)) {
                // Each press scales time by 1.25, so two presses from 1 give 1.5625; PageDown
                // divides by the same factor.
                Time.timeScale *= 1.25f;
            }

            if (Input.GetKeyUp(KeyCode.PageDown)) {
                Time.timeScale /= 1.25f;
            }

            if (Input.GetKeyUp(KeyCode.Home)) {
                Time.timeScale = 1f;
            }

            if (Input.GetKeyUp(KeyCode.End)) {
                Time.timeScale = 10f;
            }
        }
    }

    /// <summary>
    /// Reads instance directly, so Awake or Get must have set it before this runs.
    /// </summary>
    public static void SetScreenCanSleep(bool screenCanSleep) {
        instance.screenCanSleep = screenCanSleep;
        Screen.sleepTimeout = screenCanSleep ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
    }

    public static void ShowCursor(bool showCursor) {
        instance.showCursor = showCursor;
        Cursor.visible = showCursor;
    }

    public static void SetRunInBackground(bool runInBackground) {
        instance.runInBackground = runInBackground;
        Application.runInBackground = runInBackground;
    }
}
