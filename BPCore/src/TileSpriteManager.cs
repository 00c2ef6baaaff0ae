/*
 * Maps tile descriptions to Unity sprites for drawing a board. Initialize copies the public sprite
 * fields into four integer-keyed dictionaries: base pictures, overlay symbols, multi-tile pictures
 * and underlay objects by size. GetSpriteKey packs kind, colour and count into one int key for the
 * first three tables, and GetUnderlayObjectKey packs size and sprite ids for the fourth. Before
 * each TryGetValue lookup, the Get methods adjust their arguments per kind, for example by
 * dropping the colour, folding the count or mapping vertical lines to horizontal ones, and they
 * return null on a miss. Lookups only work once Initialize has run with the fields already
 * assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PelbeLor.Library;

/// <summary>
/// Singleton table of tile sprites, keyed by tile kind, colour and layer count. The dictionaries
/// start empty and are filled only by Initialize, so every lookup returns null or nothing until it
/// has run.
/// </summary>
public class TileSpriteManager : TMonoSingleton<TileSpriteManager> {
  /// <summary>
  /// Unity serializes public Sprite fields, so they can be set on the component. Initialize copies
  /// each reference into a dictionary at the moment it is called. Changing a field afterwards does
  /// not change what the lookups return. GetBaseSprite returns this field directly for
  /// TileKind.none, and it is also stored under none/none/0.
  /// </summary>
  public Sprite TileBlank;
  /// <summary>
  /// Registered under TileKind.normal with no colour. A normal tile asked for with
  /// TileColorInfo.none gets this picture, not one of the coloured character pictures.
  /// </summary>
  public Sprite TileNone;

  /// <summary>
  /// The character pictures are registered under TileKind.normal, one for random and one for each
  /// of the six colours. Initialize sets which field goes with which colour, and that pairing does
  /// not follow the order in which the fields are declared here.
  /// </summary>
  public Sprite CharacterRandom;
  public Sprite CharacterMyMelody;
  public Sprite CharacterKeroppi;
  public Sprite CharacterTuxedoSam;
  public Sprite CharacterXO;
  public Sprite CharacterPurin;
  public Sprite CharacterKitty;

  /// <summary>
  /// Bomb and the two line pictures are stored under TileColorInfo.none only. GetBaseSprite drops
  /// any colour for these kinds, so a coloured request still finds them.
  /// </summary>
  public Sprite SpecialBomb;
  public Sprite SpecialHorizontal;
  public Sprite SpecialVertical;
  /// <summary>
  /// special_colorcube is not among the kinds whose colour GetBaseSprite drops. The plain, random
  /// and six coloured orb pictures are therefore each reached by their own colour.
  /// </summary>
  public Sprite SpecialOrb;
  public Sprite SpecialOrbRandom;
  public Sprite SpecialOrbMyMelody;
  public Sprite SpecialOrbKeroppi;
  public Sprite SpecialOrbTuxedoSam;
  public Sprite SpecialOrbXO;
  public Sprite SpecialOrbPurin;
  public Sprite SpecialOrbKitty;

  /// <summary>
  /// Stored only under none. GetBaseSprite drops the colour for NormalLightObject, so any colour at
  /// count 0 returns this picture.
  /// </summary>
  public Sprite NormalLightObject;
  /// <summary>
  /// Registered with no colour under counts 0 to 5. GetBaseSprite keeps both colour and count for
  /// this kind, so these six are reached only with TileColorInfo.none.
  /// </summary>
  public Sprite MultilayeredHeavyObject1;
  public Sprite MultilayeredHeavyObject2;
  public Sprite MultilayeredHeavyObject3;
  public Sprite MultilayeredHeavyObject4;
  public Sprite MultilayeredHeavyObject5;
  public Sprite MultilayeredHeavyObject6;
  /// <summary>
  /// Each colour's six pictures sit under that colour with counts 0 to 5. GetBaseSprite passes
  /// colour and count through unchanged for this kind.
  /// </summary>
  public Sprite MultilayeredHeavyObjectMyMelody1;
  public Sprite MultilayeredHeavyObjectMyMelody2;
  public Sprite MultilayeredHeavyObjectMyMelody3;
  public Sprite MultilayeredHeavyObjectMyMelody4;
  public Sprite MultilayeredHeavyObjectMyMelody5;
  public Sprite MultilayeredHeavyObjectMyMelody6;
  public Sprite MultilayeredHeavyObjectKeroppi1;
  public Sprite MultilayeredHeavyObjectKeroppi2;
  public Sprite MultilayeredHeavyObjectKeroppi3;
  public Sprite MultilayeredHeavyObjectKeroppi4;
  public Sprite MultilayeredHeavyObjectKeroppi5;
  public Sprite MultilayeredHeavyObjectKeroppi6;
  public Sprite MultilayeredHeavyObjectTuxedoSam1;
  public Sprite MultilayeredHeavyObjectTuxedoSam2;
  public Sprite MultilayeredHeavyObjectTuxedoSam3;
  public Sprite MultilayeredHeavyObjectTuxedoSam4;
  public Sprite MultilayeredHeavyObjectTuxedoSam5;
  public Sprite MultilayeredHeavyObjectTuxedoSam6;
  public Sprite MultilayeredHeavyObjectXO1;
  public Sprite MultilayeredHeavyObjectXO2;
  public Sprite MultilayeredHeavyObjectXO3;
  public Sprite MultilayeredHeavyObjectXO4;
  public Sprite MultilayeredHeavyObjectXO5;
  public Sprite MultilayeredHeavyObjectXO6;
  public Sprite MultilayeredHeavyObjectPurin1;
  public Sprite MultilayeredHeavyObjectPurin2;
  public Sprite MultilayeredHeavyObjectPurin3;
  public Sprite MultilayeredHeavyObjectPurin4;
  public Sprite MultilayeredHeavyObjectPurin5;
  public Sprite MultilayeredHeavyObjectPurin6;
  public Sprite MultilayeredHeavyObjectKitty1;
  public Sprite MultilayeredHeavyObjectKitty2;
  public Sprite MultilayeredHeavyObjectKitty3;
  public Sprite MultilayeredHeavyObjectKitty4;
  public Sprite MultilayeredHeavyObjectKitty5;
  public Sprite MultilayeredHeavyObjectKitty6;

  /// <summary>
  /// These go into the overlay dictionary under TileKind.normal, one per colour. Random and none
  /// have no overlay symbol, so GetOverlaySprite returns null for them.
  /// </summary>
  public Sprite OverlaySymbolFire;
  public Sprite OverlaySymbolWind;
  public Sprite OverlaySymbolWater;
  public Sprite OverlaySymbolDark;
  public Sprite OverlaySymbolGround;
  public Sprite OverlaySymbolLight;
  
  /// <summary>
  /// Bomb overlays are keyed by colour in the overlay dictionary. The base dictionary holds the
  /// bomb body itself, which has no colour.
  /// </summary>
  public Sprite OverlayBombFire;
  public Sprite OverlayBombWind;
  public Sprite OverlayBombWater;
  public Sprite OverlayBombDark;
  public Sprite OverlayBombGround;
  public Sprite OverlayBombLight;

  /// <summary>
  /// These are registered only under special_horizontal. GetOverlaySprite maps special_vertical to
  /// that kind, so both line directions show the same overlays.
  /// </summary>
  public Sprite OverlayMissileFire;
  public Sprite OverlayMissileWind;
  public Sprite OverlayMissileWater;
  public Sprite OverlayMissileDark;
  public Sprite OverlayMissileGround;
  public Sprite OverlayMissileLight;

  /// <summary>
  /// The overlay colour cubes share their kind with the coloured orb base pictures. They are kept
  /// apart because they live in a different dictionary.
  /// </summary>
  public Sprite OverlayColorCubeFire;
  public Sprite OverlayColorCubeWind;
  public Sprite OverlayColorCubeWater;
  public Sprite OverlayColorCubeDark;
  public Sprite OverlayColorCubeGround;
  public Sprite OverlayColorCubeLight;

  /// <summary>
  /// The unnumbered field is the no-colour entry. The numbered fields belong to the six colours.
  /// </summary>
  public Sprite DropObject;
  public Sprite DropObject1;
  public Sprite DropObject2;
  public Sprite DropObject3;
  public Sprite DropObject4;
  public Sprite DropObject5;
  public Sprite DropObject6;

  /// <summary>
  /// Stored under none only. GetBaseSprite drops the colour for Ice, so every colour maps to this
  /// one picture.
  /// </summary>
  public Sprite Ice;

  /// <summary>
  /// Both pictures go into the base dictionary, keyed by count, and into the overlay dictionary,
  /// keyed by colour. The same Sprite reference is shared by both tables.
  /// </summary>
  public Sprite DurableLightObject1;
  public Sprite DurableLightObject2;

  /// <summary>
  /// MagicBox is not among the kinds whose colour is dropped. Each colour, random and none
  /// therefore resolves to its own picture.
  /// </summary>
  public Sprite MagicBox;
  public Sprite MagicBoxRandom;
  public Sprite MagicBoxMyMelody;
  public Sprite MagicBoxKeroppi;
  public Sprite MagicBoxTuxedoSam;
  public Sprite MagicBoxXO;
  public Sprite MagicBoxPurin;
  public Sprite MagicBoxKitty;
  
  /// <summary>
  /// Three stages, keyed by count with no colour. GetBaseSprite drops any colour for MergeObject.
  /// </summary>
  public Sprite MergeObject1;
  public Sprite MergeObject2;
  public Sprite MergeObject3;

  /// <summary>
  /// Registered in the base dictionary by count 0 to 2. These are the only entries for
  /// UpperlayerWrap, and GetBaseSprite keeps the colour for this kind, so callers must pass none.
  /// </summary>
  public Sprite UpperlayerWrap1;
  public Sprite UpperlayerWrap2;
  public Sprite UpperlayerWrap3;

  /// <summary>
  /// A single no-colour entry. A coloured Fence request finds nothing, because GetBaseSprite keeps
  /// the colour for Fence.
  /// </summary>
  public Sprite Fence;

  /// <summary>
  /// Registered under none, random and each colour at count 0. Any other count returns null because
  /// the count is not folded for this kind.
  /// </summary>
  public Sprite ColorLightObject;
  public Sprite ColorLightObjectRandom;
  public Sprite ColorLightObjectMyMelody;
  public Sprite ColorLightObjectKeroppi;
  public Sprite ColorLightObjectTuxedoSam;
  public Sprite ColorLightObjectXO;
  public Sprite ColorLightObjectPurin;
  public Sprite ColorLightObjectKitty;

  /// <summary>
  /// Three layer pictures keyed by count. GetBaseSprite drops the colour for
  /// MultilayeredLightObject.
  /// </summary>
  public Sprite MultilayeredLightObject1;
  public Sprite MultilayeredLightObject2;
  public Sprite MultilayeredLightObject3;

  /// <summary>
  /// Registered under the etc_allrandom kind with no colour.
  /// </summary>
  public Sprite AllRandomTile;

  /// <summary>
  /// ObjectMaker is among the kinds whose colour GetBaseSprite drops, so any colour at count 0
  /// reaches this picture.
  /// </summary>
  public Sprite ObjectMaker;

  /// <summary>
  /// The colour changer has random and six colour entries but no none entry. A request for it with
  /// TileColorInfo.none returns null.
  /// </summary>
  public Sprite ColorChangerRandom;
  public Sprite ColorChangerMyMelody;
  public Sprite ColorChangerKeroppi;
  public Sprite ColorChangerTuxedoSam;
  public Sprite ColorChangerXO;
  public Sprite ColorChangerPurin;
  public Sprite ColorChangerKitty;

  /// <summary>
  /// Timebombs are registered for random and six colours at count 0. There is no none entry, so a
  /// colourless timebomb request returns null even after the count is folded.
  /// </summary>
  public Sprite TimebombMyMelody;
  public Sprite TimebombKeroppi;
  public Sprite TimebombTuxedoSam;
  public Sprite TimebombXO;
  public Sprite TimebombPurin;
  public Sprite TimebombKitty;
  public Sprite TimebombRandom;

  /// <summary>
  /// The same references are added to both the base and the multi-tile dictionaries. GetBaseSprite
  /// and GetMultiTileSprite therefore return the same picture for the same kind and colour.
  /// </summary>
  public Sprite BigMultilayeredObject;
  public Sprite BigMultilayeredObjectRandom;
  public Sprite BigMultilayeredObjectMyMelody;
  public Sprite BigMultilayeredObjectKeroppi;
  public Sprite BigMultilayeredObjectTuxedoSam;
  public Sprite BigMultilayeredObjectXO;
  public Sprite BigMultilayeredObjectPurin;
  public Sprite BigMultilayeredObjectKitty;

  /// <summary>
  /// Registered under TileKind.IceMaker, not under a kind with this field's name.
  /// </summary>
  public Sprite IceGenerator;

  /// <summary>
  /// One no-colour entry. BalloonMaker is not in GetBaseSprite's colour-dropping list, so only
  /// TileColorInfo.none finds it.
  /// </summary>
  public Sprite BalloonMaker;

  /// <summary>
  /// Same as BalloonMaker: only the none colour at count 0 is registered.
  /// </summary>
  public Sprite WrapMaker;

  // UnderLayer
  public Sprite UnderlayerBoard;
  /// <summary>
  /// The plain and numbered fields go into the base dictionary under UnderlayerObject, with the
  /// colour slot choosing the variant. The OneXOne-style fields below go into the separate underlay
  /// dictionary keyed by size id.
  /// </summary>
  public Sprite UnderlayerObject;
  public Sprite UnderlayerObject21;
  public Sprite UnderlayerObject12;
  public Sprite UnderlayerObject22;
  public Sprite UnderlayerObject32;
  public Sprite UnderlayerObject23;
  public Sprite UnderlayerObject33;
  public Sprite UnderlayerObject44;
  /// <summary>
  /// Reached only through GetUnderlayObjectSprite, by size id with sprite id 0. Initialize sets
  /// which size id each field gets.
  /// </summary>
  public Sprite UnderlayerObjectOneXOne;
  public Sprite UnderlayerObjectOneXTwo;
  public Sprite UnderlayerObjectTwoXOne;
  public Sprite UnderlayerObjectTwoXTwo;
  public Sprite UnderlayerObjectTwoXThree;
  public Sprite UnderlayerObjectThreeXTwo;
  public Sprite UnderlayerObjectThreeXThree;
  public Sprite UnderlayerObjectFourXFour;

  // ConveyorBelt
  public Sprite ConveyorBeltRight;
  /// <summary>
  /// Together with ConveyorBeltRight above, these are keyed by count 0 to 11 under
  /// TileKind.ConveyorBelt with no colour.
  /// </summary>
  public Sprite ConveyorBeltLeft;
  public Sprite ConveyorBeltUp;
  public Sprite ConveyorBeltDown;
  public Sprite ConveyorBeltUR;
  public Sprite ConveyorBeltUL;
  public Sprite ConveyorBeltDR;
  public Sprite ConveyorBeltDL;
  public Sprite ConveyorBeltRU;
  public Sprite ConveyorBeltLU;
  public Sprite ConveyorBeltRD;
  public Sprite ConveyorBeltLD;

  // Obstacle
  public Sprite ObstacleInvisible;
  /// <summary>
  /// Levers and switches are keyed by count under the no-colour slot. LeverUp takes count 0 and
  /// LeverDown takes count 1.
  /// </summary>
  public Sprite LeverUp;
  public Sprite LeverDown;
  public Sprite SwitchOn;
  public Sprite SwitchOff;

  // ItemMaker
  public Sprite UnderlayerItemMaker;
  /// <summary>
  /// Keyed by count under TileKind.ItemMaker in the order right, left, up, down. That is not the
  /// order in which the fields are declared.
  /// </summary>
  public Sprite ItemMakerUp;
  public Sprite ItemMakerDown;
  public Sprite ItemMakerLeft;
  public Sprite ItemMakerRight;

  // LocationChanger
  public Sprite NormalLocationChanger;
  /// <summary>
  /// The coloured location changers belong to normal_locationChanger. NormalLocationChanger belongs
  /// to obstacle_locationChanger.
  /// </summary>
  public Sprite ColorLocationChangerRandom;
  public Sprite ColorLocationChangerMyMelody;
  public Sprite ColorLocationChangerKeroppi;
  public Sprite ColorLocationChangerTuxedoSam;
  public Sprite ColorLocationChangerXO;
  public Sprite ColorLocationChangerPurin;
  public Sprite ColorLocationChangerKitty;

  /// <summary>
  /// One no-colour entry under TileKind.BlockMaker.
  /// </summary>
  public Sprite BlockMaker;

  /// <summary>
  /// SinglelayeredHeavyObject keeps its colour in GetBaseSprite, so each of none, random and the
  /// six colours picks its own field.
  /// </summary>
  public Sprite SinglelayeredHeavyObject;
  public Sprite SinglelayeredHeavyObjectRandom;
  public Sprite SinglelayeredHeavyObjectMyMelody;
  public Sprite SinglelayeredHeavyObjectKeroppi;
  public Sprite SinglelayeredHeavyObjectTuxedoSam;
  public Sprite SinglelayeredHeavyObjectXO;
  public Sprite SinglelayeredHeavyObjectPurin;
  public Sprite SinglelayeredHeavyObjectKitty;

  /// <summary>
  /// Not stored in any dictionary. GetConveyorBeltPortalSprite returns these fields directly.
  /// </summary>
  public Sprite ConveyorBeltPortalIN;
  public Sprite ConveyorBeltPortalOUT;

  /// <summary>
  /// One no-colour entry under TileKind.UnderlayerHoney.
  /// </summary>
  public Sprite UnderlayerHoney;

  /// <summary>
  /// Public so other code can read the tables directly. Each one holds a single sprite per packed
  /// key.
  /// </summary>
  public Dictionary<int, Sprite> m_baseSpriteDictionary = new Dictionary<int, Sprite>();
  /// <summary>
  /// Overlay pictures drawn over a base tile, keyed by GetSpriteKey with count always 0 at
  /// registration.
  /// </summary>
  public Dictionary<int, Sprite> m_overlaySpriteDictionary = new Dictionary<int, Sprite>();
  /// <summary>
  /// Holds only BigMultilayeredObject pictures, keyed by kind and colour. GetMultiTileSprite is the
  /// reader.
  /// </summary>
  public Dictionary<int, Sprite> m_multiTileSpriteDictionary = new Dictionary<int, Sprite>();
  /// <summary>
  /// Keyed by GetUnderlayObjectKey (size id and sprite id), not by GetSpriteKey. The numbers here
  /// therefore do not line up with keys in the other tables.
  /// </summary>
  public Dictionary<int, Sprite> m_underlaySpriteDictionary = new Dictionary<int, Sprite>();
  public Dictionary<int, Sprite> m_underlayAlphabetDictionary = new Dictionary<int, Sprite>();

  /// <summary>
  /// Every kind, colour and count lookup and registration in this class goes through this packing.
  /// Any new entry must pack to a key not already used in the same dictionary.
  /// </summary>
  public int GetSpriteKey(TileKind kind, TileColorInfo color, int count = 0)
  {
    // Packs the three parts into one int as kind*10000 + colour*100 + count. For example, kind 3,
    // colour 2 and count 5 give 30205. Colour and count must each stay within 0..99, or a key
    // spills into the next slot and collides with another entry.
    return ((int)kind *10000) + ((int)color * 100) + count;
  }

  /// <summary>
  /// Unlike GetBaseSprite there is no shortcut for TileKind.none. GetSprite(none, none) still finds
  /// TileBlank through its registered key, but GetSprite(none, Fire) returns null where
  /// GetBaseSprite would return TileBlank.
  /// </summary>
  public Sprite GetSprite( TileKind kind, TileColorInfo color )
  {
    Sprite sprite = null;
    // No colour or count adjustment is made here, unlike GetBaseSprite, and count is always 0. On
    // a miss TryGetValue leaves sprite null, so null is returned.
    if ( m_baseSpriteDictionary.TryGetValue( GetSpriteKey( kind, color, 0 ), out sprite ) == false )
    {
    }

    return sprite;
  }

  // Initialize
  public override void Initialize()
  {
    // Dictionary.Add throws ArgumentException on a duplicate key. A second call to Initialize on
    // the same instance therefore fails at this first Add, and every key added below must be
    // unique.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.none, TileColorInfo.none, 0 ), TileBlank );

    // BaseLayer
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.none, 0 ), TileNone );
    
    // 랜덤
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.random, 0 ), CharacterRandom );
    // 불
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Fire, 0 ), CharacterMyMelody );
    // 바람
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Wind, 0 ), CharacterKeroppi );
    // 물
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Water, 0 ), CharacterTuxedoSam );
    // 어둠
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Dark, 0 ), CharacterXO );
    // 빛
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Light, 0 ), CharacterKitty );
    // 땅
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Ground, 0 ), CharacterPurin );

    // Bomb
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.none, 0 ), SpecialBomb );
    // Line - Horizontal
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.none, 0 ), SpecialHorizontal );
    // Line - Vertical
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_vertical, TileColorInfo.none, 0 ), SpecialVertical );
    // Orb
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.none, 0 ), SpecialOrb );
    // 랜덤
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.random, 0 ), SpecialOrbRandom );
    // 불
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Fire, 0 ), SpecialOrbMyMelody );
    // 바람
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Wind, 0 ), SpecialOrbKeroppi );
    // 물
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Water, 0 ), SpecialOrbTuxedoSam );
    // 어둠
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Dark, 0 ), SpecialOrbXO );
    // 땅
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Ground, 0 ), SpecialOrbPurin );
    // 빛
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Light, 0 ), SpecialOrbKitty );

    // NormalLightObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.NormalLightObject, TileColorInfo.none, 0 ), NormalLightObject );

    // MultilayeredHeavyObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 0 ), MultilayeredHeavyObject1 );
    // Layer count n (0..5) maps to picture n+1. A count of 6 or more has no entry and returns
    // null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 1 ), MultilayeredHeavyObject2 );
    // As an example, the no-colour layer count 2 resolves to the third picture in this set.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 2 ), MultilayeredHeavyObject3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 3 ), MultilayeredHeavyObject4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 4 ), MultilayeredHeavyObject5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.none, 5 ), MultilayeredHeavyObject6 );

    // Each colour has its own six-step set, keyed the same way with count 0..5.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 0 ), MultilayeredHeavyObjectMyMelody1 );
    // For example, GetBaseSprite(MultilayeredHeavyObject, Fire, 3) keeps both arguments and lands
    // on the fourth Fire picture.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 1 ), MultilayeredHeavyObjectMyMelody2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 2 ), MultilayeredHeavyObjectMyMelody3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 3 ), MultilayeredHeavyObjectMyMelody4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 4 ), MultilayeredHeavyObjectMyMelody5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Fire, 5 ), MultilayeredHeavyObjectMyMelody6 );

    // The Wind set follows the same layout of count 0 to 5.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 0 ), MultilayeredHeavyObjectKeroppi1 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 1 ), MultilayeredHeavyObjectKeroppi2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 2 ), MultilayeredHeavyObjectKeroppi3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 3 ), MultilayeredHeavyObjectKeroppi4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 4 ), MultilayeredHeavyObjectKeroppi5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Wind, 5 ), MultilayeredHeavyObjectKeroppi6 );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 0 ), MultilayeredHeavyObjectTuxedoSam1 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 1 ), MultilayeredHeavyObjectTuxedoSam2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 2 ), MultilayeredHeavyObjectTuxedoSam3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 3 ), MultilayeredHeavyObjectTuxedoSam4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 4 ), MultilayeredHeavyObjectTuxedoSam5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Water, 5 ), MultilayeredHeavyObjectTuxedoSam6 );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 0 ), MultilayeredHeavyObjectXO1 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 1 ), MultilayeredHeavyObjectXO2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 2 ), MultilayeredHeavyObjectXO3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 3 ), MultilayeredHeavyObjectXO4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 4 ), MultilayeredHeavyObjectXO5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Dark, 5 ), MultilayeredHeavyObjectXO6 );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 0 ), MultilayeredHeavyObjectPurin1 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 1 ), MultilayeredHeavyObjectPurin2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 2 ), MultilayeredHeavyObjectPurin3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 3 ), MultilayeredHeavyObjectPurin4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 4 ), MultilayeredHeavyObjectPurin5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Ground, 5 ), MultilayeredHeavyObjectPurin6 );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 0 ), MultilayeredHeavyObjectKitty1 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 1 ), MultilayeredHeavyObjectKitty2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 2 ), MultilayeredHeavyObjectKitty3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 3 ), MultilayeredHeavyObjectKitty4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 4 ), MultilayeredHeavyObjectKitty5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredHeavyObject, TileColorInfo.Light, 5 ), MultilayeredHeavyObjectKitty6 );

    // DropObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.none, 0 ), DropObject );

    // Drop objects are keyed by colour, and the numbered sprite fields follow the colour order
    // Fire, Wind, Water, Dark, Ground, Light.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Fire, 0 ), DropObject1 );
    // A drop object asked for with random has no entry and returns null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Wind, 0 ), DropObject2 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Water, 0 ), DropObject3 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Dark, 0 ), DropObject4 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Ground, 0 ), DropObject5 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DropObject, TileColorInfo.Light, 0 ), DropObject6 );

    // Ice
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Ice, TileColorInfo.none, 0 ), Ice );

    // DurableLightObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DurableLightObject, TileColorInfo.none, 0 ), DurableLightObject1 );
    // Counts 0 and 1 both show the first picture, and count 2 shows the second.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DurableLightObject, TileColorInfo.none, 1 ), DurableLightObject1 );
    // GetBaseSprite drops the colour for DurableLightObject, so GetBaseSprite(DurableLightObject,
    // Water, 2) becomes key none/2 and returns DurableLightObject2. A count of 3 finds nothing.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.DurableLightObject, TileColorInfo.none, 2 ), DurableLightObject2 );

    // MagicBox
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.none, 0 ), MagicBox );

    // The random colour has its own picture, separate from the plain none entry above.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.random, 0 ), MagicBoxRandom );
    // The colour is kept for MagicBox, so each coloured request reaches its own picture here.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Fire, 0 ), MagicBoxMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Wind, 0 ), MagicBoxKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Water, 0 ), MagicBoxTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Dark, 0 ), MagicBoxXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Ground, 0 ), MagicBoxPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MagicBox, TileColorInfo.Light, 0 ), MagicBoxKitty );

    // MergeObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MergeObject, TileColorInfo.none, 0 ), MergeObject1 );
    // Merge stages are counts 0..2, mapped to pictures 1..3.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MergeObject, TileColorInfo.none, 1 ), MergeObject2 );
    // Counts above 2 have no entry, so GetBaseSprite returns null for them.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MergeObject, TileColorInfo.none, 2 ), MergeObject3 );

    // ColorLightObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.none, 0 ), ColorLightObject );

    // ColorLightObject keeps its colour, so random and each colour are looked up separately.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.random, 0 ), ColorLightObjectRandom );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Fire, 0 ), ColorLightObjectMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Wind, 0 ), ColorLightObjectKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Water, 0 ), ColorLightObjectTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Dark, 0 ), ColorLightObjectXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Ground, 0 ), ColorLightObjectPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ColorLightObject, TileColorInfo.Light, 0 ), ColorLightObjectKitty );

    // MultilayeredLightObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredLightObject, TileColorInfo.none, 0 ), MultilayeredLightObject1 );
    // Layer counts 0..2 map to pictures 1..3.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredLightObject, TileColorInfo.none, 1 ), MultilayeredLightObject2 );
    // GetBaseSprite drops any colour, so only the count picks among these three.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.MultilayeredLightObject, TileColorInfo.none, 2 ), MultilayeredLightObject3 );

    // etc_allrandom
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.etc_allrandom, TileColorInfo.none, 0 ), AllRandomTile );

    // ObjectMaker
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ObjectMaker, TileColorInfo.none, 0 ), ObjectMaker );

    // normal_colorchanger
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.random, 0 ), ColorChangerRandom );
    // The Fire to Light entries line up with the character pictures' colours. There is no none key
    // for this kind.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Fire, 0 ), ColorChangerMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Wind, 0 ), ColorChangerKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Water, 0 ), ColorChangerTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Dark, 0 ), ColorChangerXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Ground, 0 ), ColorChangerPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_colorchanger, TileColorInfo.Light, 0 ), ColorChangerKitty );

    // normal_timebomb
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Fire, 0), TimebombMyMelody);
    // These Adds are in a different colour order from the other groups. Only the key matters, so
    // insertion order has no effect on lookups.
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Wind, 0), TimebombKeroppi);
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Water, 0), TimebombTuxedoSam);
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Dark, 0), TimebombXO);
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Light, 0), TimebombKitty);
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.Ground, 0), TimebombPurin);
    m_baseSpriteDictionary.Add(GetSpriteKey(TileKind.normal_timebomb, TileColorInfo.random, 0), TimebombRandom);

    // BigMultilayeredObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.none, 0 ), BigMultilayeredObject );

    // Each of these keys is also added to the multi-tile dictionary below.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.random, 0 ), BigMultilayeredObjectRandom );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Fire, 0 ), BigMultilayeredObjectMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Wind, 0 ), BigMultilayeredObjectKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Water, 0 ), BigMultilayeredObjectTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Dark, 0 ), BigMultilayeredObjectXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Ground, 0 ), BigMultilayeredObjectPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Light, 0 ), BigMultilayeredObjectKitty );

    // The same pictures make the multi-tile table that GetMultiTileSprite reads.
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.none, 0 ), BigMultilayeredObject );
    // The same numeric keys can be reused here without an ArgumentException because this is a
    // separate dictionary.
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.random, 0 ), BigMultilayeredObjectRandom );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Fire, 0 ), BigMultilayeredObjectMyMelody );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Wind, 0 ), BigMultilayeredObjectKeroppi );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Water, 0 ), BigMultilayeredObjectTuxedoSam );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Dark, 0 ), BigMultilayeredObjectXO );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Ground, 0 ), BigMultilayeredObjectPurin );
    m_multiTileSpriteDictionary.Add( GetSpriteKey( TileKind.BigMultilayeredObject, TileColorInfo.Light, 0 ), BigMultilayeredObjectKitty );

    // Registered under TileKind.IceMaker, which is the kind GetBaseSprite strips colour from.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.IceMaker, TileColorInfo.none, 0 ), IceGenerator );

    // This kind is not in GetBaseSprite's colour-dropping list, so only TileColorInfo.none at
    // count 0 resolves.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BalloonMaker, TileColorInfo.none, 0 ), BalloonMaker );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.WrapMaker, TileColorInfo.none, 0 ), WrapMaker );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.BlockMaker, TileColorInfo.none, 0 ), BlockMaker );

    // SinglelayeredHeavyObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.none, 0 ), SinglelayeredHeavyObject );

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.random, 0 ), SinglelayeredHeavyObjectRandom );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Fire, 0 ), SinglelayeredHeavyObjectMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Wind, 0 ), SinglelayeredHeavyObjectKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Water, 0 ), SinglelayeredHeavyObjectTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Dark, 0 ), SinglelayeredHeavyObjectXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Ground, 0 ), SinglelayeredHeavyObjectPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.SinglelayeredHeavyObject, TileColorInfo.Light, 0 ), SinglelayeredHeavyObjectKitty );

    // OverlayLayer
    // 일반 타일 ( 기물위에 속성 심볼 )
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Fire, 0 ), OverlaySymbolFire );
    // These keys have the same values as the normal tile base entries. That causes no collision
    // because the overlay dictionary is separate.
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Wind, 0 ), OverlaySymbolWind );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Water, 0 ), OverlaySymbolWater );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Dark, 0 ), OverlaySymbolDark );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Light, 0 ), OverlaySymbolLight );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.normal, TileColorInfo.Ground, 0 ), OverlaySymbolGround );

    // 특수 타일
    // Bomb
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Fire, 0 ), OverlayBombFire );
    // GetOverlaySprite ignores the count for bombs, so every count of a coloured bomb shows the
    // same overlay.
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Wind, 0 ), OverlayBombWind );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Water, 0 ), OverlayBombWater );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Dark, 0 ), OverlayBombDark );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Light, 0 ), OverlayBombLight );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_bomb, TileColorInfo.Ground, 0 ), OverlayBombGround );

    // Line
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Fire, 0 ), OverlayMissileFire );
    // No special_vertical overlay keys exist. A vertical request finds these entries only because
    // GetOverlaySprite swaps the kind first.
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Wind, 0 ), OverlayMissileWind );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Water, 0 ), OverlayMissileWater );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Dark, 0 ), OverlayMissileDark );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Light, 0 ), OverlayMissileLight );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_horizontal, TileColorInfo.Ground, 0 ), OverlayMissileGround );

    // ColorCube
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Fire, 0 ), OverlayColorCubeFire );
    // Colour cube overlays are chosen by colour alone. Random and none have no overlay entry.
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Wind, 0 ), OverlayColorCubeWind );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Water, 0 ), OverlayColorCubeWater );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Dark, 0 ), OverlayColorCubeDark );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Light, 0 ), OverlayColorCubeLight );
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.special_colorcube, TileColorInfo.Ground, 0 ), OverlayColorCubeGround );

    // DurableLightObject
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.DurableLightObject, TileColorInfo.random, 0 ), DurableLightObject1 );
    // These two are the only overlay entries for any of the layered kinds in GetOverlaySprite.
    // Among those kinds, only DurableLightObject can yield an overlay, and only for counts that
    // cast to random or Ground.
    m_overlaySpriteDictionary.Add( GetSpriteKey( TileKind.DurableLightObject, TileColorInfo.Ground, 0 ), DurableLightObject2 );

    // UpperlayerWrap

    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UpperlayerWrap, TileColorInfo.none, 0 ), UpperlayerWrap1 );
    // Wrap layers are keyed by count 0..2 in the base dictionary. GetOverlaySprite looks only in
    // the overlay dictionary, so it does not find these entries.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UpperlayerWrap, TileColorInfo.none, 1 ), UpperlayerWrap2 );
    // Count 3 and above has no wrap picture.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UpperlayerWrap, TileColorInfo.none, 2 ), UpperlayerWrap3 );

    // Fence
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Fence, TileColorInfo.none, 0 ), Fence );

    // UnderlayerBoard
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerBoard, TileColorInfo.none, 0 ), UnderlayerBoard );

    // UnderlayerObject
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.none, 0 ), UnderlayerObject );

    // For UnderlayerObject the colour slot selects a footprint variant. random maps to 21, Fire to
    // 12, and so on, rather than to a colour picture.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.random, 0 ), UnderlayerObject21 );
    // For example, GetBaseSprite(UnderlayerObject, Fire) returns UnderlayerObject12 because the
    // colour is kept for this kind. The same call with Light returns UnderlayerObject44.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Fire, 0 ), UnderlayerObject12 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Wind, 0 ), UnderlayerObject22 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Water, 0 ), UnderlayerObject32 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Dark, 0 ), UnderlayerObject23 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Ground, 0 ), UnderlayerObject33 );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerObject, TileColorInfo.Light, 0 ), UnderlayerObject44 );

    // Underlay objects are keyed by size id with sprite id 0 only. The size ids are not in
    // footprint order: 0 is 1x1, 1 is 2x1, 2 is 3x3, 3 is 3x2, 4 is 1x2, 5 is 2x2, 6 is 4x4 and 7
    // is 2x3.
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 0, 0 ), UnderlayerObjectOneXOne );
    // For example, GetUnderlayObjectKey(4, 0) is 4*100 + 0 = 400, so GetUnderlayObjectSprite(4, 0)
    // returns the one-by-two picture.
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 4, 0 ), UnderlayerObjectOneXTwo );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 1, 0 ), UnderlayerObjectTwoXOne );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 5, 0 ), UnderlayerObjectTwoXTwo );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 7, 0 ), UnderlayerObjectTwoXThree );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 3, 0 ), UnderlayerObjectThreeXTwo );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 2, 0 ), UnderlayerObjectThreeXThree );
    m_underlaySpriteDictionary.Add( GetUnderlayObjectKey( 6, 0 ), UnderlayerObjectFourXFour );

    // ConveyorBelt
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 0 ), ConveyorBeltRight );
    // Conveyor direction is carried in count. Values 0..3 are the straight directions and 4..11
    // are the turns. Any other count returns null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 1 ), ConveyorBeltLeft );
    // GetBaseSprite keeps the colour for ConveyorBelt, and every entry here is under none, so a
    // coloured conveyor request returns null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 2 ), ConveyorBeltUp );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 3 ), ConveyorBeltDown );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 4 ), ConveyorBeltUR );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 5 ), ConveyorBeltUL );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 6 ), ConveyorBeltDR );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 7 ), ConveyorBeltDL );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 8 ), ConveyorBeltRU );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 9 ), ConveyorBeltLU );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 10 ), ConveyorBeltRD );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ConveyorBelt, TileColorInfo.none, 11 ), ConveyorBeltLD );

    // Obstacle
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Blank, TileColorInfo.none, 0 ), ObstacleInvisible );
    // For the lever, count 0 is up and 1 is down.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Lever, TileColorInfo.none, 0 ), LeverUp );
    // Any lever count other than 0 or 1 has no entry.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Lever, TileColorInfo.none, 1 ), LeverDown );
    // For the switch, count 0 is off and 1 is on, so the sprite field order does not match the
    // count order.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Switch, TileColorInfo.none, 0 ), SwitchOff );
    // Unlike the lever, the first declared field is not count 0 here.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.Switch, TileColorInfo.none, 1 ), SwitchOn );

    // ItemMaker
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerItemMaker, TileColorInfo.none, 0 ), UnderlayerItemMaker );
    // Item maker direction uses count 0 for right, 1 for left, 2 for up and 3 for down, the same
    // order as the first four conveyor counts.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ItemMaker, TileColorInfo.none, 0 ), ItemMakerRight );
    // Registered with no colour only, and GetBaseSprite keeps the colour for ItemMaker, so callers
    // must pass none.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ItemMaker, TileColorInfo.none, 1 ), ItemMakerLeft );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ItemMaker, TileColorInfo.none, 2 ), ItemMakerUp );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.ItemMaker, TileColorInfo.none, 3 ), ItemMakerDown );

    // LocationChanger
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.obstacle_locationChanger, TileColorInfo.none, 0 ), NormalLocationChanger );
    // The obstacle location changer is keyed only under none, while the normal one has only
    // coloured entries. Asking for either kind with the other kind's colours returns null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.random, 0 ), ColorLocationChangerRandom );
    // Each coloured changer sits at count 0. The count is not folded for this kind, so a non-zero
    // count returns null.
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Fire, 0 ), ColorLocationChangerMyMelody );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Wind, 0 ), ColorLocationChangerKeroppi );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Water, 0 ), ColorLocationChangerTuxedoSam );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Dark, 0 ), ColorLocationChangerXO );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Ground, 0 ), ColorLocationChangerPurin );
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.normal_locationChanger, TileColorInfo.Light, 0 ), ColorLocationChangerKitty );

    // UnderlayerHoney
    m_baseSpriteDictionary.Add( GetSpriteKey( TileKind.UnderlayerHoney, TileColorInfo.none, 0 ), UnderlayerHoney );
  }

  // Destroy
  public override void Destroy()
  {
  }

  // loadTileSprites
  IEnumerator loadTileSprites()
  {
    return null;
  }

  /// <summary>
  /// Checks run in this order: the none shortcut, clamping a negative count, dropping the colour
  /// for listed kinds, and folding the timebomb count. The packed key is then looked up. Kinds
  /// outside the list keep both colour and count as given.
  /// </summary>
  public Sprite GetBaseSprite( TileKind kind, TileColorInfo color, int count = 0 )
  {
    // TileKind.none returns the blank sprite directly, whatever colour or count is given.
    if ( kind == TileKind.none )
    {
      return TileBlank;
    }

    // A negative count would borrow from the colour slot. With colour 2 and count -1 the key ends
    // in 199, which is the same as colour 1 with count 99. Clamping to 0 keeps the lookup on the
    // right colour.
    if ( count < 0 )
    {
      count = 0;
    }

    // These kinds are registered under TileColorInfo.none only, so any colour passed in is
    // dropped. Without this, a coloured request for them would find no entry and return null.
    if ( kind == TileKind.special_bomb || kind == TileKind.special_vertical || kind == TileKind.special_horizontal ||
                   kind == TileKind.NormalLightObject ||
                   kind == TileKind.Ice || kind == TileKind.DurableLightObject ||
                   kind == TileKind.MergeObject || kind == TileKind.MultilayeredLightObject ||
                   kind == TileKind.ObjectMaker || kind == TileKind.IceMaker )
    {
      // special_colorcube, MultilayeredHeavyObject and MagicBox are not in this list, so their
      // colour still chooses the picture.
      color = TileColorInfo.none;
    }

    // Timebombs are registered only at count 0, so any count is folded to 0 to keep the colour
    // lookup working.
    if ( kind == TileKind.normal_timebomb )
    {
      count = 0;
    }

    // For example, (Ice, Fire, 0) has already become (Ice, none, 0) at this point, and that key
    // maps to the Ice field.
    int key = GetSpriteKey( kind, color, count );

    Sprite sprite = null;
    // A missing key leaves sprite null, so any combination that was not registered returns null to
    // the caller.
    if ( m_baseSpriteDictionary.TryGetValue( key, out sprite ) == false )
    {
    }

    // A registered key whose field was unassigned when Initialize ran also gives null, the same
    // result as a missing key.
    return sprite;
  }

  /// <summary>
  /// Unlike GetBaseSprite, TileKind.none gives null here rather than TileBlank. A missing overlay
  /// is a normal result that callers must handle.
  /// </summary>
  public Sprite GetOverlaySprite( TileKind kind, TileColorInfo color, int count = 0 )
  {
    if ( kind == TileKind.none )
    {
      return null;
    }

    // Vertical and horizontal line tiles share one set of overlay sprites, which are registered
    // under special_horizontal.
    if ( kind == TileKind.special_vertical )
    {
      // For example, (special_vertical, Fire) becomes (special_horizontal, Fire), which maps to
      // OverlayMissileFire.
      kind = TileKind.special_horizontal;
    }

    Sprite sprite = null;

    // Multi-tile kinds never get an overlay sprite. Their picture comes from GetMultiTileSprite
    // instead.
    if ( Tile.IsMultiTile( kind ) )
    {
      // This check runs after the vertical-to-horizontal swap, so the swap has already happened
      // when Tile.IsMultiTile sees the kind.
      return null;
    }

    int key;

    if ( kind == TileKind.MultilayeredHeavyObject || kind == TileKind.DurableLightObject || kind == TileKind.MergeObject || kind == TileKind.UpperlayerWrap || kind == TileKind.MultilayeredLightObject )
    {
      // For these layered kinds the layer count is placed in the colour slot, with count 0, so the
      // overlay entry is chosen by count and the colour argument is ignored. An entry is found
      // only when count, cast to TileColorInfo, matches a colour registered for that kind.
      key = GetSpriteKey( kind, (TileColorInfo)count, 0 );

      // A miss returns early. The other branch reaches the same null through the shared return
      // below.
      if ( m_overlaySpriteDictionary.TryGetValue( key, out sprite ) == false )
      {
        return null;
      }
    }
    else
    {
      // The count is not part of this key, so for example (special_bomb, Water, 4) resolves
      // exactly like count 0, to OverlayBombWater.
      key = GetSpriteKey( kind, color, 0 );

      if ( m_overlaySpriteDictionary.TryGetValue( key, out sprite ) == false )
      {
      }
    }

    // Null whenever no overlay is registered for that kind and colour.
    return sprite;
  }

  /// <summary>
  /// Reads only the multi-tile dictionary, which holds BigMultilayeredObject entries for none,
  /// random and each colour.
  /// </summary>
  public Sprite GetMultiTileSprite( TileKind kind, TileColorInfo color, int count = 0 )
  {
    if ( kind == TileKind.none )
    {
      return null;
    }

    // Kinds that are not multi-tile always get null here, even if a base sprite exists for them.
    if ( Tile.IsMultiTile( kind ) == false )
    {
      // The base table is not consulted as a fallback, so a non-multi-tile kind cannot get a
      // picture from this method.
      return null;
    }

    // Count plays no part in the multi-tile key. Only kind and colour select the sprite.
    int key = GetSpriteKey( kind, color, 0 );

    Sprite sprite = null;
    // For example, (BigMultilayeredObject, Dark, 5) ignores the 5 and returns the Dark big-object
    // picture.
    if ( m_multiTileSpriteDictionary.TryGetValue( key, out sprite ) == false )
    {
      return null;
    }

    return sprite;
  }

  /// <summary>
  /// Static, so callers can build a key without the singleton instance. Initialize uses it to
  /// register the underlay table.
  /// </summary>
  public static int GetUnderlayObjectKey( int sizeID, int spriteID )
  {
    // Packs the size id and sprite id as sizeID*100 + spriteID. For example, size 5 with sprite 0
    // gives 500. spriteID must stay below 100, or it runs into the next size id.
    return sizeID * 100 + spriteID;
  }

  /// <summary>
  /// Only sprite id 0 is registered for sizes 0 to 7. Any other sprite id, or a size outside that
  /// set, gives null.
  /// </summary>
  public Sprite GetUnderlayObjectSprite( int sizeID, int spriteID )
  {
    // A missing size or sprite id returns null.
    Sprite sprite = null;
    if ( m_underlaySpriteDictionary.TryGetValue( GetUnderlayObjectKey( sizeID, spriteID ), out sprite ) == false )
    {
    }

    return sprite;
  }

  /// <summary>
  /// Takes no kind, colour or count. Only the direction flag chooses between the two portal fields.
  /// </summary>
  public Sprite GetConveyorBeltPortalSprite( bool isIn )
  {
    // The portal sprites are returned straight from the fields and are never stored in any
    // dictionary.
    if ( isIn )
    {
      return ConveyorBeltPortalIN;
    }
    // Any false value gives the OUT sprite, and nothing here checks whether that field was
    // assigned.
    return ConveyorBeltPortalOUT;
  }

}
