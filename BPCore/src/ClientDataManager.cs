/*
 * Keeps the logged-in player's state in one singleton: currencies, lives, items, characters, stage
 * clears, friends and daily counters. SetLoginData replaces all of it from the login result, and
 * ApplyUserUpdate overwrites the balances after a request. GiveReward adds rewards on top; rewards
 * queued with AddRewardAfterSceneChange are applied by GiveRewardAfterSceneChange, which
 * ApplyUserUpdate also calls first. Daily limits compare stored times with the last reset hour
 * from the game constants, using the server-adjusted clock. Table lookups go through
 * LogicDataManager, some results are pushed into open screens through UIManager, and local flags
 * are kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The player's state as the game server last sent it, kept up to date by BPNetworkManager and by
/// the screens that spend or grant locally after a confirmed request.
/// </summary>
public class ClientDataManager : TMonoSingleton<ClientDataManager>
{
    /// <summary>
    /// PlayerPrefs keys. AlreadyRate holds 1 once SaveAlreadyRate ran, and RateDay holds the
    /// "yyyyMMdd" server-clock day saved by SaveRateToday.
    /// </summary>
    private const string m_kAlreadyRateKey = "AlreadyRate";
    private const string m_kRateDayKey = "RateDay";
    private const string m_kBGMKey = "SettingBGM";
    private const string m_kFXKey = "SettingFX";

    #region Player state
    public string UserUID;
    public string Nickname;
    public int Gold;
    public int Cash;
    public RefreshableInfo LifeInfo = new RefreshableInfo();
    public DateTime UnlimitedLife;
    public VersionCacheInfo StarScore = new VersionCacheInfo();
    public DateTime JoinDate;
    public int CharacterSlot;
    public int CharacterSlotAddCount;
    public int ShareCount;
    public DateTime ShareLastCheck;
    public int LastClearedStage;
    /// <summary>
    /// Starts at 1 so the first stage is playable before login. SetLoginData sets it to
    /// LastClearedStage + 1.
    /// </summary>
    public int MaxPlayAbleStage = 1;
    public int MaxUnlockChapter = 1;
    public int LastClearedEventStage;
    public bool IsMaxEventStageCleared;
    public int CurrentPlayingStage;
    public bool IsRankingUp;
    public bool IsBeatLevel;
    public DateTime MissionExpireTime;
    public List<RewardInfo> DailyRewardInfo = new List<RewardInfo>();
    public DateTime DailyRewardExpireTime;
    public DateTime LastDailyRewardClaimTime;
    public List<AttendanceInfo> AttendanceList = new List<AttendanceInfo>();
    public LifeSendInfo LifeSendInfo = new LifeSendInfo();
    public List<IAPCountInfo> IAPCountInfos = new List<IAPCountInfo>();
    public List<int> StageStarADList = new List<int>();
    public List<int> ChapterRewardReceivedList = new List<int>();
    public List<ADRequestInfo> ADRequestInfoList = new List<ADRequestInfo>();
    public List<StageClearInfo> StageClearInfos = new List<StageClearInfo>();
    public CharacterCollectionInfo CharacterCollectionInfo = new CharacterCollectionInfo();
    public List<FriendInfo> FriendInfoList = new List<FriendInfo>();
    /// <summary>
    /// Null until a ranking map result is stored. GetWeeklyRankStarTier reads its SeasonInfo, so
    /// this must be set before that call.
    /// </summary>
    public RankingMapResultMessage RankingMapResult;
    /// <summary>
    /// Keyed by character UID. It is filled by SetCharacters, emptied by SetLoginData and shrunk by
    /// RemoveCharacter.
    /// </summary>
    public Dictionary<string, Character> m_characters = new Dictionary<string, Character>();
    /// <summary>
    /// Data ids of every character kind gained since login. RemoveCharacter does not remove them,
    /// so the book still counts kinds that are no longer held.
    /// </summary>
    public List<int> m_gainedCharacterIDs = new List<int>();
    public List<string> NewGachaCharacterList = new List<string>();

    public bool adInterstitialEnable;
    public string adTreasureChestDisableRegion;
    public int adTreasureChestInappDays;

    /// <summary>
    /// Keyed by the IngameItemType value as int. GetItemCount reads an id that was never set as 0.
    /// </summary>
    private Dictionary<int, int> m_itemCounts = new Dictionary<int, int>();
    /// <summary>
    /// Rewards held back by AddRewardAfterSceneChange until GiveRewardAfterSceneChange applies them
    /// in the order they were added.
    /// </summary>
    private List<RewardResultInfo> m_rewardsAfterSceneChange = new List<RewardResultInfo>();
    /// <summary>
    /// Stage-clear bonus infos keyed by UID, for characters not yet in m_characters. SetCharacters
    /// uses and removes an entry the first time that UID arrives.
    /// </summary>
    private Dictionary<string, CharacterInfo> m_waitingClearBonus = new Dictionary<string, CharacterInfo>();
    private FriendInfo m_selectedFriend;

    /// <summary>
    /// Always the character in slot 1, found through GetLeaderCharacter, or null when that slot is
    /// empty.
    /// </summary>
    public Character CurrentCharacter
    {
        get { return GetCurrentCharacter(); }
    }
    #endregion

    #region Server results
    /// <summary>
    /// Replaces the whole state with the login result.
    /// </summary>
    public void SetLoginData(UserLoginResultMessage result)
    {
        UserUID = result.UID;
        Nickname = result.Nickname;
        Gold = result.Gold;
        Cash = result.Cash;
        // Null parts of the result become empty objects, so later reads such as LifeInfo.Value or
        // list lookups need no null checks.
        LifeInfo = result.LifeInfo ?? new RefreshableInfo();
        UnlimitedLife = result.UnlimitedLife;
        StarScore = result.StarScore ?? new VersionCacheInfo();
        JoinDate = result.JoinDate;
        CharacterSlot = result.CharacterSlot;
        CharacterSlotAddCount = result.CharacterSlotAddCount;
        ShareCount = result.ShareCount;
        ShareLastCheck = result.ShareLastCheck;
        LastClearedStage = result.LastClearStage;
        // The stage after the last cleared one is the highest playable; a LastClearStage of 0
        // gives stage 1.
        MaxPlayAbleStage = result.LastClearStage + 1;
        MissionExpireTime = result.MissionExpireTime;
        DailyRewardInfo = result.DailyRewardList ?? new List<RewardInfo>();
        DailyRewardExpireTime = result.DailyRewardExpireTime;
        LastDailyRewardClaimTime = result.LastDailyRewardClaimTime;
        AttendanceList = result.AttendanceList ?? new List<AttendanceInfo>();
        LifeSendInfo = result.LifeSendInfo ?? new LifeSendInfo();
        IAPCountInfos = result.IAPCountInfo ?? new List<IAPCountInfo>();
        StageStarADList = result.StageStarADList ?? new List<int>();
        ChapterRewardReceivedList = result.ChapterRewardReceivedList ?? new List<int>();
        ADRequestInfoList = result.ADRequestInfoList ?? new List<ADRequestInfo>();
        StageClearInfos = result.StageClearInfos ?? new List<StageClearInfo>();
        CharacterCollectionInfo = result.CharacterCollectionInfo ?? new CharacterCollectionInfo();
        // A collection info may arrive with a null list, but IsCollectionComplete and
        // AddCollectionComplete both need a list.
        if (null == CharacterCollectionInfo.CompleteList)
            CharacterCollectionInfo.CompleteList = new List<int>();
        FriendInfoList = (null != result.FriendsCacheInfo && null != result.FriendsCacheInfo.FriendInfos) ? result.FriendsCacheInfo.FriendInfos : new List<FriendInfo>();

        // Cleared first because setItems only overwrites the ids present in the list and would
        // keep counts left from an earlier session.
        m_itemCounts.Clear();
        setItems(result.ItemInfos);

        // Characters and gained ids are rebuilt from scratch. m_waitingClearBonus is kept, so a
        // pending bonus still applies to a character arriving in this login.
        m_characters.Clear();
        m_gainedCharacterIDs.Clear();
        NewGachaCharacterList.Clear();
        SetCharacters(result.CharacterInfos);
    }

    /// <summary>
    /// What a request cost: the server's balances after it, before any reward it gave. They
    /// already hold the rewards still waiting for the map scene, which are given here first.
    /// </summary>
    public void ApplyUserUpdate(UserUpdateInfo update)
    {
        // Applying and emptying the queue here stops a later GiveRewardAfterSceneChange from
        // adding those rewards again on top of server values that already hold them. The
        // assignments below then overwrite the balances that were raised.
        GiveRewardAfterSceneChange();
        Gold = update.Gold;
        Cash = update.Cash;
        LifeInfo = update.LifeInfo;
        UnlimitedLife = update.UnlimitedLife;
        // Only the item ids present in the update change; all other counts stay as they are.
        setItems(update.ItemInfos);
        SetCharacters(update.CharacterInfos);
    }

    private void setItems(List<ItemInfo> itemInfos)
    {
        // A null list means no item changed.
        if (null == itemInfos)
            return;

        foreach (ItemInfo item in itemInfos)
            m_itemCounts[item.ItemID] = item.Count;
    }

    /// <summary>
    /// Adds the characters not held yet and updates the level, exp and slot of those held.
    /// </summary>
    public List<Character> SetCharacters(List<CharacterInfo> characterInfos)
    {
        List<Character> characters = new List<Character>();
        if (null == characterInfos)
            return characters;

        foreach (CharacterInfo characterInfo in characterInfos)
        {
            // A copy is needed because foreach variables cannot be assigned, and this one may be
            // swapped for the waiting bonus below.
            CharacterInfo info = characterInfo;
            Character character;
            if (!m_characters.TryGetValue(info.UID, out character))
            {
                character = new Character();
                character.m_uid = info.UID;
                m_characters.Add(info.UID, character);

                CharacterInfo bonus;
                // Only for a character new to m_characters: the stored bonus info replaces the
                // server's, so its level, exp and slot are the ones used.
                if (m_waitingClearBonus.TryGetValue(info.UID, out bonus))
                {
                    m_waitingClearBonus.Remove(info.UID);
                    info = bonus;
                }
            }

            character.m_id = info.DataID;
            character.m_level = info.Level;
            character.m_exp = info.Exp;
            character.m_slotIndex = info.SlotIndex;
            // Each data id is added once; a second character of the same kind leaves the list
            // unchanged.
            if (!m_gainedCharacterIDs.Contains(info.DataID))
                m_gainedCharacterIDs.Add(info.DataID);

            // The returned list holds the new and updated characters in input order, and is empty
            // for null input.
            characters.Add(character);
        }

        return characters;
    }

    public void SetStageClearInfo(StageClearInfo clearInfo)
    {
        // After this call exactly one record exists for the play type and stage. The new record
        // replaces any earlier ones, even when its score or star count is lower.
        StageClearInfos.RemoveAll(x => x.PlayType == clearInfo.PlayType && x.Stage == clearInfo.Stage);
        StageClearInfos.Add(clearInfo);
    }
    #endregion

    #region Currency, items, life
    /// <summary>
    /// Any other currency type gives 0, so CheckBuyAbleCurrency with it passes only for a price of
    /// 0 or less.
    /// </summary>
    public int GetCurrency(CurrencyType type)
    {
        if (CurrencyType.kGold == type)
            return Gold;
        if (CurrencyType.kCash == type)
            return Cash;
        if (CurrencyType.kLife == type)
            return LifeInfo.Value;

        return 0;
    }

    public bool CheckBuyAbleCurrency(CurrencyType type, int price)
    {
        return GetCurrency(type) >= price;
    }

    /// <summary>
    /// Subtracts with no lower bound: a price above the balance leaves it negative. Any other
    /// currency type changes nothing.
    /// </summary>
    public void DecreaseCurrency(CurrencyType type, int price)
    {
        if (CurrencyType.kGold == type)
            Gold -= price;
        else if (CurrencyType.kCash == type)
            Cash -= price;
        else if (CurrencyType.kLife == type)
            LifeInfo.Value -= price;
    }

    public int GetItemCount(IngameItemType itemType)
    {
        int count;
        return m_itemCounts.TryGetValue((int)itemType, out count) ? count : 0;
    }

    public int GetUserItemCount(IngameItemType itemType)
    {
        return GetItemCount(itemType);
    }

    public void UseUserItem(IngameItemType itemType)
    {
        // The count stays at 0 when none are left, and the test also keeps an absent id from being
        // added to the dictionary.
        if (GetItemCount(itemType) > 0)
            m_itemCounts[(int)itemType]--;
    }

    public bool HasFreeGachaCoupon()
    {
        return GetItemCount(IngameItemType.NormalCoupon) > 0 || GetItemCount(IngameItemType.PremiumCoupon) > 0;
    }

    /// <summary>
    /// The gacha tutorial draws with the free normal coupon, so it runs only while one is held.
    /// </summary>
    public bool IsGachaTutorialAble()
    {
        return GetItemCount(IngameItemType.NormalCoupon) > 0;
    }

    public bool IsUnlimitedLife()
    {
        return UnlimitedLife > TimeUtility.ServerBaseUtcNow;
    }

    /// <summary>
    /// Seconds until the next life, -1 when lives are full. Lives refilled since the last refresh
    /// are added first.
    /// </summary>
    public int GetLifeRemainTime()
    {
        // Worked example with MaxLife 5, LifeRefreshMinute 30 and LifeRefreshAmount 1: lives at 2,
        // last refresh 10:00 and now 10:45 give 1 refill. Lives become 3, the refresh time moves
        // to 10:30, and the result is 900 seconds until 11:00.
        GameConstantsData constants = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData;
        DateTime now = TimeUtility.ServerBaseUtcNow;
        if (LifeInfo.Value >= constants.MaxLife)
        {
            // While lives are full, the refresh time follows the clock, so the first interval
            // after a life is spent counts from the last check made while full.
            LifeInfo.LastRefreshTime = now;
            return -1;
        }

        TimeSpan interval = TimeSpan.FromMinutes(constants.LifeRefreshMinute);
        // Whole intervals passed since the last refresh, found by integer division of ticks.
        int refills = (int)((now - LifeInfo.LastRefreshTime).Ticks / interval.Ticks);
        if (refills > 0)
        {
            LifeInfo.Value = Math.Min(constants.MaxLife, LifeInfo.Value + refills * constants.LifeRefreshAmount);
            // The refresh time moves by whole intervals only, so the part of the current interval
            // already passed still counts.
            LifeInfo.LastRefreshTime += TimeSpan.FromTicks(interval.Ticks * refills);
            if (LifeInfo.Value >= constants.MaxLife)
                return -1;
        }

        // The seconds left in the current interval, truncated to a whole number.
        return (int)(LifeInfo.LastRefreshTime + interval - now).TotalSeconds;
    }

    /// <summary>
    /// Applies a reward: currencies, lives, unlimited-life minutes, items and characters. With
    /// updateCurrencyUI the currency bar shows the new values at once.
    /// </summary>
    public void GiveReward(RewardResultInfo reward, bool updateCurrencyUI = true)
    {
        if (null == reward)
            return;

        Gold += reward.Gold;
        Cash += reward.Cash;
        LifeInfo.Value += reward.Life;
        if (reward.UnlimitedLife > 0)
            UnlimitedLife = (IsUnlimitedLife() ? UnlimitedLife : TimeUtility.ServerBaseUtcNow).AddMinutes(reward.UnlimitedLife);

        if (null != reward.ItemInfos)
        {
            foreach (ItemInfo item in reward.ItemInfos)
                m_itemCounts[item.ItemID] = GetItemCount((IngameItemType)item.ItemID) + item.Count;
        }

        SetCharacters(reward.CharacterInfos);

        // UIManager is asked only when updateCurrencyUI is set; when no currency screen is open,
        // nothing is refreshed.
        UICurrency currencyUI = updateCurrencyUI ? UIManager.Instance.GetUI(UIType.kCurrency) as UICurrency : null;
        if (null != currencyUI)
            currencyUI.UpdateCurrency(true);
    }

    /// <summary>
    /// Stage-clear rewards wait until the map scene is back, so the result screen shows the old
    /// values.
    /// </summary>
    public void AddRewardAfterSceneChange(RewardResultInfo reward)
    {
        m_rewardsAfterSceneChange.Add(reward);
    }

    public void GiveRewardAfterSceneChange()
    {
        // Each reward refreshes the currency bar. The queue is emptied afterwards, so a second
        // call does nothing.
        foreach (RewardResultInfo reward in m_rewardsAfterSceneChange)
            GiveReward(reward);

        m_rewardsAfterSceneChange.Clear();
    }
    #endregion

    #region Characters
    public Character GetCharacter(string uid)
    {
        Character character;
        return m_characters.TryGetValue(uid, out character) ? character : null;
    }

    public Character GetCharacterIn(int slotIndex)
    {
        // Returns the first character found in the slot, in dictionary order, or null when no
        // character is in it.
        foreach (Character character in m_characters.Values)
        {
            if (character.m_slotIndex == slotIndex)
                return character;
        }

        return null;
    }

    public Character GetLeaderCharacter()
    {
        return GetCharacterIn(1);
    }

    public Character GetCurrentCharacter()
    {
        return GetLeaderCharacter();
    }

    public void RemoveCharacter(string uid)
    {
        m_characters.Remove(uid);
        // The gained ids are left unchanged, so book counts keep the removed character's kind.
        NewGachaCharacterList.Remove(uid);
    }

    public int GetRemainSlotCount()
    {
        // Negative when more characters are held than there are slots, and IsCharacterSlotIsFull
        // counts that as full.
        return CharacterSlot - m_characters.Count;
    }

    public bool IsCharacterSlotIsFull()
    {
        return GetRemainSlotCount() <= 0;
    }

    public bool IsCharacterAlreadyGained(int characterID)
    {
        return m_gainedCharacterIDs.Contains(characterID);
    }

    /// <summary>
    /// Kinds of characters of this type ever gained, as the book counts them.
    /// </summary>
    public int GetCharacterTypeCount(CharacterType type)
    {
        // Every gained id needs a row in the character table, because the data returned for it is
        // used without a null test.
        return m_gainedCharacterIDs.FindAll(x => LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(x).type == (int)type).Count;
    }

    public bool IsNewGachaCharacter(string uid)
    {
        return NewGachaCharacterList.Contains(uid);
    }

    public void ClearNewGachaCharacterList()
    {
        NewGachaCharacterList.Clear();
    }

    /// <summary>
    /// A stage-clear bonus for a character not held yet is kept and applied when it arrives.
    /// </summary>
    public void AddClearBonusToWaitingCharacter(CharacterInfo info)
    {
        // A second bonus for the same UID replaces the first.
        m_waitingClearBonus[info.UID] = info;
    }

    public bool IsCollectionComplete(int collectionID)
    {
        return CharacterCollectionInfo.CompleteList.Contains(collectionID);
    }

    public void AddCollectionComplete(int collectionID)
    {
        if (!IsCollectionComplete(collectionID))
            CharacterCollectionInfo.CompleteList.Add(collectionID);
    }

    public bool HasCompleteButNoRewardCollection()
    {
        foreach (CharacterCollectionData data in LogicDataManager.Instance.CharacterCollectionDataStorage.CharacterCollectionDataDict.Values)
        {
            // True for the first collection whose characters have all been gained but whose
            // completion is not recorded yet. An empty character list counts as all gained.
            if (!IsCollectionComplete(data.ID) && data.characterList.TrueForAll(IsCharacterAlreadyGained))
                return true;
        }

        return false;
    }
    #endregion

    #region Stages
    private StageClearInfo getStageClearInfo(PlayType type, int stage)
    {
        return StageClearInfos.Find(x => x.PlayType == type && x.Stage == stage);
    }

    /// <summary>
    /// A normal stage raised to three stars by an ad counts as three.
    /// </summary>
    public int GetStarTier(PlayType type, int stage)
    {
        StageClearInfo info = getStageClearInfo(type, stage);
        if (null == info)
            return 0;

        // Ranking stages and normal stages without an ad keep the stored star count.
        return PlayType.kNormal == type && StageStarADList.Contains(stage) ? 3 : info.Star;
    }

    public int GetBestScore(PlayType type, int stage)
    {
        StageClearInfo info = getStageClearInfo(type, stage);
        return null == info ? 0 : info.Score;
    }

    public bool hasStageClearInfo(PlayType type)
    {
        return StageClearInfos.Exists(x => x.PlayType == type);
    }

    /// <summary>
    /// Weekly stars count only in the season the ranking map was last fetched for.
    /// </summary>
    public int GetWeeklyRankStarTier(int stage, int seasonID)
    {
        // If the ranking map was fetched for season 12, asking for season 13 gives 0 whatever is
        // stored.
        return RankingMapResult.SeasonInfo.Season == seasonID ? GetStarTier(PlayType.kRanking, stage) : 0;
    }

    public int GetChapterTotalStar(int chapter)
    {
        int stars = 0;
        foreach (StageClearInfo info in StageClearInfos)
        {
            // Each normal clear of a stage in this chapter adds its star tier, with ad-raised
            // stages counting 3. Stages never cleared add nothing.
            if (info.PlayType == PlayType.kNormal && LogicDataManager.Instance.ChapterDataStorage.GetChapterID(info.Stage) == chapter)
                stars += GetStarTier(PlayType.kNormal, info.Stage);
        }

        return stars;
    }

    /// <summary>
    /// True when the chapter's star reward was already received.
    /// </summary>
    public bool GetChapterReward(int chapter)
    {
        return ChapterRewardReceivedList.Contains(chapter);
    }

    public void UpdateUnlockChapter()
    {
        // If kStageMaxValue were 20, a MaxPlayAbleStage of 21 would give 20 / 20 + 1 = chapter 2,
        // and MapMaxIndex caps the result.
        MaxUnlockChapter = Math.Min((MaxPlayAbleStage - 1) / StageMapManager.kStageMaxValue + 1, StageManager.Instance.MapMaxIndex);
    }

    /// <summary>
    /// Called with the last cleared stage before a new one is recorded: a friend standing on the
    /// stage just cleared has been beaten, and the ranking-up screen is told who.
    /// </summary>
    public void CheckBeatLevel(int previousLastClearedStage)
    {
        // The first friend, in list order, whose last cleared stage equals the previous one. The
        // screen is given the stage after it, the one just cleared.
        FriendInfo beaten = FriendInfoList.Find(x => x.LastClearStage == previousLastClearedStage);
        IsBeatLevel = null != beaten;

        UIRankingUp rankingUp = UIManager.Instance.GetUI(UIType.kRankingUp) as UIRankingUp;
        if (IsBeatLevel && null != rankingUp)
            rankingUp.SetBeatLevelInfo(previousLastClearedStage + 1, beaten);
    }

    /// <summary>
    /// Asks the server for the friends' scores of a stage and shows them in the rank panel.
    /// </summary>
    public void SetStageScoreList(int stage)
    {
        RankingFriendsRequestMessage request = new RankingFriendsRequestMessage();
        request.PlayType = PlayType.kNormal;
        request.Stage = stage;
        request.UIDs = FriendInfoList.ConvertAll(x => x.UID);

        // The rank panel is filled only if it is open when the reply arrives.
        BPNetworkManager.Instance.RequestMessage<RankingFriendsRequestMessage, RankingFriendsResultMessage>(request, (result) =>
        {
            UIRank rank = UIManager.Instance.GetUI(UIType.kRank) as UIRank;
            if (null != rank)
                rank.ShowCurrentRank(result.ScoreInfos);
        }, null);
    }
    #endregion

    #region Daily limits and ads
    private DateTime getLastResetTime()
    {
        // Daily counters reset at DailyRefreshTime o'clock on the server UTC clock. Anything
        // stamped before the latest such time belongs to an earlier day.
        return TimeUtility.CalculateLastHourResetTime(TimeUtility.ServerBaseUtcNow, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRefreshTime);
    }

    public bool IsDailyRewardFree()
    {
        // With reset hour 5 and now 06:00, the last reset is 05:00 today, so a claim at 04:30
        // today is before it and the reward is free again.
        return LastDailyRewardClaimTime < getLastResetTime();
    }

    public bool NeedDailyRewardRefresh()
    {
        // Either an empty list or a passed expiry time means a new list has to come from the
        // server.
        return DailyRewardInfo.Count == 0 || DailyRewardExpireTime <= TimeUtility.ServerBaseUtcNow;
    }

    public void UpdateShareCount()
    {
        if (ShareLastCheck < getLastResetTime())
            ShareCount = 0;
    }

    public void UpdateLifeSendInfo()
    {
        if (LifeSendInfo.LastResetTime < getLastResetTime())
        {
            LifeSendInfo.SendCount = 0;
            LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo>();
            // Stamping now keeps the reset from running again until the next reset hour.
            LifeSendInfo.LastResetTime = TimeUtility.ServerBaseUtcNow;
        }
        else if (null == LifeSendInfo.LifeSendFriendInfos)
        {
            LifeSendInfo.LifeSendFriendInfos = new List<LifeSendFriendInfo>();
        }
    }

    private ADRequestInfo getADRequestInfo(ADType type)
    {
        ADRequestInfo info = ADRequestInfoList.Find(x => x.ADType == type);
        // The count is zeroed on read when the last request came before the reset. LastRequestTime
        // keeps its old value until AddAdRequestInfo sets it.
        if (null != info && info.LastRequestTime < getLastResetTime())
            info.Count = 0;

        return info;
    }

    /// <summary>
    /// An ad type without a policy row has no daily limit.
    /// </summary>
    public bool CanRequestAD(ADType type)
    {
        ADPolicyData policy = LogicDataManager.Instance.ADPolicyDataStorage.GetADPolicyData((int)type);
        ADRequestInfo info = getADRequestInfo(type);
        // An ad type never requested yet is also allowed.
        return null == policy || null == info || info.Count < policy.count;
    }

    public void AddAdRequestInfo(ADType type)
    {
        ADRequestInfo info = getADRequestInfo(type);
        if (null == info)
        {
            info = new ADRequestInfo();
            info.ADType = type;
            ADRequestInfoList.Add(info);
        }

        info.Count++;
        info.LastRequestTime = TimeUtility.ServerBaseUtcNow;
    }

    public bool IsInterstitalEnabled()
    {
        return adInterstitialEnable;
    }

    public bool IsTreasureBoxEnabled()
    {
        // Enabled when either the country or the region string is unknown. Otherwise it is
        // disabled when the upper-cased region string contains the country code anywhere, so
        // "KR,JP" disables "JP".
        return string.IsNullOrEmpty(ApplicationMain.CountryCode) || string.IsNullOrEmpty(adTreasureChestDisableRegion)
            || !adTreasureChestDisableRegion.ToUpper().Contains(ApplicationMain.CountryCode.ToUpper());
    }

    /// <summary>
    /// False once a limited product was bought as often as its period allows.
    /// </summary>
    public bool CheckIAPCount(int iapID)
    {
        IAPData data;
        if (!LogicDataManager.Instance.IAPDataStorage.IAPDataDict.TryGetValue(iapID, out data) || data.buy_type == IAPBuyType.kNoLimit)
            return true;

        // A purchase record matches by either store's product id.
        IAPCountInfo info = IAPCountInfos.Find(x => x.ProductID == data.google || x.ProductID == data.apple);
        // No record means the product was never bought.
        return null == info || info.Count < data.buy_count;
    }
    #endregion

    #region Friends
    public List<FriendInfo> GetFriendsInfoList()
    {
        return FriendInfoList;
    }

    public void SetSelectedFriend(FriendInfo friend)
    {
        m_selectedFriend = friend;
    }

    /// <summary>
    /// The Facebook name of a friend, or the first word of it; the nickname when Facebook has none.
    /// </summary>
    public string GetFriendName(FriendInfo friend, bool isFirstNameOnly = true)
    {
        if (null == friend)
            return string.Empty;

        FBUserInfos fbInfo;
        string name = SPASSNSManager.Instance.FriendsInfoDict.TryGetValue(friend.PlatformUID, out fbInfo) ? fbInfo.UserName : friend.Nickname;
        // Keeps the part before the first space, so a two-word name gives its first word.
        if (isFirstNameOnly && !string.IsNullOrEmpty(name))
            name = name.Split(' ')[0];

        // The nickname may be null, which gives an empty string.
        return name ?? string.Empty;
    }

    public string GetFriendName(string uid)
    {
        return GetFriendName(FriendInfoList.Find(x => x.UID == uid));
    }

    /// <summary>
    /// The friend's Facebook picture; with useDefault the default picture when there is none.
    /// </summary>
    public Texture2D GetFriendTexture(FriendInfo friend, bool useDefault = true)
    {
        Texture2D texture = null == friend ? null : SPASSNSManager.Instance.GetFriendTexture(friend.PlatformUID);
        // Without useDefault the result is null when the friend has no picture.
        return (null == texture && useDefault) ? SpriteManager.Instance.DefaultUserTexture : texture;
    }

    public Texture2D GetFriendPostTexture(string uid)
    {
        return GetFriendTexture(FriendInfoList.Find(x => x.UID == uid));
    }

    public Texture2D getMyTexture()
    {
        // When not logged in, or when the picture is missing, the default picture is used.
        Texture2D picture = SPASSNSManager.Instance.IsLogin ? SPASSNSManager.Instance.MyPicture : null;
        return picture ?? SpriteManager.Instance.DefaultUserTexture;
    }
    #endregion

    #region Local settings
    public bool IsAlreadyRateToday()
    {
        // True for good after SaveAlreadyRate, or during the server-clock day that SaveRateToday
        // stored.
        return 1 == PlayerPrefs.GetInt(m_kAlreadyRateKey, 0) || PlayerPrefs.GetString(m_kRateDayKey, string.Empty) == TimeUtility.ServerBaseUtcNow.ToString("yyyyMMdd");
    }

    public void SaveAlreadyRate()
    {
        PlayerPrefs.SetInt(m_kAlreadyRateKey, 1);
        PlayerPrefs.Save();
    }

    public void SaveRateToday()
    {
        PlayerPrefs.SetString(m_kRateDayKey, TimeUtility.ServerBaseUtcNow.ToString("yyyyMMdd"));
        PlayerPrefs.Save();
    }

    public void SaveSettingValue()
    {
        // Stored as 1 for on and 0 for off.
        PlayerPrefs.SetInt(m_kBGMKey, SoundManager.Instance.IsBGMOn() ? 1 : 0);
        PlayerPrefs.SetInt(m_kFXKey, SoundManager.Instance.IsFXOn() ? 1 : 0);
        PlayerPrefs.Save();
    }
    #endregion
}
