/*
 * On start, shifts the container's offsetMax by V2.up and offsetMin by V2.down, then restores both
 * saved offsets 0.02 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollHack : MonoBehaviour
{
    public RectTransform            container;

    private Vector2                 offsetMax;
    private Vector2                 offsetMin;

    private void Start()
    {
        offsetMax               = container.offsetMax;
        offsetMin               = container.offsetMin;

        container.offsetMax     = offsetMax + V2.up;
        container.offsetMin     = offsetMin + V2.down;

        // Invoke finds the method by name, so renaming Undo silently stops the restore.
        Invoke( "Undo", 0.02f ); // I know it's hacky
    }

    private void Undo()
    {
        container.offsetMax     = offsetMax;
        container.offsetMin     = offsetMin;
    }
}
