using UnityEngine.Networking;

/// <summary>
/// Messages routed by NetworkMessageManager; each one names its own message id.
/// </summary>
public abstract class DortezaMessageBase : MessageBase
{
	public abstract short GetMessageID();
}
