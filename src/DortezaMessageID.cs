/// <summary>
/// Ids of the DortezaMessageBase messages, apart from CustomMessageTypes.
/// </summary>
public enum DortezaMessageID : short
{
    EscapeRoomStateMessage = 200
}
