/*
 * Forces listed content-size fitters to recompute and rebuild their layouts immediately, vertical
 * and horizontal, instead of waiting for Unity's deferred layout pass; nothing happens when no
 * list is assigned.
 */
using System.Collections.Generic;
using BPCore.Logic;
using BPProtocol;
using DG.Tweening;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using BPCore.Data;
using Packet;

public class UIContentSizeRebuilder : MonoBehaviour
{
    [SerializeField]
    private List<ContentSizeFitter> m_contentSizeList;

    public void ContentResize()
    {
        if (m_contentSizeList != null)
        {
            foreach (var layout in m_contentSizeList )
            {
                layout.SetLayoutVertical();
                layout.SetLayoutHorizontal();
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)layout.transform);
            }
        }
    }    
}
