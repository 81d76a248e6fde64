/*
 * Queues Unity Analytics custom events built through static calls, keeps undelivered ones in a
 * persisted stack and retries them. Callers start an event with NewEvent, attach typed parameters
 * with AddParameter, then hand it to the stack with SendEvent. The stack is loaded from OPrefs
 * under the key "AnalyticsStack" in Awake, and Update writes it back whenever it reports unsaved
 * changes. Each event carries its own user id, gender and birth year, captured when NewEvent runs,
 * so a retried event is sent with the user data it was created with.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour {
    #region attributes
    /// <summary>
    /// Events under construction: every AddParameter overload targets currentEvents.last(), and
    /// SendEvent takes one out with Pop before queuing it.
    /// </summary>
    private static List<CustomEvent> currentEvents = new List<CustomEvent>();

    [Serializable]
    private class EventStack {
        private bool unsaved = false;
        [SerializeField] private bool tooManyRequests = false;
        [SerializeField] private List<CustomEvent> stack = new List<CustomEvent>();

        public void AddCustomEvent(CustomEvent customEvent) {
            unsaved = true;
            stack.Add(customEvent);
            // Sending is tried at once, so an event only stays queued when Flush stops early.
            Flush();
        }

        public void Flush() {
            // The loop ends when the stack is empty or when a TooManyRequests result returns
            // early; in that case the head is not removed, so it is retried on the next Flush.
            while (stack.Count > 0) {
                CustomEvent trying = stack[0];
                AnalyticsResult result = trying.Send();

                switch (result) {
                    case AnalyticsResult.TooManyRequests:
                        // Only one analyticsTooManyRequests event is queued per throttling spell.
                        // The flag is cleared by the next Ok result, so a later throttle is
                        // reported again.
                        if (!tooManyRequests) {
                            CustomEvent error = new CustomEvent(trying, "analyticsTooManyRequests");
                            stack.Add(error);
                            tooManyRequests = true;
                            unsaved = true;
                        }
                        return;

                    case AnalyticsResult.Ok:
                        stack.Shift();
                        unsaved = true;
                        tooManyRequests = false;
                        break;

                    // Any other result drops the event and queues an analyticsError carrying the
                    // event name and the result. An analyticsError that fails in turn is dropped
                    // without a further report, which keeps the loop finite.
                    default:
                        stack.Shift();
                        unsaved = true;
                        if (trying.eventName != "analyticsError") {
                            CustomEvent error = new CustomEvent(trying, "analyticsError");
                            error.AddParameter(new CustomParameter("event", trying.eventName));
                            error.AddParameter(new CustomParameter("error", result.ToString()));
                            stack.Add(error);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns an empty stack when nothing has been saved yet; otherwise it rebuilds the stack
        /// from the stored JSON.
        /// </summary>
        public static EventStack LoadStack() {
            if (!OPrefs.HasKey("AnalyticsStack")) {
                return new EventStack();
            } else {
                return JsonUtility.FromJson<EventStack>(OPrefs.GetString("AnalyticsStack"));
            }
        }
        public bool NeedsSaving() {
            return unsaved;
        }
        /// <summary>
        /// Writes the whole queue as JSON each time; Update reaches this through
        /// SaveStackIfNecessary.
        /// </summary>
        public void SaveStack() {
            unsaved = false;
            OPrefs.SetString("AnalyticsStack", JsonUtility.ToJson(this));
        }
    }

    [Serializable]
    private class CustomEvent {
        [SerializeField] private string userid;
        [SerializeField] private Gender gender;
        [SerializeField] private int birthyear;
        [SerializeField] private List<CustomParameter> parameters = new List<CustomParameter>();

        public CustomEvent(string userid, Gender gender, int birthyear, string eventName) {
            this.userid = userid;
            this.gender = gender;
            this.birthyear = birthyear;
            this.eventName = eventName;
        }
        /// <summary>
        /// Copies only the user fields; the parameters of copyUser are not carried over, so the new
        /// event starts empty.
        /// </summary>
        public CustomEvent(CustomEvent copyUser, string eventName) {
            this.userid = copyUser.userid;
            this.gender = copyUser.gender;
            this.birthyear = copyUser.birthyear;
            this.eventName = eventName;
        }

        /// <summary>
        /// The field: target puts SerializeField on the backing field, which lets JsonUtility store
        /// an auto-property with a private setter.
        /// </summary>
        [field: SerializeField]
        public string eventName { get; private set; }

        public void AddParameter(CustomParameter parameter) {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Builds the parameter dictionary first, and Dictionary.Add throws if two parameters share
        /// a name. The Analytics user data is then set just before sending, so each event is
        /// reported with its own user.
        /// </summary>
        public AnalyticsResult Send() {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            for (int i = 0; i < parameters.Count; i++) {
                parameters[i].AddToDictionary(dictionary);
            }

            // A null or empty id becomes "nameless", and the change stays on the event, so a saved
            // retry keeps it too.
            if (userid == null || userid.Length == 0) {
                userid = "nameless";
            }

            Analytics.SetUserId(userid);
            Analytics.SetUserGender(gender);
            Analytics.SetUserBirthYear(birthyear);
            return Analytics.CustomEvent(eventName, dictionary);
        }
    }

    [Serializable]
    private class CustomParameter {
        [SerializeField] private string name;
        [SerializeField] private string value;
        [SerializeField] private Type type;

        public CustomParameter(string name, string value) {
            this.name = name;
            this.value = value;
            this.type = Type.String;
        }
        public CustomParameter(string name, int value) {
            this.name = name;
            this.value = value.ToString();
            this.type = Type.Int;
        }
        public CustomParameter(string name, float value) {
            this.name = name;
            this.value = value.ToString();
            this.type = Type.Float;
        }
        public CustomParameter(string name, bool value) {
            this.name = name;
            this.value = value.ToString();
            this.type = Type.Bool;
        }

        /// <summary>
        /// Example: new CustomParameter("score", 12) stores "12" with Type.Int and returns a boxed
        /// int 12 here. A bool true is stored as "True", which bool.Parse reads back, and string
        /// values take the default branch unchanged.
        /// </summary>
        public object GetTrueValue() {
            switch (type) {
                default: return value;
                case Type.Int: return int.Parse(value);
                case Type.Float: return float.Parse(value);
                case Type.Bool: return bool.Parse(value);
            }
        }

        public void AddToDictionary(Dictionary<string, object> dictionary) {
            dictionary.Add(name, GetTrueValue());
        }

        public enum Type { String, Int, Float, Bool }
    }
    #endregion attributes

    #region functions
    #region properties
    /// <summary>
    /// Write-only from outside. NewEvent reads these values when an event is created, so later
    /// changes do not alter events already started.
    /// </summary>
    public static string Userid { private get; set; }
    public static Gender Gender { private get; set; }
    public static int Birthyear { private get; set; }
    #endregion properties
    #region object functions
    private void Awake() {
        LoadStack();
    }

    /// <summary>
    /// Saves at most once per frame, and only when the stack has changed since the last save.
    /// </summary>
    private void Update() {
        SaveStackIfNecessary();
    }
    #endregion object functions
    #region static functions
    public static void SetUser(string userid, bool male, int birthyear) {
        SetUserID(userid);
        SetMale(male);
        SetBirthYear(birthyear);
    }
    /// <summary>
    /// Leaves the current Userid as it is.
    /// </summary>
    public static void SetUser(bool male, int birthyear) {
        SetMale(male);
        SetBirthYear(birthyear);
    }
    public static void SetUserID(string userid) {
        Userid = userid;
    }
    public static void SetMale(bool male) {
        Gender = male ? Gender.Male : Gender.Female;
    }
    public static void SetBirthYear(int birthyear) {
        Birthyear = birthyear;
    }

    public static void NewEvent(string name) {
        currentEvents.Add(new CustomEvent(Userid, Gender, Birthyear, name));
    }
    private static void NewEvent(CustomEvent copyUser, string name) {
        currentEvents.Add(new CustomEvent(copyUser, name));
    }
    public static void AddParameter(string name, string value) {
        if (currentEvents.Count > 0) {
            currentEvents.last().AddParameter(new CustomParameter(name, value));
        }
    }
    public static void AddParameter(string name, int value) {
        if (currentEvents.Count > 0) {
            currentEvents.last().AddParameter(new CustomParameter(name, value));
        }
    }
    public static void AddParameter(string name, float value) {
        if (currentEvents.Count > 0) {
            currentEvents.last().AddParameter(new CustomParameter(name, value));
        }
    }
    public static void AddParameter(string name, bool value) {
        if (currentEvents.Count > 0) {
            currentEvents.last().AddParameter(new CustomParameter(name, value));
        }
    }
    /// <summary>
    /// Requires LoadStack to have run; otherwise eventStack is null. Does nothing when no event was
    /// started. AddCustomEvent already flushes, so the second Flush only works on whatever is still
    /// queued after that.
    /// </summary>
    public static void SendEvent() {
        if (currentEvents.Count > 0) {
            CustomEvent customEvent = currentEvents.Pop();
            eventStack.AddCustomEvent(customEvent);
            eventStack.Flush();
        }
    }

    private static EventStack eventStack;
    /// <summary>
    /// Loads the saved queue once per run and then tries to deliver it; later calls only flush
    /// again.
    /// </summary>
    public static void LoadStack() {
        if (eventStack == null) {
            eventStack = EventStack.LoadStack();
        }

        eventStack.Flush();
    }
    public static void SaveStackIfNecessary() {
        if (eventStack.NeedsSaving()) {
            eventStack.SaveStack();
        }
    }
    #endregion static functions
    #endregion functions
}
