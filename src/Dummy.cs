/*
 * Draws an editor gizmo: three coloured axis lines half of size long and an optional named icon.
 * The chosen icon is kept stored by both its number and its name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dummy : MonoBehaviour {
    #region attributes
    public enum DummyIcon {
        Circle, Star, Flash, Pin, Pin1, Pin2, Pin3, None
    }

    public DummyIcon icon;
    public float size = 1f;

    [HideInInspector] public string iconName = string.Empty;
    [HideInInspector] public int iconNumber = -1;
    #endregion attributes

    #region functions
    /// <summary>
    /// The red, green and blue lines follow the object's local X, Y and Z axes, since
    /// TransformPoint applies its rotation and scale. DrawIcon looks in the Gizmos folder for an
    /// image named Dummy_ followed by the enum name.
    /// </summary>
    private void OnDrawGizmos() {
        CheckIcon();

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.TransformPoint(Vector3.right * size * 0.5f));

        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.TransformPoint(Vector3.up * size * 0.5f));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.TransformPoint(Vector3.forward * size * 0.5f));

        if (icon != DummyIcon.None) {
            Gizmos.DrawIcon(transform.position, "Dummy_" + icon.ToString(), true);
        }
    }

    /// <summary>
    /// When the number changes, the stored number and name are refreshed. When the number matches
    /// but the names differ, the stored name wins and icon becomes the value with that name, if one
    /// exists; for example, iconName "Pin" restores Pin even if its stored number now names another
    /// value.
    /// </summary>
    private void CheckIcon() {
        if ((int)icon != iconNumber) {
            iconNumber = (int)icon;
            iconName = icon.ToString();
        } else if (iconName != icon.ToString()) {
            foreach (var e in EnumUtils.List<DummyIcon>()) {
                if (e.ToString() == iconName) {
                    icon = e;
                }
            }
        }
    }
    #endregion functions
}
