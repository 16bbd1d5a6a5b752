using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

// iOS-style UI factories and animations. Every add* takes a frame (x, y, width, height) in the parent and
// returns the new object, anchored top-left; a y is a distance down from the parent's top, given with
// either sign (anchoredPosition.y = -|y|), as in GNBaseTableViewController.SetupTableView.
public static class UIKit
{
	const int defaultLabelSize = 17;
	const float hexButtonWidth = 104f;
	const float hexButtonHeight = 120f;

	/*---------------------------------------------*
	 * Canvas and frames
	 *---------------------------------------------*/

	static readonly Dictionary<string, Canvas> canvases = new Dictionary<string, Canvas>();

	// The scene's canvas object of that name (the one holding the CanvasScaler).
	public static Canvas GetCanvas(string name)
	{
		Canvas canvas;
		if (canvases.TryGetValue(name, out canvas) && canvas != null && canvas.gameObject.activeInHierarchy && canvas.gameObject.name == name) {
			return canvas;
		}
		canvas = null;
		GameObject canvasObject = GameObject.Find(name);
		if (canvasObject != null) {
			canvas = canvasObject.GetComponent<Canvas>();
		}
		if (canvas == null) {
			canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
		}
		canvases[name] = canvas;
		return canvas;
	}

	static RectTransform rectTransformOf(Transform t)
	{
		RectTransform rect = t as RectTransform;
		if (rect == null) {
			rect = t.gameObject.GetComponent<RectTransform>();
		}
		if (rect == null) {
			rect = t.gameObject.AddComponent<RectTransform>();
		}
		return rect;
	}

	public static void setToCGRect(CGRect frame, Transform t)
	{
		RectTransform rect = rectTransformOf(t);
		rect.anchorMin = new Vector2(0, 1);
		rect.anchorMax = new Vector2(0, 1);
		rect.pivot = new Vector2(0, 1);
		rect.anchoredPosition = new Vector2(frame.x, GraphicExtensions.downward(frame.y));
		rect.sizeDelta = new Vector2(frame.width, frame.height);
	}

	// Adds delta to the frame: x and y move right and down, width and height grow.
	public static void adjustCGRect(CGRect delta, Transform t)
	{
		RectTransform rect = rectTransformOf(t);
		CGRect frame = t.gameObject.frame();
		GraphicExtensions.setAnchoredFrame(rect, frame.x + delta.x, frame.y - delta.y, frame.width + delta.width, frame.height + delta.height);
	}

	// A new UI object in parent at the frame, then its components (added after the frame is set, so their Awake sees the size).
	static GameObject addObject(string name, float x, float y, float width, float height, Transform parent, params Type[] components)
	{
		GameObject newObject = new GameObject(name, typeof(RectTransform));
		newObject.transform.SetParent(parent, false);
		setToCGRect(new CGRect(x, y, width, height), newObject.transform);
		foreach (Type component in components) {
			newObject.AddComponent(component);
		}
		return newObject;
	}

	// The look of the game's labels: best-fit Roboto Light in the blue glow colour, centred.
	static void styleText(Text text, int size)
	{
		text.text = string.Empty;
		text.color = GNConstants.GNColorBlueGlow;
		text.alignment = TextAnchor.MiddleCenter;
		text.resizeTextForBestFit = true;
		text.resizeTextMinSize = 0;
		text.setLabelFont("Roboto-Light");
		text.setLabelSize(size);
	}

	/*---------------------------------------------*
	 * Factories
	 *---------------------------------------------*/

	public static Text addLabel(float x, float y, float width, float height, Transform parent)
	{
		GameObject labelObject = addObject("Label", x, y, width, height, parent, typeof(Text), typeof(LetterSpacing));
		Text label = labelObject.GetComponent<Text>();
		styleText(label, defaultLabelSize);
		return label;
	}

	public static Image addImage(float x, float y, float width, float height, Transform parent)
	{
		GameObject imageObject = addObject("Image", x, y, width, height, parent, typeof(Image));
		return imageObject.GetComponent<Image>();
	}

