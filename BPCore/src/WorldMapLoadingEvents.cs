/*
 * Hides the GameObject carrying this component when a caller requests it.
 */
using UnityEngine;

public class WorldMapLoadingEvents : MonoBehaviour
{
    public void DisableObject() {
        // Deactivation also hides its children and stops their Update calls.
        gameObject.SetActive(false);
    }
}
