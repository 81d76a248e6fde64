/// <summary>
/// Whether a device runs as the controller or as a client.
/// </summary>
public enum GameRole
{
	CONTROLLER,
	CLIENT
}
