/*
 * Returns a shared static string-to-string dictionary, creating an empty one the first time it is
 * requested.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GNLocalizationEnglish : MonoBehaviour
{
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// Created lazily, so callers never get null even before any entries exist.
		if (strings == null) {
			strings = new Dictionary<string, string>();
		}
		return strings;
	}
}
