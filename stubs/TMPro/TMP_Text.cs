// Stand-in for TextMesh Pro (TMPro): text components and the input field as holders of what the game sets.
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : Graphic
	{
		public virtual string text { get; set; } = string.Empty;
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TMP_InputField : Selectable
	{
		public string text { get; set; } = string.Empty;
	}
}
