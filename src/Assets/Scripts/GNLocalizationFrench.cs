using System.Collections.Generic;
using UnityEngine;

// French strings, keyed by the English text.
public partial class GNLocalizationFrench : MonoBehaviour {
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "Touchez pour commencer" },
				{ "PLAY", "JOUER" },
				{ "ARCHIVES", "ARCHIVES" },
				{ "CONNECT", "CONNEXION" },
				{ "THE ARCHIVES", "LES ARCHIVES" },
				{ "STAY CONNECTED", "RESTONS CONNECTÉS" },
				{ "Are You Sure?", "Êtes-vous sûr ?" },
				{ "Confirm", "Confirmer" },
				{ "Cancel", "Annuler" },
			};
		}
		return strings;
	}
}
