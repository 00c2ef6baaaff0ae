/*
 * Renders one board tile and drives its fall on stages that have portals. SetSpriteFor turns tile
 * data into an animator controller, base and overlay sprites, sorting orders and a kind-specific
 * particle effect, and SetSpriteAfter defers that call. While the Rigidbody2D is non-kinematic,
 * FixedUpdate caps the fall speed and tracks which column the tile is in. It then either lands the
 * tile at the point set by SetDestinationPosition or moves it through the portal chosen by
 * FindNextPortal. Position jumps are stored and applied in LateUpdate, and Update runs the timers
 * for HideSprite and delayed sprite changes.
 */
using PelbeLor.Library;
using System.Collections.Generic;
using ProtoBufClientData;
using UnityEngine;
using Random = UnityEngine.Random;

using TMPro;

using DG.Tweening;

public class DefaultTileView : TileView
{
	public SpriteRenderer m_baseSpriteRenderer;
	public SpriteRenderer m_overlaySpriteRenderer;
	public GameObject m_trailParticle;
	public GameObject m_colorChangerEffect;
	public TextMeshPro m_countdownText;
	public GameObject m_ringIdleEffect;
	public GameObject m_missileParticleEffect;
	public GameObject m_bombParticleEffect;
	public GameObject m_orbParticleEffect;
	public GameObject m_composeEffect;

	private Rigidbody2D m_rigidbody2D;

	/// <summary>
	/// Set by FindNextPortal when an Out portal lies ahead on the drop line before the destination
	/// cell; while it is true, FixedUpdate does not land the tile.
	/// </summary>
	private bool m_isNextPortalIncoming;
	private Vector3 nextPortalPos;
	private Portal nextPortal;
	private Vector3 m_destinationPostion;

	/// <summary>
	/// Caps the downward velocity: FixedUpdate raises any y velocity below -2000 back to -2000. The
	/// value is negative because it bounds a speed along negative y.
	/// </summary>
	public const float MaximumSpeed = -2000.0f;
	public const float InitSpeed = 1000.0f;
	/// <summary>
	/// Limits the IntoPortal animation and sound to once per portal pass; it is cleared when the
	/// tile exits.
	/// </summary>
	private bool m_isPortalAnimationPlayed;

	/// <summary>
	/// Pending position jump; LateUpdate writes it after that frame's Update and animation step,
	/// then clears the flag.
	/// </summary>
	private bool m_setPositionAtLateUpdate;
	private Vector3 m_lateUpdatePosition;
	/// <summary>
	/// Set by SetStartPosition; FixedUpdate restores the "Tile" sorting layer once the tile has
	/// fallen to startYPos.
	/// </summary>
	private bool needSortingLayerChange = false;
	private float startYPos;

	private bool isHidingSprite = false;
	private float remainHideTime = 0;

	/// <summary>
	/// Effect states captured by HideSprite and restored by Update when the hide time runs out.
	/// </summary>
	private bool m_ringIdleEffectEnabled;
	private bool m_missileParticleEffectEnabled;
	private bool m_bombParticleEffectEnabled;
	private bool m_orbParticleEffectEnabled;
	private bool m_composeEffectEnabled;

	/// <summary>
	/// Pending SetSpriteFor call. A second SetSpriteAfter before it fires replaces the tile and
	/// restarts the delay.
	/// </summary>
	private bool isDelayedSetSprite = false;
	private float remainDelayedSetSpriteTime = 0;
	private Tile tileInfoForDelayedSetSprite = null;

	private void Start()
	{
		m_rigidbody2D = GetComponent<Rigidbody2D>();
	}

	public override void Reset()
	{
		m_animator.Play(AnimatorHash.Idle);
	}

	public override void SetSprite(Sprite baseSprite)
	{
		// Fetched here if the field has not been assigned yet.
		if (m_animator == null)
		{
			m_animator = GetComponent<Animator>();
		}

		// Animator state changes are skipped on an inactive object. IdleColor plays on layer 1,
		// which leaves the base layer alone.
		if ( gameObject.activeInHierarchy )
		{			
			m_animator.SetBool(AnimatorHash.Pressed, false);
			m_animator.Play( AnimatorHash.IdleColor, 1 );
		}

		// Every sprite change also resets the sorting layer and hides the trail, the countdown
		// text and the color changer, so callers that need any of these must set them again
		// afterwards.
		SetSortingLayer("Tile");
		m_trailParticle.SetActive(false);
		m_baseSpriteRenderer.sprite = baseSprite;
		if (m_countdownText != null)
		{
			m_countdownText.gameObject.SetActive(false);
		}

		if (m_colorChangerEffect != null)
		{
			m_colorChangerEffect.SetActive(false);
		}
	}

