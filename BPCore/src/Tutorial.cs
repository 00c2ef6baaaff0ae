/// <summary>
/// The kinds that a tutorial step in the TutorialData table is made of. The table stores them as
/// numbers, so new members go at the end.
/// </summary>
public static class Tutorial
{
	public enum CheckType
	{
		kInvaild = 0,
		kBeforeStagePopup,
		kAfterStagePopup,
		kGameStart,
		kGameClear,
		kCharacterSceneLoad,
		kEventSceneLoad,
		kRankSceneLoad,
		kCloseGachaPopup,
		kCloseStageRewardPopup,
	}

	public enum ObjectType
	{
		kInvaild = 0,
		kGameObject,
		kUI,
		kBlock,
		kBlocks,
		kSceneChangeEventUI,
	}

	public enum EndType
	{
		kInvaild = 0,
		kObjectClick,
		kWaitTime,
	}

	public enum RepeatType
	{
		kInvaild = 0,
		kNone,
		kOnce,
	}

	public enum ArrowDirection
	{
		kInvaild = 0,
		kUp,
		kDown,
		kLeft,
		kRight,
		kBlock,
	}

	public enum CharacterSpriteType
	{
	}
}
