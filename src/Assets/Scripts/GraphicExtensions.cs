using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

// UIView / NSString / NSArray / NSDate idioms as extension methods.
// Frames: UI objects are anchored top-left in their parent, y runs down as negative anchored values
// (a y given as a distance down is used as -|y|); getters return anchored values (top() <= 0).
public static class GraphicExtensions
{
	/*---------------------------------------------*
	 * Frame
	 *---------------------------------------------*/

	static RectTransform rectTransformOf(GameObject g)
	{
		RectTransform rect = g.GetComponent<RectTransform>();
		if (rect == null) {
			rect = g.AddComponent<RectTransform>();
		}
		return rect;
	}

	// The size the anchors add to sizeDelta (non-zero only for stretched anchors).
	static Vector2 stretchOf(RectTransform rect)
	{
		RectTransform parentRect = rect.parent as RectTransform;
		if (parentRect == null || (rect.anchorMin.x == rect.anchorMax.x && rect.anchorMin.y == rect.anchorMax.y)) {
			return Vector2.zero;
		}
		Rect parentBounds = parentRect.rect;
		return new Vector2(parentBounds.width * (rect.anchorMax.x - rect.anchorMin.x), parentBounds.height * (rect.anchorMax.y - rect.anchorMin.y));
	}

	// A y given as a distance down from the parent's top, with either sign, as an anchored y (-|y|, never -0).
	internal static float downward(float y)
	{
		return y == 0 ? 0f : Mathf.Abs(y) * -1;
	}

	// Frame as (left, top, width, height) in anchored units: top is the anchored y of the upper edge.
	static CGRect anchoredFrame(RectTransform rect)
	{
		Vector2 size = rect.sizeDelta + stretchOf(rect);
		float left = rect.anchoredPosition.x - rect.pivot.x * size.x;
		float top = rect.anchoredPosition.y + (1f - rect.pivot.y) * size.y;
		return new CGRect(left, top, size.x, size.y);
	}

	// Places the rect with its upper-left corner at (left, top) (raw anchored values) and the given size, keeping anchors and pivot.
	internal static void setAnchoredFrame(RectTransform rect, float left, float top, float width, float height)
	{
		rect.sizeDelta = new Vector2(width, height) - stretchOf(rect);
		rect.anchoredPosition = new Vector2(left + rect.pivot.x * width, top - (1f - rect.pivot.y) * height);
	}

	public static float left(this GameObject g)
	{
		return anchoredFrame(rectTransformOf(g)).x;
	}

	public static float right(this GameObject g)
	{
		CGRect frame = anchoredFrame(rectTransformOf(g));
		return frame.x + frame.width;
	}

	public static float top(this GameObject g)
	{
		return anchoredFrame(rectTransformOf(g)).y;
	}

	public static float bottom(this GameObject g)
	{
		CGRect frame = anchoredFrame(rectTransformOf(g));
		return frame.y - frame.height;
	}

	public static float width(this GameObject g)
	{
		return anchoredFrame(rectTransformOf(g)).width;
	}

	public static float height(this GameObject g)
	{
		return anchoredFrame(rectTransformOf(g)).height;
	}

	public static Vector2 center(this GameObject g)
	{
		CGRect frame = anchoredFrame(rectTransformOf(g));
		return new Vector2(frame.x + frame.width / 2f, frame.y - frame.height / 2f);
	}

	public static CGRect frame(this GameObject g)
	{
		return anchoredFrame(rectTransformOf(g));
	}

