// Stand-in for the painter library's PaintCompleteChecker: it keeps check points (source pixels of the
// picture on a grid, the non-transparent ones) and marks those that a stroke's brush stamp covers;
// Progress is the share of points covered so far. The points come from SetDataByTexture, else from its
// painter's source texture (the RenderTexturePainter on the same object, or a SpriteRenderer's sprite).
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaintCompleteChecker : MonoBehaviour
{
	/// <summary>The painter whose picture, pen and brush scale are used unless SetDataByTexture gave others.</summary>
	public RenderTexturePainter painter;
	/// <summary>Distance in source pixels between check points.</summary>
	public int gridSize = 10;
	/// <summary>Pixels with alpha above this are checked.</summary>
	public float alphaThreshold = 0.1f;

	List<Vector2> m_points = new List<Vector2>();
	List<bool> m_covered = new List<bool>();
	int m_coveredCount;
	bool m_hasData;
	int m_width;
	int m_height;
	Texture m_penTex;
	float m_brushScale = 1f;
	bool m_ownPen;
	bool m_hasLast;
	Vector2 m_last;

	/// <summary>The share (0..1) of check points covered; 0 while there are none.</summary>
	public float Progress
	{
		get
		{
			EnsureData();
			return m_points.Count == 0 ? 0f : (float)m_coveredCount / m_points.Count;
		}
	}

	/// <summary>Check points from the texture's non-transparent pixels every gridSize pixels; the pen and brush
	/// scale give the stamp that covers them. Starts over with nothing covered.</summary>
	public void SetDataByTexture(Texture2D source, Texture pen, float brushScale, int gridSize)
	{
		this.gridSize = gridSize;
		m_penTex = pen;
		m_brushScale = brushScale;
		m_ownPen = true;
		Build(source);
	}

	/// <summary>Covers the points under a stamp at the screen point; with isLerp, along the line from the previous point.</summary>
	public void Drawing(Vector3 screenPos, Camera camera = null, bool isLerp = true)
	{
		EnsureData();
		if (m_points.Count == 0)
			return;
		Vector2 p;
		if (!PainterMath.ScreenToPixel(transform, screenPos, camera, m_width, m_height, PixelsPerUnit(), out p))
			return;
		var pen = PainterMath.Pen(m_ownPen ? m_penTex : (painter != null ? painter.penTex : null),
			m_ownPen ? m_brushScale : (painter != null ? painter.brushScale : 1f));
		if (isLerp && m_hasLast)
		{
			foreach (var q in PainterMath.Line(m_last, p, pen.Spacing))
				Cover(q, pen);
		}
		else
		{
			Cover(p, pen);
		}
		m_last = p;
		m_hasLast = true;
	}

	/// <summary>One stamp at the screen point, not joined to the stroke.</summary>
	public void ClickDraw(Vector3 screenPos, Camera camera = null, bool isLerp = false)
	{
		Drawing(screenPos, camera, false);
	}

	/// <summary>Ends the stroke (the covered points stay covered).</summary>
	public void EndDraw()
	{
		m_hasLast = false;
	}

	void Awake()
	{
		if (painter == null)
			painter = GetComponent<RenderTexturePainter>();
	}

	float PixelsPerUnit()
	{
		if (painter != null)
			return painter.pixelsPerUnit;
		var sr = GetComponent<SpriteRenderer>();
		if (sr != null && sr.sprite != null)
			return sr.sprite.pixelsPerUnit;
		return 100f;
	}

	void EnsureData()
	{
		if (m_hasData)
			return;
		if (painter == null)
			painter = GetComponent<RenderTexturePainter>();
		Texture2D source = null;
		if (painter != null)
		{
			source = painter.sourceTexture as Texture2D;
		}
		else
		{
			var sr = GetComponent<SpriteRenderer>();
			if (sr != null && sr.sprite != null)
				source = sr.sprite.texture;
		}
		if (source != null)
			Build(source);
	}

	void Build(Texture2D source)
	{
		m_points.Clear();
		m_covered.Clear();
		m_coveredCount = 0;
		m_hasLast = false;
		m_hasData = source != null;
		if (source == null)
			return;
		m_width = source.width;
		m_height = source.height;
		int step = Math.Max(1, gridSize);
		var pixels = source.GetPixels();
		for (int y = step / 2; y < m_height; y += step)
		{
			for (int x = step / 2; x < m_width; x += step)
			{
				if (pixels[y * m_width + x].a > alphaThreshold)
				{
					m_points.Add(new Vector2(x, y));
					m_covered.Add(false);
				}
			}
		}
	}

	void Cover(Vector2 center, PainterMath.PenShape pen)
	{
		float x0 = Mathf.Round(center.x - pen.width * 0.5f);
		float y0 = Mathf.Round(center.y - pen.height * 0.5f);
		for (int k = 0; k < m_points.Count; k++)
		{
			if (m_covered[k])
				continue;
			int i = (int)(m_points[k].x - x0);
			int j = (int)(m_points[k].y - y0);
			if (m_points[k].x < x0 || m_points[k].y < y0 || i >= pen.width || j >= pen.height)
				continue;
			if (pen.Alpha(i, j) > 0.5f)
			{
				m_covered[k] = true;
				m_coveredCount++;
			}
		}
	}
}
