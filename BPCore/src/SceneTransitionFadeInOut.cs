/*
 * Fades a canvas group in when a transition starts and out when it ends. isAnimating is raised
 * during each fade, and the completion callback runs after fading out.
 */
using System;
using System.Collections;
using UnityEngine;

public class SceneTransitionFadeInOut : SceneTransition
{
    [SerializeField]
    private CanvasGroup m_canvasCroup;

    [SerializeField]
    private AudioClip m_transitionSFX;

    [SerializeField]
    private float m_duration = 0.5f;

    private const string m_kLoadingTipFilePath = "Sprites/Loading/loading_tip_{0}";
    private const int m_kLoadingTipMaxSize = 15;
    
    public override void PlayAnimation()
    {
        // Started by name, so the coroutine methods must keep these names.
        StartCoroutine("FadeIn");
    }

    public override void EndAnimation(Action AnimationDone)
    {
        StartCoroutine("FadeOut", AnimationDone);
    }


    IEnumerator FadeIn()
    {
        isAnimating = true;

        // Starts from fully transparent whatever the current alpha is. With m_duration at 0.5 and
        // 60 frames per second, each frame adds about 0.033, so the fade takes about 30 frames.
        m_canvasCroup.alpha = 0.0f;

        while (m_canvasCroup.alpha < 1.0f)
        {
            m_canvasCroup.alpha += Time.deltaTime / m_duration;
            yield return null;
        }

        isAnimating = false;
    }

    IEnumerator FadeOut(Action AnimationDone)
    {
        isAnimating = true;

        // Forces full opacity first, so the fade-out always runs its whole length before
        // AnimationDone is called.
        m_canvasCroup.alpha = 1.0f;

        while (m_canvasCroup.alpha > 0.0f)
        {
            m_canvasCroup.alpha -= Time.deltaTime / m_duration;
            yield return null;
        }

        isAnimating = false;

        AnimationDone();
    }

    public override void SetProgressValue( float progress, string description)
    {
    }
}