	public static Image addImage(double x, double y, double width, double height, Transform parent)
	{
		return addImage((float)x, (float)y, (float)width, (float)height, parent);
	}

	// A text button: Text, LetterSpacing and AWButton on one object.
	public static GameObject addButton(float x, float y, float width, float height, Transform parent)
	{
		GameObject buttonObject = addObject("Button", x, y, width, height, parent, typeof(Text), typeof(LetterSpacing), typeof(AWButton));
		Text label = buttonObject.GetComponent<Text>();
		styleText(label, defaultLabelSize);
		buttonObject.GetComponent<AWButton>().targetGraphic = label;
		return buttonObject;
	}

	// The game's framed button: dark Image with a blue glow outline, AWButton, and a child "Text".
	public static GameObject addGNButton(float x, float y, float width, float height, Transform parent)
	{
		GameObject buttonObject = addObject("GNButton", x, y, width, height, parent, typeof(Image), typeof(AWButton));
		Image background = buttonObject.GetComponent<Image>();
		background.color = new Color(0f, 0f, 0f, 0.5f);
		AWButton button = buttonObject.GetComponent<AWButton>();
		button.targetGraphic = background;
		button.hasBackground = true;

		GameObject textObject = addObject("Text", 0, 0, width, height, buttonObject.transform, typeof(Text), typeof(LetterSpacing));
		styleText(textObject.GetComponent<Text>(), 14);

		buttonObject.addOutline(false);
		return buttonObject;
	}

	// An image button: Image and AWButton.
	public static GameObject addIconButton(float x, float y, float width, float height, Transform parent)
	{
		GameObject buttonObject = addObject("IconButton", x, y, width, height, parent, typeof(Image), typeof(AWButton));
		Image icon = buttonObject.GetComponent<Image>();
		icon.preserveAspect = true;
		buttonObject.GetComponent<AWButton>().targetGraphic = icon;
		return buttonObject;
	}

	// A hexagon button (104 x 120) centred at (centerX, centerY): Button + Image, then the title Text
	// (the first Text in its children), the icon child "Image" and the small child "Label" above the icon.
	public static GameObject addHexButton(float centerX, float centerY, Transform parent)
	{
		GameObject buttonObject = addObject("HexButton", 0, 0, hexButtonWidth, hexButtonHeight, parent, typeof(Image), typeof(Button));
		buttonObject.setCenter(new Vector2(centerX, centerY));
		Image background = buttonObject.GetComponent<Image>();
		background.sprite = Resources.Load<Sprite>("hexButton");
		buttonObject.GetComponent<Button>().targetGraphic = background;

		GameObject titleObject = addObject("Title", 4, 74, hexButtonWidth - 8, 18, buttonObject.transform, typeof(Text), typeof(LetterSpacing));
		Text title = titleObject.GetComponent<Text>();
		styleText(title, 12);
		title.color = Color.white;

		GameObject iconObject = addObject("Image", (hexButtonWidth - 36) / 2, 36, 36, 36, buttonObject.transform, typeof(Image));
		iconObject.GetComponent<Image>().preserveAspect = true;

		GameObject labelObject = addObject("Label", 4, 16, hexButtonWidth - 8, 16, buttonObject.transform, typeof(Text), typeof(LetterSpacing));
		styleText(labelObject.GetComponent<Text>(), 12);

		return buttonObject;
	}

	// The main menu's hexagon button, placed by its centre relative to the centre of the parent (y up).
	public static GameObject addHexMenuButton(float x, float y, Transform parent)
	{
		GameObject buttonObject = new GameObject("HexMenuButton", typeof(RectTransform));
		buttonObject.transform.SetParent(parent, false);
		RectTransform rect = buttonObject.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.pivot = new Vector2(0.5f, 0.5f);
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(hexButtonWidth, hexButtonHeight);

		Image background = buttonObject.AddComponent<Image>();
		background.sprite = Resources.Load<Sprite>("hexButton");
		Button button = buttonObject.AddComponent<Button>();
		button.targetGraphic = background;

		GameObject textObject = addObject("Text", 4, 0, hexButtonWidth - 8, hexButtonHeight, buttonObject.transform, typeof(Text), typeof(LetterSpacing));
		Text label = textObject.GetComponent<Text>();
		styleText(label, 18);
		label.resizeTextForBestFit = false;
		label.color = Color.white;

		return buttonObject;
	}

