// Stand-in for Unity's RenderSettings and Graphics: fog and ambient settings as plain values; nothing is rendered.
namespace UnityEngine
{
	public enum FogMode { Linear, Exponential, ExponentialSquared }
	public enum RenderTextureFormat { ARGB32 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
