/*
 * Flips, shows or hides toToggle. Toggle reads activeInHierarchy, not activeSelf, so while a
 * parent is inactive it always sets the target active.
 */
using UnityEngine;

public class ToggleActive : MonoBehaviour {
    public GameObject toToggle;

    public void Toggle() {
        toToggle.SetActive(!toToggle.activeInHierarchy);
    }
    public void SetActive() {
        toToggle.SetActive(true);
    }
    public void SetInactive() {
        toToggle.SetActive(false);
    }
}
