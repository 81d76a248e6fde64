/*
 * Holds the action that BulletManager queues when this button is the selected object during a hit.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour
{
    public ButtonAction actionOnClick;
}
