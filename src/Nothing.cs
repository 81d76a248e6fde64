/// <summary>
/// Empty field type for fields that only carry an inspector attribute such as [Buttons].
/// </summary>
[System.Serializable]
public class Nothing {
}
