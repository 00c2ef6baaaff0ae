/*
 * Base class for scene transition overlays. It survives scene loads, runs a list of named setup
 * methods on the SceneMaster object one after another, and maps their progress onto the upper half
 * of the bar before calling the completion action. Subclasses supply the animation and the
 * progress display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelbeLor.Library;

public abstract class SceneTransition : MonoBehaviour
{
	protected List<string> m_initializeMethodNames;
	protected int m_totalCallCount;
	protected Action InitializeCompleted;

	protected bool isAnimating = false;
	[SerializeField]
	private Canvas m_canvas;

	private GameObject masterObject;


	private void Awake()
	{
		// Needed because the overlay is created before the loading scene and the target scene
		// replace the current one.
		GameObject.DontDestroyOnLoad(this.gameObject);
	}

	public bool IsAnimating
	{
		get
		{
			return isAnimating;
		}
	}

	public void DestroyObject()
	{
		GameObject.Destroy(this.gameObject);
	}

	private GameObject MasterObject
	{
		get
		{
			if (null == masterObject)
			{
				masterObject = GameObject.Find("SceneMaster");
			}

			return masterObject;
		}
	}

	public abstract void SetProgressValue(float p, string d);

	public virtual void StartTransition(List<string> initializeMethodNames, Action InitializeCompleted)
	{
		this.InitializeCompleted = InitializeCompleted;
		m_initializeMethodNames = initializeMethodNames;
		setCanvasCamera();

		if (m_initializeMethodNames.Count == 0 || null == MasterObject)
		{
			StartCoroutine("EndInitialization");
		}
		else
		{
			Initialize(true);
		}
	}

	protected void Initialize(bool done, float progress = 1.0f)
	{
		if (done == true)
		{
			if (m_initializeMethodNames.Count - m_totalCallCount > 0)
			{
				// Each method gets an equal share of the range 0.5 to 1.0; with 4 names the starts
				// are 0.5, 0.625, 0.75 and 0.875, and EndInitialization sets 1.0.
				float start = m_totalCallCount > 0 ? (0.5f + ((float)m_totalCallCount / m_initializeMethodNames.Count) * 0.5f) : 0.5f;
				SetProgressValue(start, string.Empty);

				MasterObject.SendMessage(m_initializeMethodNames[m_totalCallCount++], new Action<bool, float>(Initialize));
			}
			else
			{
				StartCoroutine("EndInitialization");
			}
		}
		else
		{
			// Here m_totalCallCount already counts the running method, so with 4 names and the
			// second method at progress 0.5 the value is 0.625 + 0.125 * 0.5 = 0.6875.
			float start = 0.5f + (((float)m_totalCallCount - 1) / m_initializeMethodNames.Count) * 0.5f;
			float end = 0.5f + (((float)m_totalCallCount + 0.0f) / m_initializeMethodNames.Count) * 0.5f;

			SetProgressValue(start + ((end - start) * progress), string.Empty);
		}
	}

	public abstract void PlayAnimation();

	public abstract void EndAnimation(Action AnimationDone);

	private void setCanvasCamera()
	{
		if (null != m_canvas)
		{
		}
	}

	private IEnumerator EndInitialization()
	{
		SetProgressValue(1.0f, string.Empty);
		yield return Yielders.WaitForSeconds(0.5f);

		InitializeCompleted();
	}
}
