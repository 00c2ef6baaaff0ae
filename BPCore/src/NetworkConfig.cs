using System;

namespace PelbeLor.Library
{
    /// <summary>
    /// Server addresses of the running game. ServerStatus fills them from the status file; until
    /// then the request URL is the default game server.
    /// </summary>
    public static class NetworkConfig
    {
        private const string kDefaultRequestUrl = "http://api.gameserver.example/api";

        public static string RequestUrl = kDefaultRequestUrl;
        public static string AssetBundleDownloadPath;
        public static string AssetBundleDownloadSecondPath;
        public static string EventPopUp;
        public static TimeSpan TimeOutAssetBundle = TimeSpan.FromSeconds(10);

        /// <summary>
        /// With useServerConfig the URL from the status file is kept; without it requests go to
        /// the default game server.
        /// </summary>
        public static void SetRequestUrl(bool useServerConfig)
        {
            if (false == useServerConfig)
            {
                RequestUrl = kDefaultRequestUrl;
            }
        }
    }
}
