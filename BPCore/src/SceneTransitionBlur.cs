/*
 * Shows a transition that blurs a screenshot image, fades an overlay image to opaque, and on
 * request fades the overlay back out before signalling completion. PlayAnimation runs Blur, which
 * chains into FadeIn, and EndAnimation runs FadeOut, which then calls the supplied callback.
 * isAnimating is raised while these run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneTransitionBlur : SceneTransition
{
    [SerializeField]
    private Text m_textProgress;

    [SerializeField]
    private RawImage m_rawImageScreenShot;

    [SerializeField]
    private Image m_imageFadeIn;

    [SerializeField]
    private float m_durationBlur = 1.0f;

    [SerializeField]
    private float m_durationFadeIn = 1.0f;

    public override void SetProgressValue(float progress, string description)
    {
        // The P1 specifier shows 0.456 as 45.6 with the current culture's percent sign.
        // description is ignored.
        m_textProgress.text = string.Format("{0:P1}", progress);
    }

    public override void PlayAnimation()
    {
        SetScreenShot();

        // Coroutines here are started by name, so renaming Blur, FadeIn or FadeOut breaks these
        // calls without a compile error.
        StartCoroutine("Blur");
    }

    void SetScreenShot()
    {
    }

    IEnumerator Blur()
    {
        isAnimating = true;

        // The "_Size" material value rises by 3 per m_durationBlur, going from 0 to about 3 as
        // timeLeft runs out. Each frame sets the value before adding that frame's share.
        float timeLeft = m_durationBlur;
        float blur = 0.0f;
        while (timeLeft > 0.0f)
        {
            m_rawImageScreenShot.material.SetFloat("_Size", blur);
            blur += 3.0f * Time.deltaTime / m_durationBlur;
            yield return null;
            timeLeft -= Time.deltaTime;
        }

        // Waits for the fade-in to finish and clears isAnimating here, because FadeIn itself
        // leaves it set.
        yield return StartCoroutine("FadeIn");

        isAnimating = false;
    }

    IEnumerator FadeIn()
    {
        isAnimating = true;

        Color targetColor = m_imageFadeIn.color;

        // targetColor is a copy, so alpha is raised on it and assigned back each frame. With
        // m_durationFadeIn at 1 and 60 frames per second, that takes about 60 frames.
        while (m_imageFadeIn.color.a < 1.0f)
        {
            targetColor.a += Time.deltaTime / m_durationFadeIn;
            m_imageFadeIn.color = targetColor;
            yield return null;
        }
    }

    public override void EndAnimation(Action AnimationDone)
    {
        // Hides the screenshot and progress text first, so only the overlay remains while it fades
        // out.
        m_rawImageScreenShot.enabled = false;
        m_textProgress.enabled = false;

        StartCoroutine("FadeOut", AnimationDone);
    }

    IEnumerator FadeOut(Action AnimationDone)
    {
        isAnimating = true;

        Color targetColor = m_imageFadeIn.color;

        while (m_imageFadeIn.color.a > 0.0f)
        {
            targetColor.a -= Time.deltaTime / m_durationFadeIn;
            m_imageFadeIn.color = targetColor;
            yield return null;
        }

        isAnimating = false;

        // Runs only after the overlay alpha reaches zero or below.
        AnimationDone();
    }
}
