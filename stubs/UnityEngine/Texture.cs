// Stand-in for Unity's Texture, Texture2D and Sprite: a real pixel buffer (row 0 at the bottom, as in
// Unity); PNG/JPG decoding and encoding hand on to SkiaSharp. Nothing is drawn.
using System;
using SkiaSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, RGBA32, ARGB32 }
	public enum TextureWrapMode { Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap argument is ignored and the format is only recorded: pixels are always kept
		/// as one Color32 level, whereas Unity allocates a mip chain when mipmap is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			base.width = w;
			base.height = h;
			pixels = new Color32[w * h];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}
		public Color[] GetPixels() { return GetPixels(0, 0, width, height); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return result;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		/// <summary>
		/// The body is empty because pixels live only in this buffer; Unity uploads the changes to
		/// the GPU here.
		/// </summary>
		public void Apply() { }
		public bool Resize(int width, int height) { Allocate(width, height); return true; }

		/// <summary>Reads from the screen; nothing is rendered in the stand-in, so the block reads as clear pixels.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, new Color(0, 0, 0, 0));
		}

		public bool LoadImage(byte[] data)
		{
			using (SKBitmap bitmap = data == null || data.Length == 0 ? null : SKBitmap.Decode(data))
			{
				if (bitmap == null)
				{
					// As in Unity, data that is no image leaves the 8x8 "?" texture; here it is a blank one.
					Allocate(8, 8);
					return false;
				}
				Allocate(bitmap.Width, bitmap.Height);
				for (int y = 0; y < bitmap.Height; y++)
				{
					for (int x = 0; x < bitmap.Width; x++)
					{
						SKColor c = bitmap.GetPixel(x, y);
						pixels[(bitmap.Height - 1 - y) * width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
					}
				}
			}
			return true;
		}

		byte[] Encode(SKEncodedImageFormat imageFormat, int quality)
		{
			using (SKBitmap bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul))
			{
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						Color32 c = pixels[(height - 1 - y) * width + x];
						bitmap.SetPixel(x, y, new SKColor(c.r, c.g, c.b, c.a));
					}
				}
				using (SKData encoded = bitmap.Encode(imageFormat, quality))
				{
					return encoded.ToArray();
				}
			}
		}
		public byte[] EncodeToPNG() { return Encode(SKEncodedImageFormat.Png, 100); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		/// <summary>
		/// These bounds are always centred at zero whatever the pivot, whereas Unity shifts the
		/// centre by the pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0) / pixelsPerUnit); } }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "Sprite" };
		}
	}
}
