/*
 * Finds the string for a key in the dictionary for the device language, falling back to the key
 * itself when it is missing. It then fills printf-style placeholders with the given values, turns
 * literal "\n" into line breaks and adds a space after certain full-width punctuation.
 */
using UnityEngine;
using System.Collections.Generic;

public class GNLocalization : MonoBehaviour {

	public static string stringForKey(string key, params string[] variables) {
        string userLanguage = Application.systemLanguage.ToString();
        // Remaps the plain Chinese system language to the name that localizedStrings checks for.
        if (userLanguage == SystemLanguage.Chinese.ToString()) {
            userLanguage = "ChineseSimplified";
        }
		Dictionary<string, string> stringDict = localizedStrings(userLanguage);
		string result = string.Empty;

		if (stringDict.ContainsKey(key)) {
			result = stringDict[key];
		} else {
			result = key;
		}

		#region Stuff for handling percents and numbers

		if (variables != null) {
			List<string> variableOptions = new List<string>() { "%@", "%d", "%f", "%.0f", "%.1f", "%.2f", "%lu" };

			int numberedIndex = key.IndexOf("%1$");
			if (numberedIndex >= 0) {
				// Numbered placeholders are looked for in the key but replaced in the result, so a
				// translation may reorder them. Key "%1$@ has %2$d" with {"Mars","3"} fills %1$@
				// with Mars and %2$d with 3, wherever the translation puts them.
				for (int i = 1; i < variables.Length + 1; i++) {
					foreach (string variableOption in variableOptions) {
						string foundString = "%" + i.ToString() + "$" + variableOption.Substring(1);
						int foundIndex = key.IndexOf(foundString);
						if (foundIndex >= 0) {
							result = result.ReplaceFirst(new List<string>() { foundString }, variables[i - 1]);
							break;
						}
					}
				}
			} else {
				// Without numbering, each value gets one ReplaceFirst call, in argument order.
				foreach (string variable in variables) {
					result = result.ReplaceFirst(variableOptions, variable);
				}
			}
		}
        
        // Runs after substitution, so "%%" in a supplied value is collapsed too.
        result = result.Replace("%%", "%");
        result = result.Replace("\\n", "\n");
        // Applies for every language, replacing the full-width comma, exclamation and question
        // marks with ASCII ones plus a space.
        result = result.Replace("、", "、 ");
        result = result.Replace("，", ", ");
        result = result.Replace("。", "。 ");
        result = result.Replace("！", "! ");
        result = result.Replace("？", "? ");
        result = result.Replace("ー", "ー ");

		#endregion

		return result;
	}
	
	/// <summary>
	/// Any language not listed, including a null or unknown name, gets the English table.
	/// </summary>
	public static Dictionary<string, string> localizedStrings(string language) {
		if (language == SystemLanguage.Japanese.ToString()) {
			return GNLocalizationJapanese.localizedStrings();
		} else if (language == "ChineseSimplified") {
			return GNLocalizationChineseSimplified.localizedStrings();
		} else if (language == SystemLanguage.Korean.ToString()) {
			return GNLocalizationKorean.localizedStrings();
		} else if (language == SystemLanguage.German.ToString()) {
			return GNLocalizationGerman.localizedStrings();
		} else if (language == SystemLanguage.French.ToString()) {
			return GNLocalizationFrench.localizedStrings();
		} else if (language == SystemLanguage.Italian.ToString()) {
			return GNLocalizationItalian.localizedStrings();
		} else if (language == SystemLanguage.Russian.ToString()) {
			return GNLocalizationRussian.localizedStrings();
		} else if (language == SystemLanguage.Spanish.ToString()) {
			return GNLocalizationSpanish.localizedStrings();
		} else if (language == SystemLanguage.Portuguese.ToString()) {
			return GNLocalizationPortuguese.localizedStrings();
		} else {
			return GNLocalizationEnglish.localizedStrings();
		}
	}
}
