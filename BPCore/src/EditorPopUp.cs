/*
 * Shows a message in a popup: Initialzie must run first to find the text label that
 * SetMassegePopUp fills before showing the object, and Close hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class EditorPopUp : MonoBehaviour
{
    TextMeshProUGUI m_message;

    public EditorPopUp()
    {

    }
    public void Initialzie()
    {
        // The path is relative to this object's transform, so if that child is missing, Find
        // returns null and this line throws.
        m_message = transform.Find("MessageBack/Text").GetComponent<TextMeshProUGUI>();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void SetMassegePopUp(string message = "")
    {
        // Throws if Initialzie has not run, because m_message is still null.
        m_message.text = message;
        this.gameObject.SetActive(true);
    }
    public void OpenAnimationEnd()
    { 
       
    }

    void aniEventDisableObject()
    {
        this.gameObject.SetActive(false);
    }
}
