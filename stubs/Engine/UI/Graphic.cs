// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image and Text.
// Nothing is drawn; the state the scripts and the player read is kept.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// The RectTransform takes the sprite's size in pixels (UI local units are pixels here).
		public void SetNativeSize()
		{
			if (m_Sprite == null)
				return;
			RectTransform rt = rectTransform;
			if (rt == null)
				return;
			Rect r = m_Sprite.rect;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(r.width, r.height);
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = String.Empty;
		[SerializeField] private int m_FontSize = 14;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? String.Empty; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}
	}
}
