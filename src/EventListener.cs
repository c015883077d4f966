/// <summary>
/// Implemented by everything that listens to EventHandler; each class registers and unregisters
/// its own events.
/// </summary>
public interface EventListener
{
	void EventHandlerCallBack(EventId type, object data);
}