	public override void SetOverlay(Sprite overlaySprite)
	{			
		m_overlaySpriteRenderer.sprite = overlaySprite;
		// Clearing the overlay also turns off the highlight.
		if (overlaySprite == null)
		{
			m_overlaySpriteRenderer.gameObject.SetActive(false);
			SetHighlight(false);
		}
		else
		{
			m_overlaySpriteRenderer.gameObject.SetActive(true);
		}
	}


	public override void SetHighlight(bool set)
	{
		if ( m_composeEffect != null )
		{
			m_composeEffect.gameObject.SetActive( set );
		}
	}


	public override void SetSpriteFor(Tile tile)
	{		
		// Starts each tile with no overlay or highlight; only normal tiles get an overlay back
		// below.
		SetOverlay(null);

		m_animator.runtimeAnimatorController = TMonoSingleton<TileAnimatorManager>.Instance.GetAnimator(tile.m_kind, tile.m_colorInfo, tile.m_count);
		m_animator.SetBool(AnimatorHash.Clear, false);
		if (tile.m_kind == TileKind.normal_timebomb)
		{
			Sprite sprite = TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(tile.m_kind, tile.m_colorInfo, 0);
			SetSprite(sprite);
			// Must come after SetSprite, because SetSprite hides the countdown text.
			SetCountdownText(tile.m_count);
		}
		else if (tile.IsMultiTile())
		{
			MultiTile data;
			// m_count serves as the key into the multi-tile dictionary. With no entry the method
			// returns early and skips the effect setup at the end. Otherwise the base sprite is
			// cleared, since MultiTile draws through its own object.
			if (TMonoSingleton<GameManager>.Instance.m_multiTileDict.TryGetValue(tile.m_count, out data) == false)
			{
				return;
			}
			data.Initialize(tile.m_kind);
			SetSprite(null);
		}

		else
		{
			Sprite sprite = TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(tile.m_kind, tile.m_colorInfo, tile.m_count);
			SetSprite(sprite);

			if (tile.m_kind == TileKind.normal)
			{
				SetOverlay(TMonoSingleton<TileSpriteManager>.Instance.GetOverlaySprite(tile.m_kind, tile.m_colorInfo, 0));
			}
			
			// Gives each cell its own even order, with the overlay one above it. On a 9-column
			// stage, row 2 column 3 gives (2*9+3)*2 = 42 for the base and 43 for the overlay,
			// below the next cell's 44.
			m_baseSpriteRenderer.sortingOrder = (tile.m_row * TMonoSingleton<GameManager>.Instance.CurrentStageColumn + tile.m_column) * 2;
			m_overlaySpriteRenderer.sortingOrder = m_baseSpriteRenderer.sortingOrder + 1;
		}

		AdditionalChildGameObjectSetting(tile);
	}

	private void AdditionalChildGameObjectSetting(Tile tile)
	{
		// All four effects are switched off first, so a reused view keeps none from its previous
		// kind; at most one is then turned back on.
		m_ringIdleEffect.SetActive( false );
		m_missileParticleEffect.SetActive( false );
		m_bombParticleEffect.SetActive( false );
		m_orbParticleEffect.SetActive( false );

		if (tile.m_kind == TileKind.DropObject)
		{
			if( m_ringIdleEffect != null )
			{
				m_ringIdleEffect.SetActive(true);
				// Starts the ring animation at a random normalized time, so several drop objects
				// do not animate in step.
				m_ringIdleEffect.GetComponent<Animator>().Play(0, -1, Random.value);
			}			
		}

		else if ( tile.m_kind == TileKind.special_horizontal )
		{
			m_missileParticleEffect.SetActive( true );
			// Horizontal tiles rotate the missile effect -90 degrees about z; vertical tiles use
			// the unrotated orientation.
			m_missileParticleEffect.transform.localRotation = Quaternion.Euler( 0.0f , 0.0f, -90.0f );
		}
		else if ( tile.m_kind == TileKind.special_vertical )
		{
			m_missileParticleEffect.SetActive( true );
			m_missileParticleEffect.transform.localRotation = Quaternion.identity;
		}
		else if ( tile.m_kind == TileKind.special_bomb )
		{
			m_bombParticleEffect.SetActive( true );
		}
		else if ( tile.m_kind == TileKind.special_colorcube )
		{
			m_orbParticleEffect.SetActive( true );
		}
	}

	public override void SetSortingLayer(string sortingLayerName)
	{
		m_baseSpriteRenderer.sortingLayerName = sortingLayerName;
		m_baseSpriteRenderer.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
		m_overlaySpriteRenderer.sortingLayerName = sortingLayerName;
		m_overlaySpriteRenderer.sortingLayerID = SortingLayer.NameToID(sortingLayerName);
	}

