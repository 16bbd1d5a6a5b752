using System.Collections.Generic;
using UnityEngine;

// Japanese strings, keyed by the English text.
public partial class GNLocalizationJapanese : MonoBehaviour {
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "テラジェネシス" },
				{ "Tap to Start", "タップして開始" },
				{ "PLAY", "プレイ" },
				{ "ARCHIVES", "アーカイブ" },
				{ "CONNECT", "つながる" },
				{ "THE ARCHIVES", "アーカイブ" },
				{ "STAY CONNECTED", "つながりを保とう" },
				{ "Are You Sure?", "よろしいですか？" },
				{ "Confirm", "決定" },
				{ "Cancel", "キャンセル" },
			};
		}
		return strings;
	}
}
