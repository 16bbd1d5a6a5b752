/*
 * Maps English interface text to Portuguese through one static dictionary, built the first time it
 * is asked for.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public partial class GNLocalizationPortuguese : MonoBehaviour{
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// Only the first call fills the table, so every caller gets the same instance back, and
		// any change a caller makes is seen by all the others.
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "Toque para começar" },
				{ "PLAY", "JOGAR" },
				{ "ARCHIVES", "ARQUIVOS" },
				{ "CONNECT", "CONECTAR" },
				{ "THE ARCHIVES", "OS ARQUIVOS" },
				{ "STAY CONNECTED", "FIQUE CONECTADO" },
				{ "Are You Sure?", "Tem certeza?" },
				{ "Confirm", "Confirmar" },
				{ "Cancel", "Cancelar" },
			};
		}
		return strings;
	}
}
