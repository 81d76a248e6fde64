/// <summary>
/// Set in GestureResult.type; GestureManager's detector indexes don't follow this order.
/// </summary>
public enum GestureType
{
    TOUCH,
    TAP,
    HOLD,
    DRAG,
    SWIPE,
    PINCH,
    SHAKE
}
