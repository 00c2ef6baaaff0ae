/*
 * Creates and owns one storage object per data table on a singleton, and other code reads the
 * tables through the properties. Create runs Initialize, which builds only the scene and string
 * storages. LoadLogicData must run before any other property is read, because until then those
 * properties are null. A second call to LoadLogicData replaces every storage with a new instance
 * instead of updating it.
 */
using BPClient.Logic;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Holds every data table. The scene and string tables are read from Resources when the manager is
/// created, because they are needed before the bundles download; LoadLogicData reads the rest
/// from the downloaded "logicdata" bundle, or from Resources when that bundle is not loaded.
/// </summary>
public class LogicDataManager : TMonoSingleton<LogicDataManager>
{
	/// <summary>
	/// Folder prefix given as the first argument to every storage constructor in this class.
	/// </summary>
	public const string m_kLocalDataPath = "LogicData/";

	#region Properties

	/// <summary>
	/// Set in Initialize, so these two can be read as soon as Create returns.
	/// </summary>
	public SceneDataStorage SceneDataStorage { get; private set; }
	public StringBagStorage StringBagStorage { get; private set; }

	/// <summary>
	/// This property and those below stay null until LoadLogicData assigns them.
	/// </summary>
	public ADPolicyDataStorage ADPolicyDataStorage { get; private set; }
	public AchievementDataStorage AchievementDataStorage { get; private set; }
	public AttendanceDataStorage AttendanceDataStorage { get; private set; }
	public BonusStageDataStorage BonusStageDataStorage { get; private set; }
	public ChapterDataStorage ChapterDataStorage { get; private set; }
	public CharacterCollectionDataStorage CharacterCollectionDataStorage { get; private set; }
	public CharacterDataStorage CharacterDataStorage { get; private set; }
	public CharacterLevelDataStorage CharacterLevelDataStorage { get; private set; }
	public EventMapStageNewDataStorage EventMapStageNewDataStorage { get; private set; }
	public GachaStockDataStorage GachaStockDataStorage { get; private set; }
	public GameConstantsDataStorage GameConstantsDataStorage { get; private set; }
	public GradeDataStorage GradeDataStorage { get; private set; }
	public IAPDataStorage IAPDataStorage { get; private set; }
	public ItemInfoDataStorage ItemInfoDataStorage { get; private set; }
	public MissionDataStorage MissionDataStorage { get; private set; }
	public RankingMapDataStorage RankingMapDataStorage { get; private set; }
	public RankingRewardDataStorage RankingRewardDataStorage { get; private set; }
	public SkillDataStorage SkillDataStorage { get; private set; }
	public SpecialOfferDataStorage SpecialOfferDataStorage { get; private set; }
	public StageMapDataStorage StageMapDataStorage { get; private set; }
	public StageRewardDataStorage StageRewardDataStorage { get; private set; }
	public StoreStockDataStorage StoreStockDataStorage { get; private set; }
	public TutorialDataStorage TutorialDataStorage { get; private set; }

	#endregion

	public override void Initialize()
	{
		// The second constructor argument is the use-local-data flag. Here it is fixed to true,
		// while LoadLogicData computes it.
		SceneDataStorage = new SceneDataStorage(m_kLocalDataPath, true);
		// StringBagStorage picks its language and font here, so LocalizationManager must exist.
		StringBagStorage = new StringBagStorage(m_kLocalDataPath, true);
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// If this is called before the logicdata bundle is in the downloader's bundle storage, every
	/// table is read from Resources instead.
	/// </summary>
	public void LoadLogicData()
	{
		// The flag is true when bundles are off, when the downloader singleton does not exist, or
		// when its bundle storage lacks TextAssetBundleLoader.kBundleName. For example, with
		// bundles on and the downloader created but the bundle not yet stored, the flag is true.
		// The order of the || checks matters: Instance is tested for null before m_bundleStorage
		// is read.
		bool useLocalData = !AssetBundleDownLoader.UseAssetBundle || null == AssetBundleDownLoader.Instance
			|| !AssetBundleDownLoader.Instance.m_bundleStorage.ContainsKey(TextAssetBundleLoader.kBundleName);

		// Every table below receives the same flag, so one call reads all of them from a single
		// source.
		ADPolicyDataStorage = new ADPolicyDataStorage(m_kLocalDataPath, useLocalData);
		AchievementDataStorage = new AchievementDataStorage(m_kLocalDataPath, useLocalData);
		AttendanceDataStorage = new AttendanceDataStorage(m_kLocalDataPath, useLocalData);
		BonusStageDataStorage = new BonusStageDataStorage(m_kLocalDataPath, useLocalData);
		ChapterDataStorage = new ChapterDataStorage(m_kLocalDataPath, useLocalData);
		CharacterCollectionDataStorage = new CharacterCollectionDataStorage(m_kLocalDataPath, useLocalData);
		CharacterDataStorage = new CharacterDataStorage(m_kLocalDataPath, useLocalData);
		CharacterLevelDataStorage = new CharacterLevelDataStorage(m_kLocalDataPath, useLocalData);
		EventMapStageNewDataStorage = new EventMapStageNewDataStorage(m_kLocalDataPath, useLocalData);
		GachaStockDataStorage = new GachaStockDataStorage(m_kLocalDataPath, useLocalData);
		GameConstantsDataStorage = new GameConstantsDataStorage(m_kLocalDataPath, useLocalData);
		GradeDataStorage = new GradeDataStorage(m_kLocalDataPath, useLocalData);
		IAPDataStorage = new IAPDataStorage(m_kLocalDataPath, useLocalData);
		ItemInfoDataStorage = new ItemInfoDataStorage(m_kLocalDataPath, useLocalData);
		MissionDataStorage = new MissionDataStorage(m_kLocalDataPath, useLocalData);
		RankingMapDataStorage = new RankingMapDataStorage(m_kLocalDataPath, useLocalData);
		RankingRewardDataStorage = new RankingRewardDataStorage(m_kLocalDataPath, useLocalData);
		SkillDataStorage = new SkillDataStorage(m_kLocalDataPath, useLocalData);
		SpecialOfferDataStorage = new SpecialOfferDataStorage(m_kLocalDataPath, useLocalData);
		StageMapDataStorage = new StageMapDataStorage(m_kLocalDataPath, useLocalData);
		StageRewardDataStorage = new StageRewardDataStorage(m_kLocalDataPath, useLocalData);
		StoreStockDataStorage = new StoreStockDataStorage(m_kLocalDataPath, useLocalData);
		TutorialDataStorage = new TutorialDataStorage(m_kLocalDataPath, useLocalData);
	}
}
