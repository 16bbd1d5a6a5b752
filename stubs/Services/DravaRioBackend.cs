// Stand-in for the DravaRio publisher backend the SDK posts to: device registration (register.dravario.example) and
// receipt upload (receipts.dravario.example). Registered with UnityEngine.Networking.StandInServers, so no request leaves
// the machine. Each server takes what it is sent and answers as the backend does: registration hands out a stable
// device id (tpdid) per install key, flags installs listed in TestDevices; the receipt server stores each receipt once by
// transaction id and rejects a request without transaction id or receipt (400).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Services
{
	[StandInServer]
	public static class DravaRioBackend
	{
		public const string RegistrationHost = "register.dravario.example";
		public const string ReceiptHost = "receipts.dravario.example";

		// install key -> tpdid
		public static readonly Dictionary<string, string> Devices = new Dictionary<string, string>();
		// install keys of the publisher's test devices (tests may add)
		public static readonly HashSet<string> TestDevices = new HashSet<string>();
		// transaction id -> receipt payload, in arrival order
		public static readonly List<KeyValuePair<string, string>> Receipts = new List<KeyValuePair<string, string>>();

		static DravaRioBackend()
		{
			StandInServers.Register(RegistrationHost, Register);
			StandInServers.Register(ReceiptHost, UploadReceipt);
		}

		private static Dictionary<string, object> ReadJson(string body)
		{
			if (string.IsNullOrEmpty(body)) return null;
			string text = body.TrimStart().StartsWith("{") ? body : WWW.UnEscapeURL(body);
			return SwrveUnityMiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
		}

		private static string Str(Dictionary<string, object> d, string key)
		{
			object v;
			return d != null && d.TryGetValue(key, out v) && v != null ? v.ToString() : null;
		}

		private static long Register(string method, string url, string body, out string responseText)
		{
			Stopwatch watch = Stopwatch.StartNew();
			Dictionary<string, object> envelope = method == "POST" ? ReadJson(body) : null;
			Dictionary<string, object> reg = null;
			try { reg = ReadJson(Encoding.UTF8.GetString(Convert.FromBase64String(Str(envelope, "data") ?? ""))); }
			catch (FormatException) { }
			string installKey = Str(reg, "install_key");
			if (string.IsNullOrEmpty(installKey))
			{
				responseText = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> {
					{ "tpdid", "" }, { "test_device", false }, { "message", "" }, { "error", "registration data without install_key" },
					{ "duration", (double)watch.Elapsed.TotalMilliseconds } });
				return 400;
			}
			string tpdid;
			bool known;
			lock (Devices)
			{
				known = Devices.TryGetValue(installKey, out tpdid);
				if (!known)
				{
					string sent = Str(reg, "tpdid");
					tpdid = string.IsNullOrEmpty(sent) ? Guid.NewGuid().ToString() : sent;
					Devices[installKey] = tpdid;
				}
			}
			responseText = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "tpdid", tpdid }, { "test_device", TestDevices.Contains(installKey) },
				{ "message", known ? "Device already registered" : "Device registered" }, { "error", "" },
				{ "duration", (double)watch.Elapsed.TotalMilliseconds } });
			return 200;
		}

		private static long UploadReceipt(string method, string url, string body, out string responseText)
		{
			Dictionary<string, object> data = method == "POST" ? ReadJson(body) : null;
			string transactionId = Str(data, "transaction_id");
			string receipt = Str(data, "receipt");
			if (string.IsNullOrEmpty(transactionId) || string.IsNullOrEmpty(receipt))
			{
				responseText = "{\"status\":\"error\",\"error\":\"transaction_id and receipt required\"}";
				return 400;
			}
			bool duplicate;
			lock (Receipts)
			{
				duplicate = Receipts.Exists(r => r.Key == transactionId);
				if (!duplicate)
					Receipts.Add(new KeyValuePair<string, string>(transactionId, receipt));
			}
			responseText = SwrveUnityMiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "status", duplicate ? "duplicate" : "ok" }, { "transaction_id", transactionId } });
			return 200;
		}
	}
}
