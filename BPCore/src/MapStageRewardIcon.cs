/*
 * Sets a reward icon's sprite by name through the stage map UI, if that UI exists, and plays the
 * icon's open animation on its Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapStageRewardIcon : MonoBehaviour
{
    [SerializeField]
    Image m_ImageRewardIcon;

    public void SetRewardIconImage(string iconName)
    {
        var stageMapUI = UIManager.Instance.GetUI(UIType.kStageMap) as UIStageMap;

        if(stageMapUI != null)
        {
            m_ImageRewardIcon.sprite = stageMapUI.GetMapIconSprite(iconName);        
        }
    }

    public void PlayOpenAni()
    {
        GetComponent<Animator>().Play(AnimatorHash.Action);
    }
}
