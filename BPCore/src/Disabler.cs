using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GameObject를 비활성화시키는 스크립트
// (gameObject, parent가 비활성화되면 코루틴이 멈추기 때문에 사용)
public class Disabler : MonoBehaviour
{
    /// <summary>
    /// This script runs on the target object itself, so the wait continues when the object that
    /// asked for it is disabled.
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void DisableAfterTime(float time)
    {
        StartCoroutine(DisableAfterTimeCoroutine(time));
    }

    private IEnumerator DisableAfterTimeCoroutine(float time)
    {
        // Yielders.WaitForSeconds is used for the delay. The wait stops if this object or a parent
        // becomes inactive first.
        yield return Yielders.WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
