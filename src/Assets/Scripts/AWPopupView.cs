/*
 * Builds a full-screen modal under the "Canvas" canvas with a dimmed background, a glowing frame
 * and a starfield panel at the given rect, and fades it in and out. initWithFrame must run first
 * because the dismiss setters use the views it creates, and init and initWithSize centre a panel
 * of a given size. Taps on the background, and on the panel if enabled, dismiss it, but
 * dismissPopup ignores taps within one second of showing.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class AWPopupView : MonoBehaviour
{
	public GameObject backgroundView;
	public GameObject glowView;
	public GameObject popupView;

	public DateTime shown;

	public virtual void initWithFrame(CGRect frame)
	{
		this.gameObject.transform.parent = UIKit.GetCanvas ("Canvas").transform;
		this.gameObject.AddComponent<RectTransform> ();
		CGRect selfFrame = new CGRect (0, 0, GNConstants.ScreenWidth (), GNConstants.ScreenHeight ());
		UIKit.setToCGRect (selfFrame, this.gameObject.transform);

		// Background
		this.backgroundView = new GameObject ("backgroundView", typeof(Image));
		this.backgroundView.transform.SetParent (this.gameObject.transform);
		backgroundView.GetComponent<Image> ().color = Color.black.colorWithAlpha (0.6f);
		CGRect backgroundViewFrame = new CGRect (0, 0, GNConstants.ScreenWidth (), GNConstants.ScreenHeight ());
		UIKit.setToCGRect (backgroundViewFrame, this.backgroundView.transform);
		// Must come after backgroundView exists, because setDismissable reads it.
		this.setDismissable (true);

		// Glow
		this.glowView = new GameObject ("backGlow", typeof(Image));
		this.glowView.transform.SetParent (this.gameObject.transform);
		glowView.GetComponent<Image> ().color = new Color (0f, 0f, 0f, (77f/255.0f));

		// The glow and the popup share one frame, and the glow is added first so it sits behind.
		// Its three stacked outlines fade from 0.6 alpha at distance 1 to 0.1 at distance 5.
		UIKit.setToCGRect (frame, this.glowView.transform);
		Outline outline1 = this.glowView.AddComponent<Outline>();
		outline1.effectColor = GNConstants.GNColorBlueGlow.colorWithAlpha(0.1f);
		outline1.effectDistance = new Vector2 (5f, 5f);
		Outline outline2 = this.glowView.AddComponent<Outline>();
		outline2.effectColor = GNConstants.GNColorBlueGlow.colorWithAlpha(0.35f);
		outline2.effectDistance = new Vector2 (3f, 3f);
		Outline outline3 = this.glowView.AddComponent<Outline>();
		outline3.effectColor = GNConstants.GNColorBlueGlow.colorWithAlpha(0.6f);
		outline3.effectDistance = new Vector2 (1f, 1f);

		// Popup
		this.popupView = new GameObject ("popupView", typeof(Image));
		this.popupView.transform.SetParent (this.gameObject.transform);
		this.popupView.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("starfield");

		UIKit.setToCGRect (frame, this.popupView.transform);
	}

	public virtual void initWithSize(CGSize size)
	{
		float originX = (GNConstants.ScreenWidth () - size.width) / 2f;
		float originY = (GNConstants.ScreenHeight () - size.height) / 2f;
		this.initWithFrame (new CGRect (originX, originY, size.width, size.height));
	}

	public virtual void init()
	{
		this.initWithSize (new CGSize(375.0f, 150.0f));
	}

	public void setTapToDismiss(bool yesno)
	{
		// Any existing AWButton is removed at once, so repeated calls leave at most one dismiss
		// button.
		if (this.popupView.GetComponent<AWButton> ()) {
			DestroyImmediate (this.popupView.GetComponent<AWButton> ());
		}

		if (yesno) {
			AWButton dismissButton = this.popupView.AddComponent<AWButton> ();
			dismissButton.onClick.AddListener (delegate {
				dismissPopup ();
			});
		}
	}

	public void setDismissable (bool yesno)
	{
		if (this.backgroundView.GetComponent<AWButton> ()) {
			DestroyImmediate (this.backgroundView.GetComponent<AWButton> ());
		}

		if (yesno) {
			AWButton dismissButton = this.backgroundView.AddComponent<AWButton> ();
			dismissButton.onClick.AddListener (delegate {
				dismissPopup ();
			});
		}
	}

	public void show()
	{
		showAnimated (true);
	}

	public void showWithInstantDismissal()
	{
		this.showAnimated (true);
		// Backdating shown lets the one-second guard in dismissPopup pass right away.
		this.shown = DateTime.Today.distantPast ();
	}

	public void showAnimated(bool animated)
	{
		if (animated) {
			StartCoroutine(UIKit.FadeIn(this.gameObject, 0.1f, 0.0f));
		}
		this.shown = DateTime.Now;
	}

	public virtual void dismissPopup()
	{
		// Dismisses only when shown is more than one second away in either direction, so a tap 0.4
		// s after showing is ignored.
		if (this.shown.timeIntervalSinceNow () < -1 || this.shown.timeIntervalSinceNow () > 1) {
			dismissPopupAnimated (true);
		}
	}

	/// <summary>
	/// Dismissing without animation destroys the whole popup object at once.
	/// </summary>
	public void dismissPopupAnimated(bool animated)
	{
		if (animated) {
			StartCoroutine(UIKit.FadeOut(this.gameObject, 0.1f, 0.0f, true));
		} else {
			Destroy (this.gameObject);
		}
	}
}
