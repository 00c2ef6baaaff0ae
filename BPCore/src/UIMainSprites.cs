/*
 * Maps each character type to a pair of world-map sprites and returns the right one for a stage.
 * Start keys the normal sprite by the type's value and the inverse sprite by its negation.
 */
using System;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Extension;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIMainSprites : MonoBehaviour
{
    public Sprite[] m_iconOutSprites = null;
    public Color[] m_iconNameColor;

    public List<Sprite> m_eventIconList;
    public List<Sprite> m_worldMapIconList;
    public Dictionary<int, Sprite> m_worldMapIconDict;

    void Start()
    {
        m_worldMapIconDict = new Dictionary<int, Sprite>();
        int i = 0;
        foreach (var type in Enum.GetValues(typeof(BPCore.Logic.CharacterType)))
        {
            // The list must hold two sprites per CharacterType value in enum order, normal then
            // inverse.
            m_worldMapIconDict.Add((int)type, m_worldMapIconList[i * 2]);
            m_worldMapIconDict.Add(-(int)type, m_worldMapIconList[i * 2 + 1]);
            ++i;
        }
    }

    public Sprite GetWorldMapIcon(BPClient.Logic.StageMapData sData)
    {
        Sprite sprite = null;
        int updown = sData.IsInverse ? -1 : 1;
        // An unknown BgType falls back to the first sprite in the list.
        if (!m_worldMapIconDict.TryGetValue(sData.BgType * updown, out sprite))
            sprite = m_worldMapIconList[0];

        return sprite;
    }
}
