/*
 * Holds the cell, kind and colour a tile view shows, plus its animator. Every drawing and motion
 * method is an empty virtual here, so board code such as TileBoardView can call FindNextPortal or
 * SetStartPosition on any view and only the subclasses that override them act. Initialize only
 * stores values; it draws nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of one board tile: the cell it shows and its animator. Drawing is left to the kinds of
/// view that have sprites.
/// </summary>
public class TileView : MonoBehaviour
{
	public int row;
	public int column;
	public TileKind kind;
	public TileColorInfo colorinfo;
	public Animator m_animator;

	protected virtual void Awake()
	{
		// An animator assigned in the Inspector is kept; otherwise the one on this GameObject is
		// used.
		if (m_animator == null)
		{
			m_animator = GetComponent<Animator>();
		}
	}

	public void Initialize(TileKind kind, TileColorInfo colorInfo, int row, int column)
	{
		this.kind = kind;
		this.colorinfo = colorInfo;
		this.row = row;
		this.column = column;
	}

	public void SetCount(int count)
	{
		// Passes the colour stored by Initialize, so Initialize must run first or the field's
		// default colour is used.
		SetCountdownText(count, colorinfo);
	}

	public virtual void Reset()
	{
	}

	public virtual void SetSprite(Sprite baseSprite)
	{
	}

	public virtual void SetOverlay(Sprite overlaySprite)
	{
	}

	public virtual void SetHighlight(bool set)
	{
	}

	public virtual void SetSpriteFor(Tile tile)
	{
	}

	public virtual void SetSortingLayer(string sortingLayerName)
	{
	}

	public virtual void TurnOnEffect()
	{
	}

	public virtual void SetDestinationPosition()
	{
	}

	/// <summary>
	/// foundDropline may be null; TileBoardView passes null.
	/// </summary>
	public virtual void FindNextPortal(int currentRow, int currentColumn, int destRow, int destColumn, List<RowColumn> foundDropline)
	{
	}

	public virtual void ShowPinkBoom()
	{
	}

	public virtual void SetCountdownText(int count, TileColorInfo color = TileColorInfo.none)
	{
	}

	public virtual void SetStartPosition(float y)
	{
	}

	public virtual void HideSprite(float duration)
	{
	}

	public virtual void SetSpriteAfter(float delay, Tile targetTile)
	{
	}

	public virtual void ShowBaseRenderer()
	{
	}

	public virtual void HideBaseRenderer()
	{
	}
}