	public override void TurnOnEffect()
	{
		m_trailParticle.SetActive(true);
	}

	public override void SetDestinationPosition()
	{
		// Uses the row and column the tile already holds; FixedUpdate lands the tile at this
		// point.
		m_destinationPostion =TileUtility.RowColumnToPosition(TMonoSingleton<GameManager>.Instance.CurrentStageRow, TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth, TMonoSingleton<GameManager>.Instance.CurrentStageHeight, row, column);
	}

	/// <summary>
	/// Scans the drop line from the current cell towards the destination and records the first Out
	/// portal it finds before the destination.
	/// </summary>
	public override void FindNextPortal(int currentRow, int currentColumn, int destRow, int destColumn, List<RowColumn> foundDropline)
	{
		var dropline = TMonoSingleton<GameManager>.Instance.PortalManager.FindDropLine(currentRow, currentColumn);
		int triggerIndex = 0;
		// With no line from the PortalManager, the supplied list is scanned from its start;
		// otherwise the scan starts at the current cell's index.
		if (dropline == null)
		{
			dropline = foundDropline;
		}

		else
		{
			triggerIndex = dropline.FindIndex((rc) => rc.row == currentRow && rc.column == currentColumn);
		}
		// Cleared before the scan, so reaching the destination or the end of the line leaves no
		// portal pending.
		m_isNextPortalIncoming = false;

		for (int i = triggerIndex;i < dropline.Count; i++)
		{
			// Reaching the destination cell first ends the search with no portal.
			if (dropline[i].row == destRow)
			{
				if (dropline[i].column == destColumn)
				{
					return;
				}
			}
			if (dropline[i].hasPortalType == Portal.Type.Out)
			{					
				m_isNextPortalIncoming = true;
				nextPortalPos = TileUtility.RowColumnToPosition(TMonoSingleton<GameManager>.Instance.CurrentStageRow, TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth, TMonoSingleton<GameManager>.Instance.CurrentStageHeight, dropline[i].row, dropline[i].column);
				nextPortal = TMonoSingleton<GameManager>.Instance.PortalManager.FindPortal(dropline[i].row, dropline[i].column, Portal.Type.Out);
				return; 
			}
		}
	}

	private void LateUpdate()
	{
		if (m_setPositionAtLateUpdate)
		{
			transform.localPosition = m_lateUpdatePosition;
			m_setPositionAtLateUpdate = false;
		}
	}

