/*
 * Shows a world map user icon as either the player's own image or a friend's image. Only one of
 * the two is enabled, and the texture is assigned to that one. By default the friend image is
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldMapUserIcon : MonoBehaviour {

    [SerializeField] RawImage m_myImage;
    [SerializeField] RawImage m_friendImage;
    public void Initialize(bool isMyIcon = false, Texture2D texture = null)
    {
        this.m_myImage.gameObject.SetActive(isMyIcon);
        this.m_friendImage.gameObject.SetActive(!isMyIcon);

        if (isMyIcon)
        {
            this.m_myImage.texture = texture;
        }
        else
        {
            this.m_friendImage.texture = texture;
        }
    }
}
