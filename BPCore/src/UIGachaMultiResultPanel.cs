/*
 * Shows the outcome of a multi-draw: each drawn character ID fills the matching result cell, rare
 * results light an effect, and a notice popup appears when the inventory is full. The button
 * leading to the character screen is hidden when the inventory is empty or that screen is already
 * open.
 */
using System.Collections.Generic;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIGachaMultiResultPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject			m_moveToCharacterSceneButton;
    public List<UICharacterDBCell> m_characterDBList;
    
    public void Initialize(List<int> characterIDs, int characterCountInInventory, bool isFullInventory)
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGachaTenResult);

		// Cell index follows the ID index, so the list needs at least as many cells as IDs; any
		// extra cells are left untouched.
		for (int index = 0; index < characterIDs.Count; ++index)
		{
			CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(characterIDs[index]);

			m_characterDBList[index].Initialize(characterData, true);

			SetRareEffect(index, characterData);
		}
		
		if (isFullInventory)
		{
			//오픈 팝업
			UIMessagePopUp messagePopUp = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
			if (messagePopUp != null)
			{
				string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
				string message = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.gacha.slot.lack");
				string okButtonString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok");
				// Only an OK button with an empty action is used, so the popup just informs.
				messagePopUp.SetMassegePopUp(BPMessageType.kOk, title, message, okButtonString, "Cancel", "No", true, () => {}, null, null, MessageXButtonType.kOk, false, null );
			}
		}

        IUI ui = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
        // A null character-select UI counts as not open.
        if (characterCountInInventory == 0 || (ui != null && ui.IsActive()))
        {
			m_moveToCharacterSceneButton.SetActive(false);
		}
	}

	/// <summary>
	/// Grade 5 and up turns the cell's rare effect on and anything lower turns it off, so a cell
	/// reused for another result doesn't keep an old effect; a cell without that child is left
	/// alone.
	/// </summary>
	private void SetRareEffect(int dbIndex, CharacterData characterData)
	{
        if (characterData.grade >= 5)
        {
            Transform rareEftr = this.m_characterDBList[dbIndex].transform.Find("RareEffectParent/Rare_Effect");
            if (rareEftr != null)
            {
                rareEftr.gameObject.SetActive(true);
            }
        }
        else
        {
            Transform rareEftr = this.m_characterDBList[dbIndex].transform.Find("RareEffectParent/Rare_Effect");
            if (rareEftr != null)
            {
                rareEftr.gameObject.SetActive(false);
            }
        }
	}
}
