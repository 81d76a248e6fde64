/*
 * Non-generic [Serializable] subclasses of UnityEvent, so fields of these event types can be
 * serialized and edited in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UnityEventBool : UnityEvent<bool> {}

[System.Serializable]
public class UnityEventFloat : UnityEvent<float> {}

[System.Serializable]
public class UnityEventInteger : UnityEvent<int> {}

[System.Serializable]
public class UnityEventString : UnityEvent<string> {}
