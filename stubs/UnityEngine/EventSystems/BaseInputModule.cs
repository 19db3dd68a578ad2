// Stand-in for uGUI's BaseInputModule: the input module an EventSystem uses; activation is a no-op.
namespace UnityEngine.EventSystems
{
	public abstract class BaseInputModule : UIBehaviour
	{
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
	}
}
