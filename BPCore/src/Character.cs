/*
 * A player character with its id, level and slot. It lazily attaches a Skill from the static data
 * tables and forwards tile-match progress to that skill. SetSkill must be called before the
 * MatchProgress overloads do anything, because until then m_skill is null and they return early.
 * The bonus getters add a per-level bonus to a per-character bonus.
 */
using BPCore.Logic;
using BPProtocol;

public class Character
{
    public int m_id;
    public string m_uid;
    public int m_exp;
    public int m_level;
    public int m_slotIndex;

    Skill m_skill;

    public Skill Skill
    {
        get
        {
            return m_skill;
        }
    }

    /// <summary>
    /// The first call looks up the skill through the character's data; later calls reset and return
    /// the same Skill object. An m_id with no character data leaves m_skill null, and null is
    /// returned.
    /// </summary>
    public Skill SetSkill( )
    {
        if ( m_skill != null )
        {
            m_skill.Reset( );
        }
        else
        {
            CharacterData characterData = null;

            if ( !LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue( m_id, out characterData ) )
            {
                // Character doesn't exist
            }

            if ( characterData != null )
            {
                m_skill = LogicDataManager.Instance.SkillDataStorage.GetSkill( characterData.skill );
            }
        }

        return m_skill;
    }

    public void MatchProgress( System.Collections.Generic.List<Tile> matchedTiles )
    {
        if ( m_skill == null )
        {
            //"Skill is null!"
            return;
        }

        m_skill.MatchProgress( matchedTiles );
    }

    public void MatchProgress( TileKind kind, TileColorInfo color, int matchedCount )
    {
        if ( m_skill == null )
        {
            // "Skill is null!"
            return;
        }

        m_skill.MatchProgress( kind, color, matchedCount );
    }

    public int GetBlockBonus( )
    {
        var CharacterLevelData = LogicDataManager.Instance.CharacterLevelDataStorage.GetCharacterLevelData( m_level );
        var CharacterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData( m_id );
        // The level bonus is added to the character's block bonus; for example, a level bonus of 5
        // and a block_bonus of 3 give 8. Both lookups are dereferenced without null checks.
        return CharacterLevelData.bonus + CharacterData.block_bonus;
    }

    public int GetLeaderBonus( )
    {
        var CharacterLevelData = LogicDataManager.Instance.CharacterLevelDataStorage.GetCharacterLevelData( m_level );
        var CharacterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData( m_id );
        // Same sum as GetBlockBonus, but with leader_bonus in place of block_bonus.
        return CharacterLevelData.bonus + CharacterData.leader_bonus;
    }
}
