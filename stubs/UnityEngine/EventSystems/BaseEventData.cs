// Stand-in for uGUI's BaseEventData: the event data of one EventSystem.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}
}
