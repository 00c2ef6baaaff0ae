/*
 * Shows the description panel while the pointer is over the frame and hides it when the pointer
 * exits.
 */
using UnityEngine;

using TMPro;
using BPCore.Logic;

public class UiUnitFrame : MonoBehaviour {

    [SerializeField] GameObject m_descrptionPanelGo;

    public void OnPointerEnter()
    {
        m_descrptionPanelGo.SetActive(true);
    }

    public void OnPointerExit()
    {
        m_descrptionPanelGo.SetActive(false);
    }
}