	private void FixedUpdate()
	{
		// Only a non-kinematic tile is processed, and only on a stage that has portals.
		if (m_rigidbody2D.isKinematic)
		{
			return;
		}
		if (TMonoSingleton<GameManager>.Instance.CurrentStage.HasPortal())
		{
			if (needSortingLayerChange)
			{
				if (transform.localPosition.y <= startYPos)
				{
					SetSortingLayer("Tile");
					needSortingLayerChange = false;
				}
			}
			if (m_rigidbody2D.velocity.y < MaximumSpeed)
			{
				m_rigidbody2D.velocity = new Vector3(m_rigidbody2D.velocity.x, MaximumSpeed);
			}
			int columnF;
			// columnF is the column under the tile's current x position; it is compared with the
			// target column and with the portal's column below.
			TileUtility.PositionXToColumn(transform.localPosition.x, TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth, out columnF);
			// Landing: with no portal ahead, once the tile is in its target column and below the
			// destination y, it is stopped, made kinematic and snapped to the destination in
			// LateUpdate.
			if (m_isNextPortalIncoming == false && columnF == column)
			{
				if (transform.localPosition.y < m_destinationPostion.y)
				{
					m_rigidbody2D.velocity = Vector3.zero;
					m_rigidbody2D.isKinematic = true;
					m_setPositionAtLateUpdate = true;
					m_lateUpdatePosition = m_destinationPostion;
					Animator animator = GetComponent<Animator>();
					animator.Play(AnimatorHash.tiyong);
					return;
				}
			}
			// Applies the same landing whenever the world y drops below -700, whatever the column
			// or portal state.
			if ( transform.position.y < -700 )
			{
				m_rigidbody2D.velocity = Vector3.zero;
				m_rigidbody2D.isKinematic = true;
				m_setPositionAtLateUpdate = true;
				m_lateUpdatePosition = m_destinationPostion;
				Animator animator = GetComponent<Animator>();
				animator.Play(AnimatorHash.tiyong);
				return;
			}

			// go in
			if (m_isPortalAnimationPlayed == false && m_isNextPortalIncoming && columnF == nextPortal.Column)
			{
				// Starts the enter animation and sound once the tile is within 75 units above the
				// portal's position.
				if (transform.localPosition.y < nextPortalPos.y + 75)
				{
					m_isPortalAnimationPlayed = true;
					Animator animator = GetComponent<Animator>();
					animator.Play(AnimatorHash.IntoPortal);
					TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockPortal);
				}
			}

			// go out
			if (m_isNextPortalIncoming && columnF == nextPortal.Column)
			{
				// At 25 units below the portal the tile exits. The linked portal is found, the
				// next portal is searched from there to this tile's destination, and the tile
				// jumps in LateUpdate to 50 units above the linked portal.
				if (transform.localPosition.y < nextPortalPos.y - 25)
				{
					Portal outportal = TMonoSingleton<GameManager>.Instance.PortalManager.FindLinkinPortal(nextPortal);
					Vector3 outportalPos = TileUtility.RowColumnToPosition(TMonoSingleton<GameManager>.Instance.CurrentStageRow, TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth, TMonoSingleton<GameManager>.Instance.CurrentStageHeight, outportal.Row, outportal.Column);
					FindNextPortal(outportal.Row, outportal.Column, row, column, null);
					m_setPositionAtLateUpdate = true;
					m_lateUpdatePosition = new Vector3(outportalPos.x, outportalPos.y + 50);

					Animator animator = GetComponent<Animator>();
					animator.Play(AnimatorHash.OutFromPortal);
					m_isPortalAnimationPlayed = false;
				}
			}
		}
	}

	public override void ShowPinkBoom()
	{
		m_colorChangerEffect.SetActive(true);
	}

	public override void SetCountdownText(int count, TileColorInfo color = TileColorInfo.none)
	{
		if (m_countdownText == null)
		{
			return;
		}
		m_countdownText.gameObject.SetActive(true);
		m_countdownText.text = count.ToString();
	}

	public override void SetStartPosition(float y)
	{
		// Records the y at which FixedUpdate switches the sprites back to the "Tile" layer. This
		// only happens while the tile falls on a portal stage.
		needSortingLayerChange = true;
		startYPos = y;
	}

	/// <summary>
	/// Hides both renderers and all five effects for duration seconds, saving each effect's active
	/// state so Update can restore it.
	/// </summary>
	public override void HideSprite(float duration)
	{
		isHidingSprite = true;
		remainHideTime = duration;
		m_baseSpriteRenderer.enabled = false;
		m_overlaySpriteRenderer.enabled = false;

		m_ringIdleEffectEnabled = m_ringIdleEffect.activeSelf;
		m_ringIdleEffect.SetActive( false );

		m_bombParticleEffectEnabled = m_bombParticleEffect.activeSelf;
		m_bombParticleEffect.SetActive( false );
		m_missileParticleEffectEnabled = m_missileParticleEffect.activeSelf;
		m_missileParticleEffect.SetActive( false );
		m_orbParticleEffectEnabled = m_orbParticleEffect.activeSelf;
		m_orbParticleEffect.SetActive( false );
		m_composeEffectEnabled = m_composeEffect.activeSelf;
		m_composeEffect.SetActive( false );
	}

	private void Update()
	{
		if (isHidingSprite)
		{
			// Counts down with frame time; at or below zero the renderers and the saved effect
			// states come back.
			remainHideTime -= Time.deltaTime;

			if (remainHideTime <= 0)
			{
				isHidingSprite = false;
				m_baseSpriteRenderer.enabled = true;
				m_overlaySpriteRenderer.enabled = true;

				m_ringIdleEffect.SetActive( m_ringIdleEffectEnabled );
				m_bombParticleEffect.SetActive( m_bombParticleEffectEnabled );
				m_missileParticleEffect.SetActive( m_missileParticleEffectEnabled );
				m_orbParticleEffect.SetActive( m_orbParticleEffectEnabled );
				m_composeEffect.SetActive( m_composeEffectEnabled );
			}
		}
		if ( isDelayedSetSprite )
		{
			remainDelayedSetSpriteTime -= Time.deltaTime;

			// The first Update after SetSpriteAfter applies the sprite if the delay was zero or
			// less.
			if ( remainDelayedSetSpriteTime <= 0.0f )
			{
				isDelayedSetSprite = false;
				SetSpriteFor( tileInfoForDelayedSetSprite );
				tileInfoForDelayedSetSprite = null;
			}
		}
	}


	public override void SetSpriteAfter(float delay, Tile targetTile)
	{
		isDelayedSetSprite = true;
		remainDelayedSetSpriteTime = delay;
		tileInfoForDelayedSetSprite = targetTile;
	}

	public void SetColor(Color color)
	{
		m_baseSpriteRenderer.color = color;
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
