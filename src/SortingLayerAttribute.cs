using UnityEngine;
/// <summary>
/// Marker with no data; any handling lives in a drawer that targets this type.
/// </summary>
public class SortingLayerAttribute : PropertyAttribute
{
    public SortingLayerAttribute() { }
}
