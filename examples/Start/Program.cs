// The host's part of the start, as Unity's player does it: the data folders, the server, the first scene's
// ApplicationMain, then frames for a bounded time.
using System;
using System.Globalization;
using System.IO;
using BPGameServer;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		string root = AppContext.BaseDirectory;
		EngineHost.ResourcesPath = Path.Combine(root, "Resources");
		EngineHost.StreamingAssetsPath = Path.Combine(root, "StreamingAssets");
		EngineHost.DataPath = root;
		EngineHost.Platform = RuntimePlatform.LinuxPlayer;

		int port = int.Parse(Environment.GetEnvironmentVariable("BP_SERVER_PORT") ?? GameServer.kDefaultPort.ToString());
		GameServer server = new GameServer();
		server.Start(port);
		Environment.SetEnvironmentVariable("BP_HOST_MAP", "*.example=127.0.0.1:" + port);

		new GameObject("ApplicationMain").AddComponent<ApplicationMain>();
		EngineHost.RunUntil(() => Time.realtimeSinceStartup >= seconds, seconds + 5f);

		server.Stop();
		return 0;
	}
}
