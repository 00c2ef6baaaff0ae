/*
 * Pooled scroll list of collection rows. It can refresh the visible rows in place and updates its
 * sprite mask through the refresh hook.
 */
using UnityEngine;

public class UICharacterCollectionScrollList : PooledScrollRect<BPCore.Logic.CharacterCollectionData, UICharacterCollectionItem>
{
    [SerializeField]
    private SpriteMask m_spriteMask;

    public void RefreshUI()
    {
        // Only pooled elements currently active are refreshed; rows scrolled into view later are
        // filled by their own Setup.
        for (int i = 0; i < _activeElements.Count; ++i)
        {
            _activeElements[i].UpdateInfos();
        }
    }

	public override void RefreshFucnction () {
        m_spriteMask.updateSprites();
    }
}
