/*
 * Shows a character's element and grade icons side by side as one centered pair, with a leader
 * icon above the element icon when asked. TopCharacterSlot fills it in and moves it to the
 * character's name pivot.
 */
using UnityEngine;
using BPCore.Logic;

public class CharacterSlotInfo : MonoBehaviour
{
    // Gameobject LeaderSlotInfo
    // - Leader Icon Image
    // - Element Icon Image
    // - Star Icon Image


    public TopCharacterSlot.SlotNum SlotIndex;
    public CharacterType CharacterType;

    public SpriteRenderer LeaderIcon;
    public SpriteRenderer ElementIcon;
    public SpriteRenderer StarIcon;

    public void SetSlotInfo( TopCharacterSlot.SlotNum slotIndex, CharacterType characterType, int grade, int orderInLayer, bool isLeader = false)
    {
        SlotIndex = slotIndex;
        CharacterType = characterType;

        ElementIcon.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite(characterType);
        StarIcon.sprite = SpriteManager.Instance.GetDragonGradeSprite(grade);

        // The element icon counts at 85% of its width. Example: element 40 and star 60 give EWidth
        // 34, total 94 and half 47, so x1 = -30 and x2 = 17; the icons meet at -13 and the pair is
        // centered on zero.
        float EWidth = ElementIcon.sprite.rect.width * 0.85f;
        float SWidth = StarIcon.sprite.rect.width;

        float OriginWidth = ( EWidth + SWidth );

        float pos = OriginWidth / 2f;

        float x1 = -pos + (EWidth / 2f);
        float x2 = pos - (SWidth / 2f);

        StarIcon.transform.localPosition = new Vector3(x2, 0f, 0f);
        ElementIcon.transform.localPosition = new Vector3(x1, 0f, 0f);

        if (isLeader)
        {
            // element pos
            LeaderIcon.transform.localPosition = ElementIcon.transform.localPosition + Vector3.up * ElementIcon.size.y * 0.85f;
            LeaderIcon.gameObject.SetActive(true);
            LeaderIcon.sortingOrder = orderInLayer;
        }

        ElementIcon.sortingOrder = orderInLayer;
        StarIcon.sortingOrder = orderInLayer;
    }
}
