// Stand-in for UnityEngine.Networking (UnityWebRequest, UnityWebRequestAsyncOperation, DownloadHandler,
// DownloadHandlerBuffer) (Unity engine is not available here). No request leaves the machine: StandInServers routes each
// request by host to a registered stand-in server (stubs/Services); an unknown host fails like a network error.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine.Networking
{
	// Marks a stand-in server class whose static constructor registers it; StandInServers runs those constructors first.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class StandInServerAttribute : Attribute { }

	public static class StandInServers
	{
		public delegate long Handler(string method, string url, string body, out string responseText);

		static readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);

		static StandInServers()
		{
			foreach (Type t in typeof(StandInServers).Assembly.GetTypes())
				if (t.GetCustomAttribute<StandInServerAttribute>() != null)
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		}

		public static void Register(string host, Handler handler) { lock (handlers) handlers[host] = handler; }
		public static void Unregister(string host) { lock (handlers) handlers.Remove(host); }

		internal static Handler Find(string host)
		{
			lock (handlers) { Handler h; return host != null && handlers.TryGetValue(host, out h) ? h : null; }
		}
	}

	public class DownloadHandler : IDisposable
	{
		protected byte[] bytes;
		public byte[] data { get { return bytes; } }
		public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get; internal set; }
		internal void Receive(byte[] received) { bytes = received; isDone = true; }
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public sealed class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		string requestBody;
		UnityWebRequestAsyncOperation operation;

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }
		public bool isDone { get { return operation != null && operation.isDone; } }

		public UnityWebRequest() { method = kHttpVerbGET; }
		public UnityWebRequest(string url) : this() { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
		}

		// As Unity: the string is URL-encoded and sent as application/x-www-form-urlencoded.
		public static UnityWebRequest Post(string uri, string postData)
		{
			UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer() };
			request.requestBody = WWW.EscapeURL(postData);
			request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			return request;
		}

		public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }
		public string GetRequestHeader(string name) { string v; return requestHeaders.TryGetValue(name, out v) ? v : null; }

		public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

		// The stand-in server answers at once; a coroutine yielding the operation resumes on the next frame.
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be changed");
			operation = new UnityWebRequestAsyncOperation { webRequest = this };
			Perform();
			operation.Complete();
			return operation;
		}

		void Perform()
		{
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				Fail("Malformed URL");
				return;
			}
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Fail("Cannot connect to destination host");
				return;
			}
			StandInServers.Handler handler = StandInServers.Find(uri.Host);
			if (handler == null)
			{
				Fail("Cannot resolve destination host");
				return;
			}
			string responseText;
			long code;
			try { code = handler(method ?? kHttpVerbGET, url, requestBody, out responseText); }
			catch (Exception e)
			{
				Debug.LogException(e);
				code = 500;
				responseText = null;
			}
			responseCode = code;
			if (code >= 400) error = "HTTP/1.1 " + code + " " + Reason(code);
			if (downloadHandler != null) downloadHandler.Receive(responseText == null ? new byte[0] : Encoding.UTF8.GetBytes(responseText));
		}

		void Fail(string message)
		{
			isNetworkError = true;
			error = message;
			responseCode = 0;
		}

		static string Reason(long code)
		{
			switch (code)
			{
				case 400: return "Bad Request";
				case 401: return "Unauthorized";
				case 403: return "Forbidden";
				case 404: return "Not Found";
				case 500: return "Internal Server Error";
				case 503: return "Service Unavailable";
				default: return "Error";
			}
		}

		public void Abort() { }
		public void Dispose() { }
	}
}
