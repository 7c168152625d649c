// Stand-in for Unity's textures and low-level drawing: Texture, Texture2D (real RGBA pixels, PNG through
// StbImageSharp/StbImageWriteSharp), RenderTexture, GL and Graphics as a renderer that draws nothing
// (only clears move pixels).
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		Default = 7,
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }

		// The pixels (bottom row first) when this texture has any, else null.
		internal virtual Color32[] PixelData { get { return null; } }
	}

	public class Texture2D : Texture
	{
		Color32[] m_Pixels;
		TextureFormat m_Format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Format = textureFormat;
			Allocate(width, height);
		}

		internal override Color32[] PixelData { get { return m_Pixels; } }

		void Allocate(int width, int height)
		{
			m_Width = Math.Max(width, 0);
			m_Height = Math.Max(height, 0);
			m_Pixels = new Color32[m_Width * m_Height];
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[m_Pixels.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = m_Pixels[i];
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < m_Pixels.Length)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = colors[i];
			}
		}

		public void Apply()
		{
		}

		public void Compress(bool highQuality)
		{
		}

		// Reads from RenderTexture.active (the screen when null, which the stand-in never draws: blank pixels).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			RenderTexture rt = RenderTexture.active;
			Color32[] src = (object)rt != null ? rt.PixelData : null;
			int sw = (object)rt != null ? rt.width : Screen.width;
			int sh = (object)rt != null ? rt.height : Screen.height;
			int x0 = (int)source.x;
			int y0 = (int)source.y;
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
			{
				int sy = y0 + j;
				int dy = destY + j;
				if (sy < 0 || sy >= sh || dy < 0 || dy >= m_Height)
				{
					continue;
				}
				for (int i = 0; i < w; i++)
				{
					int sx = x0 + i;
					int dx = destX + i;
					if (sx < 0 || sx >= sw || dx < 0 || dx >= m_Width)
					{
						continue;
					}
					m_Pixels[dy * m_Width + dx] = src != null ? src[sy * sw + sx] : new Color32(0, 0, 0, 0);
				}
			}
		}

		// Decodes PNG/JPG bytes into this texture (resized to the image); false when the bytes are no image.
		public bool LoadImage(byte[] data, bool markNonReadable = false)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null)
			{
				return false;
			}
			Allocate(image.Width, image.Height);
			if (m_Format != TextureFormat.RGBA32 && m_Format != TextureFormat.ARGB32)
			{
				m_Format = TextureFormat.RGBA32;
			}
			for (int y = 0; y < m_Height; y++)
			{
				int row = (m_Height - 1 - y) * m_Width * 4;
				for (int x = 0; x < m_Width; x++)
				{
					int p = row + x * 4;
					m_Pixels[y * m_Width + x] = new Color32(image.Data[p], image.Data[p + 1], image.Data[p + 2], image.Data[p + 3]);
				}
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[m_Width * m_Height * 4];
			for (int y = 0; y < m_Height; y++)
			{
				int row = (m_Height - 1 - y) * m_Width * 4;
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					int p = row + x * 4;
					data[p] = c.r;
					data[p + 1] = c.g;
					data[p + 2] = c.b;
					data[p + 3] = c.a;
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				StbImageWriteSharp.ImageWriter writer = new StbImageWriteSharp.ImageWriter();
				writer.WritePng(data, m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	public class RenderTexture : Texture
	{
		static RenderTexture s_Active;
		Color32[] m_Pixels;

		static RenderTexture()
		{
			Engine.OnReset += () => s_Active = null;
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth;
		public RenderTextureFormat format;

		public static RenderTexture active
		{
			get { return s_Active; }
			set { s_Active = value; }
		}

		// Pixels exist once GL.Clear has written them; a fresh target reads blank.
		internal override Color32[] PixelData { get { return m_Pixels; } }

		internal Color32[] WritablePixels()
		{
			int count = Math.Max(m_Width, 0) * Math.Max(m_Height, 0);
			if (m_Pixels == null || m_Pixels.Length != count)
			{
				m_Pixels = new Color32[count];
			}
			return m_Pixels;
		}
	}

	public static class GL
	{
		// Clears the active render texture (the screen, when none is active, is never drawn).
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
		{
			RenderTexture rt = RenderTexture.active;
			if (clearColor && (object)rt != null)
			{
				Color32[] pixels = rt.WritablePixels();
				Color32 c = backgroundColor;
				for (int i = 0; i < pixels.Length; i++)
				{
					pixels[i] = c;
				}
			}
		}
	}

	public static class Graphics
	{
		public static void SetRenderTarget(RenderTexture rt)
		{
			RenderTexture.active = rt;
		}
	}
}
