// Stand-in for the painter library's RenderTexturePainter: instead of drawing into a render texture on the GPU
// it keeps a mask (one alpha per pixel of its source texture, 0 = not painted) and paints or erases a brush
// stamp (the pen texture's alpha, pen size times brushScale in source pixels) into it at a screen point.
// The source texture lies centred on the painter's transform at pixelsPerUnit pixels per local unit.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
	/// <summary>Pen diameter in source pixels when no pen texture is set (a round brush).</summary>
	public const int DefaultPenSize = 32;

	[SerializeField]
	Texture m_sourceTexture;
	public Texture penTex;
	public float brushScale = 1f;
	public bool isErase;
	public float pixelsPerUnit = 100f;
	[SerializeField]
	Material m_canvasMat;

	bool m_isInited;
	int m_width;
	int m_height;
	float[] m_mask;
	bool m_hasLast;
	Vector2 m_last;

	/// <summary>The material that shows the painting (made on first use); its "_SourceTex" is the picture shown.</summary>
	public Material canvasMat
	{
		get
		{
			if (m_canvasMat == null)
			{
				m_canvasMat = new Material(Shader.Find("Painter/Canvas"));
				if (m_sourceTexture != null)
					m_canvasMat.SetTexture("_SourceTex", m_sourceTexture);
			}
			return m_canvasMat;
		}
		set { m_canvasMat = value; }
	}

	public bool isInited { get { return m_isInited && m_mask != null; } }

	/// <summary>The picture being painted; a new size starts an empty mask.</summary>
	public Texture sourceTexture
	{
		get { return m_sourceTexture; }
		set
		{
			m_sourceTexture = value;
			if (isInited && value != null && (value.width != m_width || value.height != m_height))
				Init();
		}
	}

	/// <summary>Clears the mask to the source texture's size.</summary>
	public void Init()
	{
		m_width = m_sourceTexture != null ? m_sourceTexture.width : 0;
		m_height = m_sourceTexture != null ? m_sourceTexture.height : 0;
		m_mask = new float[m_width * m_height];
		m_hasLast = false;
		m_isInited = true;
	}

	/// <summary>Paints (or erases, with isErase) a stamp at the screen point; with isLerp, stamps along the line
	/// from the previous point of the stroke.</summary>
	public void Drawing(Vector3 screenPos, Camera camera = null, bool isLerp = true)
	{
		if (!isInited)
			return;
		Vector2 p;
		if (!PainterMath.ScreenToPixel(transform, screenPos, camera, m_width, m_height, pixelsPerUnit, out p))
			return;
		var pen = PainterMath.Pen(penTex, brushScale);
		if (isLerp && m_hasLast)
		{
			foreach (var q in PainterMath.Line(m_last, p, pen.Spacing))
				Stamp(q, pen);
		}
		else
		{
			Stamp(p, pen);
		}
		m_last = p;
		m_hasLast = true;
	}

	/// <summary>Ends the stroke: the next point starts a new line.</summary>
	public void EndDraw()
	{
		m_hasLast = false;
	}

	/// <summary>Shows the whole picture as painted (the mask full).</summary>
	public void ShowScribbleComplete()
	{
		if (!isInited)
			Init();
		for (int i = 0; i < m_mask.Length; i++)
			m_mask[i] = 1f;
	}

	void Stamp(Vector2 center, PainterMath.PenShape pen)
	{
		int x0 = Mathf.RoundToInt(center.x - pen.width * 0.5f);
		int y0 = Mathf.RoundToInt(center.y - pen.height * 0.5f);
		for (int j = 0; j < pen.height; j++)
		{
			int y = y0 + j;
			if (y < 0 || y >= m_height)
				continue;
			for (int i = 0; i < pen.width; i++)
			{
				int x = x0 + i;
				if (x < 0 || x >= m_width)
					continue;
				float a = pen.Alpha(i, j);
				if (a <= 0f)
					continue;
				int k = y * m_width + x;
				m_mask[k] = isErase ? m_mask[k] * (1f - a) : m_mask[k] + a * (1f - m_mask[k]);
			}
		}
	}
}

