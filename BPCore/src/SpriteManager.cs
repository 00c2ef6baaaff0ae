/*
 * Looks up the game's sprites, textures and character prefabs from one component derived from
 * TMonoSingleton, whose public fields are assigned in the Unity Inspector. SetSprites must run
 * once before the table-based getters: it fills the clear-tile, skill and in-game item
 * dictionaries from those fields. Until then those lookups return null or a placeholder, and
 * GetSkillBGSprite throws. Character art is found by fetching character data by ID through
 * LogicDataManager, then loading from resource folders, with a fixed default file as the last
 * fallback. The remaining getters map enum or integer codes to fields through switches, returning
 * null or a placeholder icon for codes they do not handle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PelbeLor.Library;
using BPProtocol;
using ProtoBufClientData;
using BPCore.Logic;
using Spine;
using Spine.Unity;

/// <summary>
/// Most public fields are Inspector-assigned assets; a field left unassigned makes its matching
/// getter return null.
/// </summary>
public class SpriteManager : TMonoSingleton<SpriteManager>
{
	#region Define

	/// <summary>
	/// Resource folder searched first for a character prefab; the file name part comes from the
	/// character data's fileName.
	/// </summary>
	private const string CharacterSpinePrefabFolder = "CharacterData/Prefabs/SpineCharacter";
	/// <summary>
	/// Second prefab folder, tried when the Spine folder has no prefab of that name; it also holds
	/// the default prefab.
	/// </summary>
	private const string CharacterSpritePrefabFolder = "CharacterData/Prefabs/SpriteCharacter";
	/// <summary>
	/// Folder for the flat character sprites loaded by the GetCharacterSprite overloads.
	/// </summary>
	private const string CharacterSpriteFolder = "CharacterData/Sprites";
	/// <summary>
	/// File name loaded from the sprite-prefab and sprite folders when a character's own asset
	/// cannot be found.
	/// </summary>
	private const string DefaultCharacterFileName = "Orpheus_01";

	#endregion

	#region Public value

	[Header("None Sprite")]
	public Sprite EditorTileNone;
	public Sprite DefaultUserSprite;
	public Texture2D DefaultUserTexture;
    public Texture2D NpcProfileTexture;
    [Header("Reward Sprite")]
	public Sprite RewardGold;
	public Sprite RewardCash;
	public Sprite Life;
	public Sprite RewardGoldLarge;
	public Sprite RewardCashLarge;
	public Sprite RewardPackage;
	[Header("ClearTile Sprite")]
	public Sprite NormalLightObject;
	public Sprite SpecialBomb;
	public Sprite MultilayeredHeavyObject;
	public Sprite MultilayeredHeavyObjectTuxedoSam;
	public Sprite MultilayeredHeavyObjectKeroppi;
	public Sprite MultilayeredHeavyObjectXO;
	public Sprite MultilayeredHeavyObjectKitty;
	public Sprite MultilayeredHeavyObjectRandom;
	public Sprite MultilayeredHeavyObjectMyMelody;
	public Sprite MultilayeredHeavyObjectPurin;

	public Sprite UpperlayerWrap;

	public Sprite SpecialOrbRandom;
	public Sprite MergeObjectResult;
	public Sprite Ice;
	public Sprite Fence;

	public Sprite MagicBoxNormal;
	public Sprite MagicBoxRandom;
	public Sprite MagicBoxMyMelody;
	public Sprite MagicBoxKeroppi;
	public Sprite MagicBoxTuxedoSam;
	public Sprite MagicBoxXO;
	public Sprite MagicBoxPurin;
	public Sprite MagicBoxKitty;

	public Sprite SpecialMissile;
	public Sprite DurableLightObject;

	public Sprite CharacterTuxedoSam;
	public Sprite CharacterKeroppi;
	public Sprite CharacterXO;
	public Sprite CharacterKitty;
	public Sprite CharacterMyMelody;
	public Sprite CharacterPurin;
	public Sprite DropObject;
	public Sprite DropObject1;
	public Sprite DropObject2;
	public Sprite DropObject3;
	public Sprite DropObject4;
	public Sprite DropObject5;
	public Sprite DropObject6;
	public Sprite ColorLightObjectRandom;
	public Sprite ColorLightObjectMyMelody;
	public Sprite ColorLightObjectKeroppi;
	public Sprite ColorLightObjectTuxedoSam;
	public Sprite ColorLightObjectXO;
	public Sprite ColorLightObjectPurin;
	public Sprite ColorLightObjectKitty;
	public Sprite MultilayeredLightObject;
	public Sprite ObjectMakerTarget;
	/// <summary>
	/// Must follow the order of the non-zero IngameItemType values as Enum.GetValues yields them,
	/// because SetSprites pairs them index by index, up to 11 entries.
	/// </summary>
	public Sprite[] ItemSprites;
	public Sprite ColorChangerRandom;
	public Sprite ColorChangerMyMelody;
	public Sprite ColorChangerKeroppi;
	public Sprite ColorChangerTuxedoSam;
	public Sprite ColorChangerXO;
	public Sprite ColorChangerPurin;
	public Sprite ColorChangerKitty;

	public Sprite TimebombMyMelody;
	public Sprite TimebombKeroppi;
	public Sprite TimebombTuxedoSam;
	public Sprite TimebombXO;
	public Sprite TimebombPurin;
	public Sprite TimebombKitty;
	public Sprite TimebombRandom;
	public Sprite BigMultilayeredObject;
	public Sprite BigMultilayeredObjectRandom;

	public Sprite NoSkillIcon;
	public Sprite AddMoveSkillIcon;
	public Sprite RandomSpecialSkillIcon;
	public Sprite MissileSkillIcon;
	public Sprite BombSkillIcon;
	public Sprite StarSkillIcon;
	public Sprite RemoveNormalSkillIcon;
	public Sprite RemoveObstacleSkillIcon;
	public Sprite UnderlayerBoard;
	public Sprite UnderlayerObject;
	public Sprite NormalLocationChanger;
	public Sprite ColorLocationChangerRandom;
	public Sprite ColorLocationChangerMyMelody;
	public Sprite ColorLocationChangerKeroppi;
	public Sprite ColorLocationChangerTuxedoSam;
	public Sprite ColorLocationChangerXO;
	public Sprite ColorLocationChangerPurin;
	public Sprite ColorLocationChangerKitty;

	public Sprite SinglelayeredHeavyObject;
	public Sprite SinglelayeredHeavyObjectRandom;
	public Sprite SinglelayeredHeavyObjectMyMelody;
	public Sprite SinglelayeredHeavyObjectKeroppi;
	public Sprite SinglelayeredHeavyObjectTuxedoSam;
	public Sprite SinglelayeredHeavyObjectXO;
	public Sprite SinglelayeredHeavyObjectPurin;
	public Sprite SinglelayeredHeavyObjectKitty;
	/// <summary>
	/// Indexed directly by grade in GetGradeIconSprite, so element 0 serves grade 0.
	/// </summary>
	public Sprite[] GradeIconSprites;

	public Sprite NoSkillBGSmall;
	public Sprite ManualSkillBGSmall;
	public Sprite PassiveSkillBGSmall;

	public Sprite NoSkillBGLarge;
	public Sprite ManualSkillBGLarge;
	public Sprite PassiveSkillBGLarge;

	public Sprite GameCenterIcon;
	public Sprite GooglePlayIcon;

	public Sprite DailyRewardItemApple;
	public Sprite DailyRewardItemDiamond;
	public Sprite DailyRewardItemGold;
	public Sprite DailyRewardItemSpinNormal;
	public Sprite DailyRewardItemSpinPremium;
	public Sprite RewardUnlimitedLife;

	/// <summary>
	/// Keyed by ClearCondition.GetKey(tile type, color code) and filled only by SetSprites; other
	/// code must build its keys the same way.
	/// </summary>
	public Dictionary<int, Sprite> ClearTileDictionary = new Dictionary<int, Sprite>(); //For Editor
	/// <summary>
	/// Holds both the skill icons and the six skill background sprites under string keys;
	/// GetSkillBGSprite reads the background keys with the indexer, so they must be present.
	/// </summary>
	public Dictionary<string, Sprite> SkillSpriteDictionary = new Dictionary<string, Sprite>();

	/// <summary>
	/// Needs at least six entries, since GetCharacterProfileSprite indexes elements 0 to 5 by
	/// character type.
	/// </summary>
	public Texture2D[] NPCTextures;
	/// <summary>
	/// Looked up by NPC name in GetNPCProfileTexture; names not found get DefaultUserTexture.
	/// </summary>
	public Dictionary<string, Texture2D> NPCProfileTextureDictionary = new Dictionary<string, Texture2D>();

	public Sprite ShopHighlightHot;
	public Sprite ShopHighlightBest;
	public Sprite ShopHighlightEvent;
	public Sprite ShopHighlightBeltHot;
	public Sprite ShopHighlightBeltBest;
	public Sprite ShopHighlightBeltEvent;

	public Sprite GachaNormalButtonBG;
	public Sprite GachaPremiumButtonBG;

	public Sprite GachaNormalCoupon;
	public Sprite GachaPremiumCoupon;

	public Sprite CrossDBCoupon;

	#endregion

	#region private value

	/// <summary>
	/// Guards SetSprites so its Dictionary.Add calls run only once; a second pass would throw
	/// ArgumentException on the first key already present.
	/// </summary>
	private bool m_isSetSprites = false;
	/// <summary>
	/// Filled by SetSprites from ItemSprites and shared by GetItemSprite, GetRewardSprite and
	/// GetRouletteRewardSprite.
	/// </summary>
	private Dictionary<IngameItemType, Sprite> m_inGameItemSpriteDict = new Dictionary<IngameItemType, Sprite>();

    #endregion
    public Sprite GudetamaSkillTargetSprite;
    public Sprite UnderlayerHoney;
    public Sprite CinnamorollSkillTargetSprite;

    //Character Type Sprite
    public Sprite SkillIconFire;			// 빨
	public Sprite SkillIconWind;			// 초
	public Sprite SkillIconWater;       // 파
	public Sprite SkillIconDark;			// 보
	public Sprite SkillIconGround;		// 노
	public Sprite SkillIconLight;         // 하

    //Character Type Icon Sprite
    public Sprite[] CharacterTypeIconSprites;

	//Dragon UI Sprite
	public Sprite TempDragonShadow;
	/// <summary>
	/// Returned by GetDragonGradeSprite for grades 1 to 7; the Inven fields below serve
	/// GetDragonGradeSpriteForInven for the same grades.
	/// </summary>
	public Sprite DragonGradeStar1;
	public Sprite DragonGradeStar2;
	public Sprite DragonGradeStar3;
	public Sprite DragonGradeStar4;
	public Sprite DragonGradeStar5;
	public Sprite DragonGradeStar6;
	public Sprite DragonGradeStar7;
	public Sprite DragonGradeStarInven1;
	public Sprite DragonGradeStarInven2;
	public Sprite DragonGradeStarInven3;
	public Sprite DragonGradeStarInven4;
	public Sprite DragonGradeStarInven5;
	public Sprite DragonGradeStarInven6;
	public Sprite DragonGradeStarInven7;

	public Sprite DragonBGFire;
	public Sprite DragonBGWind;
	public Sprite DragonBGWater;
	public Sprite DragonBGDark;
	public Sprite DragonBGGround;
	public Sprite DragonBGLight;

	//LobbyPopup
	public Sprite ProfileFrameMe;
	public Sprite ProfileFrameOther;

	#region Initialize/Destroy

	/// <summary>
	/// Does nothing; the lookup tables are built in SetSprites, which has to be called separately.
	/// </summary>
	public override void Initialize()
	{
	}

	/// <summary>
	/// Builds the three lookup tables from the Inspector fields. It depends on those fields being
	/// assigned first, because it stores whatever they hold at call time, null included.
	/// </summary>
	public void SetSprites()
	{
		if(m_isSetSprites)
		{
			return;
		}
		// The flag is set before any Add, so if an Add throws, later calls still return early and
		// leave the tables partly filled.
		m_isSetSprites = true;

		// Within each colored tile family, codes 2 to 7 key one sprite each. Code 1 keys the
		// random variant where a family has one, and code 0 keys tile types without a color or the
		// plain variant.
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 4), CharacterMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 5), CharacterKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 3), CharacterTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 7), CharacterXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 2), CharacterPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color, 6), CharacterKitty);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Bomb, 0), SpecialBomb);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Missile, 0), SpecialMissile);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Orb, 0), SpecialOrbRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Stat, 0), NormalLightObject);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Jewel, 0), MultilayeredHeavyObject);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 4), MultilayeredHeavyObjectMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 5), MultilayeredHeavyObjectKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 3), MultilayeredHeavyObjectTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 7), MultilayeredHeavyObjectXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 2), MultilayeredHeavyObjectPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 6), MultilayeredHeavyObjectKitty);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Layered, 1), MultilayeredHeavyObjectRandom);

		// Drop tiles map the six color codes to DropObject1 through DropObject6, using the same
		// code order as the other families.
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 4), DropObject1);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 5), DropObject2);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 3), DropObject3);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 7), DropObject4);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 2), DropObject5);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Drop, 6), DropObject6);


		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Ice, 0), Ice);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Durability, 0), DurableLightObject);

		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 0), MagicBoxNormal);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 1), MagicBoxRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 4), MagicBoxMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 5), MagicBoxKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 3), MagicBoxTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 7), MagicBoxXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 2), MagicBoxPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Box, 6), MagicBoxKitty);

		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Combine, 0), MergeObjectResult);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Jewel_Wrapping, 0), UpperlayerWrap);

		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Fence, 0), Fence);
		//ColorBooster
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 1), ColorLightObjectRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 4), ColorLightObjectMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 5), ColorLightObjectKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 3), ColorLightObjectTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 2), ColorLightObjectPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 7), ColorLightObjectXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Light, 6), ColorLightObjectKitty);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Multi_Light, 0), MultilayeredLightObject);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Object_Maker_Target, 0), ObjectMakerTarget);
		//ColorChanger
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 1), ColorChangerRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 4), ColorChangerMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 5), ColorChangerKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 3), ColorChangerTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 7), ColorChangerXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 2), ColorChangerPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Color_Changer, 6), ColorChangerKitty);

		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 1), TimebombRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 4), TimebombMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 5), TimebombKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 3), TimebombTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 7), TimebombXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 2), TimebombPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Timebomb, 6), TimebombKitty);

		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Multi_Big, 0), BigMultilayeredObject);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Multi_Big, 1), BigMultilayeredObjectRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Under_Board, 0), UnderlayerBoard);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Under_Item, 0), UnderlayerObject);
		//ColorLocation
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Location_Changer, 0), NormalLocationChanger);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 1), ColorLocationChangerRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 4), ColorLocationChangerMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 5), ColorLocationChangerKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 3), ColorLocationChangerTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 7), ColorLocationChangerXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 2), ColorLocationChangerPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.ColorLocation_Changer, 6), ColorLocationChangerKitty);
		//SinglelayeredHeavyObject
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 0), SinglelayeredHeavyObject);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 1), SinglelayeredHeavyObjectRandom);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 4), SinglelayeredHeavyObjectMyMelody);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 5), SinglelayeredHeavyObjectKeroppi);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 3), SinglelayeredHeavyObjectTuxedoSam);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 7), SinglelayeredHeavyObjectXO);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 2), SinglelayeredHeavyObjectPurin);
		ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Single_Layered, 6), SinglelayeredHeavyObjectKitty);
        //꿀
        ClearTileDictionary.Add(ClearCondition.GetKey((int)ClearTileType.Spread, 0), UnderlayerHoney);

        // Pairs non-zero IngameItemType values, in ascending value order, with ItemSprites. i is
        // both the next sprite index and the number of entries added so far; value 0 is skipped
        // without using up a sprite. Example: with enum values 0, 1, 2, 3 and three sprites, 1
        // gets [0], 2 gets [1] and 3 gets [2], then i reaches 3 and the loop breaks.
        int i = 0;
		foreach (IngameItemType iType in Enum.GetValues(typeof(IngameItemType)))
		{
			if(i >= ItemSprites.Length) break;

			if(iType == 0)
			{
				continue;
			}
			// Caps the table at 11 entries; once i reaches 11 and sprites remain, the later enum
			// values are passed over without being added.
			if(i < 11)
			{
				m_inGameItemSpriteDict.Add(iType, ItemSprites[i++]);
			}			
		}

		// GetSkillSprite finds these only by the exact, case-sensitive string.
		SkillSpriteDictionary.Add("NoSkill", NoSkillIcon);
		SkillSpriteDictionary.Add("AddMove", AddMoveSkillIcon);
		SkillSpriteDictionary.Add("RandomSpecial", RandomSpecialSkillIcon);
		SkillSpriteDictionary.Add("Missile", MissileSkillIcon);
		SkillSpriteDictionary.Add("Bomb", BombSkillIcon);
		SkillSpriteDictionary.Add("Star", StarSkillIcon);
		SkillSpriteDictionary.Add("RemoveRandomNormal", RemoveNormalSkillIcon);
		SkillSpriteDictionary.Add("RemoveRandomObstacle", RemoveObstacleSkillIcon);

		// These background keys, small and large, are read by GetSkillBGSprite.
		SkillSpriteDictionary.Add("NoSkillBGSmall", NoSkillBGSmall);
		SkillSpriteDictionary.Add("ManualSkillBGSmall", ManualSkillBGSmall);
		SkillSpriteDictionary.Add("PassiveSkillBGSmall", PassiveSkillBGSmall);

		SkillSpriteDictionary.Add("NoSkillBGLarge", NoSkillBGLarge);
		SkillSpriteDictionary.Add("ManualSkillBGLarge", ManualSkillBGLarge);
		SkillSpriteDictionary.Add("PassiveSkillBGLarge", PassiveSkillBGLarge);
	}

	public override void Destroy()
	{
	}
	#endregion
	#region get function

	/// <summary>
	/// Returns null without throwing for keys not in the table, which includes every key before
	/// SetSprites has run.
	/// </summary>
	public Sprite GetClearTileSprite(int key) // (ProtoBufClientData.ClearCondition)
	{
		Sprite returnSprite = null;
		if (!ClearTileDictionary.TryGetValue (key, out returnSprite)) 
		      {
			}
		return returnSprite;
	}

	/// <summary>
	/// Same null-on-miss rule; only the item types paired in SetSprites resolve.
	/// </summary>
	public Sprite GetItemSprite(IngameItemType iType)
	{
		Sprite returnSprite = null;
		if(!m_inGameItemSpriteDict.TryGetValue(iType, out returnSprite))
			{
			}
		return returnSprite;
	}

	/// <summary>
	/// Loads the fallback prefab through ResourceManager instead of Resources.Load; the result is
	/// null if that asset is also absent.
	/// </summary>
	private GameObject GetDefaultCharacterPrefab()
	{
		var returnPrefab = ResourceManager.Instance.Load<GameObject>(string.Format("{0}/{1}", CharacterSpritePrefabFolder, DefaultCharacterFileName));
		if(returnPrefab)
		{
		}
		return returnPrefab;
	}

	/// <summary>
	/// Three-step fallback: Spine folder, then sprite-prefab folder, then the default prefab. It
	/// expects GetCharacterData to return data for id, because fileName is read from it directly.
	/// </summary>
	private GameObject GetCharacterPrefabResource(int id)
	{
        var charData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(id);
		//db에는 spine에쓰는 파일이름이 적혀 있고 그걸로만 끝나선 안되고 switch는 클라에서 받아와야됨
		var returnPrefab = Resources.Load<GameObject>(string.Format("{0}/{1}", CharacterSpinePrefabFolder, charData.fileName));
		if (returnPrefab == null)
		{
			returnPrefab = Resources.Load<GameObject>(string.Format("{0}/{1}", CharacterSpritePrefabFolder, charData.fileName));
			if(returnPrefab == null)
			{
				returnPrefab = GetDefaultCharacterPrefab();
			}
		}
		return returnPrefab;
	}

	/// <summary>
	/// Returns a new instance that the caller owns. If any child has a SkeletonAnimation with at
	/// least one animation, the first animation in the skeleton data is set to loop.
	/// </summary>
	public GameObject GetCharacterPrefab(int id)
	{
		var returnResource = GetCharacterPrefabResource (id);
		var returnObject = Instantiate<GameObject> (returnResource);
		var spineAnimation = returnObject.GetComponentInChildren<SkeletonAnimation>();
		if(spineAnimation != null)
		{
			var spineData = spineAnimation.skeletonDataAsset.GetSkeletonData(false);
			if(spineData.Animations.Count > 0)
			{
				spineAnimation.loop = true;
				spineAnimation.AnimationName = spineData.Animations.Items[0].name;
			}
			// Runs after AnimationName is set so the chosen animation is used; it also runs when
			// the skeleton has no animations.
			spineAnimation.Initialize(true);
		}
		// Every returned instance, Spine-based or not, gets a DragonGameObject initialized with
		// the same id.
		DragonGameObject dragonGameObject = returnObject.AddComponent<DragonGameObject>();
		dragonGameObject.Initialize(id);
		return returnObject;
	}

	/// <summary>
	/// Skips the Spine folder and goes straight to the sprite-prefab folder and then the default.
	/// It attaches DragonGameObject like GetCharacterPrefab but does no animation setup.
	/// </summary>
	public GameObject GetCharacterSpritePrefab(int id)
	{
        var charData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(id);

        GameObject g = Resources.Load<GameObject>(string.Format("{0}/{1}", CharacterSpritePrefabFolder, charData.fileName));
		if(g == null)
		{
			g = GetDefaultCharacterPrefab();
		}
		GameObject returnGameObject = GameObject.Instantiate<GameObject>(g);
		DragonGameObject dragonGameObject = returnGameObject.AddComponent<DragonGameObject>();
		dragonGameObject.Initialize(id);
		return returnGameObject;
	}

	/// <summary>
	/// Last-resort sprite; returns null if the default file is also missing.
	/// </summary>
	private Sprite GetDefaultCharacterSprite()
	{
		Sprite returnSprite = ResourceManager.Instance.Load<Sprite>(string.Format("{0}/{1}", CharacterSpriteFolder, DefaultCharacterFileName));
		if(returnSprite == null)
		{
		}
		return returnSprite;
	}

	/// <summary>
	/// Tries the named file in the sprite folder and falls back to the default sprite, so the
	/// result is null only if both loads fail.
	/// </summary>
	public Sprite GetCharacterSprite(string fileName)
	{
		Sprite returnSprite = ResourceManager.Instance.Load<Sprite>(string.Format("{0}/{1}", CharacterSpriteFolder, fileName));
		if(returnSprite == null)
		{
			returnSprite = GetDefaultCharacterSprite();
		}
		return returnSprite;
	}

	/// <summary>
	/// An unknown ID goes straight to the default sprite instead of looking up a file name.
	/// </summary>
	public Sprite GetCharacterSprite(int characterID)
	{
        var characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(characterID);
		if(characterData == null)
		{
			return GetDefaultCharacterSprite();
		}
		return GetCharacterSprite(characterData.fileName);
	}

	/// <summary>
	/// Unlike the int overload, this reads characterData.fileName without a null check, so callers
	/// must pass a non-null object.
	/// </summary>
	public Sprite GetCharacterSprite(CharacterData characterData)
	{
		return GetCharacterSprite(characterData.fileName);
	}

	/// <summary>
	/// 1 selects gold; every other value, including 0 and negatives, selects cash.
	/// </summary>
	public Sprite GetPriceTypeSprite(int priceType)
	{
		if (priceType == 1)
			return RewardGold;
		else
			return RewardCash;
	}

	/// <summary>
	/// typeId is read only for kItem, where it is cast to IngameItemType, and for kCharacter, where
	/// it is a character ID. needLargeIcon only affects gold and cash. Unhandled reward types, and
	/// items missing from the table, get NoSkillIcon as a placeholder.
	/// </summary>
	public Sprite GetRewardSprite(RewardType rType, int typeId = 0, bool needLargeIcon = false)
	{
		Sprite result = null;
		switch(rType)
		{
		case RewardType.kGold:
			if (needLargeIcon)
				result = RewardGoldLarge;
			else
				result = RewardGold;
			break;
		case RewardType.kCash:
			if (needLargeIcon)
				result = RewardCashLarge;
			else
				result = RewardCash;
			break;
		case RewardType.kLife:
			result = Life;
			break;
		case RewardType.kItem:
			// TryGetValue sets result to null on a miss, so this fallback assignment is what keeps
			// the return non-null.
			if(!m_inGameItemSpriteDict.TryGetValue((IngameItemType)typeId, out result))
			{
				result = NoSkillIcon;
			}
			break;
		case RewardType.kCharacter:
			// Goes through the int overload, which falls back to the default sprite for unknown
			// IDs.
			result = GetCharacterSprite(typeId);
			break;
		default:
			result = NoSkillIcon;
			break;
		}
		
		return result;
	}

	/// <summary>
	/// Roulette counterpart of GetRewardSprite. It uses the same item and character lookups, but
	/// daily-reward art for gold, cash and life, adds cases for unlimited life and packages, and
	/// has no large-icon option.
	/// </summary>
	public Sprite GetRouletteRewardSprite(RewardType rType, int typeId = 0)
	{
		Sprite result = null;
		switch (rType)
		{
		case RewardType.kGold:
			result = DailyRewardItemGold;
			break;
		case RewardType.kCash:
			result = DailyRewardItemDiamond;
			break;
		case RewardType.kLife:
			result = DailyRewardItemApple;
			break;
		case RewardType.kItem:
			if (!m_inGameItemSpriteDict.TryGetValue((IngameItemType)typeId, out result))
			{
				result = NoSkillIcon;
			}
			break;
		case RewardType.kCharacter:
			result = GetCharacterSprite(typeId);
			break;
		case RewardType.kUnlimitedLife:
			result = RewardUnlimitedLife;
			break;
		case RewardType.kPackage:
			result = RewardPackage;
			break;
		default:
			result = NoSkillIcon;
			break;
		}

		return result;
	}


	/// <summary>
	/// Unknown names get NoSkillIcon instead of null.
	/// </summary>
	public Sprite GetSkillSprite(string skillIcon)
	{
		Sprite result = null;
		if(!SkillSpriteDictionary.TryGetValue(skillIcon, out result))
		{
			return NoSkillIcon;
		}
		return result;
	}

	/// <summary>
	/// kGold gives gold art; every other currency type gets cash art in the chosen size.
	/// </summary>
	public Sprite GetCurrency(CurrencyType cType, bool needLargeIcon  = false)
	{
		if(cType == CurrencyType.kGold)
		{
			if (needLargeIcon)
				return RewardGoldLarge;
			else
				return RewardGold;
		}
		else
        {
			if (needLargeIcon)
				return RewardCashLarge;
			else
				return RewardCash;
		}
	}

	/// <summary>
	/// Builds one rich-text sprite tag per decimal digit of a non-negative num, most significant
	/// digit first. Digits are gathered least significant first by repeated % 10 and / 10. Example:
	/// 305 yields tags named 3, 0, 5. For 0 a single tag named 0 is produced, because the body runs
	/// before the exit check.
	/// </summary>
	public string GetNumberSpriteString(string assetName, int num)
	{
		string result = string.Empty;
		List<string> list = new List<string>(); 
		while(true)
		{
			list.Add(string.Format("<sprite=\"{0}\" name=\"{1}\">", assetName, num % 10));
			num = num / 10;
			if(num < 1)
			{
				break;
			}
		}
		// Walking the list backwards restores reading order.
		for (int k = list.Count - 1; k >= 0; k--)
		{
			result = result + list[k];
		}
		return result;
	}
		
	/// <summary>
	/// Maps the integer codes 2 to 7 to the six skill icon fields; any other code returns null.
	/// </summary>
	public Sprite GetSkillTargetSprite(int characterTypeData)
	{
		switch (characterTypeData)
		{
			case 6:
				return SkillIconLight;
			case 4:
				return SkillIconFire;
			case 2:
				return SkillIconGround;
			case 5:
				return SkillIconWind;
			case 7:
				return SkillIconDark;
			case 3:
				return SkillIconWater;
			default:
				return null;
		}
	}
	/// <summary>
	/// The grade is used as an array index; out-of-range grades, including negative ones, return
	/// null instead of throwing.
	/// </summary>
	public Sprite GetGradeIconSprite(int characterGrade)
	{
		if (characterGrade >= 0 && characterGrade < GradeIconSprites.Length)
			return GradeIconSprites[characterGrade];
		else
			return null;
	}

	/// <summary>
	/// start and turn both use the passive backgrounds, manual uses the manual ones, and every
	/// other type uses the no-skill ones. It reads with the indexer, so it throws
	/// KeyNotFoundException if SetSprites has not run.
	/// </summary>
	public Sprite GetSkillBGSprite(InvokeType type, bool needLarge = true)
	{		
		switch (type)
		{
			case InvokeType.start:
			case InvokeType.turn:

				if(needLarge)
					return SkillSpriteDictionary["PassiveSkillBGLarge"];
				else
					return SkillSpriteDictionary["PassiveSkillBGSmall"];

			case InvokeType.manual:

				if (needLarge)
					return SkillSpriteDictionary["ManualSkillBGLarge"];
				else
					return SkillSpriteDictionary["ManualSkillBGSmall"];

			default:

				if (needLarge)
					return SkillSpriteDictionary["NoSkillBGLarge"];
				else
					return SkillSpriteDictionary["NoSkillBGSmall"];
		}
	}

	/// <summary>
	/// The choice rests on Application.platform at run time: the iPhone player gets GameCenterIcon
	/// and every other platform gets GooglePlayIcon.
	/// </summary>
	public Sprite GetGameCenterIcon(RuntimePlatform platform)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return GameCenterIcon;
		}
		else
		{
			return GooglePlayIcon;
		}
	}

	/// <summary>
	/// Names with no entry fall back to DefaultUserTexture, so the result is null only if that
	/// field is unassigned.
	/// </summary>
	public Texture2D GetNPCProfileTexture(string npcName)
	{
		Texture2D resultTexture;
		if(NPCProfileTextureDictionary.TryGetValue(npcName, out resultTexture))
		{
			return resultTexture;
		}
		else
		{
			return DefaultUserTexture;
		}
	}

	/// <summary>
	/// Picks one of the first six NPCTextures by the character's type. Unknown IDs, and types
	/// outside the six cases, get DefaultUserTexture.
	/// </summary>
	public Texture2D GetCharacterProfileSprite(int characterID)
	{
        var characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(characterID);
		if(characterData != null)
		{
			var charType = characterData.type;			// 데이터의 타입을 나타냄( 빨, 초, 노, 보, 하 )
			switch ((CharacterType)charType)
			{
			case CharacterType.Dark:
				return NPCTextures[1];
			case CharacterType.Wind:
				return NPCTextures[2];
			case CharacterType.Light:
				return NPCTextures[5];
			case CharacterType.Fire:
				return NPCTextures[4];
			case CharacterType.Ground:
				return NPCTextures[3];
			case CharacterType.Water:				
				return NPCTextures[0];
			}
		}
		return DefaultUserTexture;
	}
		
	/// <summary>
	/// Best, Event and Hot each have their own badge; any other value returns null.
	/// </summary>
	public Sprite GetShopHighlightSprite(ShopHighlight highlight)
	{
		switch(highlight)
		{
			case ShopHighlight.Best: return ShopHighlightBest;
			case ShopHighlight.Event: return ShopHighlightEvent;
			case ShopHighlight.Hot: return ShopHighlightHot;
			default: return null;
		}
	}

	/// <summary>
	/// Belt variant of the badge lookup, with the same three cases and null otherwise.
	/// </summary>
	public Sprite GetShopHighlightBeltSprite(ShopHighlight highlight)
	{
		switch (highlight)
		{
			case ShopHighlight.Best: return ShopHighlightBeltBest;
			case ShopHighlight.Event: return ShopHighlightBeltEvent;
			case ShopHighlight.Hot: return ShopHighlightBeltHot;
			default: return null;
		}
	}

	/// <summary>
	/// Channel values are written on a 0–255 scale and divided by 255f to get Unity's 0–1 range;
	/// for example, 150/255f is about 0.588. Types not listed give white.
	/// </summary>
	public Color GetCharacterThemeColor(CharacterType characterType)
	{
		switch (characterType)
		{
		case CharacterType.Dark: return new Color(190/255f, 85/255f, 1f);
		case CharacterType.Wind: return new Color(15/255f, 206/255f, 0);
		case CharacterType.Light: return new Color(1, 215 / 255f, 0);
		case CharacterType.Fire: return new Color(1, 70 / 255f, 0);
		case CharacterType.Ground: return new Color(1, 144 / 255f, 0);
		case CharacterType.Water: return new Color(0, 150 / 255f, 245 / 255f);
		default: return Color.white;
		}
	}

	/// <summary>
	/// Supplies the file-name part used by the three gacha and character sprite loaders below;
	/// types not listed yield an empty string.
	/// </summary>
	private string GetCharacterName(CharacterType characterType)
	{
		string spriteName = string.Empty;
		switch (characterType)
		{
		case CharacterType.Dark:
			spriteName = "badtzmaru";
			break;
		case CharacterType.Wind:
			spriteName = "keroppi";
			break;
		case CharacterType.Light:
			spriteName = "kitty";
			break;
		case CharacterType.Fire:
			spriteName = "melody";
			break;
		case CharacterType.Ground:
			spriteName = "purin";
			break;
		case CharacterType.Water:
			spriteName = "sam";
			break;
		}
		return spriteName;
	}

	/// <summary>
	/// Resources.Load returns null when nothing exists at the built path, such as when a type has
	/// no name and the path ends in an empty segment.
	/// </summary>
	public Sprite GetCharacterBallSprite(CharacterType characterType)
	{	
		string characterName = GetCharacterName (characterType);
		return Resources.Load<Sprite>(string.Format("Sprites/GachaPanel/gacha_capsule_{0}", characterName));
	}

	/// <summary>
	/// Same name lookup as the capsule sprite, with a different file pattern in the same folder.
	/// </summary>
	public Sprite GetCharacterFaceSprite(CharacterType characterType)
	{
		string characterName = GetCharacterName (characterType);
		return Resources.Load<Sprite>(string.Format("Sprites/GachaPanel/gacha_{0}_s", characterName));
	}

	/// <summary>
	/// Loads from the Character sprite folder using the bare name, with the same null result when
	/// the file is absent.
	/// </summary>
	public Sprite GetLargeCharacterSprite(CharacterType characterType)
	{
		string characterName = GetCharacterName (characterType);
		return Resources.Load<Sprite>(string.Format("Sprites/Character/{0}", characterName));
	}

	/// <summary>
	/// Offsets the enum value by 2, so a type whose value is 2 reads element 0; values below 2, or
	/// past the end of the array, throw IndexOutOfRangeException.
	/// </summary>
	public Sprite GetCharacterTypeIconSprite(CharacterType characterType)
	{
		return CharacterTypeIconSprites[(int)characterType-2];
	}

	/// <summary>
	/// Grades 1 to 7 map to the star fields; anything else, including 0, returns null.
	/// </summary>
	public Sprite GetDragonGradeSprite(int grade)
	{
		switch(grade)
		{
		case 1:
			return DragonGradeStar1;
		case 2:
			return DragonGradeStar2;
		case 3:
			return DragonGradeStar3;
		case 4:
			return DragonGradeStar4;
		case 5:
			return DragonGradeStar5;
		case 6:
			return DragonGradeStar6;
		case 7:
			return DragonGradeStar7;
		default:
			return null;
		}
	}

	/// <summary>
	/// Inventory variant with the same 1 to 7 range and null for other grades.
	/// </summary>
	public Sprite GetDragonGradeSpriteForInven(int grade)
	{
		switch (grade)
		{
		case 1:
			return DragonGradeStarInven1;
		case 2:
			return DragonGradeStarInven2;
		case 3:
			return DragonGradeStarInven3;
		case 4:
			return DragonGradeStarInven4;
		case 5:
			return DragonGradeStarInven5;
		case 6:
			return DragonGradeStarInven6;
		case 7:
			return DragonGradeStarInven7;
		default:
			return null;
		}
	}

	/// <summary>
	/// One background per character type; types not listed return null.
	/// </summary>
	public Sprite GetDragonBG(CharacterType characterType)
	{
		switch(characterType)
		{
		case CharacterType.Fire: return DragonBGFire;
		case CharacterType.Wind: return DragonBGWind;
		case CharacterType.Water: return DragonBGWater;
		case CharacterType.Dark: return DragonBGDark;
		case CharacterType.Ground: return DragonBGGround;
		case CharacterType.Light: return DragonBGLight;
		default: return null;
		}
	}
    #endregion
}
