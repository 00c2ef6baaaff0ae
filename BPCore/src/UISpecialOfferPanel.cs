using UnityEngine;
using UnityEngine.UI;
using BPCore.Logic;

/// <summary>
/// The artwork of one special offer. Its background comes from an asset bundle in StreamingAssets;
/// without one the panel keeps the background it was made with.
/// </summary>
public class UISpecialOfferPanel : MonoBehaviour
{
	/// <summary>
	/// Name of the bundle under StreamingAssets/BG that holds the background texture.
	/// </summary>
	public string AssetBundleName;

	[SerializeField]
	private RawImage m_background;

	public void SetInfo(SpecialOfferData offerData, Texture background)
	{
		if (background != null)
			m_background.texture = background;
	}
}
