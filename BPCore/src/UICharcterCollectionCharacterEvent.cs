/*
 * Shows a name group once a press on this element has been held longer than 0.3 seconds. Update
 * adds frame time only while pressed. Release hides the group and resets the timer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UICharcterCollectionCharacterEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private GameObject m_nameGroup;

    private bool m_isDown;
    private float dragTime;

    void Update()
    {
        if (m_isDown)
        {
            dragTime += Time.deltaTime;
            if (dragTime > 0.3f && m_nameGroup.activeSelf == false)
            {
                m_nameGroup.SetActive(true);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_isDown = false;
        dragTime = 0f;
        m_nameGroup.SetActive(false);
    }

}
