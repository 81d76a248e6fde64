using UnityEngine.Events;

/// <summary>
/// A finished gesture; concrete because Unity cannot serialize generic UnityEvent&lt;T&gt; fields.
/// </summary>
[System.Serializable]
public class GestureEvent : UnityEvent<GestureResult> {}
