/*
 * Deactivates its GameObject after m_time seconds of scaled frame time. OnEnable resets the count,
 * so each activation restarts it.
 */
using UnityEngine;

// 특정시간 후 이펙트 비활성화
public class DisableAfterTime : MonoBehaviour
{
    public float m_time;
    private float m_elapsedTime;

    #region Unity Invoke
    void Update()
    {
        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime >= m_time)
            gameObject.SetActive(false);
    }

    void OnEnable()
    {
        m_elapsedTime = 0;
    }
    #endregion
}
