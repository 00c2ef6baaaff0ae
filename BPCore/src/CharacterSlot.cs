/*
 * A UI slot shows one character from the logic data tables and keeps a count for it. Initialize
 * must run first. It stores the id, looks up the character and skill records through the
 * LogicDataManager singleton, and fills in the image, name and skill text. It also starts the slot
 * dimmed, with the selection and count hidden. Each count method goes through RefreshCount, which
 * tints the portrait black at zero or below, and white with the number shown above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPCore.Logic;
using System.Xml.Serialization;
using BPProtocol;
using ProtoBuf;
using BPCore;

public class CharacterSlot : MonoBehaviour
{
    public Image m_characterImage;
    public TMPro.TextMeshProUGUI m_countText;
    public TMPro.TextMeshProUGUI m_name;
    public TMPro.TextMeshProUGUI m_skill;
    public Image m_selection;

    int m_count = 0;
    int m_id =0;
    public int Count
    {
        get { return m_count; }
    }
    public int ID { get { return m_id; } }

    public void Initialize(int id)
    {
        m_id = id;

        // The skill lookup takes the whole character record rather than an id, so both lookups
        // come from the id given here.
        var characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(m_id);
        var skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(characterData);

        var sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterSprite(characterData.ID.ToString());

        if (m_characterImage != null)
        {
            m_characterImage.sprite = sprite;
            // Starts black to match a zero count, and RefreshCount turns it white once the count
            // becomes positive.
            m_characterImage.color = Color.black;
            m_characterImage.SetNativeSize();
        }

        if (m_name != null)
        {
            m_name.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(characterData.name);
        }

        if (skillData != null && m_skill != null)
        {
            m_skill.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(skillData.description);
        }


        if (m_selection != null)
            m_selection.gameObject.SetActive(false);

        if (m_countText != null)
            m_countText.gameObject.SetActive(false);
    }

    public void SetSelect(bool selected)
    {
        m_selection.gameObject.SetActive(selected);
    }

    public void AddCount()
    {
        ++m_count;

        RefreshCount();
    }

    public void SetCount(int count)
    {
        m_count = count;
        RefreshCount();
    }

    public void SubCount()
    {
        --m_count;

        RefreshCount();
    }

    void RefreshCount()
    {
        // A count of zero or below shows the portrait black with no number, for example after
        // SubCount takes 1 to 0, or 0 to -1.
        if (m_count <= 0)
        {

            m_characterImage.color = Color.black;

            if (m_countText != null)
                m_countText.gameObject.SetActive(false);
        }
        else
        {
            m_characterImage.color = Color.white;

            if (m_countText != null)
            {
                m_countText.gameObject.SetActive(true);
                m_countText.text = m_count.ToString();
            }
        }
    }

    public void OnClick()
    {

        // A click on a slot whose count is zero or below does nothing.
        if (m_count <= 0) return;


        var currentCharacter = ClientDataManager.Instance.GetCurrentCharacter();

        int id = 0;

        if (currentCharacter != null) id = currentCharacter.m_id;


    }


}
