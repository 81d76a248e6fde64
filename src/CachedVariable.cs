using System;
using UnityEngine;

/// <summary>
/// Keeps the getter's value and asks the getter again once that value is older than maxAge seconds
/// of real time. The first Get always asks.
/// </summary>
public class CachedVariable<T> {
    private float maxAge;
    private Func<T> getter;
    private T value;
    private float lastUpdate;
    private bool cached;

    public CachedVariable(float maxAge, Func<T> getter) {
        this.maxAge = maxAge;
        this.getter = getter;
    }

    public T Get() {
        float now = Time.realtimeSinceStartup;
        if (!cached || now - lastUpdate > maxAge) {
            value = getter();
            lastUpdate = now;
            cached = true;
        }
        return value;
    }
}
