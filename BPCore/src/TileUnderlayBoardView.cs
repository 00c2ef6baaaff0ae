/*
 * Pools the GameObjects that draw underlays and places one at each underlay's cell. Refresh
 * deactivates every pooled object, then for each non-null underlay takes one from Pop, positions
 * it and sets up its TileUnderlayView from the underlay's kind, colour, cell and count.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Holds the underlays' GameObjects, each a sprite with an animator, made here and pooled.
/// </summary>
public class TileUnderlayBoardView : MonoBehaviour
{
	private List<GameObject> m_underlayObjects = new List<GameObject>();

	public GameObject Pop()
	{
		var underlayObject = m_underlayObjects.Find(x => !x.activeSelf);
		if (underlayObject == null)
		{
			// New objects start inactive, like reused ones, so the caller activates whatever Pop
			// returns.
			underlayObject = new GameObject("TileUnderlay", typeof(SpriteRenderer), typeof(Animator), typeof(TileUnderlayView));
			underlayObject.transform.SetParent(transform, false);
			underlayObject.SetActive(false);
			m_underlayObjects.Add(underlayObject);
		}
		return underlayObject;
	}

	public void Refresh(TileBoard tileBoard)
	{
		m_underlayObjects.ForEach(x => x.SetActive(false));
		var manager = TMonoSingleton<GameManager>.Instance;
		foreach (var underlay in tileBoard.m_tileUnderlays)
		{
			if (underlay == null)
				continue;

			underlay.m_linkedGameObject = Pop();
			// Activating before the next Pop keeps the same object from being handed out twice,
			// and lets Unity run Awake so m_baseSpriteRenderer is set before Reset uses it.
			underlay.m_linkedGameObject.SetActive(true);
			underlay.m_linkedGameObject.transform.localPosition = TileUtility.RowColumnToPosition(manager.CurrentStageRow, manager.CurrentStageColumn, manager.CurrentStageWidth, manager.CurrentStageHeight, underlay.m_row, underlay.m_column);
			var view = underlay.m_linkedGameObject.GetComponent<TileUnderlayView>();
			view.Reset();
			view.Initialize(underlay.m_kind, underlay.m_colorInfo, underlay.m_row, underlay.m_column);
			view.SetSprite(underlay);
		}
	}
}
