/*
 * Supplies one shared table that maps English interface text to Korean, which callers read by
 * English key through the static accessor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class GNLocalizationKorean : UnityEngine.MonoBehaviour {
	public GNLocalizationKorean() {
	}

	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// The table is built on the first call and the same instance is returned after that, so
		// any change a caller makes is seen by every later caller.
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "테라제네시스" },
				{ "Tap to Start", "탭하여 시작" },
				{ "PLAY", "플레이" },
				{ "ARCHIVES", "기록 보관소" },
				{ "CONNECT", "연결" },
				{ "THE ARCHIVES", "기록 보관소" },
				{ "STAY CONNECTED", "소식 받기" },
				{ "Are You Sure?", "확실합니까?" },
				{ "Confirm", "확인" },
				{ "Cancel", "취소" },
			};
		}
		return strings;
	}
}
