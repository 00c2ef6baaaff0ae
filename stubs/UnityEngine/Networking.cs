// Stand-in for Unity's WWW and UnityEngine.Networking.UnityWebRequest: real file:// reads and real HTTP on a background task, hosts mapped by BP_HOST_MAP.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	internal class WebResult
	{
		public long m_code;
		public byte[] m_data = new byte[0];
		public string m_networkError;
	}

	internal static class WebTransport
	{
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		/// <summary>
		/// BP_HOST_MAP ("host=127.0.0.1:5080;*.example=127.0.0.1:5080") sends a named host to a local address;
		/// loopback hosts go as they are; any other host is refused, so no request leaves this machine.
		/// </summary>
		static Uri MapHost(Uri uri)
		{
			foreach (var entry in (Environment.GetEnvironmentVariable("BP_HOST_MAP") ?? string.Empty).Split(';'))
			{
				int eq = entry.IndexOf('=');
				if (eq <= 0)
					continue;
				string host = entry.Substring(0, eq).Trim().ToLowerInvariant(), target = entry.Substring(eq + 1).Trim();
				if (uri.Host == host || (host.StartsWith("*.") && uri.Host.EndsWith(host.Substring(1))))
					return new Uri("http://" + target + uri.PathAndQuery);
			}
			return uri.IsLoopback ? uri : null;
		}

		internal static Task<WebResult> Send(string url, string method, byte[] body, string contentType)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				return Task.Run(() => ReadFile(Uri.UnescapeDataString(url.Substring("file://".Length).Split('?')[0])));
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				return Task.FromResult(new WebResult { m_networkError = url.StartsWith("jar:") ? "Couldn't open file " + url : "Cannot resolve destination host" });
			var mapped = MapHost(uri);
			if (mapped == null)
				return Task.FromResult(new WebResult { m_networkError = "Cannot resolve destination host" });
			return Task.Run(() => Http(mapped, method, body, contentType));
		}

		static WebResult ReadFile(string path)
		{
			return File.Exists(path) ? new WebResult { m_code = 200, m_data = File.ReadAllBytes(path) } : new WebResult { m_networkError = "Couldn't open file " + path };
		}

		static async Task<WebResult> Http(Uri uri, string method, byte[] body, string contentType)
		{
			using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
			{
				if (body != null)
				{
					request.Content = new ByteArrayContent(body);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
				}
				try
				{
					using (var response = await s_client.SendAsync(request))
						return new WebResult { m_code = (long)response.StatusCode, m_data = await response.Content.ReadAsByteArrayAsync() };
				}
				catch (HttpRequestException)
				{
					return new WebResult { m_networkError = "Cannot connect to destination host" };
				}
			}
		}
	}

	public class UnityWebRequest
	{
		public const string kHttpVerbPOST = "POST";

		Task<WebResult> m_task;
		WebResult m_result;

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }

		#region Sending
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			m_task = WebTransport.Send(url, method, uploadHandler.data, uploadHandler.contentType);
			return new UnityWebRequestAsyncOperation { m_poll = Poll };
		}

		bool Poll()
		{
			if (m_result == null && m_task.IsCompleted)
			{
				m_result = m_task.Result;
				downloadHandler.m_data = m_result.m_data;
			}
			return m_result != null;
		}

		public string error
		{
			get
			{
				if (!Poll())
					return null;
				if (m_result.m_networkError != null)
					return m_result.m_networkError;
				return m_result.m_code >= 400 ? "HTTP/1.1 " + m_result.m_code + " " + ReasonPhrase(m_result.m_code) : null;
			}
		}
		#endregion

		internal static string ReasonPhrase(long code)
		{
			return System.Text.RegularExpressions.Regex.Replace(((HttpStatusCode)code).ToString(), "(?<=[a-z])(?=[A-Z])", " ");
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
	}

	public abstract class DownloadHandler
	{
		internal byte[] m_data;

		public byte[] data { get { return m_data; } }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public abstract class UploadHandler
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
			contentType = "application/octet-stream";
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.Networking;

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly System.Threading.Tasks.Task<WebResult> m_task;
		readonly string m_url;
		readonly bool m_bundleOnly;
		WebResult m_result;
		AssetBundle m_assetBundle;

		public WWW(string url)
		{
			m_url = url;
			m_task = WebTransport.Send(url, "GET", null, null);
		}

		// A bundle cached under this hash loads without a request; a downloaded one is cached once it reads as a bundle.
		WWW(string url, Hash128 hash)
		{
			m_url = url;
			m_bundleOnly = true;
			byte[] cached = Caching.Find(url, hash);
			m_task = cached != null ? System.Threading.Tasks.Task.FromResult(new WebResult { m_code = 200, m_data = cached })
				: WebTransport.Send(url, "GET", null, null).ContinueWith(t =>
				{
					if (t.Result.m_networkError == null && t.Result.m_code < 400 && AssetBundle.Read(t.Result.m_data, null) != null)
						Caching.Keep(url, hash, t.Result.m_data);
					return t.Result;
				});
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, new Hash128(0, (ulong)version)); }
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url, hash); }

		public override bool keepWaiting { get { return !isDone; } }
		public bool isDone
		{
			get
			{
				if (m_result == null && m_task.IsCompleted)
					m_result = m_task.Result;
				return m_result != null;
			}
		}
		/// <summary>
		/// Like AsyncOperation here, this only ever reports 0 or 1, not the partial download
		/// progress that Unity gives.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_result.m_data) : string.Empty; } }
		public string error
		{
			get
			{
				if (!isDone)
					return null;
				if (m_result.m_networkError != null)
					return m_result.m_networkError;
				if (m_result.m_code >= 400)
					return m_result.m_code + " " + UnityWebRequest.ReasonPhrase(m_result.m_code);
				return m_bundleOnly && assetBundle == null ? "The AssetBundle '" + m_url + "' can't be loaded because it was not built with the right version or build target." : null;
			}
		}
		// Read once from the downloaded bytes; null while loading, after an error, or when the bytes are not a bundle.
		public AssetBundle assetBundle
		{
			get
			{
				if (ReferenceEquals(m_assetBundle, null) && isDone && m_result.m_networkError == null && m_result.m_code < 400)
					m_assetBundle = AssetBundle.Read(m_result.m_data, System.IO.Path.GetFileName(m_url.Split('?')[0]));
				return m_assetBundle;
			}
		}
		public void Dispose() { }
	}
}
