/// <summary>
/// An event sent through CoreEventSystem; listeners get the dispatched object as it is, so a
/// subclass carries its own data. The callers pass no data of their own (null).
/// </summary>
public class CoreEvent
{
	public string type;

	public CoreEvent(string type, object data)
	{
		this.type = type;
	}
}
