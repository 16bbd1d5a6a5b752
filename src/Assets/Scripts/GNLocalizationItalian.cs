using System.Collections.Generic;
using UnityEngine;

// Italian strings, keyed by the English text.
public partial class GNLocalizationItalian : MonoBehaviour {
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "Tocca per iniziare" },
				{ "PLAY", "GIOCA" },
				{ "ARCHIVES", "ARCHIVI" },
				{ "CONNECT", "CONNETTITI" },
				{ "THE ARCHIVES", "GLI ARCHIVI" },
				{ "STAY CONNECTED", "RESTA IN CONTATTO" },
				{ "Are You Sure?", "Sei sicuro?" },
				{ "Confirm", "Conferma" },
				{ "Cancel", "Annulla" },
			};
		}
		return strings;
	}
}
