/*
 * Keeps camera size and canvas scaling in step with device orientation. setCheckOrientation(true),
 * called from Initialize, applies settings for the current orientation once. It then starts a
 * coroutine that polls Screen.orientation every frame and reapplies the settings on change;
 * passing false ends the polling on its next frame. Landscape is handled only in the game scene,
 * while portrait settings also enlarge the camera on screens taller than an aspect ratio of 1.78.
 */
using System.Collections;
using UnityEngine;
using PelbeLor.Library;

public class ScreenManager : TMonoSingleton<ScreenManager> 
{
    private ScreenOrientation m_currentOrientation;
    private bool m_isUpdate = false;

    IEnumerator checkOrientation()
    {
        // The loop ends on the frame after m_isUpdate is cleared.
        while (m_isUpdate)
        {
            if (m_currentOrientation != Screen.orientation)
            {
                m_currentOrientation = Screen.orientation;
                setOrientation();
            }
            yield return null;
        }
    }

    void setOrientation(bool isInit = false)
    {
        // Any of the three landscape values selects landscape. Every other value, including
        // portrait upside down, face up and unknown, uses portrait settings.
        if (ScreenOrientation.LandscapeLeft == m_currentOrientation || ScreenOrientation.Landscape == m_currentOrientation || ScreenOrientation.LandscapeRight == m_currentOrientation)
        {
            UseLandscapeCameraSettings(isInit);
        }
        else
        {
            UsePortraitCameraSettings(isInit);
        }
    }
    
    public override void Initialize()
    {
        setCheckOrientation(true);
    }

    public void setCheckOrientation(bool isUpdate)
    {
        m_isUpdate = isUpdate;

        if(m_isUpdate)
        {
            m_currentOrientation = Screen.orientation;
            setOrientation(true);
            StartCoroutine(checkOrientation());
        }
    }

    /// <summary>
    /// Only the game scene reacts: it switches the canvas to landscape scaling and sets the main
    /// camera's orthographic size to 500. Other scenes keep their current settings.
    /// </summary>
    void UseLandscapeCameraSettings(bool isInit = false)
    {
        SceneType currentScene = SceneManager.Instance.CurrentScene;
        switch (currentScene)
        {
        case SceneType.kGame:
                UIManager.Instance.SetCanvasScaleOrientation(true);
                Camera.main.orthographicSize = 500;
            break;
        }
    }

    void UsePortraitCameraSettings(bool isInit = false)
    {
        // Height over width, so a portrait 1125 by 2436 screen gives about 2.165.
        float aspectRatio = (float)Screen.height / (float)Screen.width;
        float cameraDefaultSize = 677f;

        switch (SceneManager.Instance.CurrentScene)
        {
            // The logo scene skips the aspect adjustment but still gets the default size applied
            // to any cameras found below.
            case SceneType.kLogo:
                break;
            // all scene
            default:
                {
                    if (SceneType.kGame == SceneManager.Instance.CurrentScene)
                    {
                        UIManager.Instance.SetCanvasScaleOrientation(false);
                    }

                    // iPhone 5s
                    if (aspectRatio > 1.78f)
                    {
                        // Scales the size by the aspect ratio over 1.7786 so a taller screen shows
                        // more height. At 2.165 the size becomes about 677 × 2.165 / 1.7786 ≈ 824,
                        // and the UI reference resolution is set to kWidthScreen × 2.165. Ratios
                        // up to 1.78 keep 677.
                        cameraDefaultSize = cameraDefaultSize * aspectRatio / 1.7786f;

                        UIManager.Instance.SetReferenceResolution(UIManager.kWidthScreen * aspectRatio);
                    }
                }
                break;
        }

        {
            // Cameras are looked up by object name on each call, so renaming "Main Camera" or
            // "TutorialCamera" in a scene makes this step skip them silently.
            GameObject mainCamera = GameObject.Find("Main Camera");
            if (null != mainCamera)
            {
                mainCamera.GetComponent<Camera>().orthographicSize = cameraDefaultSize;
            }

            GameObject tutorialCamera = GameObject.Find("TutorialCamera");
            if (null != tutorialCamera)
            {
                tutorialCamera.GetComponent<Camera>().orthographicSize = cameraDefaultSize;
            }
        }
    }

    public override void Destroy()
    {
    }
}
