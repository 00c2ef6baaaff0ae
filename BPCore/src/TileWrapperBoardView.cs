/*
 * Places one sprite GameObject at each wrapper's cell. Refresh hides every pooled object, then
 * calls Show for each non-null wrapper. Show reuses the wrapper's own object, else any inactive
 * one, else makes a new one, and sets its position and sprite.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Holds the wrappers' GameObjects, each a sprite over its tile's cell.
/// </summary>
public class TileWrapperBoardView : MonoBehaviour
{
	private List<GameObject> m_wrapperObjects = new List<GameObject>();

	public void Refresh(TileBoard tileBoard)
	{
		m_wrapperObjects.ForEach(x => x.SetActive(false));
		foreach (var wrapper in tileBoard.m_tileWrappers)
		{
			if (wrapper != null)
			{
				Show(wrapper);
			}
		}
	}

	public void Show(TileWrapper wrapper)
	{
		var manager = TMonoSingleton<GameManager>.Instance;
		// A wrapper that already has an object keeps it, so a repeated Refresh reuses the same
		// object.
		if (wrapper.m_linkedGameObject == null)
			wrapper.m_linkedGameObject = m_wrapperObjects.Find(x => !x.activeSelf);
		if (wrapper.m_linkedGameObject == null)
		{
			wrapper.m_linkedGameObject = new GameObject("TileWrapper", typeof(SpriteRenderer));
			wrapper.m_linkedGameObject.transform.SetParent(transform, false);
			m_wrapperObjects.Add(wrapper.m_linkedGameObject);
		}

		// Activating now stops the Find above from giving this object to another wrapper.
		wrapper.m_linkedGameObject.SetActive(true);
		wrapper.m_linkedGameObject.transform.localPosition = TileUtility.RowColumnToPosition(manager.CurrentStageRow, manager.CurrentStageColumn, manager.CurrentStageWidth, manager.CurrentStageHeight, wrapper.m_row, wrapper.m_column);
		// The sprite is chosen by kind, colour and count.
		wrapper.m_linkedGameObject.GetComponent<SpriteRenderer>().sprite = TMonoSingleton<TileSpriteManager>.Instance.GetBaseSprite(wrapper.m_kind, wrapper.m_colorInfo, wrapper.m_count);
	}
}
