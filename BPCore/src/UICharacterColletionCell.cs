using UnityEngine;
using UnityEngine.UI;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Shows one character slot inside a collection row: type icon, grade, themed name, and an
/// instantiated dragon prefab that is tinted by whether the player owns the character. The parent
/// row reads m_isCollected and m_characterData to decide whether the reward can be claimed. A
/// tooltip is shown while the slot is held down.
/// </summary>
public class UICharacterColletionCell : MonoBehaviour
{
    [SerializeField]
    Image m_imageGrade;

    [SerializeField]
    Image m_imageSymbolType;

    [SerializeField]
    Transform m_characterPivot;


    public bool m_isCollected;

    public CharacterData m_characterData;

    GameObject m_dragonGo;

    [SerializeField]
    Color m_DisableColor;

    [SerializeField]
    TMPro.TextMeshProUGUI m_textName;

    [SerializeField]
    GameObject m_tooltipGo;


    public void SetInfo(CharacterData cData)
    {
        m_characterData = cData;
        // Null hides the slot and keeps m_characterData null, which the reward check treats as an
        // empty slot.
        gameObject.SetActive(cData != null);

        if (cData == null)
            return;

        m_imageSymbolType.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)cData.type);
        m_imageGrade.sprite = SpriteManager.Instance.GetDragonGradeSprite(cData.grade);

        m_textName.color = SpriteManager.Instance.GetCharacterThemeColor((CharacterType)cData.type);

        m_textName.text = LogicDataManager.Instance.StringBagStorage.GetString(cData.name);
        // The previous dragon instance is destroyed before a new prefab is placed, so repeated
        // calls keep one model under the pivot.
        if (m_dragonGo != null)
            Destroy(m_dragonGo);

        m_dragonGo = SpriteManager.Instance.GetCharacterSpritePrefab(cData.ID);
        m_dragonGo.transform.SetParent(m_characterPivot, false);

        DragonGameObject dragonGameObject = m_dragonGo.GetComponent<DragonGameObject>();

        m_isCollected = ClientDataManager.Instance.IsCharacterAlreadyGained(cData.ID);

        // Owned characters are drawn untinted and unowned ones in the serialized disable colour.
        dragonGameObject.SetTintColor(m_isCollected ? Color.white : m_DisableColor);

        dragonGameObject.SetShadow(false);

        m_tooltipGo.SetActive(false);

        m_imageGrade.SetNativeSize();
    }

    /// <summary>
    /// Re-runs SetInfo on the current data to pick up a change in ownership. It does nothing for an
    /// empty slot.
    /// </summary>
    public void UpdateCollection()
    {
        if (m_characterData == null)
            return;

        SetInfo(m_characterData);
    }

    public void OnMouseDown()
    {
        m_tooltipGo.SetActive(true);
    }

    public void OnMouseUp()
    {
        m_tooltipGo.SetActive(false);
    }
}
