using BPClient.Logic;
using PelbeLor.Library;

/// <summary>
/// Picks the font set for the chosen language. Fonts come as asset bundle variants, and the
/// languages written in Latin or Cyrillic letters share the English one.
/// </summary>
public class LocalizationManager : TMonoSingleton<LocalizationManager>
{
	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void LoadFontAsset(SupportLanguage language)
	{
		string fontVariant;
		switch (language)
		{
			case SupportLanguage.kKorean:
				fontVariant = "kr";
				break;
			case SupportLanguage.kJapanese:
				fontVariant = "jp";
				break;
			case SupportLanguage.kChineseSC:
				fontVariant = "cn";
				break;
			case SupportLanguage.kChineseTC:
				fontVariant = "tw";
				break;
			default:
				fontVariant = "en";
				break;
		}

		if (TMonoSingleton<AssetBundleDownLoader>.Instance != null)
			TMonoSingleton<AssetBundleDownLoader>.Instance.SetFontAssetVariant(fontVariant);
	}
}
