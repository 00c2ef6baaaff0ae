/*
 * Lists supported languages, with kInvalid at zero ahead of ten language entries.
 */
namespace BPClient.Logic
{
	public enum SupportLanguage
	{
		kInvalid,
		kEnglish,
		kKorean,
		kJapanese,
		kChineseSC,
		kChineseTC,
		kSpanish,
		kBrazilPortuguese,
		kFrench,
		kGerman,
		kRussian
	}
}
