/*
 * Declares the project's shared enums, a bool callback delegate, a user info struct and the
 * interfaces for network jobs, UI screens, popups, tab views and updatable objects. The enums only
 * name integers and the interfaces only fix method sets. Enum members without an explicit value
 * take the previous value plus one, so inserting or reordering a member renumbers every member
 * after it wherever these values are cast to or from int.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using BPCore.Logic;

#region enum
/// <summary>
/// kCharacter and the members after it have explicit values, which leaves 5 and 7 unnamed; a cast
/// such as (SceneType)5 still compiles but matches no member.
/// </summary>
public enum SceneType
{
    kInvalid = 0,
    kLogo,
    kLogin,
    kMain,
    kGame,
    kCharacter = 6,
    kEventStage = 8,
    kWeelkyRank = 9,
    kCharacterDB = 10,
}

/// <summary>
/// Invalid is 0 and so is the value of an unassigned GameState field; the other members run from 1
/// to 13 in declaration order, with Clear at 13.
/// </summary>
public enum GameState
{
    Invalid = 0,

    Ready,

    Tutorial,

    StartItemSetting,
    StartSkill,
    Playing,
    UseItem,
    ItemWaiting,
    ItemProcessing,
    ItemDisplaying,
    SkillProcessing,

    Paused,

    GameOver,

    Clear,
}

public enum Quality
{
    Default = 0,
    Low,
    High,
}
public enum IngameItemType
{
    none,
    hammer,         // 망치
    magicWand,      // 요술봉
    cupid,          // 큐피드
    magicHat,       // 마술모자
    mirrorBall,     // 미러볼
    missile,        // 미사일
    bomb,           // 폭탄
    star,           // 별
    NormalCoupon,   // 일반쿠폰
    PremiumCoupon,  // 프리미엄쿠폰
    horizontalClear, //가로 클리어
    verticalClear, //세로 클리어
}

public enum ServerStateType
{
    kInvalid = 0,
    kLive,
    kMaintenance,
    kClose,
}

public enum ShortCutType
{
    kInvaild = 0,
    kGachaPopup,
    kDecoScene,
    kDailyRewardPopup,
    kShop,
    kCharacter,
    kEventMap,
    kUnitGacha,
    kUrl,
    kBonusStage,
}

public enum NoticeType
{
    None,
    Achievement,
    Mission,
}

public enum InvokeType
{
    none,
    manual,
    start,
    end,
    turn
}
public enum CurrentTab
{
    None = 0,
    Package,
    Gem,
    Coin
}

public enum ShopHighlight
{
    None = 0,
    Hot,
    Best,
    Event,
}

public enum BPMessageType
{
    kInvaild = 0,
    kOk,
    kOkAndCancel,
    kOkNoCancel,
}

public enum MessageXButtonType
{
    kInvaild = 0,
    kOk,
    kCancel,
    kNo,
    kNone,
}

/// <summary>
/// Numbering starts at 1, so kEventNotice is 2 and the default value 0 of an unset field has no
/// member name.
/// </summary>
public enum HudPopupType
{
    kNotice = 1,
    kEventNotice,
}

public enum EditorPanelType
{
    kInvalid = 0,
    kStageMainPanel,
    kClearConditionPanel,
    kNextBlockPanel,
    kOverMainPanel,
    kUnderLayMainPanel,
    kUnderlayObjectPanel,
    kMagicBoxPanel,
}

/// <summary>
/// Every member after None is numbered implicitly, so adding an effect anywhere but at the end
/// shifts the value of every effect declared after it.
/// </summary>
public enum EffectType
{
    None = 0,

    DefaultExplosion,
    FireBlockExplosion,
    WaterBlockExplosion,
    WindBlockExplosion,
    GroundBlockExplosion,
    LightBlockExplosion,
    DarkBlockExplosion,

    NormalExplosion,    // 기본
    Missile,
    BombExplosion,
    MissileMissileAnimation,    // 미사일*미사일
    SuperBombExplosion,
    SuperBombAnimation,	// 슈퍼폭탄, 폭탄*폭탄
    BombMissile,
    BombMissileAnimation,       // 폭탄*미사일
    Light,
    LightningSource,
    TrailParticle,
    SuperNova,
    SuperNovaLightning1,
    SuperNovaLightning2,

    BubbleExplosion,
    Icemoke1,
    Icemoke2,

    FlyingToast,
    ToasterOverlayAnimation,
    TimebombExplosion,
    FlyingBeachball,
    FlyingBubble,
    SiloSmoke,
    ScoreEffect,
    TeleportEffect,
    MultiLifeTileExplosion,
    MagicBoxExplosion,

    DefaultWrapperExplosion,

    BigMultilayeredObjectDecrease,
    BigMultilayeredObjectFlying,
    BigMultilayeredObjectExplosion,

    NormalLightObjectExplosion,
    IceExplosion,

    SinglelayeredHeavyObjectExplosion,
    SinglelayeredHeavyObjectExplosionMyMelody,
    SinglelayeredHeavyObjectExplosionKeroppi,
    SinglelayeredHeavyObjectExplosionTuxedoSam,
    SinglelayeredHeavyObjectExplosionXO,
    SinglelayeredHeavyObjectExplosionPurin,
    SinglelayeredHeavyObjectExplosionKitty,

    DurableLightObjectExplosion,
    MergeObjectExplosion,
    MultilayeredLightObjectExplosion1,
    MultilayeredLightObjectExplosion2,
    MultilayeredLightObjectExplosion3,

    IngameItemHammer,
    IngameItemCupid,
    IngameItemMagicHat,
    IngameItemMirrorBall,
    IngameItemRandomItem,
    CupidTrailParticle,
    NormalTileToItem,
    UnderlayerExplosion,
    Change,

    MultilayeredHeavyObjectExplosion,
    MultilayeredHeavyObjectExplosionMyMelody,
    MultilayeredHeavyObjectExplosionKeroppi,
    MultilayeredHeavyObjectExplosionTuxedoSam,
    MultilayeredHeavyObjectExplosionXO,
    MultilayeredHeavyObjectExplosionPurin,
    MultilayeredHeavyObjectExplosionKitty,

    GoalEffect,
    TrailParticleAfterBlackhole,
    GoalEffectAfterBlackhole,
    AppleDecreaseEffect,

    AwesomeEffect,

    FlyingMissionObject,
    FlyingMissionObjectArrived,

    SkillUseBackgroundEffect,
    SkillTrailEffect,
    SkillTargetEffect,

    OrbTrailParticle,
    OrbExplosion,

    DragonGetScoreEffectFire,
    DragonGetScoreEffectWater,
    DragonGetScoreEffectWind,
    DragonGetScoreEffectGround,
    DragonGetScoreEffectLight,
    DragonGetScoreEffectDark,

    TrailEffectFire,
    TrailEffectWater,
    TrailEffectWind,
    TrailEffectGround,
    TrailEffectLight,
    TrailEffectDark,

    StageClear,

    LevelUpEffectInInventory,
    LevelUpEffectInResult,

    SpecialBlockCreateDuringMultiTileDelay,

    LeaderBonusIngameEffect,
    LeaderBonusGoalEffect,
};
/// <summary>
/// Count follows kGray and so equals 5, one more than the highest animation value, with kInvalid at
/// 0 included in that span.
/// </summary>
public enum SceneTransitionAnimationType
{
    kInvalid = 0,

    kBasic = 1,
    kFadeInOut = 2,
    kBlur = 3,
    kGray = 4,

    Count
}

/// <summary>
/// Reward ids of the store's life rows; the one-life row rewards id 1.
/// </summary>
public enum LifeRewardType
{
    OneLife = 1,
}
#endregion enum

#region interface
public delegate void BoolCallback(bool value);

/// <summary>
/// As a struct it is copied on assignment, but the copy holds the same Texture2D reference, so both
/// copies point at one texture object.
/// </summary>
public struct FBUserInfos
{
    public string    UserFbID;
    public string    UserName;
    public Texture2D texture;
}

/// <summary>
/// DoJob returns an IEnumerator, the form Unity coroutines take, while Process is a plain
/// synchronous call; the interface fixes no order between them.
/// </summary>
public interface INetworkJob
{
    IEnumerator DoJob();
    void Process();
}

public interface IUI
{
    bool OnBackPressed();
    void Display(int type);
    void Open();
    void Close();
    void Initialize();
    void Dispose();
    bool IsActive();
    UIType GetUIType();
}

/// <summary>
/// IsActive and OnBackPressed have the same signatures as in IUI, so a class implementing both
/// interfaces satisfies both with one method each.
/// </summary>
public interface IUIPopUp
{
    bool IsActive();
    bool OnBackPressed();
}

public interface IUITabView
{
    void Refresh();
}

/// <summary>
/// Update receives the elapsed time as an argument, so unlike Unity's parameterless MonoBehaviour
/// Update it runs only when other code calls it with a time step.
/// </summary>
public interface IUpdatable
{
    void Update(float dt);
}
#endregion interface
