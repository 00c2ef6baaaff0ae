// Stand-in for the game's server: the status and event-popup files and the asset bundles over HTTP, and one in-memory account answering each protocol request on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BPProtocol;

namespace BPGameServer
{
	/// <summary>
	/// Non-POST requests are answered from the files in StatusPath when the path starts with
	/// /status/, otherwise from the bundles that Start builds, with 404 when neither has a match.
	/// POST bodies go through answer, which deserializes a RequestPacket and passes it to
	/// Account.Handle. Start must run before Stop, which closes the listener and so ends serve's
	/// loop. Main takes its port from the first argument, then from BP_SERVER_PORT, else 5080, and
	/// stops on Ctrl+C.
	/// </summary>
	public class GameServer
	{
		public const int kDefaultPort = 5080;

		public string StatusPath = Path.Combine(AppContext.BaseDirectory, "status");
		public readonly GameAccount Account;

		private readonly PrecompiledSerializer m_serializer = new PrecompiledSerializer();
		private HttpListener m_listener;
		private GameBundles m_bundles;

		public GameServer()
		{
			Account = new GameAccount(Path.Combine(AppContext.BaseDirectory, "LogicData"));
		}

		public static int Main(string[] args)
		{
			int port = kDefaultPort;
			if (args.Length > 0)
				port = int.Parse(args[0]);
			else if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BP_SERVER_PORT")))
				port = int.Parse(Environment.GetEnvironmentVariable("BP_SERVER_PORT"));

			GameServer server = new GameServer();
			server.Start(port);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
			return 0;
		}

		public void Start(int port)
		{
			m_bundles = new GameBundles(Path.Combine(AppContext.BaseDirectory, "Resources"));
			m_listener = new HttpListener();
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Start();
			Task.Run(serve);
		}

		public void Stop()
		{
			m_listener.Close();
		}

		/// <summary>
		/// One request at a time, so the account needs no locking.
		/// </summary>
		private async Task serve()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}

				byte[] body = null;
				string path = context.Request.Url.AbsolutePath;
				if ("POST" == context.Request.HttpMethod)
				{
					using (MemoryStream stream = new MemoryStream())
					{
						context.Request.InputStream.CopyTo(stream);
						body = answer(stream.ToArray());
					}
				}
				else if (path.StartsWith("/status/") && File.Exists(Path.Combine(StatusPath, Path.GetFileName(path))))
				{
					body = File.ReadAllBytes(Path.Combine(StatusPath, Path.GetFileName(path)));
					context.Response.ContentType = "text/xml";
				}
				else
				{
					body = m_bundles.Find(StatusPath, path);
				}

				context.Response.StatusCode = null == body ? 404 : 200;
				if (null != body)
					context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// A RequestPacket in, a ResultPacket out: the result of the request's type plus one, or the
		/// error that stopped it. Error holds the step being tried, so a failure reports that step.
		/// </summary>
		private byte[] answer(byte[] requestBytes)
		{
			ResultPacket result = new ResultPacket();
			result.Error = RequestErrorType.kInvalidRequsetPacket;
			try
			{
				RequestPacket request = (RequestPacket)deserialize(requestBytes, typeof(RequestPacket));
				result.Type = request.Type + 1;
				result.Error = RequestErrorType.kRequestProcessorNotExists;
				Type requestType = GameAccount.RequestTypes[request.Type];
				result.Error = RequestErrorType.kInvalidRequestMessage;
				object message = deserialize(request.Body, requestType);
				result.Error = RequestErrorType.kUnknownLogicError;
				result.Body = serialize(Account.Handle(request.SessionKey, message));
				result.Error = RequestErrorType.kNoError;
			}
			catch (GameError error)
			{
				result.Error = error.Error;
			}
			catch (Exception)
			{
			}

			return serialize(result);
		}

		private byte[] serialize(object message)
		{
			MemoryStream stream = new MemoryStream();
			m_serializer.Serialize(stream, message);
			return stream.ToArray();
		}

		private object deserialize(byte[] bytes, Type type)
		{
			return m_serializer.Deserialize(new MemoryStream(bytes ?? new byte[0]), null, type);
		}

		/// <summary>
		/// Reads an Apple-plist XML file into dictionaries, lists, ints, floats and strings.
		/// </summary>
		public static object ReadPList(string file)
		{
			return readValue(XElement.Load(file).Element("dict"));
		}

		private static object readValue(XElement element)
		{
			switch (element.Name.LocalName)
			{
				case "dict":
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (XElement key in element.Elements("key"))
						dict[key.Value] = readValue(key.ElementsAfterSelf().First());
					return dict;
				case "array":
					List<object> list = new List<object>();
					foreach (XElement item in element.Elements())
						list.Add(readValue(item));
					return list;
				case "integer":
					return int.Parse(element.Value);
				case "real":
					return float.Parse(element.Value, System.Globalization.CultureInfo.InvariantCulture);
				default:
					return element.Value;
			}
		}
	}

	public class GameError : Exception
	{
		public readonly RequestErrorType Error;

		public GameError(RequestErrorType error) : base(error.ToString())
		{
			Error = error;
		}
	}
}
