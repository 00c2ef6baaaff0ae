/*
 * One row of the ranking list: it shows rank, name, score, profile picture, a frame marking the
 * local player and a medal for the top three.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using TMPro;

public class UIRankUser : MonoBehaviour
{
	// Profile Image
	RawImage m_userImage;

	GameObject m_myRankBack;

	[SerializeField]
	TextMeshProUGUI m_textUserRank;
	[SerializeField]
	Text m_textUserName;
	[SerializeField]
	TextMeshProUGUI m_textUserScore;

	[SerializeField]
	Sprite[] m_rankingMedalSprites;
	[SerializeField]
	Sprite m_firendProfileRoundSprite;
	[SerializeField]
	Sprite m_myProfileRoundSprite;
	[SerializeField]
	Image m_rankMedalImage;
	[SerializeField]
	Image m_profileRound;

	public void Initialize()
	{
		m_userImage = transform.Find("UserImage").GetComponent<RawImage>();
	}

	public void SetUserInfo(long rank, string userName, int score, bool isMyRank = false, Texture2D userImage = null)
	{
		// Starts from the default picture, which is replaced only when a picture is given.
		m_userImage.texture = TMonoSingleton<SpriteManager>.Instance.DefaultUserTexture;

		if (userImage != null)
			m_userImage.texture = userImage;

		// Null or empty names fall back to a fixed placeholder.
		if (userName == null || userName.Equals(string.Empty))
		{
			userName = "Temp User";
		}

		m_textUserName.text = userName;
		// Adds thousands separators; for example, 12345 shows as "12,345" and 0 as "0".
		m_textUserScore.text = string.Format("{0:#,###0}", score);
		m_textUserRank.text = string.Format("{0:#,###0}", rank);
		m_profileRound.sprite = isMyRank ? m_myProfileRoundSprite : m_firendProfileRoundSprite;

		// Ranks 1 to 3 index the medal array directly and every other rank uses index 0, so the
		// array needs at least four entries.
		if (rank <= 3 && rank != 0)
		{
			m_rankMedalImage.sprite = m_rankingMedalSprites[rank];
		}
		else
		{
			m_rankMedalImage.sprite = m_rankingMedalSprites[0];
		}
	}
}
