/*
 * Converts a physical drag distance in centimetres into the pixel drag threshold of the
 * EventSystem on the same object, once in Awake, using the screen's reported DPI.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemTouchSensitivity : MonoBehaviour
{
    [SerializeField]
    private float dragThresholdCM = 0.5f;

    private const float inchToCm = 2.54f;

    void Awake()
    {
        SetDragThreshold();
    }

    private EventSystem eventSystem;

    private void SetDragThreshold()
    {
        eventSystem = GetComponent<EventSystem>();
        if (eventSystem != null)
        {
            // Example: 0.5 cm at 326 dpi gives 0.5 * 326 / 2.54 = 64.2, which the cast truncates
            // to 64 pixels.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}
