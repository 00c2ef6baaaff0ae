// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, RawImage, Text): plain holders of what the game sets.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultMaterial;

		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;

		public virtual Material material
		{
			get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material()); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>(); }
		}

		// Nothing is drawn, so the fade lands on its end value at once.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}

		public virtual void SetNativeSize()
		{
		}
	}

	public class Image : Graphic
	{
		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
		}

		/// <summary>
		/// Uses the sprite's pixel size unscaled; Unity divides it by the image's pixels per unit.
		/// </summary>
		public override void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	/// <summary>
	/// SetNativeSize does nothing for a RawImage here; in Unity it sizes the rect to the texture.
	/// </summary>
	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
	}
}

namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		private float m_Alpha = 1f;

		public void SetAlpha(float alpha)
		{
			m_Alpha = alpha;
		}
	}
}
