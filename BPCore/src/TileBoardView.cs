using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Holds the tiles' GameObjects, made from m_tilePrefab and pooled, and moves them as the board
/// model changes. On a stage with portals the tiles fall by physics instead of by tween.
/// </summary>
public class TileBoardView : MonoBehaviour
{
	public GameObject m_tilePrefab;
	public float m_dropTime = 0.3f;

	private List<GameObject> m_tileObjects = new List<GameObject>();
	private Stack<GameObject> m_freeObjects = new Stack<GameObject>();

	public GameObject Pop()
	{
		if (m_freeObjects.Count > 0)
		{
			return m_freeObjects.Pop();
		}

		var tileObject = Instantiate(m_tilePrefab, transform);
		m_tileObjects.Add(tileObject);
		return tileObject;
	}

	public void Push(GameObject tileObject)
	{
		if (m_freeObjects.Contains(tileObject))
		{
			return;
		}

		DOTween.Kill(tileObject.transform);
		tileObject.SetActive(false);
		m_freeObjects.Push(tileObject);
	}

	/// <summary>
	/// Shows every tile of the board at its cell, taking back the objects of an earlier stage.
	/// </summary>
	public void Refresh(TileBoard tileBoard)
	{
		m_tileObjects.ForEach(Push);
		foreach (var tile in tileBoard.m_tiles)
		{
			if (tile != null)
			{
				Link(tile, CellPosition(tile.m_row, tile.m_column));
			}
		}
	}

	public void CreateItem(Tile item, TileColorInfo colorInfo)
	{
		Link(item, CellPosition(item.m_row, item.m_column));
	}

	/// <summary>
	/// Moves the views of tiles that fell to their new cells.
	/// </summary>
	public void FillTiles(List<Tile> movedTiles)
	{
		foreach (var tile in movedTiles)
		{
			var view = tile.m_linkedGameObject.GetComponent<TileView>();
			Drop(tile, view, view.row, view.column);
		}
	}

	/// <summary>
	/// Gives new tiles their views above the board, stacked in the order they land, and drops them.
	/// </summary>
	public void SpawnTiles(List<Tile> spawnedTiles)
	{
		var manager = TMonoSingleton<GameManager>.Instance;
		foreach (var tile in spawnedTiles)
		{
			int above = spawnedTiles.FindAll(x => x.m_column == tile.m_column).Count;
			var view = Link(tile, CellPosition(tile.m_row - above, tile.m_column));
			view.SetStartPosition(CellPosition(-1, tile.m_column).y);

			var line = manager.PortalManager == null ? null : manager.PortalManager.FindDropLine(tile.m_row, tile.m_column);
			Drop(tile, view, line == null ? tile.m_row : line[0].row, line == null ? tile.m_column : line[0].column);
		}
	}

	/// <summary>
	/// Moves every tile to the cell the shuffle gave it.
	/// </summary>
	public IEnumerator Shuffle(TileBoard tileBoard)
	{
		foreach (var tile in tileBoard.m_tiles)
		{
			if (tile == null)
				continue;

			var view = tile.m_linkedGameObject.GetComponent<TileView>();
			view.row = tile.m_row;
			view.column = tile.m_column;
			view.SetSpriteFor(tile);
			tile.m_linkedGameObject.transform.DOLocalMove(CellPosition(tile.m_row, tile.m_column), m_dropTime).SetEase(Ease.InOutQuart);
		}
		yield return Yielders.WaitForSeconds(m_dropTime);
	}

	private Vector3 CellPosition(int row, int column)
	{
		var manager = TMonoSingleton<GameManager>.Instance;
		return TileUtility.RowColumnToPosition(manager.CurrentStageRow, manager.CurrentStageColumn, manager.CurrentStageWidth, manager.CurrentStageHeight, row, column);
	}

	private TileView Link(Tile tile, Vector3 localPosition)
	{
		tile.m_linkedGameObject = Pop();
		tile.m_linkedGameObject.SetActive(true);
		tile.m_linkedGameObject.transform.localPosition = localPosition;

		var view = tile.m_linkedGameObject.GetComponent<TileView>();
		view.Reset();
		view.Initialize(tile.m_kind, tile.m_colorInfo, tile.m_row, tile.m_column);
		view.SetSpriteFor(tile);
		return view;
	}

	/// <summary>
	/// Sends a view from the cell it shows to its tile's cell: by tween, or on a stage with portals
	/// by letting it fall through the drop line.
	/// </summary>
	private void Drop(Tile tile, TileView view, int fromRow, int fromColumn)
	{
		view.row = tile.m_row;
		view.column = tile.m_column;
		DOTween.Kill(tile.m_linkedGameObject.transform);
		if (TMonoSingleton<GameManager>.Instance.CurrentStage.HasPortal())
		{
			var body = tile.m_linkedGameObject.GetComponent<Rigidbody2D>();
			view.FindNextPortal(fromRow, fromColumn, tile.m_row, tile.m_column, null);
			view.SetDestinationPosition();
			body.isKinematic = false;
			body.velocity = new Vector2(0f, -DefaultTileView.InitSpeed);
			return;
		}

		tile.m_linkedGameObject.transform.DOLocalMove(CellPosition(tile.m_row, tile.m_column), m_dropTime).SetEase(Ease.InQuad);
	}
}
