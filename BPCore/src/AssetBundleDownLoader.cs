/*
 * Downloads and holds the game's asset bundles from one of two server URLs. SetURL must run first
 * to set the base URLs. CheckNewVersion then fetches the platform manifest bundle, switching
 * between the two URLs on timeout or error, and reports whether any bundle in the manifest is
 * missing from Unity's cache. Download fetches every listed bundle through the cache into
 * m_bundleStorage and sends progress structs as it goes. GetAsset, LoadAsyncAsset and the unload
 * methods all work on that dictionary, keyed by bundle name.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;

using UnityEngine;
using PelbeLor.Library;
using UnityEngine.UI;

public class AssetBundleDownLoader : TMonoSingleton<AssetBundleDownLoader>
{
    /// <summary>
    /// Attempts allowed for CheckNewVersion across both URLs. m_currentNumberOfTryOn counts the
    /// failures and returns to 0 after a success or after giving up.
    /// </summary>
    int m_maxNumberOfTryOn = 5;
    int m_currentNumberOfTryOn;

	const string editorPath = "Android";
	const string androidPath = "Android";
	const string iosPath = "iOS";

    /// <summary>
    /// Loaded bundles keyed by bundle name; created in Initialize and emptied by the unload
    /// methods.
    /// </summary>
    public Dictionary<string, UnityEngine.AssetBundle> m_bundleStorage;

    /// <summary>
    /// Current base URL, swapped between m_firsturl and m_secondurl on retries; cache checks and
    /// downloads use whichever one was current when the manifest succeeded.
    /// </summary>
    string m_url;
    string m_firsturl;
    string m_secondurl;

    AssetBundleManifest m_assetBundleManifest;
    AssetBundle m_serverBundle;

    public static bool UseAssetBundle = false;

    string m_fontAssetVariant;

    public override void Initialize()
    {
        m_bundleStorage = new Dictionary<string, UnityEngine.AssetBundle>();
        m_assetBundleManifest = null;
    }

    public override void Destroy()
    { }

    public void SetFontAssetVariant(string var)
    {
        // var의 en은 기본 폰트라서 cn폰트에 variant로 만들어 사용하는 걸로 설정했다.
        if (var == "en")
            var = "cn";

        m_fontAssetVariant = var;
    }

    public void SetURL(string url, string url2)
    {
		// The iOS folder is appended on iOS and the Android folder on every other platform, while
		// GetPlatformName below picks the manifest file by the current platform.
		string platformPath = Application.platform == RuntimePlatform.IPhonePlayer ? iosPath : androidPath;
		// The base URL gets iOS/ or Android/ appended directly, so callers must pass it ending in
		// a slash.
		url += platformPath + "/";
		url2 += platformPath + "/";

		this.m_url = url;

        this.m_firsturl = url;
        this.m_secondurl = url2;
    }

    public IEnumerator CheckNewVersion(Action<bool> result)
    {
        // The manifest bundle is named after the platform, so GetPlatformName gives the file to
        // fetch.
        string wwwUrl = m_url + GetPlatformName();

        // 캐시 정리 후 테스트를 위해 랜덤 인자 강제 추가 중
        WWW www = new WWW(wwwUrl + "?p=" + UnityEngine.Random.Range(1, 100000000));

        // A timeout or an error switches to the other URL and tries again, up to
        // m_maxNumberOfTryOn attempts.
        float timeout = (float)NetworkConfig.TimeOutAssetBundle.TotalSeconds;

        while (www.isDone == false)
        {
            yield return null;
            // The limit from NetworkConfig.TimeOutAssetBundle is counted down in frame time; when
            // it runs out, the request is dropped and retried.
            timeout -= Time.deltaTime;
            if (timeout < 0)
            {
                retryOtherURLCheckVersion(result);
                yield break;
            }
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            retryOtherURLCheckVersion(result);
            yield break;
        }

        // Success resets the retry counter before the manifest asset is read out of the bundle.
        m_serverBundle = www.assetBundle;
        m_currentNumberOfTryOn = 0;
        AssetBundleDownLoader.UseAssetBundle = true;
        www.Dispose();

        m_assetBundleManifest = m_serverBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

        CheckCurrentBundleManifestNewVersion(result);
    }

    public void CheckCurrentBundleManifestNewVersion(Action<bool> result)
    {
        string[] assetBundleNames = getAllAssetBundles();

        bool isNewVersion = false;

        for (int i = 0; i < assetBundleNames.Length; i++)
        {
            string assetBundleName = assetBundleNames[i];
            // Stops at the first bundle whose manifest hash is not cached for its URL and reports
            // true; an empty bundle list reports false.
            isNewVersion = !Caching.IsVersionCached(m_url + assetBundleName, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));
            if (isNewVersion)
                break;
        }

        result.Invoke(isNewVersion);
    }

    private void retryOtherURLCheckVersion(Action<bool> result)
    {
        // Example with 5 allowed: each failure raises the counter, and the fifth failure makes it
        // 5, which resets it and reports false. At most five attempts are made, alternating the
        // first and second URL.
        if (++m_currentNumberOfTryOn >= m_maxNumberOfTryOn)
        {
            m_currentNumberOfTryOn = 0;
            result.Invoke(false);
            return;
        }

        // Flips to the other URL; the retry runs as a new coroutine rather than inside this one.
        m_url = m_url == m_firsturl ? m_secondurl : m_firsturl;
        StartCoroutine(CheckNewVersion(result));
    }

    /// <summary>
    /// Sends a blocking HEAD request and turns Content-Length bytes into KB by integer division, so
    /// 1500 gives 1 and 500 gives 0. A missing or unparseable header gives -1 and still returns
    /// true; any exception returns false.
    /// </summary>
    bool getDownloadSize(string url, out float downloadSize)
    {
        downloadSize = 0f;
        WebRequest request = WebRequest.Create(url);
        try
        {
            request.Method = "HEAD";
            using (WebResponse response = request.GetResponse())
            {
                int contentLength;
                if (int.TryParse(response.Headers.Get("Content-Length"), out contentLength))
                    downloadSize = contentLength / 1024; // to kb
                else
                    downloadSize = -1;
            }
            return true;
        }
        catch (WebException)
        {
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }
    // https://forum.unity.com/threads/an-interesting-way-to-get-file-size-via-webrequest-head-method.893372/

    string[] getAllAssetBundles()
    {
        return m_assetBundleManifest.GetAllAssetBundles();
    }

    public IEnumerator Download(Action<AssetBundleDownLoadProgressInfo> progress)
    {
        string[] assetBundleNames = getAllAssetBundles();

        int loadedAssetBundleCount = 0;
        int totalAssetBundleCount = 0;

        // This first pass counts only bundles not yet cached, so total is the number of downloads,
        // not the number of bundles.
        for (int i = 0; i < assetBundleNames.Length; i++)
        {
            string assetBundleName = assetBundleNames[i];
            if (!Caching.IsVersionCached(m_url + assetBundleName, m_assetBundleManifest.GetAssetBundleHash(assetBundleName)))
                totalAssetBundleCount++;
        }

        for (int i = 0; i < assetBundleNames.Length; i++)
        {
            string assetBundleName = assetBundleNames[i];

            // already loaded
            if (m_bundleStorage.ContainsKey(assetBundleName))
                continue;

            string assetBundleURL = m_url + assetBundleName;
            bool isNewVersion = !Caching.IsVersionCached(assetBundleURL, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));
            // Loads from the cache when this manifest hash is cached there; otherwise it downloads
            // and caches the bundle.
            WWW www = WWW.LoadFromCacheOrDownload(assetBundleURL, m_assetBundleManifest.GetAssetBundleHash(assetBundleName));

            // Declared without new, so AssetBundleDownLoadProgressInfo is a struct, and each
            // Invoke passes a copy of the current values.
            AssetBundleDownLoadProgressInfo info;
            info.current = loadedAssetBundleCount;
            info.total = totalAssetBundleCount;
            info.currentProgress = 0;

            float downloadSize = -1f;
            // The size query is an extra request per bundle, made for cached bundles too; -1 means
            // the size is unknown.
            if (getDownloadSize(assetBundleURL, out downloadSize))
                info.currentSize = downloadSize;
            else
                info.currentSize = -1f;

            info.isNewVersion = isNewVersion;
            progress.Invoke(info);

            while (www.isDone == false)
            {
                yield return null;

                info.currentProgress = www.progress;
                progress.Invoke(info);

                // On error, every stored bundle is unloaded and Download restarts from the first
                // bundle in a nested coroutine; this run ends when that one finishes.
                if (!string.IsNullOrEmpty(www.error))
                {
                    yield return null;
                    UnloadAllBundles();
                    yield return StartCoroutine(Download(progress));
                    yield break;
                }
            }

            if (www.assetBundle != null)
                m_bundleStorage.Add(assetBundleName, www.assetBundle);

            www.Dispose();

            // Only downloaded bundles advance current, matching how total was counted.
            if (isNewVersion)
                loadedAssetBundleCount++;

            info.current = loadedAssetBundleCount;
            info.currentProgress = 1.0f;
            progress.Invoke(info);
        }
    }

    /// <summary>
    /// Loads one asset asynchronously and reports progress every frame and once at the end. The
    /// loaded asset is not passed back. A bundle name that is not in storage ends the coroutine at
    /// once, with no progress call.
    /// </summary>
    public IEnumerator LoadAsyncAsset(string bundleName, string assetName, Action<float> progress)
    {
        AssetBundle bundle;

        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
        {
            AssetBundleRequest request = bundle.LoadAssetAsync(assetName);

            while(request.isDone == false)
            {
                if (progress != null)
                    progress(request.progress);

                yield return null;
            }

            if (progress != null)
                progress(request.progress);
            yield return null;
        }
    }

    /// <summary>
    /// Returns null when the bundle is not in storage.
    /// </summary>
    public T GetAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        UnityEngine.AssetBundle bundle;
        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
            return bundle.LoadAsset<T>(assetName);

        return null;
    }

    public void UnloadBundle(string bundleName)
    {
        UnityEngine.AssetBundle bundle;
        if (m_bundleStorage.TryGetValue(bundleName, out bundle))
        {
            // Unload(false) frees the bundle but keeps assets already loaded from it alive.
            bundle.Unload(false);
            m_bundleStorage.Remove(bundleName);
        }
    }

    public void UnloadAllBundles()
    {
        if (m_bundleStorage != null)
        {
            foreach (var bundle in m_bundleStorage)
            {
                if (bundle.Value == null)
                    continue;

                bundle.Value.Unload(false);
            }

            m_bundleStorage.Clear();
        }
    }
    
    /// <summary>
    /// Also unloads the manifest bundle with true, which destroys the objects loaded from it, the
    /// manifest among them.
    /// </summary>
    public void ClearLoadedBundles()
    {
        UnloadAllBundles();

        if (null != m_serverBundle)
            m_serverBundle.Unload(true);
    }

    /// <summary>
    /// Returns the manifest hash as text, or "localversion_" followed by Application.version when
    /// no manifest has been loaded.
    /// </summary>
    public string GetBundleVersion(string bundleName)
    {
        if (null != m_assetBundleManifest)
            return m_assetBundleManifest.GetAssetBundleHash(bundleName).ToString();
        else
            return string.Format("localversion_{0}", Application.version);
    }

    #region Platform

    public string GetPlatformName()
    {
        return GetPlatformForAssetBundles(Application.platform);
    }

    /// <summary>
    /// Returned names must match the server's manifest file names. Platforms not listed, the editor
    /// included, return null, and the manifest URL then ends at the platform folder.
    /// </summary>
    private string GetPlatformForAssetBundles(RuntimePlatform platform)
    {
        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return iosPath;
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.OSXWebPlayer:
                return "WebPlayer";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";

            // Add more build targets for your own.
            default:
                return null;
        }
    }

    #endregion

    public string GetLocalAssetBundlePath()
    {
        return "file://" + Application.dataPath.Replace("Assets", string.Empty) + "BundleFiles/";
    }

}
