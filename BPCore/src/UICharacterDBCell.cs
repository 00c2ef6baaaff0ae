using UnityEngine;
using UnityEngine.UI;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// One encyclopedia entry showing a character's portrait, grade and type icon. Its background and
/// portrait colour reflect whether the player owns the character. UICharacterDB creates it through
/// Initialize and calls UpdateCollectData to refresh ownership. Tapping the cell opens the
/// character info popup.
/// </summary>
public class UICharacterDBCell : MonoBehaviour
{
    [SerializeField]
    private Image m_characterImage;
    [SerializeField]
    private Image m_backgroundImage;
    [SerializeField]
    private Image m_gradeImage;
    [SerializeField]
    private Image m_typeImage;

    [SerializeField]
    private Sprite DisableBackGround;

    CharacterData m_characterData;

    bool m_isCollected;

    public CharacterData CharacterData { get { return m_characterData; } }

    /// <summary>
    /// Alpha used for the black silhouette of an unowned character.
    /// </summary>
    const float m_kDisableAlphaValue = 0.314f;

    public UICharacterDBCell Initialize(CharacterData cData, bool isGacha = false)
    {
        m_characterData = cData;

        m_gradeImage.sprite = SpriteManager.Instance.GetDragonGradeSpriteForInven(m_characterData.grade);
        m_characterImage.sprite = SpriteManager.Instance.GetCharacterSprite(m_characterData);
        m_typeImage.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)m_characterData.type);

        // With isGacha set, ownership is not checked and the cell is always drawn as owned, with
        // its type background and an untinted portrait.
        if (isGacha == false)
        {
            UpdateCollectData();
        }
        else
        {
            m_backgroundImage.sprite = SpriteManager.Instance.GetDragonBG((CharacterType)m_characterData.type);
            m_characterImage.color = Color.white;
        }
        return this;
    }

    public void UpdateCollectData()
    {
        m_isCollected = ClientDataManager.Instance.IsCharacterAlreadyGained(m_characterData.ID);
        m_backgroundImage.sprite = m_isCollected ? SpriteManager.Instance.GetDragonBG((CharacterType)m_characterData.type) : DisableBackGround;
        // Unowned characters get the serialized disabled background and a black, mostly
        // transparent silhouette.
        m_characterImage.color = m_isCollected ? Color.white : new Color(0f, 0f, 0f, m_kDisableAlphaValue);
    }

    public void OnClickCell()
    {
        UICharacterInfoPopup popup = UIManager.Instance.Open(UIType.kCharacterInfoPopup) as UICharacterInfoPopup;
        popup.SetUICharacterInfo(m_characterData);
    }
}
