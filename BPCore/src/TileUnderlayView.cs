using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The view of one underlay. A conveyor belt portal also shows the tiles passing through it on its
/// four fake renderers (first portal open and closed, second portal closed and open).
/// </summary>
public class TileUnderlayView : TileView
{
	public SpriteRenderer m_baseSpriteRenderer;
	public SpriteRenderer[] m_fakeSpriteRenderers = new SpriteRenderer[0];

	protected override void Awake()
	{
		base.Awake();
		if (m_baseSpriteRenderer == null)
			m_baseSpriteRenderer = GetComponent<SpriteRenderer>();
	}

	public override void Reset()
	{
		ShowBaseRenderer();
		SetFakeSprite(null, null, null, null);
	}

	public void SetSprite(TileUnderlay underlay)
	{
		m_baseSpriteRenderer.sprite = TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(underlay.m_kind, underlay.m_colorInfo, underlay.m_count);
		if (underlay.IsConveyorBelt())
		{
			m_animator.runtimeAnimatorController = TMonoSingleton<TileAnimatorManager>.Instance.GetAnimator(underlay.m_kind, underlay.m_colorInfo, underlay.m_count % 10);
		}
	}

	public void SetFakeSprite(Sprite firstOpen, Sprite firstClose, Sprite secondClose, Sprite secondOpen)
	{
		Sprite[] sprites = { firstOpen, firstClose, secondClose, secondOpen };
		for (int i = 0; i < m_fakeSpriteRenderers.Length; i++)
		{
			m_fakeSpriteRenderers[i].sprite = sprites[i];
		}
	}

	public void Action()
	{
		m_animator.SetTrigger(AnimatorHash.Action);
	}

	public void ActionReverse()
	{
		m_animator.SetTrigger(AnimatorHash.Action2);
	}

	public override void ShowBaseRenderer()
	{
		m_baseSpriteRenderer.enabled = true;
	}

	public override void HideBaseRenderer()
	{
		m_baseSpriteRenderer.enabled = false;
	}
}
