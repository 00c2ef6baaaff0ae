/// <summary>
/// Plain, non-component holder for one static CharacterData reference.
/// </summary>
public class UICharacterData
{
    public BPCore.Logic.CharacterData m_characterData;
}
