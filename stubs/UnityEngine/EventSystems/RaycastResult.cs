// Stand-in for uGUI's RaycastResult: one hit of EventSystem.RaycastAll (nothing is drawn, so the stand-in never makes one).
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}
}