/// <summary>Shared by the painter and the checker: screen to source-pixel mapping and the brush stamp.</summary>
internal static class PainterMath
{
	internal class PenShape
	{
		public int width;
		public int height;
		public float[] alpha;    // null = round brush

		public float Spacing { get { return Math.Max(1f, Math.Min(width, height) * 0.25f); } }

		public float Alpha(int i, int j)
		{
			if (alpha != null)
				return alpha[j * width + i];
			float rx = (i + 0.5f) / width - 0.5f;
			float ry = (j + 0.5f) / height - 0.5f;
			return rx * rx + ry * ry <= 0.25f ? 1f : 0f;
		}
	}

	static Texture s_cachedPen;
	static int s_cachedW, s_cachedH;
	static Color[] s_cachedPixels;

	static PainterMath()
	{
		Engine.OnReset += () =>
		{
			s_cachedPen = null;
			s_cachedPixels = null;
		};
	}

	/// <summary>Screen point -> world (the camera given, else Camera.main) -> the transform's local space ->
	/// source pixels (texture centred on the transform, y up, pixelsPerUnit per local unit).</summary>
	public static bool ScreenToPixel(Transform t, Vector3 screenPos, Camera camera, int width, int height, float ppu, out Vector2 pixel)
	{
		pixel = Vector2.zero;
		var cam = camera != null ? camera : Camera.main;
		if (cam == null || width <= 0 || height <= 0)
			return false;
		Vector3 world = cam.ScreenToWorldPoint(screenPos);
		Vector3 local = t.InverseTransformPoint(world);
		if (ppu <= 0f)
			ppu = 100f;
		pixel = new Vector2(local.x * ppu + width * 0.5f, local.y * ppu + height * 0.5f);
		return true;
	}

	/// <summary>The stamp: the pen texture's alpha (or a round brush of DefaultPenSize) resized by brushScale.</summary>
	public static PenShape Pen(Texture pen, float brushScale)
	{
		if (brushScale <= 0f)
			brushScale = 1f;
		var shape = new PenShape();
		int srcW = pen != null ? pen.width : RenderTexturePainter.DefaultPenSize;
		int srcH = pen != null ? pen.height : RenderTexturePainter.DefaultPenSize;
		shape.width = Math.Max(1, Mathf.RoundToInt(srcW * brushScale));
		shape.height = Math.Max(1, Mathf.RoundToInt(srcH * brushScale));
		var pixels = PenPixels(pen);
		if (pixels != null && srcW > 0 && srcH > 0)
		{
			shape.alpha = new float[shape.width * shape.height];
			for (int j = 0; j < shape.height; j++)
			{
				int sy = Math.Min(srcH - 1, j * srcH / shape.height);
				for (int i = 0; i < shape.width; i++)
				{
					int sx = Math.Min(srcW - 1, i * srcW / shape.width);
					shape.alpha[j * shape.width + i] = pixels[sy * srcW + sx].a;
				}
			}
		}
		return shape;
	}

	static Color[] PenPixels(Texture pen)
	{
		var tex = pen as Texture2D;
		if (tex == null)
			return null;
		if (!ReferenceEquals(tex, s_cachedPen) || tex.width != s_cachedW || tex.height != s_cachedH)
		{
			s_cachedPixels = tex.GetPixels();
			s_cachedPen = tex;
			s_cachedW = tex.width;
			s_cachedH = tex.height;
		}
		return s_cachedPixels;
	}

	/// <summary>Points from a (exclusive) to b (inclusive) at most `spacing` apart.</summary>
	public static IEnumerable<Vector2> Line(Vector2 a, Vector2 b, float spacing)
	{
		float d = Vector2.Distance(a, b);
		int steps = Math.Max(1, (int)Math.Ceiling(d / spacing));
		for (int s = 1; s <= steps; s++)
			yield return Vector2.Lerp(a, b, (float)s / steps);
	}
}
