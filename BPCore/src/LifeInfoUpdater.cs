/*
 * Every frame, passes the current life count and GetLifeRemainTime to a currency widget, skipping
 * frames while ClientDataManager has no instance.
 */
using BPClient.Logic;
using PelbeLor.Library;
using UnityEngine;

public class LifeInfoUpdater : MonoBehaviour
{
    [SerializeField]
    private UICurrency m_uiCurrency;

    private void Start()
    {
    }

    private void Update()
    {
        if (ClientDataManager.Instance != null)
        {
            m_uiCurrency.UpdateLifeInfo(ClientDataManager.Instance.LifeInfo.Value, ClientDataManager.Instance.GetLifeRemainTime());
        }
    }
}
