/// <summary>
/// An event sent through CoreEventSystem; listeners get the dispatched object as it is, so a
/// subclass carries its own data.
/// </summary>
public class CoreEvent
{
	public string type;
	public object data;

	public CoreEvent(string type, object data)
	{
		this.type = type;
		this.data = data;
	}
}
