/*
 * Three classes whose members do nothing. Constructors are empty, GetStatic and the
 * object-returning Call return null, the generic Call returns default, and Handheld.Vibrate has no
 * effect. VibrationManager calls these, so its lookup never finds a vibrator.
 */
using UnityEngine;

public class FakeAndroidJavaClass {

    public FakeAndroidJavaClass(string p) {
    }

    internal FakeAndroidJavaObject GetStatic<T1>(string p) {
        return null;
    }
}

public class Handheld {

    public Handheld() {
    }

    internal static void Vibrate() {
    }
}

public class FakeAndroidJavaObject {

    public FakeAndroidJavaObject() {
    }

    internal FakeAndroidJavaObject Call<T1>(string p1, string p2) {
        return null;
    }

    internal void Call(string p) {
    }

    internal void Call(string p, long milliseconds) {
    }

    internal void Call(string p, long[] pattern, int repeat) {
    }

    internal T Call<T>(string p) {
        return default(T);
    }
}
