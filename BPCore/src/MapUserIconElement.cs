using UnityEngine;
using UnityEngine.UI;
using BPProtocol;



/// <summary>
/// One friend's avatar inside a MapUserCharIcon stack.
/// </summary>
public class MapUserIconElement : MonoBehaviour
{
    FriendInfo m_friendInfo;

    [SerializeField]
    RawImage m_userIconRenderer;

    [SerializeField]
    MapUserCharIcon m_mapUserIcon;

    /// <summary>
    /// 유저 아이템 초기화
    /// </summary>
    /// <param name="fInfo"></param>
    /// <param name="userTexture"></param>
    public void Initiaize(FriendInfo fInfo, Texture2D userTexture = null)
    {
        m_friendInfo = fInfo;

        // A null friend hides the element; a missing texture leaves the previous one in place.
        if(m_friendInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        //유저 프로필 텍스처가 있을 경우 적용
        if (userTexture != null)
        {
            //유저의 프로필 텍스쳐를 정상적으로 사용할 수 있는지 확인후 잘못되었을 때 디폴트 텍스쳐로 무조건 대체한다
            try
            {
                    m_userIconRenderer.texture = userTexture;
            }
            catch
            {
                m_userIconRenderer.texture = SpriteManager.Instance.DefaultUserTexture;
            }
        }
    }

    public FriendInfo GetFriendInfo()
    {
        return m_friendInfo;
    }

    /// <summary>
    /// 해당 버튼 선택시 선택된 유저의 프로필을 보여줌
    /// </summary>
    public void OnClickProfile()
    {
        // Opens the profile only while the owning stack is spread out or holds a single friend.
        if (m_mapUserIcon.IsEnableButton)
        {
            var uiFriend = UIManager.Instance.GetUI(UIType.kFriendInfo) as UIFriendInfo;
            if (uiFriend != null)
            {
                uiFriend.SetUserInfo(m_friendInfo);
                UIManager.Instance.Open(UIType.kFriendInfo);
            }
        }
    }
}
