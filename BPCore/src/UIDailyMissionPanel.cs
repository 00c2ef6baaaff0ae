using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily mission list on the main screen: one row per mission, in mission id order.
/// </summary>
public class UIDailyMissionPanel : MonoBehaviour
{
	[SerializeField]
	private UIMissionItem m_missionItemPrefab = null;

	[SerializeField]
	private Transform m_contents = null;

	private List<UIMissionItem> m_createdMissionItems = new List<UIMissionItem>();

	public void CreateMissionContent()
	{
		RemoveAll();

		MissionManager.Instance.MissionItemDataList.Sort((a, b) => a.MissionData.ID.CompareTo(b.MissionData.ID));
		foreach (UIMissionItemData data in MissionManager.Instance.MissionItemDataList)
		{
			UIMissionItem item = Instantiate(m_missionItemPrefab);
			item.transform.SetParent(m_contents, false);
			m_createdMissionItems.Add(item);
			item.Setup(data);
		}
	}

	/// <summary>
	/// Refreshes every row; the row of clearMissionID, if any, plays its completion animation.
	/// </summary>
	public void UpdateMissionItem(int clearMissionID)
	{
		for (int i = 0; i < m_createdMissionItems.Count; i++)
		{
			UIMissionItem item = m_createdMissionItems[i];
			item.Setup(item.ItemData);

			if (clearMissionID == item.ItemData.MissionData.ID)
				item.ShowCompleteAnimation();
		}
	}

	public void RemoveAll()
	{
		foreach (UIMissionItem item in m_createdMissionItems)
		{
			Destroy(item.gameObject);
		}

		m_createdMissionItems.Clear();
	}
}