	// A GNToggleButton (its Awake adds the Image and the child label) at the frame.
	public static GameObject addToggleButton(float x, float y, float width, float height, Transform parent)
	{
		return addObject("ToggleButton", x, y, width, height, parent, typeof(GNToggleButton));
	}

	public static AWCountingLabel addCountingLabel(float x, float y, float width, float height, Transform parent)
	{
		GameObject labelObject = addObject("CountingLabel", x, y, width, height, parent, typeof(AWCountingLabel), typeof(LetterSpacing));
		AWCountingLabel label = labelObject.GetComponent<AWCountingLabel>();
		styleText(label, defaultLabelSize);
		label.baseText = "@value";
		return label;
	}

	public static AWProgressBar addProgressBar(float x, float y, float width, float height, Transform parent)
	{
		return addBar<AWProgressBar>("ProgressBar", x, y, width, height, parent);
	}

	public static AWCountdownProgressBar addCountdownProgressBar(float x, float y, float width, float height, Transform parent)
	{
		return addBar<AWCountdownProgressBar>("CountdownProgressBar", x, y, width, height, parent);
	}

	static T addBar<T>(string name, float x, float y, float width, float height, Transform parent) where T : AWProgressBar
	{
		GameObject barObject = addObject(name, x, y, width, height, parent, typeof(T));
		T progressBar = barObject.GetComponent<T>();
		progressBar.initWithFrame(x, y, width, height);
		progressBar.setBarColor(GNConstants.GNColorBlueGlow);
		progressBar.setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
		return progressBar;
	}

	/*---------------------------------------------*
	 * Style
	 *---------------------------------------------*/

	// Fonts are resources by name ("Roboto-Light", "Roboto-Thin").
	public static void setLabelFont(this Text label, string fontName)
	{
		if (label == null) {
			return;
		}
		Font font = Resources.Load<Font>(fontName);
		if (font != null) {
			label.font = font;
		}
	}

	// Labels are best-fit text, so the point size is the largest size they may take; it is also the size without best fit.
	public static void setLabelSize(this Text label, int points)
	{
		if (label == null) {
			return;
		}
		label.fontSize = points;
		label.resizeTextMaxSize = points;
	}

	static CanvasGroup canvasGroupOf(GameObject g)
	{
		CanvasGroup group = g.GetComponent<CanvasGroup>();
		if (group == null) {
			group = g.AddComponent<CanvasGroup>();
		}
		return group;
	}

	// Opacity of the object and its children (its CanvasGroup's alpha); nothing happens for a missing object.
	public static void setOpacity(this GameObject g, float alpha)
	{
		if (g == null) {
			return;
		}
		canvasGroupOf(g).alpha = alpha;
	}

	/*---------------------------------------------*
	 * Fades
	 *---------------------------------------------*/

	// The latest fade started on each CanvasGroup (by instance id): an older fade of the same object stops when a newer one starts.
	static readonly Dictionary<int, int> fadeGenerations = new Dictionary<int, int>();

	static int beginFade(CanvasGroup group)
	{
		int generation;
		fadeGenerations.TryGetValue(group.GetInstanceID(), out generation);
		generation++;
		fadeGenerations[group.GetInstanceID()] = generation;
		return generation;
	}

	static bool isCurrentFade(CanvasGroup group, int generation)
	{
		int current;
		return group != null && fadeGenerations.TryGetValue(group.GetInstanceID(), out current) && current == generation;
	}

	static void endFade(CanvasGroup group, int generation)
	{
		if (isCurrentFade(group, generation)) {
			fadeGenerations.Remove(group.GetInstanceID());
		}
	}

