/*
 * Serializable min and max float bounds with no behavior.
 */
using System;

[Serializable]
class ProgressBar {
    public float min, max;
}
