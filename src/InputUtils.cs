using UnityEngine;

public static class InputUtils {
    /// <summary>
    /// True while any of the function keys F1 to F15 is held.
    /// </summary>
    public static bool IsFunctionKey() {
        for (KeyCode key = KeyCode.F1; key <= KeyCode.F15; key++) {
            if (Input.GetKey(key)) {
                return true;
            }
        }
        return false;
    }
}
