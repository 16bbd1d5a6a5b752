/*
 * Maps English interface text keys to Spanish strings, building the table once and sharing it
 * across all callers.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GNLocalizationSpanish : MonoBehaviour
{
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// The table is built only on the first call, while the field is still null.
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "Toca para empezar" },
				{ "PLAY", "JUGAR" },
				{ "ARCHIVES", "ARCHIVOS" },
				{ "CONNECT", "CONECTAR" },
				{ "THE ARCHIVES", "LOS ARCHIVOS" },
				{ "STAY CONNECTED", "MANTENTE CONECTADO" },
				{ "Are You Sure?", "¿Estás seguro?" },
				{ "Confirm", "Confirmar" },
				{ "Cancel", "Cancelar" },
			};
		}
		// Every call returns the same dictionary object, so any changes a caller makes show up in
		// later lookups.
		return strings;
	}
}
