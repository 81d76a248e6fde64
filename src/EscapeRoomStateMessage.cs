/// <summary>
/// Sends one EscapeRoomState under the id DortezaMessageID.EscapeRoomStateMessage (200).
/// </summary>
public class EscapeRoomStateMessage : DortezaMessageBase
{
	public EscapeRoomState escapeRoomState;

	public override short GetMessageID()
	{
		return (short)DortezaMessageID.EscapeRoomStateMessage;
	}
}
