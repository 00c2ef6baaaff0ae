/*
 * Manages six fixed character slots: which Character occupies each one, the character object
 * spawned under each slot transform, and the info badge shown above it. Characters maps each slot
 * to its Character, and each Character's m_slotIndex is kept equal to its key; ChangeCharacterSlot
 * and ChangeLeader rely on that match. Placing a character goes through addCharacterTo, which
 * clears the slot, spawns the prefab from SpriteManager, sets its sorting order and fills its
 * badge.
 */
using System.Collections.Generic;
using UnityEngine;
using BPCore.Logic;
using PelbeLor.Library;


public class TopCharacterSlot : MonoBehaviour
{
    public Transform LeftSlot;
    public Transform TopLeftSlot;
    public Transform TopSlot;
    public Transform TopRightSlot;
    public Transform RightSlot;

    public Transform LeaderSlot;

    public CharacterSlotInfo LeftSlotInfo;
    public CharacterSlotInfo TopLeftSlotInfo;
    public CharacterSlotInfo TopSlotInfo;
    public CharacterSlotInfo TopRightSlotInfo;
    public CharacterSlotInfo RightSlotInfo;

    public CharacterSlotInfo LeaderSlotInfo;

    public Dictionary<SlotNum, Character> Characters = new Dictionary<SlotNum, Character>();

    /// <summary>
    /// Loops run from Leader to Top, so they depend on this order: values 1 to 6 cover every slot,
    /// and None is 0, marking a character with no slot.
    /// </summary>
    public enum SlotNum
    {
        None,
        Leader,
        Left,
        Right,
        TopLeft,
        TopRight,
        Top,

    }
    /// <summary>
    /// Fills every slot with the same prefab loaded from Resources and plays its first animation.
    /// Each badge gets a fixed Ground type and grade 5, and the Characters map is left untouched.
    /// </summary>
    public void AddTestCharacterAuto(string prefabName)
    {

        for( SlotNum slotIndex = SlotNum.Leader;
            slotIndex <= SlotNum.Top;
            slotIndex++ )
        {
            Transform slotTransform = GetSlotTransform(slotIndex);

            foreach (Transform child in slotTransform)
            {
                Destroy(child.gameObject);
            }

            if (SpriteManager.Instance == null)
                SpriteManager.Create();

            // The prefab is loaded and instantiated once per slot, giving six separate copies.
            GameObject player1Prefab = Resources.Load<GameObject>("CharacterData/Prefabs/SpineCharacter/" + prefabName);
            GameObject player1 = Instantiate(player1Prefab);

            var v1 = player1.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
            if( v1 != null )
            {
                var sd = v1.skeletonDataAsset.GetSkeletonData(false);

                if( sd.Animations.Count > 0)
                {
                    v1.loop = true;
                    v1.AnimationName = sd.Animations.Items[0].name;
                }
                v1.Initialize(true);
            }

            DragonGameObject dgo = player1.AddComponent<DragonGameObject>();
            dgo.Initialize(0);

            player1.transform.SetParent( slotTransform, false);

            var dragon = player1.GetComponent<DragonGameObject>();
            // 7 minus the slot value gives Leader 6, Left 5, Right 4, TopLeft 3, TopRight 2 and
            // Top 1, so the leader draws in front; badges use 8, above all of them.
            dragon.SetSortingLayerOrder( 7 - (int)slotIndex, string.Empty);

            var charInfo = GetCharacterSlotInfo(slotIndex);

            charInfo.transform.position = dragon.NamePivot.position;
            charInfo.SetSlotInfo(slotIndex, CharacterType.Ground, 5, 8);
        }
    }

    public void AddCharacterTo(SlotNum targetSlot, Character character)
    {
        if (!Characters.ContainsKey(targetSlot))
        {
            Characters.Add(targetSlot, character);
        }
        else
        {
            // The replaced character is marked as having no slot before the new one takes the key.
            Characters[targetSlot].m_slotIndex = 0;
            Characters[targetSlot] = character;
        }

        addCharacterTo(targetSlot, character.m_id);

        character.m_slotIndex = (int)targetSlot;
    }
    /// <summary>
    /// Both slots must already be keys in Characters, or the indexers throw. Example: A in Left (2)
    /// and B in Leader (1) become A with 1 and B with 2, so A is rebuilt under Leader and B under
    /// Left.
    /// </summary>
    public void ChangeCharacterSlot(SlotNum slotA, SlotNum slotB)
    {
        var oldchar = Characters[slotA];
        var newchar = Characters[slotB];

        Characters[slotA] = newchar;
        Characters[slotB] = oldchar;

        var old = oldchar.m_slotIndex;
        oldchar.m_slotIndex = newchar.m_slotIndex;
        newchar.m_slotIndex = old;

        addCharacterTo((SlotNum)oldchar.m_slotIndex, oldchar.m_id);
        addCharacterTo((SlotNum)newchar.m_slotIndex, newchar.m_id);
    }

    /// <summary>
    /// Only side badges are hidden; the leader badge is left as it is, and SetNameSlot reactivates
    /// any badge it fills.
    /// </summary>
    public void DisableEmptySlots()
    {
        if (LeftSlot.childCount == 0)
            LeftSlotInfo.gameObject.SetActive(false);
        if (TopLeftSlot.childCount == 0)
            TopLeftSlotInfo.gameObject.SetActive(false);
        if (TopSlot.childCount == 0)
            TopSlotInfo.gameObject.SetActive(false);
        if (TopRightSlot.childCount == 0)
            TopRightSlotInfo.gameObject.SetActive(false);
        if (RightSlot.childCount == 0)
            RightSlotInfo.gameObject.SetActive(false);
    }

