/*
 * Keeps per-colour score totals for a stage and the bonus percentages that raise them. Initialize
 * must run first, because every later method reads or adds to dictionary keys it creates.
 * InitScoreBonus fills the percentages from the chosen characters and the owned-character counts.
 * GetScore(tiles) counts the broken normal tiles per colour, scales each count by its bonus, and
 * sends the result through UpdateScoreData into TotalScoreByType and the game UI. A separate
 * counter, fed by AddBrokenBlock, is read and cleared by the parameterless GetScore.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using BPCore.Logic;

/// <summary>
/// One score increment for a colour, passed to the game UI.
/// </summary>
public class ScoreData
{
    public TileColorInfo colorInfo;
    public int score;
}

public class ScoreCalculator : TMonoSingleton<ScoreCalculator>
{
    /// <summary>
    /// Broken blocks counted since the last parameterless GetScore call.
    /// </summary>
    private int m_additionalCount;

    /// <summary>
    /// Bonus percent per character type; GetScoreWithBonus divides it by 100.
    /// </summary>
    public Dictionary<CharacterType, int> ScoreBonusByType = new Dictionary<CharacterType, int>();
    /// <summary>
    /// Running totals per tile colour; none collects tiles that are not normal colour tiles.
    /// </summary>
    public Dictionary<TileColorInfo, int> TotalScoreByType = new Dictionary<TileColorInfo, int>();

    /// <summary>
    /// Base points per tile, doubled in GetScoreWithBonus, so one tile is worth 40 before bonus.
    /// </summary>
    private int N = 20;

    public ScoreCalculator()
    {
    }

    /// <summary>
    /// Calling this twice throws on the duplicate Add. Without it, the += in InitScoreBonus and
    /// UpdateScoreData and the indexer in GetScoreBonus throw KeyNotFoundException.
    /// </summary>
    public override void Initialize()
    {
        this.ScoreBonusByType.Add(CharacterType.Fire, 0);
        this.ScoreBonusByType.Add(CharacterType.Wind, 0);
        this.ScoreBonusByType.Add(CharacterType.Water, 0);
        this.ScoreBonusByType.Add(CharacterType.Dark, 0);
        this.ScoreBonusByType.Add(CharacterType.Ground, 0);
        this.ScoreBonusByType.Add(CharacterType.Light, 0);


        this.TotalScoreByType.Add(TileColorInfo.none, 0);
        this.TotalScoreByType.Add(TileColorInfo.Fire, 0);
        this.TotalScoreByType.Add(TileColorInfo.Wind, 0);
        this.TotalScoreByType.Add(TileColorInfo.Water, 0);
        this.TotalScoreByType.Add(TileColorInfo.Dark, 0);
        this.TotalScoreByType.Add(TileColorInfo.Ground, 0);
        this.TotalScoreByType.Add(TileColorInfo.Light, 0);
    }

    public override void Destroy()
    {
    }

    /// <summary>
    /// Resets totals to zero and keeps the keys, so this can run between stages without calling
    /// Initialize again.
    /// </summary>
    public void InitScoreByType()
    {
        this.TotalScoreByType[TileColorInfo.none] = 0;
        this.TotalScoreByType[TileColorInfo.Fire] = 0;
        this.TotalScoreByType[TileColorInfo.Wind] = 0;
        this.TotalScoreByType[TileColorInfo.Water] = 0;
        this.TotalScoreByType[TileColorInfo.Dark] = 0;
        this.TotalScoreByType[TileColorInfo.Ground] = 0;
        this.TotalScoreByType[TileColorInfo.Light] = 0;
    }

    /// <summary>
    /// A null character contributes 0. For example a fire character with block bonus 10 plus a fire
    /// count of 2 gives 12, meaning 12% extra.
    /// </summary>
    public void InitScoreBonus(Character fire, Character wind, Character water, Character dark, Character ground, Character light)
    {
        ScoreBonusByType[CharacterType.Fire] = fire != null ? fire.GetBlockBonus() : 0;
        ScoreBonusByType[CharacterType.Wind] = wind != null ? wind.GetBlockBonus() : 0;
        ScoreBonusByType[CharacterType.Water] = water != null ? water.GetBlockBonus() : 0;
        ScoreBonusByType[CharacterType.Dark] = dark != null ? dark.GetBlockBonus() : 0;
        ScoreBonusByType[CharacterType.Ground] = ground != null ? ground.GetBlockBonus() : 0;
        ScoreBonusByType[CharacterType.Light] = light != null ? light.GetBlockBonus() : 0;

        ScoreBonusByType[CharacterType.Fire] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Fire);
        ScoreBonusByType[CharacterType.Wind] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Wind);
        ScoreBonusByType[CharacterType.Water] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Water);
        ScoreBonusByType[CharacterType.Dark] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Dark);
        ScoreBonusByType[CharacterType.Ground] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Ground);
        ScoreBonusByType[CharacterType.Light] += ClientDataManager.Instance.GetCharacterTypeCount(CharacterType.Light);
    }

    //촐랑스코어 (My character > normal block)
    public int GetScoreBonus(CharacterType type)
    {
        return ScoreBonusByType[type];
    }

    /// <summary>
    /// Adds one per call; the parameterless GetScore consumes the count.
    /// </summary>
    public void AddBrokenBlock(TileKind kind)
    {
        m_additionalCount++;
    }

    /// <summary>
    /// Reads and clears the broken-block count, so a second call without new breaks scores from
    /// zero. No block gives 0 and one block 30; otherwise count*30 + (count-2)*60, e.g. 2 gives 60
    /// and 4 gives 120+120=240.
    /// </summary>
    public int GetScore()
    {
        int count = m_additionalCount;
        int BONUS_FACTOR = 30;
        int ret = 0;
        m_additionalCount = 0;

        if (count <= 1)
        {
            ret = count * BONUS_FACTOR;
        }
        else
        {
            // For 3 blocks: 3×30 + 1×60 = 150.
            ret = count * BONUS_FACTOR + ((count - 2) * BONUS_FACTOR * 2);
        }
        return ret;
    }

    /// <summary>
    /// Counts normal tiles by colour. Every other tile, of any non-normal kind or of colour none,
    /// falls into countNone. The points reach TotalScoreByType and the UI through UpdateScoreData,
    /// and the method itself returns 0.
    /// </summary>
    public int GetScore(Tile destroyedBy, List<Tile> tiles)
    {
        Predicate<Tile> windPredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Wind;
        int countWind = tiles.FindAll(windPredi).Count;

        Predicate<Tile> lightPredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Light;
        int countLight = tiles.FindAll(lightPredi).Count;

        Predicate<Tile> firePredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Fire;
        int countFire = tiles.FindAll(firePredi).Count;

        Predicate<Tile> groundPredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Ground;
        int countGround = tiles.FindAll(groundPredi).Count;

        Predicate<Tile> waterPredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Water;
        int countWater = tiles.FindAll(waterPredi).Count;

        Predicate<Tile> darkPredi = tile => tile.m_kind == TileKind.normal && tile.m_colorInfo == TileColorInfo.Dark;
        int countDark = tiles.FindAll(darkPredi).Count;

        // For example 5 tiles: two normal Fire, one normal Wind, one item Fire and one normal
        // none. That gives Fire 2, Wind 1 and none 2.
        int countNone = tiles.Count - countWind - countLight - countFire - countGround - countWater - countDark;

        if (countWind > 0)
        {
            int scoreWind = GetScoreWithBonus(TileColorInfo.Wind, countWind);
            UpdateScoreData(TileColorInfo.Wind, scoreWind);
        }
        if (countLight > 0)
        {
            int scoreLight = GetScoreWithBonus(TileColorInfo.Light, countLight);
            UpdateScoreData(TileColorInfo.Light, scoreLight);
        }
        if (countFire > 0)
        {
            int scoreFire = GetScoreWithBonus(TileColorInfo.Fire, countFire);
            UpdateScoreData(TileColorInfo.Fire, scoreFire);
        }
        if (countGround > 0)
        {
            int scoreGround = GetScoreWithBonus(TileColorInfo.Ground, countGround);
            UpdateScoreData(TileColorInfo.Ground, scoreGround);
        }
        if (countWater > 0)
        {
            int scoreWater = GetScoreWithBonus(TileColorInfo.Water, countWater);
            UpdateScoreData(TileColorInfo.Water, scoreWater);
        }
        if (countDark > 0)
        {
            int scoreDark = GetScoreWithBonus(TileColorInfo.Dark, countDark);
            UpdateScoreData(TileColorInfo.Dark, scoreDark);
        }
        if (countNone > 0)
        {
            int scoreNone = GetScoreWithBonus(TileColorInfo.none, countNone);
            UpdateScoreData(TileColorInfo.none, scoreNone);
        }

        return 0;
    }

    /// <summary>
    /// The none bucket is left out of the sum.
    /// </summary>
    public int GetTotalScoreSum()
    {
        int sum = 0;
        foreach(KeyValuePair<TileColorInfo, int> pair in this.TotalScoreByType)
        {
            if (pair.Key == TileColorInfo.none)
            {
                continue;
            }
            sum += pair.Value;
        }

        return sum;
    }

    /// <summary>
    /// The comparison is strict, so on a tie the colour reached first in enumeration wins. If every
    /// colour total is 0, bestColor stays none: only passing none returns true.
    /// </summary>
    public bool IsBestScore(TileColorInfo color)
    {
        TileColorInfo bestColor = TileColorInfo.none;
        int bestScore = 0;
        foreach (KeyValuePair<TileColorInfo, int> pair in this.TotalScoreByType)
        {
            if (pair.Key == TileColorInfo.none)
            {
                continue;
            }

            if(bestScore < pair.Value)
            {
                bestColor = pair.Key;
                bestScore = pair.Value;
            }
        }
        if (color == bestColor)
            return true;
        return false;
    }

    private int GetScoreWithBonus(TileColorInfo colorInfo, int count)
    {
        int bonus = 0;
        // Maps the colour to a character type by its underlying value. With no matching key,
        // TryGetValue leaves the bonus at 0.
        ScoreBonusByType.TryGetValue((CharacterType)colorInfo, out bonus);
        float bonusF = bonus / 100f;

        // For example 3 tiles with bonus 12: 3 × 20 × 2 × 1.12 = 134.4, which rounds to 134.
        return Mathf.RoundToInt((float)count * N * 2 * (1 + bonusF));
    }

    public int GetScore(List<Tile> tiles)
    {
        // The first item tile, or null when there is none, is passed on as destroyedBy.
        Tile itemBreak = tiles.Find(t => t.IsItem());
        int retScore = GetScore(itemBreak, tiles);

        return retScore;
    }

    public int GetRemainChangeScore()
    {
        // A fixed 500 for each call.
        return 500;
    }

    /// <summary>
    /// Adds the points to the colour total first, then shows them only if the game UI can be found.
    /// </summary>
    private void UpdateScoreData(TileColorInfo colorInfo, int score)
    {
        TotalScoreByType[colorInfo] += score;
        ScoreData scoreData = new ScoreData();
        scoreData.colorInfo = colorInfo;
        scoreData.score = score;

        UIGame ui = (UIGame)UIManager.Instance.GetUI(UIType.kGame);
        if (ui != null)
        {
            ui.TryUpdateScoreUI(scoreData);
        }
    }
}
