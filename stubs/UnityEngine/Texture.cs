// Stand-in for UnityEngine's Texture, Texture2D, TextureFormat, FilterMode, TextureWrapMode and Graphics
// (Unity engine is not available here): textures are plain pixel stores (row-major from the bottom row, as in Unity);
// PNG encoding and decoding go through BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBAFloat = 20 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public class Texture : Object
	{
		protected int texWidth;
		protected int texHeight;

		public virtual int width { get { return texWidth; } set { texWidth = value; } }
		public virtual int height { get { return texHeight; } set { texHeight = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public TextureFormat format { get; private set; }
		public bool mipmap { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			this.mipmap = mipmap;
			Allocate(width, height);
			// Unity leaves a new texture's memory uninitialised; in practice it reads back as grey 205.
			Color fill = Quantize(new Color(205f / 255f, 205f / 255f, 205f / 255f, 205f / 255f));
			for (int i = 0; i < pixels.Length; i++) pixels[i] = fill;
		}

		void Allocate(int w, int h)
		{
			if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must not be negative: " + w + "x" + h);
			texWidth = w;
			texHeight = h;
			pixels = new Color[w * h];
		}

		public override int width { get { return texWidth; } set { throw new NotSupportedException("Texture2D.width is read-only"); } }
		public override int height { get { return texHeight; } set { throw new NotSupportedException("Texture2D.height is read-only"); } }

		// 8-bit formats store bytes: values are clamped and rounded as the GPU copy would be.
		Color Quantize(Color c)
		{
			if (format == TextureFormat.RGBAFloat) return c;
			Color q = (Color)(Color32)c;
			if (format == TextureFormat.RGB24 || format == TextureFormat.RGB565) q.a = 1f;
			if (format == TextureFormat.Alpha8) { q.r = 1f; q.g = 1f; q.b = 1f; }
			return q;
		}

		public Color GetPixel(int x, int y)
		{
			if (texWidth == 0 || texHeight == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, texWidth - 1);
			y = Mathf.Clamp(y, 0, texHeight - 1);
			return pixels[y * texWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
			pixels[y * texWidth + x] = Quantize(color);
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * texWidth + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != pixels.Length)
				throw new ArgumentException("SetPixels: array size " + (colors == null ? 0 : colors.Length) + " does not match texture " + texWidth + "x" + texHeight);
			for (int i = 0; i < colors.Length; i++) pixels[i] = Quantize(colors[i]);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length != blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: array size does not match block " + blockWidth + "x" + blockHeight);
			for (int row = 0; row < blockHeight; row++)
				for (int col = 0; col < blockWidth; col++)
					pixels[(y + row) * texWidth + x + col] = Quantize(colors[row * blockWidth + col]);
		}

		void CheckBlock(int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > texWidth || y + h > texHeight)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + "+" + w + " > " + texWidth + " || " + y + "+" + h + " > " + texHeight + ")");
		}

		// Nothing is uploaded to a GPU here.
		public void Apply() { }

		// Decodes a PNG and replaces size and pixels; false (texture unchanged) for data that is not a PNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			Allocate(png.Width, png.Height);
			for (int y = 0; y < png.Height; y++)
			{
				int row = (png.Height - 1 - y) * texWidth; // PNG rows go top-down, Unity's bottom-up
				for (int x = 0; x < png.Width; x++)
				{
					Pixel p = png.GetPixel(x, y);
					pixels[row + x] = Quantize(new Color32(p.R, p.G, p.B, p.A));
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			if (texWidth == 0 || texHeight == 0) return new byte[0];
			PngBuilder builder = PngBuilder.Create(texWidth, texHeight, true);
			for (int y = 0; y < texHeight; y++)
				for (int x = 0; x < texWidth; x++)
				{
					Color32 c = pixels[y * texWidth + x];
					builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, texHeight - 1 - y);
				}
			return builder.Save();
		}
	}

	public static class Graphics
	{
		// Copies all pixels; like Unity, the two textures must have the same size.
		public static void CopyTexture(Texture src, Texture dst)
		{
			Texture2D s = src as Texture2D, d = dst as Texture2D;
			if (s == null || d == null) throw new ArgumentException("Graphics.CopyTexture: both textures must be Texture2D here");
			if (s.width != d.width || s.height != d.height)
			{
				Debug.LogError("Graphics.CopyTexture called with mismatching texture sizes (src " + s.width + "x" + s.height + " dst " + d.width + "x" + d.height + ")");
				return;
			}
			d.SetPixels(s.GetPixels());
		}
	}
}
