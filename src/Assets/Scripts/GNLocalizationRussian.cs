using System.Collections.Generic;
using UnityEngine;

// Russian strings, keyed by the English text.
public partial class GNLocalizationRussian : MonoBehaviour {
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "ТЕРРАГЕНЕЗИС" },
				{ "Tap to Start", "Коснитесь, чтобы начать" },
				{ "PLAY", "ИГРАТЬ" },
				{ "ARCHIVES", "АРХИВ" },
				{ "CONNECT", "СВЯЗЬ" },
				{ "THE ARCHIVES", "АРХИВ" },
				{ "STAY CONNECTED", "ОСТАВАЙТЕСЬ НА СВЯЗИ" },
				{ "Are You Sure?", "Вы уверены?" },
				{ "Confirm", "Подтвердить" },
				{ "Cancel", "Отмена" },
			};
		}
		return strings;
	}
}
