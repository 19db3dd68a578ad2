// Stand-in for Unity's Resources and TextAsset: reads every folder named Resources (any case) under
// Application.dataPath; text files load as TextAsset, images as Texture2D or Sprite, "<name>.prefab"
// files as GameObject prefabs (PrefabLoader), "<name>.mat" files as Materials (of no shader; the file's
// text is not read), "<name>.obj" models as a Mesh (their "v" and triangle "f" lines). A prefab that
// is missing loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".tif", ".bmp", ".gif" };

		static IEnumerable<string> Roots()
		{
			if (!Directory.Exists(Application.dataPath)) return new string[0];
			return Directory.GetDirectories(Application.dataPath, "*", SearchOption.AllDirectories)
				.Where(d => string.Equals(Path.GetFileName(d), "Resources", StringComparison.OrdinalIgnoreCase))
				.OrderBy(d => d, StringComparer.Ordinal);
		}

		static IEnumerable<string> Files(string path)
		{
			foreach (string root in Roots())
			{
				string full = Path.Combine(root, path.Replace('\\', '/'));
				string dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir)) continue;
				string file = Path.GetFileName(full);
				foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (Path.GetExtension(f) == ".meta") continue;
					if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)) yield return f;
				}
			}
		}

		static Object LoadFile(string f, Type type)
		{
			bool image = imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant());
			string name = Path.GetFileNameWithoutExtension(f);
			if (image)
			{
				if (!(type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Texture) || type == typeof(Sprite))) return null;
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(f));
				tex.name = name;
				if (type == typeof(Sprite))
				{
					Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					s.name = name;
					return s;
				}
				return tex;
			}
			if (Path.GetExtension(f) == ".prefab")
			{
				if (type.IsAssignableFrom(typeof(GameObject))) return PrefabLoader.Load(f);
				return typeof(Component).IsAssignableFrom(type) ? PrefabLoader.Load(f).GetComponent(type) : null;
			}
			if (Path.GetExtension(f) == ".mat")
			{
				return type.IsAssignableFrom(typeof(Material)) ? new Material((Shader)null) { name = name } : null;
			}
			if (Path.GetExtension(f) == ".obj")
			{
				if (!type.IsAssignableFrom(typeof(Mesh))) return null;
				string[][] lines = File.ReadAllLines(f).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(l => l.Length > 3).ToArray();
				Func<string, float> number = n => float.Parse(n.Split('/')[0], System.Globalization.CultureInfo.InvariantCulture);
				// The mesh holds only vertices and triangles, with no normals or UVs, unlike a
				// model Unity has imported.
				return new Mesh
				{
					name = name,
					vertices = lines.Where(l => l[0] == "v").Select(l => new Vector3(number(l[1]), number(l[2]), number(l[3]))).ToArray(),
					triangles = lines.Where(l => l[0] == "f").SelectMany(l => l.Skip(1).Take(3)).Select(n => (int)number(n) - 1).ToArray()
				};
			}
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset(File.ReadAllBytes(f)) { name = name };
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string f in Files(path))
			{
				Object o = LoadFile(f, systemTypeInstance);
				if (o != null) return o;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (string root in Roots())
			{
				string dir = Path.Combine(root, path);
				if (!Directory.Exists(dir)) continue;
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (Path.GetExtension(f) == ".meta") continue;
					Object o = LoadFile(f, systemTypeInstance);
					if (o != null) found.Add(o);
				}
			}
			return found.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		/// <summary>
		/// This request is finished when it is returned, with the asset already loaded and isDone
		/// true; Unity's LoadAsync loads in the background and completes on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true }; }

		/// <summary>
		/// The body is empty, so nothing is released; Unity frees the asset's memory here.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Nothing is unloaded and the operation comes back already done, whereas Unity scans for
		/// unused assets and finishes over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
