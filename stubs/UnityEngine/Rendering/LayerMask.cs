// Stand-in for Unity's LayerMask: a bit mask of layers, with Unity's builtin layer names (no user layers are defined).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = BuiltinNames();
		static string[] BuiltinNames()
		{
			string[] n = new string[32];
			for (int i = 0; i < n.Length; i++) n[i] = string.Empty;
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}

		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

		public static string LayerToName(int layer) { return layer < 0 || layer >= names.Length ? string.Empty : names[layer]; }
		/// <summary>-1 for a name that is no layer.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(names, layerName);
		}
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
