/*
 * Names skill, destruction, destruction cause and target categories; only AffectTo gives explicit
 * values.
 */
using BPCore.Logic.Tile;

#region enum
public enum SkillType
{
    none,
    generateNormal,
    generateWrapper,
    removeNormal,
    removeWrapper,
    addmove,
    removeRandom
}
public enum DestroyType
{
    None,
    CheckClearConditionWithDefaultEffect,
    CheckClearConditionWithCustomEffect,
    JustDestroy
}
public enum DestroyBy
{
    None,
    Default,
    ItemCreation,
    SuperOrb
}
public enum AffectTo
{
    None = 0,
    /// <summary>
    /// Shares 0 with None, so the two compare equal, and Etc follows TileWrapper as 3.
    /// </summary>
    TileNormalOnly = 0,
    TileNormal = 1,
    TileWrapper = 2,
    Etc,
    TileRandom,
}
#endregion enum
