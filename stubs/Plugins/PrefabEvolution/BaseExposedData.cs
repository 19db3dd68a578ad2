// Stand-in for the PrefabEvolution package's exposed-property base: an id per exposed entry.
namespace PrefabEvolution
{
	[System.Serializable]
	public class BaseExposedData
	{
		public int Id;
	}
}
