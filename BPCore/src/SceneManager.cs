/*
 * Drives scene changes as a chain of coroutines. ChangeScene resets the load flags and stores the
 * callback. ChangeSceneThroughEmptySceneCoroutine plays a transition overlay and swaps in an
 * intermediate loading scene, and ProceedSceneThroughEmptySceneCoroutine then loads the target
 * asynchronously while feeding progress to the overlay. levelWasLoaded builds the UI and raises
 * OnSceneLoaded; the overlay then runs the target's initialize methods, and when its end animation
 * finishes, the stored callback runs and IsSceneLoadedCompletly becomes true. Initialize must run
 * first, because it sets the starting scene and gives OnSceneLoaded its subscriber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BPClient;
using PelbeLor.Library;
using System.Linq;

public class SceneManager : TMonoSingleton<SceneManager>
{
	private SceneType m_currentScene;
	private SceneType m_preScene;
	private SceneType m_nextScene;
	private Action m_loadedCallback;
	/// <summary>
	/// Becomes true one frame after the UI is built and OnSceneLoaded is raised, which is before
	/// the target's initialize methods run; m_isSceneLoadedCompletly waits for the end animation as
	/// well.
	/// </summary>
	private bool m_isSceneLoaded;
	private bool m_isSceneLoadedCompletly;
	public bool isCharacterOpened;
	public event Action<SceneType> OnSceneLoaded;

	#region getter
	public SceneType CurrentScene
	{
		get
		{
			return m_currentScene;
		}
	}

	public SceneType PreScene
	{
		get
		{
			return m_preScene;
		}
	}

	public bool IsSceneLoaded
	{
		get
		{
			return m_isSceneLoaded;
		}
	}

	public bool IsSceneLoadedCompletly
	{
		get
		{
			return m_isSceneLoadedCompletly;
		}
	}
	#endregion

	public override void Initialize()
	{
		m_currentScene = SceneType.kLogo;
		m_nextScene = SceneType.kInvalid;
		// Without a subscriber the event is null, and raising it in levelWasLoaded would throw a
		// NullReferenceException.
		OnSceneLoaded += TMonoSingleton< UpdateManager >.Instance.OnSceneLoaded;
		m_isSceneLoaded = false;
		m_isSceneLoadedCompletly = false;
	}

	public override void Destroy()
	{
	}

	public void ChangeScene(SceneType scene, Action loadedCallback = null, bool isForce = false, SceneTransitionAnimationType animationType = SceneTransitionAnimationType.kFadeInOut, bool withTitle = false)
	{
		if (TMonoSingleton<UIManager>.Instance != null)
			TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);

		m_nextScene = scene;
		m_isSceneLoaded = false;
		m_isSceneLoadedCompletly = false;
		// Only this field is invoked at the end of the transition, so a second ChangeScene before
		// the first completes replaces the first caller's callback.
		m_loadedCallback = loadedCallback;

		if(TMonoSingleton<TutorialMananger>.Instance != null)
			TMonoSingleton<TutorialMananger>.Instance.CheckChangeSceneEventTotuorial();

		TMonoSingleton<ResourceManager>.Instance.ChangeSceneClearResources(scene);
		StartCoroutine(ChangeSceneThroughEmptySceneCoroutine(scene, loadedCallback, isForce, animationType, withTitle));
	}

	[Obsolete("ChangeSceneThroughEmptySceneCoroutine쓰세요.")]
	private IEnumerator ChangeSceneCoroutine(SceneType scene, Action loadedCallback, bool isForce, SceneTransitionAnimationType animationType)
	{
		Time.timeScale = 1;
		TMonoSingleton<UIManager>.Instance.DisposeUIs();

		BPClient.Logic.SceneData currentSceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[m_currentScene];
		BPClient.Logic.SceneData nextSceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[scene];

		SceneTransition sceneTransition = GetSceneTransition(animationType);
		sceneTransition.PlayAnimation();

		//애니메이션 종료 대기
		while (sceneTransition.IsAnimating)
			yield return null;

		AsyncOperation async;

		if (isForce == false && 0 < currentSceneData.disposeBundle.Count + nextSceneData.preloadBundle.Count)
		{
			async = loadLevel(nextSceneData.preloadSceneName);
		}
		else
		{
			async = loadLevel(nextSceneData.sceneName);
		}
		m_currentScene = scene;

		while (async.progress < 1.0f)
		{
			sceneTransition.SetProgressValue(async.progress * 1f, string.Empty);
			yield return null;
		}

		System.GC.Collect();
		yield return Resources.UnloadUnusedAssets();

		yield return StartCoroutine(levelWasLoaded(scene));

		sceneTransition.StartTransition(nextSceneData.initializeMethods, () =>
		{
			sceneTransition.EndAnimation(() =>
			{
				sceneTransition.DestroyObject();
				setSleepMode(scene);

				if (m_loadedCallback != null)
				{
					m_loadedCallback();
					m_loadedCallback = null;
				}

				m_isSceneLoadedCompletly = true;
			});
		});
	}

	private void setSleepMode(SceneType currentScene)
	{
		// The screen stays awake only in kGame; every other scene goes back to the device's own
		// sleep timeout.
		Screen.sleepTimeout = currentScene == SceneType.kGame ? (int)SleepTimeout.NeverSleep : (int)SleepTimeout.SystemSetting;
	}

	private SceneTransition GetSceneTransition(SceneTransitionAnimationType type)
	{
		// The prefab name comes from the enum member name, so kFadeInOut loads
		// Prefabs/SceneTransition/UISceneTransition_kFadeInOut; each change creates a fresh
		// instance.
		GameObject temp = GameObject.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(string.Format("Prefabs/SceneTransition/UISceneTransition_{0}",
			type.ToString())));

		return temp.GetComponent<SceneTransition>();
	}

	private AsyncOperation loadLevel(string sceneName)
	{
		return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
	}

	private void startPreload()
	{
		StartCoroutine("preload");
	}

	private IEnumerator preload()
	{
		while (true)
		{
			break;
		}
		yield return true;
	}

	private IEnumerator levelWasLoaded(SceneType loadedScene)
	{
		m_nextScene = SceneType.kInvalid;

		yield return StartCoroutine(TMonoSingleton<UIManager>.Instance.InitUI());
		// This passes m_currentScene, which has already been set to the target, so subscribers see
		// the new scene.
		OnSceneLoaded(m_currentScene);

		yield return null;
		m_isSceneLoaded = true; //로딩이 완료됨.
	}

	/// <summary>
	/// Records a scene without loading it; the next ChangeScene treats it as the scene being left
	/// and reads its dispose bundle data.
	/// </summary>
	public void SetCurrentScene(SceneType newScene)
	{
		m_currentScene = newScene;
	}

	private IEnumerator ChangeSceneThroughEmptySceneCoroutine(SceneType scene, Action loadedCallback, bool isForce, SceneTransitionAnimationType animationType, bool withTitle = false)
	{
		// Captured first, because m_currentScene is overwritten with the target once its load
		// starts.
		m_preScene = m_currentScene;
		Time.timeScale = 1;

		if (TMonoSingleton<NoticeManager>.Instance != null)
			TMonoSingleton<NoticeManager>.Instance.StopShow();

		TMonoSingleton<UIManager>.Instance.DisposeUIs();

		SceneTransition sceneTransition = GetSceneTransition(animationType);
		sceneTransition.PlayAnimation();

		//애니메이션 종료 대기
		while (sceneTransition.IsAnimating)
			yield return null;

		// LoadScene takes effect on the next frame, hence the yield below before the target load
		// begins; the overlay stays alive because it marks itself DontDestroyOnLoad.
		if (withTitle)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
		}
		else
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingSceneWithoutTitle");
		}
		yield return null;

		// The forced collection and asset unload happen only when leaving or entering kGame, not
		// on a change between two other scenes.
		if (m_preScene == SceneType.kGame || scene == SceneType.kGame)
		{
			System.GC.Collect();
			yield return Resources.UnloadUnusedAssets();
		}

		yield return StartCoroutine(ProceedSceneThroughEmptySceneCoroutine(scene, sceneTransition, loadedCallback, isForce, animationType));
	}

	private IEnumerator ProceedSceneThroughEmptySceneCoroutine(SceneType scene, SceneTransition sceneTransition, Action loadedCallback, bool isForce, SceneTransitionAnimationType animationType)
	{
		// m_currentScene still holds the previous scene here, so currentSceneData describes the
		// scene being left.
		BPClient.Logic.SceneData currentSceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[m_currentScene];
		BPClient.Logic.SceneData nextSceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[scene];

		AsyncOperation async;
		// Unless isForce is set, the preload scene is loaded whenever the old scene has bundles to
		// dispose or the new one has bundles to preload; for example, counts 0 and 2 sum to 2 and
		// use preloadSceneName, while 0 and 0 load sceneName directly.
		if (isForce == false && 0 < currentSceneData.disposeBundle.Count + nextSceneData.preloadBundle.Count)
		{
			async = loadLevel(nextSceneData.preloadSceneName);
		}
		else
		{
			async = loadLevel(nextSceneData.sceneName);
		}
		m_currentScene = scene;
		// Progress goes to the overlay unchanged, so 0.9 shows as 0.9; the loop ends once Unity
		// reports 1.0.
		while (async.progress < 1.0f)
		{
			sceneTransition.SetProgressValue(async.progress * 1f, string.Empty);
			yield return null;
		}

		yield return StartCoroutine(levelWasLoaded(scene));

		// initializeMethods names SceneMaster methods that the overlay calls one at a time; this
		// lambda runs only after all of them report done and the end animation has played.
		sceneTransition.StartTransition(nextSceneData.initializeMethods, () =>
		{
			sceneTransition.EndAnimation(() =>
			{
				sceneTransition.DestroyObject();
				setSleepMode(scene);

				if (m_loadedCallback != null)
				{
					m_loadedCallback();
					m_loadedCallback = null;
				}

				m_isSceneLoadedCompletly = true;

				if (TMonoSingleton<NoticeManager>.Instance != null)
					TMonoSingleton<NoticeManager>.Instance.StartShow();
			});
		});
	}
}
