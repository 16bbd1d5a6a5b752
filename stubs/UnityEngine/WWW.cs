// Stand-in for UnityEngine's (obsolete) WWW class, only its URL escaping helpers (Unity engine is not available here):
// Unity's WWWTranscoder rules: UTF-8, space as '+', reserved and non-printable bytes as lowercase %xx.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s == "") return "";
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				if (b == (byte)' ') sb.Append('+');
				else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }

		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			List<byte> bytes = new List<byte>();
			byte[] raw = Encoding.UTF8.GetBytes(s);
			for (int i = 0; i < raw.Length; i++)
			{
				byte b = raw[i];
				if (b == (byte)'+') bytes.Add((byte)' ');
				else if (b == (byte)'%' && i + 2 < raw.Length && IsHex(raw[i + 1]) && IsHex(raw[i + 2]))
				{
					bytes.Add((byte)(Hex(raw[i + 1]) * 16 + Hex(raw[i + 2])));
					i += 2;
				}
				else bytes.Add(b);
			}
			return e.GetString(bytes.ToArray());
		}

		static bool IsHex(byte c) { return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'); }
		static int Hex(byte c) { return c <= '9' ? c - '0' : (c | 0x20) - 'a' + 10; }
	}
}
