// Stand-in for the UTC time server that the DravaRio SDK's TPTimeKeeper asks (GET https://utctime.example):
// answers the current Unix time in milliseconds as plain text, the format TPTimeKeeper parses with Convert.ToDouble.
using System;
using System.Globalization;
using UnityEngine.Networking;

namespace StandInServices
{
	[StandInServer]
	public static class UtcTimeServer
	{
		public const string Host = "utctime.example";

		// Requests answered so far (tests look at it).
		public static int requestCount;

		static UtcTimeServer()
		{
			StandInServers.Register(Host, Handle);
		}

		static long Handle(string method, string url, string body, out string responseText)
		{
			if (method != "GET")
			{
				responseText = "method not allowed";
				return 405;
			}
			requestCount++;
			long millis = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
			responseText = millis.ToString(CultureInfo.InvariantCulture);
			return 200;
		}
	}
}
