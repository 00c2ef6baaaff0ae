/*
 * Shows a multi-cell object as a backboard sprite with eight piece objects, placed at the midpoint
 * of its corner cells. MultiTile drives it through SetBackboardSprite, SetPiece and
 * SetPositionBetween.
 */
using System;
using PelbeLor.Library;
using UnityEngine;

[Serializable]
public class MultiTileView : MonoBehaviour
{
	public GameObject m_subGameObject1;
	public GameObject m_subGameObject2;
	public GameObject m_subGameObject3;
	public GameObject m_subGameObject4;
	public GameObject m_subGameObject5;
	public GameObject m_subGameObject6;
	public GameObject m_subGameObject7;
	public GameObject m_subGameObject8;

	public SpriteRenderer m_backboard;

	public void SetBackboardSprite(Sprite newSprite)
	{
		m_backboard.sprite = newSprite;
	}

	/// <summary>
	/// Piece i is active when remainCount is below i. With 5 left, pieces 6 to 8 show and 1 to 5
	/// are off; 0 shows all eight, and 8 or more shows none.
	/// </summary>
	public void SetPiece(int remainCount)
	{
		if (remainCount < 1)
		{
			m_subGameObject1.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject1.gameObject.SetActive(false);
		}

		if (remainCount < 2)
		{
			m_subGameObject2.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject2.gameObject.SetActive(false);
		}

		if (remainCount < 3)
		{
			m_subGameObject3.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject3.gameObject.SetActive(false);
		}

		if (remainCount < 4)
		{
			m_subGameObject4.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject4.gameObject.SetActive(false);
		}

		if (remainCount < 5)
		{
			m_subGameObject5.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject5.gameObject.SetActive(false);
		}

		if (remainCount < 6)
		{
			m_subGameObject6.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject6.gameObject.SetActive(false);
		}

		if (remainCount < 7)
		{
			m_subGameObject7.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject7.gameObject.SetActive(false);
		}

		if (remainCount < 8)
		{
			m_subGameObject8.gameObject.SetActive(true);
		}
		else
		{
			m_subGameObject8.gameObject.SetActive(false);
		}
	}

	public void SetPositionBetween(int topLeftRow, int topLeftColumn, int bottomRightRow, int bottomRightColumn)
	{
		Vector3 topLeftPosition = TileUtility.RowColumnToPosition(TMonoSingleton<GameManager>.Instance.CurrentStageRow,TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth,TMonoSingleton<GameManager>.Instance.CurrentStageHeight, topLeftRow, topLeftColumn);
		Vector3 bottomRightPosition = TileUtility.RowColumnToPosition(TMonoSingleton<GameManager>.Instance.CurrentStageRow,TMonoSingleton<GameManager>.Instance.CurrentStageColumn, TMonoSingleton<GameManager>.Instance.CurrentStageWidth,TMonoSingleton<GameManager>.Instance.CurrentStageHeight, bottomRightRow, bottomRightColumn);
		// Takes the center of the two corner cells, with z set to -1, and applies it as a world
		// position rather than a local one.
		Vector3 center = (topLeftPosition + bottomRightPosition) / 2.0f;
		center.z = -1;
		transform.position = center;
	}
}
