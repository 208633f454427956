/// <summary>
/// Kind of a CEventMessage.
/// </summary>
public enum EventMessageID
{
	None
}
