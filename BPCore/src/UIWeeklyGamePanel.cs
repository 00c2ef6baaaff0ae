/*
 * Refreshes each assigned weekly rank stage widget on request and shows or hides an overlay object
 * over the game panel; Initialize does nothing.
 */
using UnityEngine;
using PelbeLor.Library;
using BPCore.Data;

public class UIWeeklyGamePanel : MonoBehaviour 
{
	[SerializeField] UIWeeklyRankStage[] m_rankStages = null;
	[SerializeField] GameObject m_disableGamePanelGo = null;

    public void Initialize()
    {
    }

    public void UpdateInfos()
    {
        for (int i = 0; i < m_rankStages.Length; i++)
        {
            m_rankStages[i].UpdateStageInfo();
        }
    }

    public void SetDisableGamePanel(bool isAcvite)
    {
        m_disableGamePanelGo.SetActive(isAcvite);
    }
}
