/// <summary>
/// A scene event, e.g. "CoreSceneEvent_sceneStateChange".
/// </summary>
public class CoreSceneEvent : CoreEvent
{
	public CoreSceneEvent(string type) : base(type, null)
	{
	}
}
