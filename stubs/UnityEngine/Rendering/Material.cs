// Stand-in for Unity's Material and Shader: plain holders of the property values set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A property never set reads as the common shaders' default: color white, float 0, vector zero,
	/// texture null, offset zero, scale one.</summary>
	public class Material : Object
	{
		// The property tables; Instantiate copies a Material memberwise, so a copy that finds
		// tables of another owner takes its own before use.
		sealed class Properties
		{
			internal Material owner;
			internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
			internal readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
			internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
			internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
			internal readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
			internal Properties(Material owner) { this.owner = owner; }
			internal Properties CopyFor(Material owner)
			{
				Properties p = new Properties(owner);
				foreach (var kv in floats) p.floats[kv.Key] = kv.Value;
				foreach (var kv in vectors) p.vectors[kv.Key] = kv.Value;
				foreach (var kv in textures) p.textures[kv.Key] = kv.Value;
				foreach (var kv in offsets) p.offsets[kv.Key] = kv.Value;
				foreach (var kv in scales) p.scales[kv.Key] = kv.Value;
				return p;
			}
		}

		Properties _properties;
		Properties properties { get { if (!ReferenceEquals(_properties.owner, this)) _properties = _properties.CopyFor(this); return _properties; } }

		public Material(Shader shader) { name = string.Empty; this.shader = shader; _properties = new Properties(this); }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_properties = source.properties.CopyFor(this);
		}

		public Shader shader { get; set; }
		/// <summary>2000 (Geometry) until set.</summary>
		public int renderQueue { get; set; } = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { properties.floats[propertyName] = value; }
		// Colors and vectors share one table, as in Unity.
		public void SetColor(string propertyName, Color color) { properties.vectors[propertyName] = color; }
		public Color GetColor(string propertyName) { Vector4 v; return properties.vectors.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { properties.textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return properties.textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties.offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return properties.offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties.scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return properties.scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
	}

	public sealed class Shader : Object
	{
		Shader() { }

		// Global shader values feed what is drawn; nothing is drawn here.
		public static void SetGlobalVector(string propertyName, Vector4 vec) { }
	}
}
