/*
 * Maps English interface text to German display strings through one lazily built table shared by
 * every caller.
 */
using System.Collections.Generic;
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;

public partial class GNLocalizationGerman : MonoBehaviour {
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// Built only on the first call; later calls return the same instance, so caller edits to
		// it persist.
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "Zum Starten tippen" },
				{ "PLAY", "SPIELEN" },
				{ "ARCHIVES", "ARCHIV" },
				{ "CONNECT", "VERBINDEN" },
				{ "THE ARCHIVES", "DAS ARCHIV" },
				{ "STAY CONNECTED", "BLEIB IN VERBINDUNG" },
				{ "Are You Sure?", "Bist du sicher?" },
				{ "Confirm", "Bestätigen" },
				{ "Cancel", "Abbrechen" },
			};
		}
		return strings;
	}
}