	// Makes the object transparent at once, then after delay brings it to full opacity over seconds (game time).
	public static IEnumerator FadeIn(this GameObject g, float seconds, float delay = 0)
	{
		if (g == null) {
			yield break;
		}
		CanvasGroup group = canvasGroupOf(g);
		int generation = beginFade(group);
		group.alpha = 0f;

		if (delay > 0) {
			yield return new WaitForSeconds(delay);
			if (!isCurrentFade(group, generation)) {
				yield break;
			}
		}

		float elapsed = 0f;
		while (elapsed < seconds) {
			group.alpha = elapsed / seconds;
			yield return null;
			if (!isCurrentFade(group, generation)) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		group.alpha = 1f;
		endFade(group, generation);
	}

	// After delay takes the object from its opacity to 0 over seconds (game time); destroys it at the end when asked.
	public static IEnumerator FadeOut(this GameObject g, float seconds, float delay = 0, bool destroyWhenDone = false)
	{
		if (g == null) {
			yield break;
		}
		CanvasGroup group = canvasGroupOf(g);
		int generation = beginFade(group);

		if (delay > 0) {
			yield return new WaitForSeconds(delay);
			if (!isCurrentFade(group, generation)) {
				yield break;
			}
		}

		float startAlpha = group.alpha;
		float elapsed = 0f;
		while (elapsed < seconds) {
			group.alpha = startAlpha * (1f - elapsed / seconds);
			yield return null;
			if (!isCurrentFade(group, generation)) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		group.alpha = 0f;
		endFade(group, generation);

		if (destroyWhenDone) {
			UnityEngine.Object.Destroy(g);
		}
	}

	/*---------------------------------------------*
	 * Animations
	 *---------------------------------------------*/

	// Runs animations (which start their own tweens) at once and waits for the duration.
	public static IEnumerator animateWithDurationAnimations(float seconds, Action animations)
	{
		if (animations != null) {
			animations();
		}
		yield return new WaitForSeconds(seconds);
	}

	// Runs animations at once and completion (may be null) when the duration has passed.
	public static IEnumerator animateWithDurationAnimationsCompletion(float seconds, Action animations, Action completion)
	{
		if (animations != null) {
			animations();
		}
		yield return new WaitForSeconds(seconds);
		if (completion != null) {
			completion();
		}
	}

	public static IEnumerator animateWithDurationAndDelayAnimationsCompletion(float seconds, float delay, Action animations, Action completion)
	{
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		if (animations != null) {
			animations();
		}
		yield return new WaitForSeconds(seconds);
		if (completion != null) {
			completion();
		}
	}

	static float easeInOut(float t)
	{
		t = Mathf.Clamp01(t);
		return t * t * (3f - 2f * t);
	}

	// Moves the frame's upper-left corner to (left, top) (raw anchored values) over seconds.
	static IEnumerator animateOrigin(Transform t, float? left, float? top, float seconds)
	{
		if (t == null) {
			yield break;
		}
		CGRect start = t.gameObject.frame();
		float toLeft = left.HasValue ? left.Value : start.x;
		float toTop = top.HasValue ? top.Value : start.y;

		float elapsed = 0f;
		while (elapsed < seconds) {
			CGRect frame = t.gameObject.frame();
			float progress = easeInOut(elapsed / seconds);
			GraphicExtensions.setAnchoredFrame(rectTransformOf(t), Mathf.Lerp(start.x, toLeft, progress), Mathf.Lerp(start.y, toTop, progress), frame.width, frame.height);
			yield return null;
			if (t == null) {
				yield break;
			}
			elapsed += Time.deltaTime;
		}
		CGRect end = t.gameObject.frame();
		GraphicExtensions.setAnchoredFrame(rectTransformOf(t), toLeft, toTop, end.width, end.height);
	}

	public static IEnumerator animateLeft(float x, float seconds, Transform t)
	{
		return animateOrigin(t, x, null, seconds);
	}

	public static IEnumerator animateTop(float y, float seconds, Transform t)
	{
		return animateOrigin(t, null, GraphicExtensions.downward(y), seconds);
	}

	// Moves the frame's origin to (x, y); y is a distance down (-|y|) unless rawY, when it is the anchored value itself.
	public static IEnumerator animateToCGPoint(float x, float y, float seconds, Transform t, bool rawY = false)
	{
		return animateOrigin(t, x, rawY ? y : GraphicExtensions.downward(y), seconds);
	}
}
