/*
 * Builds and refreshes a list of achievement rows from the achievement manager's data list.
 * CreateAchievementContent sorts that list by ID and instantiates one row per entry under the
 * contents transform. UpdateAchievementItem resizes the row list to the data count, re-runs Setup
 * on each row by index, and plays a completion animation for one chosen ID. RemoveAll destroys
 * every child row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class UIAchievementPanel : MonoBehaviour
{
    [SerializeField]
    private UIAchievementItem m_achievementItemPrefab = null;

    [SerializeField]
    private Transform m_contents = null;

    /// <summary>
    /// Kept aligned by index with the manager's data list, so row i shows entry i.
    /// </summary>
    List<UIAchievementItem> m_createdAchievementItem = new List<UIAchievementItem>();

    public void CreateAchievementContent()
    {
        if (AchievementManager.Instance.AchievementItemDataList == null ||
            AchievementManager.Instance.AchievementItemDataList.Count == 0)
            return;

        // Sorts the manager's shared list in place, so any other code reading it also sees ID
        // order.
        AchievementManager.Instance.AchievementItemDataList.Sort((a, b) => a.AchievementData.ID.CompareTo(b.AchievementData.ID));

        m_createdAchievementItem.Clear();
        foreach (UIAchievementItemData data in AchievementManager.Instance.AchievementItemDataList)
        {
            UIAchievementItem go = Instantiate(m_achievementItemPrefab);
            go.transform.SetParent(m_contents, false);
            m_createdAchievementItem.Add(go);
            go.Setup(data);
        }
    }

    /// <summary>
    /// With the default of -1, an animation plays only if some entry's ID is -1.
    /// </summary>
    public void UpdateAchievementItem(int clearAchievementID = -1)
    {
        int modelLength = AchievementManager.Instance.AchievementItemDataList.Count;
        int listLength = m_createdAchievementItem.Count;
        if (modelLength != listLength)
        {
            if (modelLength < listLength)
            {
                // Surplus rows go from the front; for example, 5 rows and 3 entries removes two
                // rows. The remaining rows are set up again below.
                for (int i = 0; i < listLength - modelLength; i++)
                {
                    if (m_createdAchievementItem.Count == 0)
                        break;

                    UIAchievementItem item = m_createdAchievementItem[0];
                    m_createdAchievementItem.RemoveAt(0);
                    Destroy(item.gameObject);
                }
            }
            else
            {
                // New rows are not set up here, because the loop below sets up every row by index.
                for (int i = 0; i < modelLength - listLength; i++)
                {
                    UIAchievementItem go = Instantiate(m_achievementItemPrefab);
                    go.transform.SetParent(m_contents, false);
                    m_createdAchievementItem.Add(go);
                }
            }
        }

        for (int i = 0; i < AchievementManager.Instance.AchievementItemDataList.Count; i++)
        {
            UIAchievementItem item = m_createdAchievementItem[i];
            item.Setup(AchievementManager.Instance.AchievementItemDataList[i]);

            if (clearAchievementID == AchievementManager.Instance.AchievementItemDataList[i].AchievementData.ID)
            {
                item.ShowCompleteAnimation();
            }
        }
    }

    public void RemoveAll()
    {
        // This destroys every child of the contents transform, including children not tracked in
        // the row list.
        foreach (Transform child in m_contents)
        {
            Destroy(child.gameObject);
        }

        m_createdAchievementItem.Clear();
    }
}