    public Character GetCharacterFrom( SlotNum targetSlot)
    {
        Character character = null;
        if( !Characters.TryGetValue( targetSlot, out character) )
        {
            return null;
        }

        return character;
    }

    private void addCharacterTo(SlotNum targetSlot, int id)
    {
        var slot = GetSlotTransform(targetSlot);

        // Destroy only takes effect at the end of the frame, so the old children still count
        // toward childCount until then.
        foreach (Transform child in slot)
        {
            Destroy(child.gameObject);
        }
        var characterObj = SpriteManager.Instance.GetCharacterPrefab(id);
        characterObj.transform.SetParent(slot, false);

        SetSortingLayer(characterObj, targetSlot);
        SetNameSlot(id, characterObj, targetSlot);
    }

    /// <summary>
    /// Returns the first character whose stored data type matches, in dictionary enumeration order;
    /// characters without data are skipped.
    /// </summary>
    public Character FindCharacterByType(BPCore.Logic.CharacterType type)
    {
        foreach (var item in Characters)
        {
            var data = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(item.Value.m_id);

            if( data != null && data.type == (int) type)
            {
                return item.Value;
            }
        }

        return null;
    }
    void SetSortingLayer(GameObject go, SlotNum slotNum)
    {
        var dragon = go.GetComponent<DragonGameObject>();
        if (dragon == null)
            return;
        dragon.SetSortingLayerOrder( 7 - (int)slotNum, string.Empty);
    }
    void SetNameSlot(int id, GameObject go, SlotNum slotNum)
    {
        var dragon = go.GetComponent<DragonGameObject>();
        if (dragon == null)
            return;

        // Without LogicDataManager the badge falls back to grade 1 and type 0.
        int grade = 1;
        int characterType = 0;
        if ( LogicDataManager.Instance != null )
        {
            var data =  LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(id);
            grade = data.grade;
            characterType = data.type;
        }

        var charInfo = GetCharacterSlotInfo(slotNum);
        charInfo.gameObject.SetActive(true);

        charInfo.transform.position = dragon.NamePivot.position;
        charInfo.SetSlotInfo(slotNum, (CharacterType)characterType, grade, 8,
            slotNum == SlotNum.Leader ? true : false);
    }

    /// <summary>
    /// The default argument returns the leader slot; None and any other value return null.
    /// </summary>
    public Transform GetSlotTransform(SlotNum slotNum = SlotNum.Leader)
    {
        switch (slotNum)
        {
            case SlotNum.Leader:
                return LeaderSlot;
            case SlotNum.Left:
                return LeftSlot;
            case SlotNum.TopLeft:
                return TopLeftSlot;
            case SlotNum.Top:
                return TopSlot;
            case SlotNum.TopRight:
                return TopRightSlot;
            case SlotNum.Right:
                return RightSlot;
                
            default:
                return null;
        }
    }

    private CharacterSlotInfo GetCharacterSlotInfo(SlotNum slotNum)
    {
        switch (slotNum)
        {
            case SlotNum.Leader:
                return LeaderSlotInfo;
            case SlotNum.Left:
                return LeftSlotInfo;
            case SlotNum.TopLeft:
                return TopLeftSlotInfo;
            case SlotNum.Top:
                return TopSlotInfo;
            case SlotNum.TopRight:
                return TopRightSlotInfo;
            case SlotNum.Right:
                return RightSlotInfo;

            default:
                return null;
        }
    }

    /// <summary>
    /// Searches the badges, not Characters: returns the slot transform recorded in the first badge,
    /// in slot order, whose type matches, or null.
    /// </summary>
    public Transform GetSlotPosition(BPCore.Logic.CharacterType characterType)
    {
        CharacterSlotInfo charInfo = null;
        
        for( SlotNum slotNum = SlotNum.Leader;
            slotNum <= SlotNum.Top;
            slotNum++ )
        {
            charInfo = GetCharacterSlotInfo(slotNum);
            if (charInfo.CharacterType == characterType)
            {
                Transform slot = GetSlotTransform(charInfo.SlotIndex);

                return slot;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the lowest slot value missing from Characters, Leader first, or -1 when all six are
    /// taken.
    /// </summary>
    public int GetEmptySlot()
    {
        for( SlotNum slotNum = SlotNum.Leader;
            slotNum <= SlotNum.Top;
            slotNum++ )
        {
            if (!Characters.ContainsKey(slotNum))
            {
                return (int)slotNum;
            }
        }

        return -1;
    }

    /// <summary>
    /// With no leader, the character is placed again at its current m_slotIndex; otherwise its slot
    /// is swapped with the leader's through ChangeCharacterSlot.
    /// </summary>
    public void ChangeLeader(Character character)
    {
        var leaderCharacter = GetCharacterFrom(SlotNum.Leader);

        if ( leaderCharacter == null)
        {
            AddCharacterTo((SlotNum)character.m_slotIndex, character);
            return;
        }

        ChangeCharacterSlot((SlotNum)leaderCharacter.m_slotIndex, (SlotNum)character.m_slotIndex);
    }
}
