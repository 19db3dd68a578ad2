/*
 * Two-state prefab hide mode, either Open or Closed.
 */
namespace PrefabEvolution
{
	public enum PrefabHideMode
	{
		Open,
		Closed
	}
}
