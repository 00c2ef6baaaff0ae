/*
 * Pairs a serialized multi-cell board object with the prefab instance that shows it. The ID, grid
 * bounds and remaining count live in the protobuf record and are read and written through
 * properties, while the color is kept only in this object. Initialize creates or reactivates the
 * view and must run before DecreaseCount, which updates the pieces and reports whether any count
 * remains. Destroy plays the break effects, sends a flying effect to the game goal and hides the
 * view.
 */
using System;
using DG.Tweening;
using ProtoBufClientData;
using PelbeLor.Library;
using UnityEngine;

[Serializable]
public class MultiTile
{
	private ProtoBufClientData.MultiTile m_protoBufData;

	/// <summary>
	/// Held outside the protobuf record, so it is not part of ProtoBufData.
	/// </summary>
	private TileColorInfo Color;

	/// <summary>
	/// Excluded from serialization; IsInitialized reports whether it is set.
	/// </summary>
	[NonSerialized]
	public GameObject m_linkedGameObject;
	private MultiTileView m_linkedMultiTileView;

	public MultiTile()
	{
		m_protoBufData = new ProtoBufClientData.MultiTile();
	}

	public int ID
	{
		get { return m_protoBufData.ID; }
		set { m_protoBufData.ID = value; }
	}

	public int Count
	{
		get { return m_protoBufData.Count; }
		set { m_protoBufData.Count = value; }
	}

	public int TopLeftRow
	{
		get { return m_protoBufData.TopLeftRow; }
		set { m_protoBufData.TopLeftRow = value; }
	}

	public int TopLeftColumn
	{
		get { return m_protoBufData.TopLeftColumn; }
		set { m_protoBufData.TopLeftColumn = value; }
	}

	public int BottomRightRow
	{
		get { return m_protoBufData.BottomRightRow; }
		set { m_protoBufData.BottomRightRow = value; }
	}

	public int BottomRightColumn
	{
		get { return m_protoBufData.BottomRightColumn; }
		set { m_protoBufData.BottomRightColumn = value; }
	}

	public ProtoBufClientData.MultiTile ProtoBufData
	{
		get { return m_protoBufData; }
	}

	public TileColorInfo GetColor()
	{
		return Color;
	}

	public void ResetColor()
	{
		Color = TileColorInfo.none;
	}

	public void SetColor(TileColorInfo color)
	{
		Color = color;
	}

	public Sprite GetSpriteForThisTile(Tile tile)
	{
		return TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(tile.m_kind, tile.m_colorInfo, 0);
	}

	public bool IsInitialized()
	{
		return m_linkedGameObject != null;
	}

	public void Initialize(TileKind kind)
	{
		// The first call instantiates the prefab and parents it under the object tagged
		// TileBoardPivot when one exists. Later calls reactivate the existing instance and only
		// refresh its sprite, pieces and position.
		if (m_linkedGameObject == null)
		{
			//Load
			m_linkedGameObject = MonoBehaviour.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/MultiTileObject"));
			var boardPivot = GameObject.FindGameObjectWithTag("TileBoardPivot");
			if (boardPivot != null)
			{
				m_linkedGameObject.transform.SetParent(boardPivot.transform);
			}
			m_linkedMultiTileView = m_linkedGameObject.GetComponent<MultiTileView> ();
			m_linkedMultiTileView.SetBackboardSprite(TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(kind, Color, 0));
			m_linkedMultiTileView.SetPiece(Count);
			m_linkedMultiTileView.SetPositionBetween(TopLeftRow, TopLeftColumn, BottomRightRow, BottomRightColumn);
		}
		else
		{
			m_linkedGameObject.gameObject.SetActive(true);
			m_linkedMultiTileView.SetBackboardSprite(TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(kind, Color, 0));
			m_linkedMultiTileView.SetPiece(Count);
			m_linkedMultiTileView.SetPositionBetween(TopLeftRow, TopLeftColumn, BottomRightRow, BottomRightColumn);
		}
	}

	public bool DecreaseCount(Tile damagedTile)
	{
		// Takes one count per hit: from 3 it becomes 2 and returns true, and from 1 it becomes 0
		// and returns false.
		Count--;
		m_linkedMultiTileView.SetPiece(Count);

		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.BigMultilayeredObjectDecrease, damagedTile.m_linkedGameObject.transform);

		UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
		Vector3 targetPosition = uiGame == null ? Vector3.zero : uiGame.GetGoalImagePosition(TileKind.BigMultilayeredObject, Color);

		// The sound plays only when the game UI exists and gives a non-zero goal image position.
		if (targetPosition != Vector3.zero)
		{
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockPizza);
		}


		if (Count <= 0)
		{
			return false;
		}
		return true;
	}

	public void Destroy()
	{
		if (m_linkedGameObject == null)
		{
			return;
		}

		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.BigMultilayeredObjectExplosion, m_linkedGameObject.transform);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockStatueItem);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockPizzaBase);

		UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
		Vector3 targetPosition = uiGame == null ? Vector3.zero : uiGame.GetGoalImagePosition(TileKind.BigMultilayeredObject, Color);

		if (targetPosition != Vector3.zero)
		{
			GameObject flyingObject = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.BigMultilayeredObjectFlying, m_linkedGameObject.transform);
			Vector3 quadMovement = TileUtility.GetRandomWaypoint(m_linkedGameObject.transform.position, targetPosition);

			if (flyingObject != null)
			{
				// Tweens already on the flying object are killed first. It then waits 1.88 s and
				// follows a 0.5 s Catmull-Rom path through a random waypoint to the goal. At the
				// end it disables itself and updates the goal display.
				DOTween.Kill(flyingObject.transform, false);
				flyingObject.transform.DOPath(new Vector3[] { quadMovement, targetPosition }, 0.5f, PathType.CatmullRom).SetDelay(1.88f).SetEase(Ease.InOutQuart).OnComplete(() =>
					{
						flyingObject.SendMessage("Disable");
						uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
						TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.GoalEffect, targetPosition);
					});
			}
		}

		// The view is hidden, not destroyed, so a later Initialize can reactivate it.
		m_linkedGameObject.gameObject.SetActive(false);
	}
}
