using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// One tile on the board: what it is, where it is, and the GameObject that shows it. The match
/// flags are set while a match is resolved.
/// </summary>
public class Tile
{
	public TileKind m_kind;
	public TileColorInfo m_colorInfo;
	/// <summary>
	/// Lives left, a countdown, or for a multi tile the ID of its MultiTile.
	/// </summary>
	public int m_count;
	public int m_row;
	public int m_column;
	public GameObject m_linkedGameObject;
	public bool m_alreadyChecked;

	public bool waitForDestroy;
	public int destroySequence;
	public TileKind destroyedBy;
	public bool destroyByCube;
	public int cubeSequenceNum;
	public bool touchedByOtherItem;

	public Tile(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_kind = kind;
		m_colorInfo = colorInfo;
		m_count = count;
		m_row = row;
		m_column = column;
	}

	#region Kinds
	public static bool IsWrapperTileKind(TileKind kind)
	{
		return kind == TileKind.UpperlayerWrap || kind == TileKind.Fence;
	}

	public static bool IsMultiTile(TileKind kind)
	{
		return kind == TileKind.BigMultilayeredObject;
	}

	/// <summary>
	/// Obstacles, wrappers and underlays that a removing skill may pick.
	/// </summary>
	public static bool IsTargetBySkill(TileKind kind)
	{
		switch (kind)
		{
			case TileKind.NormalLightObject:
			case TileKind.MultilayeredHeavyObject:
			case TileKind.Ice:
			case TileKind.DurableLightObject:
			case TileKind.ColorLightObject:
			case TileKind.MultilayeredLightObject:
			case TileKind.SinglelayeredHeavyObject:
			case TileKind.UpperlayerWrap:
			case TileKind.Fence:
			case TileKind.UnderlayerBoard:
			case TileKind.UnderlayerHoney:
				return true;
		}
		return false;
	}

	public bool IsTargetBySkill()
	{
		return IsTargetBySkill(m_kind);
	}

	public bool IsMultiTile()
	{
		return IsMultiTile(m_kind);
	}

	public bool IsNormalTile()
	{
		return m_kind == TileKind.normal;
	}

	/// <summary>
	/// Colored tiles that join a same-colored group.
	/// </summary>
	public bool IsMatchable()
	{
		return m_colorInfo > TileColorInfo.random && (m_kind == TileKind.normal || m_kind == TileKind.normal_colorchanger
			|| m_kind == TileKind.normal_timebomb || m_kind == TileKind.normal_locationChanger);
	}

	public bool IsItem()
	{
		return m_kind == TileKind.special_horizontal || m_kind == TileKind.special_vertical || m_kind == TileKind.special_bomb
			|| m_kind == TileKind.special_colorcube || (m_kind >= TileKind.special_cross && m_kind <= TileKind.special_bombmissile);
	}

	public bool IsGenerator()
	{
		return m_kind == TileKind.ObjectMaker || m_kind == TileKind.IceMaker || m_kind == TileKind.BalloonMaker
			|| m_kind == TileKind.WrapMaker || m_kind == TileKind.ItemMaker || m_kind == TileKind.BlockMaker;
	}

	public bool IsSwitch()
	{
		return m_kind == TileKind.Lever || m_kind == TileKind.Switch;
	}

	/// <summary>
	/// Tiles that stay in their cell when the tiles around them fall.
	/// </summary>
	public bool IsFixed()
	{
		return IsGenerator() || IsSwitch() || IsMultiTile() || m_kind == TileKind.MultilayeredHeavyObject
			|| m_kind == TileKind.SinglelayeredHeavyObject || m_kind == TileKind.obstacle_locationChanger;
	}

	public bool IsSpawnAnotherTileAfterDestroy()
	{
		return m_kind == TileKind.MagicBox;
	}

	public bool HasMultiLife()
	{
		switch (m_kind)
		{
			case TileKind.MultilayeredHeavyObject:
			case TileKind.DurableLightObject:
			case TileKind.MultilayeredLightObject:
			case TileKind.SinglelayeredHeavyObject:
				return m_count > 0;
			case TileKind.BigMultilayeredObject:
				return true;
		}
		return false;
	}
	#endregion

	#region Rules
	public bool CanDestroy()
	{
		return m_kind != TileKind.none && m_kind != TileKind.Blank && !IsGenerator() && !IsSwitch();
	}

	public bool CanDestroyByColorCube(TileColorInfo color)
	{
		return color > TileColorInfo.random && m_colorInfo == color && (IsMatchable() || m_kind == TileKind.ColorLightObject);
	}

	public bool CanColorChange()
	{
		return IsMatchable();
	}

	public bool CanTransformBySkill()
	{
		return m_kind == TileKind.normal;
	}

	public bool CanMix()
	{
		return IsMatchable() || IsItem();
	}

	/// <summary>
	/// Ice and ice makers: destroying one stops the ice from spreading that turn.
	/// </summary>
	public bool CanMakeIce()
	{
		return m_kind == TileKind.Ice || m_kind == TileKind.IceMaker;
	}

	/// <summary>
	/// Tiles whose break also breaks the bubble over them and the board under them.
	/// </summary>
	public bool IsDestroyBubbleToo()
	{
		return IsMatchable() || IsItem() || m_kind == TileKind.DropObject;
	}

	public bool IsDestroyWithoutMove()
	{
		return !CanMix();
	}
	#endregion

	#region View
	/// <summary>
	/// Plays the break and hands the GameObject back to the board view; the tile keeps its
	/// reference so its last position can still be read.
	/// </summary>
	public void Destroy(DestroyBy destroyBy = DestroyBy.Default)
	{
		if (destroyBy != DestroyBy.ItemCreation)
		{
			PlayDestroyFX();
		}
		DestroyImmediately();
	}

	public void DestroyImmediately()
	{
		TMonoSingleton<GameManager>.Instance.m_tileBoardView.Push(m_linkedGameObject);
	}

	public void PlayDestroyFX()
	{
		EffectType effect = HasMultiLife() ? EffectType.MultiLifeTileExplosion : EffectType.NormalExplosion;
		switch (IsMatchable() ? m_colorInfo : TileColorInfo.none)
		{
			case TileColorInfo.Ground: effect = EffectType.GroundBlockExplosion; break;
			case TileColorInfo.Water: effect = EffectType.WaterBlockExplosion; break;
			case TileColorInfo.Fire: effect = EffectType.FireBlockExplosion; break;
			case TileColorInfo.Wind: effect = EffectType.WindBlockExplosion; break;
			case TileColorInfo.Light: effect = EffectType.LightBlockExplosion; break;
			case TileColorInfo.Dark: effect = EffectType.DarkBlockExplosion; break;
		}
		TMonoSingleton<EffectManager>.Instance.ShowEffect(effect, m_linkedGameObject.transform);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockNormal);
	}
	#endregion
}
