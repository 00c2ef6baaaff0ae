/*
 * Rebuilds the sprites of hidden objects from scratch on each Refresh. Old sprites are destroyed
 * first. Each UnderlayObject then gets a new SpriteRenderer centered on its cell rectangle, with a
 * sprite picked by its size, and the object keeps a link to it.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Draws the objects hidden under the underlays, each between its corner cells.
/// </summary>
public class UnderlayObjectBoardView : MonoBehaviour
{
	/// <summary>
	/// The sprite size id of each width and height, by position: 1x1 is 0, 2x1 is 1.
	/// </summary>
	private static readonly string[] kSizeIDs = { "11", "21", "33", "32", "12", "22", "44", "23" };

	private List<GameObject> m_objects = new List<GameObject>();

	public void Refresh(Dictionary<int, UnderlayObject> underlayObjects)
	{
		// Every previous sprite goes first, so objects dropped from the dictionary leave nothing
		// behind.
		m_objects.ForEach(Destroy);
		m_objects.Clear();

		var manager = TMonoSingleton<GameManager>.Instance;
		foreach (var underlayObject in underlayObjects.Values)
		{
			var topLeft = TileUtility.RowColumnToPosition(manager.CurrentStageRow, manager.CurrentStageColumn, manager.CurrentStageWidth, manager.CurrentStageHeight, underlayObject.m_topLeftRow, underlayObject.m_topLeftColumn);
			var bottomRight = TileUtility.RowColumnToPosition(manager.CurrentStageRow, manager.CurrentStageColumn, manager.CurrentStageWidth, manager.CurrentStageHeight, underlayObject.m_bottomRightRow, underlayObject.m_bottomRightColumn);
			int width = underlayObject.m_bottomRightColumn - underlayObject.m_topLeftColumn + 1;
			int height = underlayObject.m_bottomRightRow - underlayObject.m_topLeftRow + 1;

			underlayObject.m_linkedGameObject = new GameObject("UnderlayObject", typeof(SpriteRenderer));
			underlayObject.m_linkedGameObject.transform.SetParent(transform, false);
			// This is the midpoint of the two corner cells' positions, so a 2x2 object sits where
			// its four cells meet.
			underlayObject.m_linkedGameObject.transform.localPosition = (topLeft + bottomRight) * 0.5f;
			// The size key is width then height as digits: an object 3 wide and 2 tall gives 32,
			// found at index 3.
			underlayObject.m_linkedGameObject.GetComponent<SpriteRenderer>().sprite = TMonoSingleton<TileSpriteManager>.Instance.GetUnderlayObjectSprite(System.Array.IndexOf(kSizeIDs, width.ToString() + height), 0);
			m_objects.Add(underlayObject.m_linkedGameObject);
		}
	}
}
