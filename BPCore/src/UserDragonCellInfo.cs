/*
 * Draws one character cell in a user info view from optional character data and a character type.
 * The background always follows the type. With null data only the empty placeholder shows;
 * otherwise the grade stars, character image, type icon, name tooltip and level are filled in.
 * Pressing on a filled cell shows the name tooltip and releasing hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPCore.Data;
using BPCore.Logic;

public class UserDragonCellInfo : MonoBehaviour 
{
	[SerializeField] Image m_backImage = null;
	[SerializeField] Image m_starImage = null;
	[SerializeField] Image m_dragonImage = null;
	[SerializeField] Image m_iconImage = null;
	[SerializeField] TMPro.TextMeshProUGUI m_textLevel = null;
	[SerializeField] TMPro.TextMeshProUGUI m_textToolTipName = null;
	[SerializeField] GameObject m_tooltipGo = null;

	[SerializeField] GameObject m_noneImageGo = null;
	[SerializeField] GameObject m_enableGo =  null;

	public void Initialized(UIFriendInfo.LCharacterData cData, CharacterType type)
	{		
		m_backImage.sprite = SpriteManager.Instance.GetDragonBG(type);

		bool isAvailable = cData != null;

		m_enableGo.SetActive(isAvailable);
		m_noneImageGo.SetActive(!isAvailable);
		// The tooltip starts hidden, and only the press handler shows it.
		m_tooltipGo.SetActive(false);

		if(isAvailable)
		{
			m_starImage.sprite = SpriteManager.Instance.GetDragonGradeSprite(cData.characterData.grade);
			m_starImage.SetNativeSize();

			m_dragonImage.sprite = SpriteManager.Instance.GetCharacterSprite(cData.characterData);
			m_iconImage.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite(type);
			m_textToolTipName.text = LogicDataManager.Instance.StringBagStorage.GetString(cData.characterData.name);
			m_textToolTipName.color = SpriteManager.Instance.GetCharacterThemeColor((CharacterType)cData.characterData.type);
			m_textLevel.text = string.Format("Lv.{0}", cData.level);
		}
	}	

	public void OnMouseUp()
	{
		// An active placeholder marks an empty cell, which ignores presses.
		if(m_noneImageGo.activeSelf) return;
		m_tooltipGo.SetActive(false);
	}

	public void OnMouseDown()
	{
		if(m_noneImageGo.activeSelf) return;
		m_tooltipGo.SetActive(true);
	}
}
