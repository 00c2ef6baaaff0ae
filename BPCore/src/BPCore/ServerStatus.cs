/*
 * Fetches a per-platform plist config at startup, picks the block matching this client's version
 * and applies it to game-wide settings, showing popups when play must stop. ServerStatus.Load
 * downloads the XML, NetworkConfigData.LoadFromPlist builds the tree of ServerConfigData and
 * ServerStatusData, and Version.ParseVersion turns dotted strings into comparable integers for
 * both the dictionary keys and the client version. State and notice come from the top-level status
 * block if present, otherwise from the chosen version block. Callers run Load as a coroutine and
 * read loaded and CanPlay afterwards. Popups appear only if DisplayAlertPopup is assigned first.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using BPCore;
using BPCore.Data;
using BPProtocol;
using PelbeLor.Library;

///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
internal class SystemString
{
    /// <summary>
    /// Fallback messages used by Load when the server sends an empty notice for a closed or
    /// maintenance state.
    /// </summary>
    public static readonly string kServerClosed = "Server Closed.";
    public static readonly string kServerMaintenance = "Maintenance Mode.";
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
namespace BPCore
{
    public static class Version
    {
        /// <summary>
        /// Pads each one-character part with a leading zero and joins the parts before parsing, so
        /// "1.2.10" becomes "010210" and returns 10210, and "1.3.0" returns 10300, which compares
        /// higher. Parts of two or more characters are kept as they are. An empty string leaves
        /// nothing to parse, so int.Parse throws a FormatException, as it does for any part that is
        /// not digits.
        /// </summary>
        public static int ParseVersion(string versionString)
        {
            string versionIntString = string.Empty;
            string[] versionStrings = versionString.Split('.');

            foreach (string part in versionStrings)
            {
                versionIntString += ((part.Length == 1) ? "0" : string.Empty) + part;
            }

            return int.Parse(versionIntString);
        }
    }
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
public class NetworkConfigData
{
    public ServerStatusData status;
    public Dictionary<int, ServerConfigData> serverConfigDict;

    /// <summary>
    /// Returns the entry with the largest version key that is still no greater than the requested
    /// version, or null when every key is larger. The first qualifying entry seeds the choice and
    /// later qualifying entries replace it only if higher, so dictionary order does not matter.
    /// With keys 10000, 10200 and 10300 and version 10250, the result is the 10200 entry.
    /// </summary>
    public ServerConfigData GetConfig(int version)
    {
        int selectVersion = 0;
        ServerConfigData serverConfig = null;

        foreach (KeyValuePair<int, ServerConfigData> keyValue in serverConfigDict)
        {
            // Until a candidate exists, entries newer than the client are skipped. Once one is
            // taken, the check below compares against it, and an equal key never replaces it.
            if (null == serverConfig)
            {
                if (version < keyValue.Key)
                    continue;

                serverConfig = keyValue.Value;
                selectVersion = keyValue.Key;
            }

            if (selectVersion < keyValue.Key && keyValue.Key <= version)
            {
                serverConfig = keyValue.Value;
                selectVersion = keyValue.Key;
            }
        }

        return serverConfig;
    }

    /// <summary>
    /// The top-level status overrides any per-version status. Otherwise the state comes from the
    /// block GetConfig picks, so a matching block must exist. kInvalid results when neither has a
    /// status.
    /// </summary>
    public ServerStateType GetServerState(int version)
    {
        if (null != status)
            return status.state;

        ServerConfigData serverConfig = GetConfig(version);

        if (null != serverConfig.status)
            return serverConfig.status.state;

        return ServerStateType.kInvalid;
    }

    /// <summary>
    /// Uses the same priority as GetServerState, but an empty top-level notice falls through to the
    /// version block. An empty string is returned when neither has text.
    /// </summary>
    public string GetSystemNotice(int version)
    {
        if (null != status && string.Empty != status.notice)
            return status.notice;

        ServerConfigData serverConfig = GetConfig(version);

        if (null != serverConfig.status && string.Empty != serverConfig.status.notice)
            return serverConfig.status.notice;

        return string.Empty;
    }

    /// <summary>
    /// Builds the config from a root plist. Its optional "status" dict applies to every version,
    /// and its "server" dict maps dotted version strings to per-version blocks. Keys are stored as
    /// ParseVersion integers, so two strings that parse to the same number, such as "1.2" and
    /// "1.02", make Dictionary.Add throw an ArgumentException.
    /// </summary>
    public static NetworkConfigData LoadFromPlist(PList plist)
    {
        NetworkConfigData data = new NetworkConfigData();
        data.serverConfigDict = new Dictionary<int, ServerConfigData>();

        if (plist.ContainsKey("status"))
        {
            data.status = ServerStatusData.LoadFromPlist((PList)plist["status"]);
        }

        foreach (KeyValuePair<string, object> keyValue in (PList)plist["server"])
        {
            int version = BPCore.Version.ParseVersion(keyValue.Key);

            data.serverConfigDict.Add(version, ServerConfigData.LoadFromPlist((PList)keyValue.Value));
        }

        return data;
    }
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
public class ServerConfigData
{
    public ServerStatusData status;
    public string request;
    public string storeURL;
    public string assetBundle;
    public string assetBundle_china;
    public string eventPopUp;
    /// <summary>
    /// Reads one version block. "status" is read only when present and the field stays null
    /// otherwise, which lets NetworkConfigData and Load fall back to the top-level status.
    /// </summary>
    public static ServerConfigData LoadFromPlist(PList plist)
    {
        ServerConfigData data = new ServerConfigData();

        if (plist.ContainsKey("status"))
        {
            data.status = ServerStatusData.LoadFromPlist((PList)plist["status"]);
        }

        data.request = (string)plist["request"];
        data.storeURL = (string)plist["storeURL"];
        data.assetBundle = (string)plist["assetBundle"];
        data.assetBundle_china = (string)plist["assetBundle_china"];
        data.eventPopUp = (string)plist["eventPopUp"];

        return data;
    }
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
public class ServerStatusData
{
    public string notice;
    public ServerStateType state;
    public int minDataVersion = 0;
    public int minClientVersion = 0;
    public bool japanLive = false;
    public int adTreasureChestInappDays = 0;
    public string adTreasureChestDisableRegion;
    public bool adInterstitialEnable = false;

    /// <summary>
    /// Flag entries are stored as integers where only 1 means true. minClientVersion is a dotted
    /// string parsed by ParseVersion so it can be compared with the client's parsed version, while
    /// minDataVersion is read as a plain integer.
    /// </summary>
    public static ServerStatusData LoadFromPlist(PList plist)
    {
        return new ServerStatusData()
        {
            notice = (string)plist["notice"],
            state = (ServerStateType)((int)plist["state"]),
            minDataVersion = (int)plist["minDataVersion"],
            minClientVersion = BPCore.Version.ParseVersion((string)plist["minClientVersion"]),
            japanLive = (1 == (int)plist["japanLive"]),
            adTreasureChestInappDays = (int)plist["adTreasureChestInappDays"],
            adTreasureChestDisableRegion = (string)plist["adTreasureChestDisableRegion"],
            adInterstitialEnable = (1 == (int)plist["adInterstitialEnable"])

        };
    }
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
public class ServerStatus
{
    /// <summary>
    /// Base location of the config files; Load appends the platform file name.
    /// </summary>
    public const string kServerStatusUrl = "http://status.gameserver.example/status/";

    public const string kFileNameIOS = "networkconfig_ios.xml";
    public const string kFileNameAOS = "networkconfig_aos.xml";

    /// <summary>
    /// Receives every popup Load wants shown. When it is null, displayPopup and
    /// displayMaintenancePopup show nothing, so it should be set before Load runs.
    /// </summary>
    public System.Action<BPMessagePopupData> DisplayAlertPopup;

    /// <summary>
    /// Set true only when Load reaches its end, even if play was blocked. A download error leaves
    /// it false.
    /// </summary>
    public bool loaded = false;
    /// <summary>
    /// Starts true and is cleared by a closed, maintenance, invalid or too-old-client result, so
    /// checking it before Load finishes gives true.
    /// </summary>
    private bool m_canPlay = true;

    public bool CanPlay()
    {
        return m_canPlay;
    }

    /// <summary>
    /// Unity coroutine. The failed callback is bound to the OK button of the network error popup
    /// only and is never invoked directly. After the download, the steps run in order: choose the
    /// version block, report the server state, copy URLs into NetworkConfig, apply ad and language
    /// settings, then check the minimum client version.
    /// </summary>
    public IEnumerator Load( System.Action failed )
    {
        string url = kServerStatusUrl;

        // Platforms other than Apple and Android get no file name, so the request goes to the bare
        // base URL.
        switch (ApplicationMain.Platform)
        {
            case DevicePlatformType.kApple:
                url += kFileNameIOS;
                break;

            case DevicePlatformType.kAndroid:
                url += kFileNameAOS;
                break;
        }

        // A random query value makes each request URL distinct, so an HTTP cache does not return
        // an older copy of the file.
        WWW www = new WWW(url + "?p=" + UnityEngine.Random.Range(1, 100000000));
        yield return www;

        // On any download error, shows the network error popup (OK runs failed, cancel quits) and
        // stops without applying config, so loaded stays false.
        if (false == string.IsNullOrEmpty(www.error))
        {
            displayPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.network1"), BPMessageType.kOk, failed, getQuitApplicationAction());

            yield break;
        }

        // DTD processing is allowed because plist XML normally starts with a DOCTYPE, and the null
        // resolver keeps the reader from fetching that external DTD.
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        readerSettings.ProhibitDtd = false;
        readerSettings.XmlResolver = null;

        // Trim removes leading whitespace, which would otherwise keep the XML declaration from
        // being first and make parsing fail.
        NetworkConfigData networkConfig = NetworkConfigData.LoadFromPlist(new PList(XmlReader.Create(new StringReader(www.text.Trim()), readerSettings)));

        int version = BPCore.Version.ParseVersion(ApplicationMain.ClientVersion);
        // The config block and the later minimum-version check both use this same parsed client
        // version.
        ServerConfigData serverConfig = networkConfig.GetConfig(version);

        UIManager.Instance.StoreURL = serverConfig.storeURL;

        string notice = networkConfig.GetSystemNotice(version);
        ServerStateType state = networkConfig.GetServerState(version);

        // Every blocking state clears m_canPlay but does not stop the coroutine, so the URLs and
        // settings below are still applied. Both buttons on these popups quit the application. A
        // live state only shows a non-empty notice as an information popup with no actions.
        switch (state)
        {
            case ServerStateType.kInvalid:
                displayPopup("Unknown error", BPMessageType.kOk, getQuitApplicationAction(), getQuitApplicationAction());
                m_canPlay = false;
                break;

            case ServerStateType.kClose:
                displayPopup(string.IsNullOrEmpty(notice) ? SystemString.kServerClosed : notice, BPMessageType.kOk, getQuitApplicationAction(), getQuitApplicationAction());
                m_canPlay = false;
                break;

            // Maintenance uses its own two-button popup whose OK opens an external page before
            // quitting.
            case ServerStateType.kMaintenance:
                displayMaintenancePopup(string.IsNullOrEmpty(notice) ? SystemString.kServerMaintenance : notice);
                m_canPlay = false;
                break;

            case ServerStateType.kLive:
                if (string.Empty != notice)
                {
                    // notice Popup
                    displayPopup(notice, BPMessageType.kOk, null, null);
                }
                break;
        }

        // These static NetworkConfig values are set whatever the state above was.
        NetworkConfig.RequestUrl = serverConfig.request;

        NetworkConfig.AssetBundleDownloadPath = serverConfig.assetBundle;
        NetworkConfig.AssetBundleDownloadSecondPath = serverConfig.assetBundle_china;
        NetworkConfig.EventPopUp = serverConfig.eventPopUp;
        
        // Unlike GetServerState, the version block's status takes priority here, and the top-level
        // status is only the fallback.
        ServerStatusData serverStatus = (null != serverConfig.status) ? serverConfig.status : networkConfig.status;
        if (null != serverStatus)
        {
            ClientDataManager.Instance.adTreasureChestDisableRegion = serverStatus.adTreasureChestDisableRegion;
            ClientDataManager.Instance.adTreasureChestInappDays = serverStatus.adTreasureChestInappDays;
            ClientDataManager.Instance.adInterstitialEnable = serverStatus.adInterstitialEnable;
        }

        if (null != UIManager.Instance)
        {
            UILogin login = UIManager.Instance.GetUI(UIType.kLoginBase) as UILogin;
            if (null != login)
            {
                // Pulls the number after "AssetBundle_" from the bundle path for the login screen.
                // A path containing "AssetBundle_123" yields the match "AssetBundle_123", which
                // splits into "AssetBundle" and "123", and "123" is shown. With no match the value
                // is empty, the split has one element and the text is left unchanged.
                Match match = System.Text.RegularExpressions.Regex.Match(serverConfig.assetBundle, @"AssetBundle_\d{0,9}");
                string[] matchString = match.Value.Split('_');
                if (matchString.Length > 1)
                {
                    string forDownloadVersionFormat = matchString[matchString.Length - 1];
                    login.UpdateVersionText(forDownloadVersionFormat);
                }
            }
        }

        if (null != serverStatus)
            BPClient.Logic.StringBagStorage.IsJapanLanguageEnabled = serverStatus.japanLive;
        
        // An older client is sent to the store: OK opens storeURL and quits, cancel quits, and the
        // button uses the update label instead of the default OK text.
        if (null != serverStatus && version < serverStatus.minClientVersion)
        {
            m_canPlay = false;

            System.Action action = delegate ()
            {
                Application.OpenURL(serverConfig.storeURL);
                this.quitApplication();
            };

            displayPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.update"), BPMessageType.kOk, action, quitApplication, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.update.button"));
        }

        // Reached even after a blocking popup, so callers must check CanPlay rather than loaded
        // alone.
        loaded = true;

        yield return null;
    }

    ///////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////
    private void displayPopup(string message, BPMessageType messageType, System.Action okayButtonAction, System.Action cancelButtonAction, string okayButtonString = null, string cancelButtonString = null)
    {
        // Missing button labels fall back to the shared OK and close strings. Nothing is shown
        // when no handler is attached.
        if (null != DisplayAlertPopup)
        {
            if (string.IsNullOrEmpty(okayButtonString))
            {
                okayButtonString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok");
            }

            if (string.IsNullOrEmpty(cancelButtonString))
            {
                cancelButtonString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.close");
            }

            // Declared without new, so each field must be assigned before the struct is passed on.
            // Adding a field to BPMessagePopupData needs an assignment here and in
            // displayMaintenancePopup.
            BPMessagePopupData data;
            data.message = message;
            data.messageType = messageType;
            data.okayButtonString = okayButtonString;
            data.cancelButtonString = cancelButtonString;
            data.okayButtonAction = okayButtonAction;
            data.cancelButtonAction = cancelButtonAction;

            DisplayAlertPopup(data);
        }
    }

    /// <summary>
    /// Returns a new delegate wrapping quitApplication, used as the button actions of the blocking
    /// popups.
    /// </summary>
    private System.Action getQuitApplicationAction()
    {
        System.Action action = delegate ()
        {
            quitApplication();
        };

        return action;
    }

    /// <summary>
    /// Always shows an OK-and-cancel popup. OK, labelled with the maintenance info string, opens an
    /// external page and then quits, and cancel quits. Like displayPopup, it does nothing without a
    /// DisplayAlertPopup handler.
    /// </summary>
    private void displayMaintenancePopup(string message)
    {
        if (null != DisplayAlertPopup)
        {
            BPMessagePopupData data;
            data.message = message;
            data.messageType = BPMessageType.kOkAndCancel;
            data.okayButtonString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.maintanance.info");
            data.cancelButtonString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.close");
            data.okayButtonAction = delegate ()
            {
                Application.OpenURL("https://www.facebook.com/ExampleGamePage");

                quitApplication();
            };
            data.cancelButtonAction = getQuitApplicationAction();

            DisplayAlertPopup(data);
        }
    }

    private void quitApplication()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Carries the message, button labels and callbacks to the DisplayAlertPopup handler.
    /// </summary>
    public struct BPMessagePopupData
    {
        public string message;
        public BPMessageType messageType;
        public string okayButtonString;
        public string cancelButtonString;
        public System.Action okayButtonAction;
        public System.Action cancelButtonAction;
    }
}
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////////////