	public static void setLeft(this GameObject g, float x)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, x, frame.y, frame.width, frame.height);
	}

	// Moves the object so that its right edge is at x (the width stays).
	public static void setRight(this GameObject g, float x)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, x - frame.width, frame.y, frame.width, frame.height);
	}

	public static void setTop(this GameObject g, float y)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, frame.x, downward(y), frame.width, frame.height);
	}

	// Moves the object so that its lower edge is at y (the height stays).
	public static void setBottom(this GameObject g, float y)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, frame.x, downward(y) + frame.height, frame.width, frame.height);
	}

	public static void setWidth(this GameObject g, float width)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, frame.x, frame.y, Mathf.Abs(width), frame.height);
	}

	public static void setHeight(this GameObject g, float height)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, frame.x, frame.y, frame.width, Mathf.Abs(height));
	}

	public static void setCenter(this GameObject g, Vector2 center)
	{
		RectTransform rect = rectTransformOf(g);
		CGRect frame = anchoredFrame(rect);
		setAnchoredFrame(rect, center.x - frame.width / 2f, downward(center.y) + frame.height / 2f, frame.width, frame.height);
	}

	/*---------------------------------------------*
	 * Children
	 *---------------------------------------------*/

	// Direct child with that name, or null.
	public static GameObject GetChildGameObject(this GameObject g, string name)
	{
		if (g == null) {
			return null;
		}
		foreach (Transform child in g.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}

	// Descendant with that name (nearest level first), or null. The "tags" of this project are object names.
	public static GameObject GetChildWithTag(this GameObject g, string name)
	{
		if (g == null) {
			return null;
		}
		Queue<Transform> level = new Queue<Transform>();
		level.Enqueue(g.transform);
		while (level.Count > 0) {
			Transform current = level.Dequeue();
			foreach (Transform child in current) {
				if (child.name == name) {
					return child.gameObject;
				}
				level.Enqueue(child);
			}
		}
		return null;
	}

	public static bool HasChildWithTag(this GameObject g, string name)
	{
		return g.GetChildWithTag(name) != null;
	}

	public static void RemoveAllChildren(this GameObject g)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in g.transform) {
			children.Add(child.gameObject);
		}
		foreach (GameObject child in children) {
			UnityEngine.Object.Destroy(child);
		}
	}

	static readonly string[] outlineNames = new string[] { "Outline-Top", "Outline-Right", "Outline-Bottom", "Outline-Left" };

	// Blue glow border (1 px, 2 px when thick) as four children that follow the object's size.
	public static void addOutline(this GameObject g, bool thick = false)
	{
		if (g.GetChildGameObject("Outline-Top") != null) {
			return;
		}
		float border = thick ? 2f : 1f;
		for (int i = 0; i < outlineNames.Length; i++) {
			GameObject line = new GameObject(outlineNames[i], typeof(RectTransform), typeof(Image));
			line.transform.SetParent(g.transform, false);
			RectTransform rect = line.GetComponent<RectTransform>();
			if (i == 0) {
				rect.anchorMin = new Vector2(0, 1);
				rect.anchorMax = new Vector2(1, 1);
				rect.pivot = new Vector2(0.5f, 1);
				rect.sizeDelta = new Vector2(0, border);
			} else if (i == 1) {
				rect.anchorMin = new Vector2(1, 0);
				rect.anchorMax = new Vector2(1, 1);
				rect.pivot = new Vector2(1, 0.5f);
				rect.sizeDelta = new Vector2(border, 0);
			} else if (i == 2) {
				rect.anchorMin = new Vector2(0, 0);
				rect.anchorMax = new Vector2(1, 0);
				rect.pivot = new Vector2(0.5f, 0);
				rect.sizeDelta = new Vector2(0, border);
			} else {
				rect.anchorMin = new Vector2(0, 0);
				rect.anchorMax = new Vector2(0, 1);
				rect.pivot = new Vector2(0, 0.5f);
				rect.sizeDelta = new Vector2(border, 0);
			}
			rect.anchoredPosition = Vector2.zero;
			line.GetComponent<Image>().color = GNConstants.GNColorBlueGlow;
		}
	}

	// Removes the border at once, so that an outline added again in the same frame is not mistaken for the old one.
	public static void removeOutline(this GameObject g)
	{
		foreach (string outlineName in outlineNames) {
			GameObject line = g.GetChildGameObject(outlineName);
			while (line != null) {
				UnityEngine.Object.DestroyImmediate(line);
				line = g.GetChildGameObject(outlineName);
			}
		}
	}

	/*---------------------------------------------*
	 * 3-D animations (world transform)
	 *---------------------------------------------*/

	static float easeInOut(float t)
	{
		t = Mathf.Clamp01(t);
		return t * t * (3f - 2f * t);
	}

	public static IEnumerator animatePosition(this GameObject g, Vector3 to, float seconds)
	{
		if (g == null) {
			yield break;
		}
		Vector3 from = g.transform.position;
		float elapsed = 0f;
		while (elapsed < seconds) {
			g.transform.position = Vector3.Lerp(from, to, easeInOut(elapsed / seconds));
			yield return null;
			if (g == null) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		g.transform.position = to;
	}

	static float shortestAngle(float from, float to)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f) {
			delta -= 360f;
		} else if (delta < -180f) {
			delta += 360f;
		}
		return delta;
	}

	public static IEnumerator animateRotation(this GameObject g, Vector3 eulerTo, float seconds)
	{
		if (g == null) {
			yield break;
		}
		Vector3 from = g.transform.eulerAngles;
		Vector3 delta = new Vector3(shortestAngle(from.x, eulerTo.x), shortestAngle(from.y, eulerTo.y), shortestAngle(from.z, eulerTo.z));
		float elapsed = 0f;
		while (elapsed < seconds) {
			g.transform.eulerAngles = from + delta * easeInOut(elapsed / seconds);
			yield return null;
			if (g == null) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		g.transform.eulerAngles = eulerTo;
	}

	public static IEnumerator animateScale(this GameObject g, float scale, float seconds)
	{
		if (g == null) {
			yield break;
		}
		Vector3 from = g.transform.localScale;
		Vector3 to = new Vector3(scale, scale, scale);
		float elapsed = 0f;
		while (elapsed < seconds) {
			g.transform.localScale = Vector3.Lerp(from, to, easeInOut(elapsed / seconds));
			yield return null;
			if (g == null) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		g.transform.localScale = to;
	}

	public static IEnumerator animateCameraScale(Camera cam, float orthographicSize, float seconds)
	{
		if (cam == null) {
			yield break;
		}
		float from = cam.orthographicSize;
		float elapsed = 0f;
		while (elapsed < seconds) {
			cam.orthographicSize = Mathf.Lerp(from, orthographicSize, easeInOut(elapsed / seconds));
			yield return null;
			if (cam == null) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		cam.orthographicSize = orthographicSize;
	}

	/*---------------------------------------------*
	 * Colours and textures
	 *---------------------------------------------*/

	public static Color colorWithAlpha(this Color c, float alpha)
	{
		return new Color(c.r, c.g, c.b, alpha);
	}

	// UIColor.lightGrayColor
	public static Color lightGray(this Color c)
	{
		return new Color(2f / 3f, 2f / 3f, 2f / 3f, 1f);
	}

	// UIColor.darkGrayColor
	public static Color darkGray(this Color c)
	{
		return new Color(1f / 3f, 1f / 3f, 1f / 3f, 1f);
	}

	// Same hue and saturation, 75% of the brightness.
	public static Color darkerColor(this Color c)
	{
		return new Color(c.r * 0.75f, c.g * 0.75f, c.b * 0.75f, c.a);
	}

	// The pixels of the region (in pixel coordinates, origin bottom-left), clamped to the texture.
	public static Texture2D cropAtRect(this Texture2D tex, Rect pixels)
	{
		int x0 = Mathf.FloorToInt(pixels.x);
		int y0 = Mathf.FloorToInt(pixels.y);
		int x1 = x0 + Mathf.RoundToInt(pixels.width);
		int y1 = y0 + Mathf.RoundToInt(pixels.height);
		x0 = Mathf.Clamp(x0, 0, tex.width - 1);
		y0 = Mathf.Clamp(y0, 0, tex.height - 1);
		x1 = Mathf.Clamp(x1, x0 + 1, tex.width);
		y1 = Mathf.Clamp(y1, y0 + 1, tex.height);

		Texture2D cropped = new Texture2D(x1 - x0, y1 - y0);
		cropped.SetPixels(tex.GetPixels(x0, y0, x1 - x0, y1 - y0));
		cropped.Apply();
		return cropped;
	}

	public static Color AverageColorFromTexture(this Texture2D tex)
	{
		Color[] pixels = tex.GetPixels();
		if (pixels.Length == 0) {
			return Color.clear;
		}
		float r = 0f, g = 0f, b = 0f, a = 0f;
		foreach (Color pixel in pixels) {
			r += pixel.r;
			g += pixel.g;
			b += pixel.b;
			a += pixel.a;
		}
		float count = pixels.Length;
		return new Color(r / count, g / count, b / count, a / count);
	}

	/*---------------------------------------------*
	 * Strings
	 *---------------------------------------------*/

	static bool isDigit(char c)
	{
		return c >= '0' && c <= '9';
	}

	// NSString-style lenient number: the leading number of the string (after white space), 0 if none.
	// Accepts grouping as written by ToString("N0") in the current culture ("1,234", "1.234", "1 234")
	// and decimals with either separator ("0.5", "0,5").
	static double leadingNumber(string s)
	{
		if (string.IsNullOrEmpty(s)) {
			return 0;
		}
		NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
		string groupSeparator = format.NumberGroupSeparator;
		string decimalSeparator = format.NumberDecimalSeparator;

		int i = 0;
		while (i < s.Length && char.IsWhiteSpace(s[i])) {
			i++;
		}
		bool negative = false;
		if (i < s.Length && (s[i] == '+' || s[i] == '-' || s[i] == '\u2212')) {
			negative = s[i] != '+';
			i++;
		}

		// Digits with '.' / ',' marks (and the culture's other grouping characters) between them.
		StringBuilder digits = new StringBuilder();
		List<int> markPositions = new List<int>();
		List<char> marks = new List<char>();
		while (i < s.Length) {
			char c = s[i];
			if (isDigit(c)) {
				digits.Append(c);
				i++;
			} else if ((c == '.' || c == ',') && i + 1 < s.Length && isDigit(s[i + 1])) {
				markPositions.Add(digits.Length);
				marks.Add(c);
				i++;
			} else if ((groupSeparator.IndexOf(c) >= 0 || c == '\u00a0' || c == '\u202f' || c == '\'') && !char.IsLetter(c) && digits.Length > 0 && i + 1 < s.Length && isDigit(s[i + 1])) {
				i++;
			} else {
				break;
			}
		}
		if (digits.Length == 0) {
			double special;
			if (double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out special) || double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out special)) {
				return special;
			}
			return 0;
		}

		// Which mark is the decimal point: the last one when both kinds appear; a single mark is grouping only
		// when it is the culture's group separator followed by exactly three digits; repeated marks are grouping.
		int decimalIndex = -1;
		if (marks.Count > 0) {
			char lastMark = marks[marks.Count - 1];
			int sameKind = 0;
			bool mixed = false;
			foreach (char mark in marks) {
				if (mark == lastMark) {
					sameKind++;
				} else {
					mixed = true;
				}
			}
			if (mixed) {
				decimalIndex = marks.Count - 1;
			} else if (sameKind == 1) {
				int digitsAfter = digits.Length - markPositions[0];
				bool looksGrouped = groupSeparator == lastMark.ToString() && decimalSeparator != lastMark.ToString() && digitsAfter == 3;
				if (!looksGrouped) {
					decimalIndex = 0;
				}
			}
		}

		string number = digits.ToString();
		if (decimalIndex >= 0) {
			int position = markPositions[decimalIndex];
			number = number.Substring(0, position) + "." + number.Substring(position);
		}

		// Exponent ("1E+20").
		if (i + 1 < s.Length && (s[i] == 'E' || s[i] == 'e')) {
			int j = i + 1;
			string exponent = string.Empty;
			if (s[j] == '+' || s[j] == '-') {
				exponent += s[j];
				j++;
			}
			int exponentDigits = 0;
			while (j < s.Length && isDigit(s[j])) {
				exponent += s[j];
				j++;
				exponentDigits++;
			}
			if (exponentDigits > 0) {
				number += "E" + exponent;
			}
		}

		double value;
		if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
			return 0;
		}
		return negative ? -value : value;
	}

	public static double doubleValue(this string s)
	{
		return leadingNumber(s);
	}

	public static float floatValue(this string s)
	{
		return (float)leadingNumber(s);
	}

	// Truncated towards zero, clamped to the int range.
	public static int intValue(this string s)
	{
		double value = leadingNumber(s);
		if (double.IsNaN(value)) {
			return 0;
		}
		if (value >= int.MaxValue) {
			return int.MaxValue;
		}
		if (value <= int.MinValue) {
			return int.MinValue;
		}
		return (int)value;
	}

	// NSString boolValue: true when the string starts (after white space, sign and zeros) with Y, y, T, t or a digit 1-9.
	public static bool boolValue(this string s)
	{
		if (string.IsNullOrEmpty(s)) {
			return false;
		}
		int i = 0;
		while (i < s.Length && char.IsWhiteSpace(s[i])) {
			i++;
		}
		if (i < s.Length && (s[i] == '+' || s[i] == '-')) {
			i++;
		}
		while (i < s.Length && s[i] == '0') {
			i++;
		}
		if (i >= s.Length) {
			return false;
		}
		char c = s[i];
		return c == 'Y' || c == 'y' || c == 'T' || c == 't' || (c >= '1' && c <= '9');
	}

	// First letter of every word upper case, the rest lower case.
	public static string capitalizedString(this string s)
	{
		if (string.IsNullOrEmpty(s)) {
			return s;
		}
		StringBuilder result = new StringBuilder(s.Length);
		bool wordStart = true;
		foreach (char c in s) {
			if (char.IsWhiteSpace(c)) {
				wordStart = true;
				result.Append(c);
			} else if (wordStart) {
				result.Append(char.ToUpperInvariant(c));
				wordStart = false;
			} else {
				result.Append(char.ToLowerInvariant(c));
			}
		}
		return result.ToString();
	}

	// Replaces the earliest occurrence of any of the tokens (the longest one when several start there).
	public static string ReplaceFirst(this string s, List<string> tokens, string value)
	{
		if (string.IsNullOrEmpty(s) || tokens == null) {
			return s;
		}
		int foundIndex = -1;
		string foundToken = null;
		foreach (string token in tokens) {
			if (string.IsNullOrEmpty(token)) {
				continue;
			}
			int index = s.IndexOf(token, StringComparison.Ordinal);
			if (index < 0) {
				continue;
			}
			if (foundIndex < 0 || index < foundIndex || (index == foundIndex && token.Length > foundToken.Length)) {
				foundIndex = index;
				foundToken = token;
			}
		}
		if (foundIndex < 0) {
			return s;
		}
		// A number in a "%.Nf" slot gets N decimals, as NSString formats it.
		double number;
		if (foundToken.EndsWith("f") && foundToken.Contains(".") && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
			value = number.ToString("F" + foundToken[foundToken.IndexOf('.') + 1], CultureInfo.InvariantCulture);
		}
		return s.Substring(0, foundIndex) + (value ?? string.Empty) + s.Substring(foundIndex + foundToken.Length);
	}

	const string randomCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

	// prefix followed by length random letters and digits.
	public static string RandomStringOfLength(string prefix, int length)
	{
		StringBuilder result = new StringBuilder(prefix ?? string.Empty);
		for (int i = 0; i < length; i++) {
			result.Append(randomCharacters[UnityEngine.Random.Range(0, randomCharacters.Length)]);
		}
		return result.ToString();
	}

	// prefix followed by the digits of number in numberBase (2-36).
	public static string formatNumberToBase(string prefix, int number, int numberBase)
	{
		const string digitCharacters = "0123456789abcdefghijklmnopqrstuvwxyz";
		if (numberBase < 2 || numberBase > digitCharacters.Length) {
			numberBase = 10;
		}
		long remaining = Math.Abs((long)number);
		string digits = string.Empty;
		do {
			digits = digitCharacters[(int)(remaining % numberBase)] + digits;
			remaining /= numberBase;
		} while (remaining > 0);
		return (prefix ?? string.Empty) + (number < 0 ? "-" : string.Empty) + digits;
	}

	/*---------------------------------------------*
	 * Numbers and dates
	 *---------------------------------------------*/

	public static string GNFormatCurrency(this double x)
	{
		return GNConstants.GNFormatCurrency(x);
	}

	public static string GNAddPlusIfNecessary(this double x)
	{
		return GNConstants.GNAddPlusIfNecessary(x);
	}

	// Seconds from now until the date (negative when it is past). Compared in UTC, so local and UTC dates both work.
	public static double timeIntervalSinceNow(this DateTime date)
	{
		return (date.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
	}

	public static double timeIntervalSinceDate(this DateTime date, DateTime other)
	{
		return (date.ToUniversalTime() - other.ToUniversalTime()).TotalSeconds;
	}

	// A date long before any game (the Unix epoch: it stays valid for ToFileTimeUtc and time-zone conversions).
	public static DateTime distantPast(this DateTime date)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}

	/*---------------------------------------------*
	 * Lists
	 *---------------------------------------------*/

	public static T randomObject<T>(this List<T> list)
	{
		if (list == null || list.Count == 0) {
			return default(T);
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static T randomObjectExcluding<T>(this List<T> list, T excluded)
	{
		if (list == null) {
			return default(T);
		}
		List<T> candidates = new List<T>();
		foreach (T item in list) {
			if (!EqualityComparer<T>.Default.Equals(item, excluded)) {
				candidates.Add(item);
			}
		}
		return candidates.randomObject();
	}

	// Fisher-Yates, in place.
	public static void shuffle<T>(this List<T> list)
	{
		if (list == null) {
			return;
		}
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	// A shuffled copy; the list itself is not changed.
	public static List<T> shuffledArray<T>(this List<T> list)
	{
		List<T> copy = list == null ? new List<T>() : new List<T>(list);
		copy.shuffle();
		return copy;
	}

	public static void AddMany<T>(this List<T> list, IEnumerable<T> items)
	{
		list.AddRange(items);
	}

	public static void addObjectIfAbsent<T>(this List<T> list, T item)
	{
		if (!list.Contains(item)) {
			list.Add(item);
		}
	}
}
