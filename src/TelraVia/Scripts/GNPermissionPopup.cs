/*
 * Builds a yes/no dialog on top of AWPopupView. initWithFrame creates a steel title bar with a
 * spaced, bold title, a square image slot on the left, a summary text beside it, and two
 * half-width buttons along the bottom, with No on the left and Yes on the right. Callers then fill
 * in the content through the setters and attach actions with setYesBlock and setNoBlock. Every
 * button dismisses the popup when clicked, and a block added later runs after that dismiss call.
 * All setters touch controls created in initWithFrame, so initWithFrame must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GNPermissionPopup : AWPopupView {

	public Text titleLabel, summaryLabel;
	public Image imageView;
	public AWButton yesButton, noButton;

	/// <summary>
	/// These actions are called by the listeners that setYesBlock and setNoBlock add, and they are
	/// read at click time, not when the listener is added.
	/// </summary>
	public System.Action yesBlock, noBlock;

	public override void initWithFrame (CGRect frame)
	{
		base.initWithFrame (frame);

		//title bar
		GameObject titleBar = new GameObject("titleBar", typeof(Image));
		titleBar.transform.SetParent(popupView.transform);
		titleBar.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture_Steel");
		UIKit.setToCGRect(new CGRect(0, 0, frame.width, 30), titleBar.transform);

		//title label
		GameObject titleLabelObj = new GameObject ("titleLabel", typeof(Text), typeof(LetterSpacing));
		titleLabelObj.transform.SetParent (titleBar.transform);
		titleLabel = titleLabelObj.GetComponent<Text>();
		titleLabel.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
		titleLabel.color = Color.white;
		titleLabel.alignment = TextAnchor.MiddleCenter;
		titleLabel.text = "Popup Title";
		titleLabel.resizeTextForBestFit = true;
		titleLabel.fontStyle = FontStyle.Bold;
		titleLabelObj.GetComponent<LetterSpacing> ().spacing = 5;
		UIKit.setLabelSize(titleLabel, 18);
		UIKit.setToCGRect(new CGRect(0, 0, frame.width, 30), titleLabelObj.transform);

		//image view
		GameObject imageViewObj = new GameObject ("imageView", typeof(Image));
		imageViewObj.transform.SetParent (popupView.transform);
		imageView = imageViewObj.GetComponent<Image> ();
		imageView.color = Color.clear;
		// The image slot is a square whose side is the popupView height minus 90, which leaves
		// room for the title bar above and the buttons below; a 225-high popup gets a 135 square.
		UIKit.setToCGRect (new CGRect (10, 40, popupView.height() - 90, popupView.height() - 90), imageViewObj.transform);

		//summary label
		GameObject messageTextObj = new GameObject ("summaryLabel", typeof(Text));
		messageTextObj.transform.SetParent (popupView.transform);
		summaryLabel = messageTextObj.GetComponent<Text>();
		summaryLabel.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
		summaryLabel.color = Color.white;
		summaryLabel.alignment = TextAnchor.UpperLeft;
		summaryLabel.text = "Popup Content";
		summaryLabel.resizeTextForBestFit = true;
		summaryLabel.resizeTextMinSize = 0;
		UIKit.setLabelSize (summaryLabel, 18);
		// The summary starts 10 to the right of the image and ends 10 short of the popup's right
		// edge: with a 600-wide popup and a 135 image, x is 155 and the width is 435.
		UIKit.setToCGRect (new CGRect (imageView.gameObject.width()+20, 40, popupView.width() - imageView.gameObject.width()-30, popupView.height()-90), messageTextObj.transform);

		//yes button
		GameObject yesButtonObj = UIKit.addGNButton ((popupView.width () / 2) + 5, popupView.height () - 40, (popupView.width () / 2) - 15, 30, popupView.transform);
		yesButton = yesButtonObj.GetComponent<AWButton> ();
		yesButton.name = "yesButton";
		yesButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Yes");
		yesButton.GetComponentInChildren<Text> ().color = Color.white;
		// This dismiss listener is added first, so on a click it runs before any listener that
		// setYesBlock or setNoBlock adds later.
		yesButton.onClick.AddListener (() => dismissPopup ());

		//no button
		GameObject noButtonObj = UIKit.addGNButton (10, popupView.height () - 40, (popupView.width () / 2) - 15, 30, popupView.transform);
		noButton = noButtonObj.GetComponent<AWButton> ();
		noButton.name = "noButton";
		noButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("No");
		noButton.GetComponentInChildren<Text> ().color = Color.white;
		noButton.onClick.AddListener (() => dismissPopup ());
	}

	public override void init ()
	{
		// The width is the screen width minus 20, capped at 600; the height is always 225.
		initWithSize (new CGSize (Mathf.Min (GNConstants.ScreenWidth () - 20, 600), 225));
	}

	public void setTitle(string title){
		titleLabel.text = title;
	}

	public void setSummary(string summary){
		summaryLabel.text = summary;
	}

	public void setImage(Sprite image){
		if (image != null) {
			imageView.color = Color.white;
			imageView.sprite = image;

			//let the image scale itself
		} else {
			imageView.color = Color.clear;
			// Without an image, the summary widens to span from x 10 to 10 short of the right
			// edge, keeping its top and height.
			UIKit.setToCGRect(new CGRect(10, summaryLabel.gameObject.top(), popupView.width()-20, summaryLabel.gameObject.height()), summaryLabel.transform);
		}
	}

	public void setYesTitle(string title){
		// The argument is looked up as a localization key rather than shown as given.
		yesButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey (title);
	}

	public void setNoTitle(string title){
		noButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey (title);
	}

	public void setYesBlock(System.Action block){
		yesBlock = block;
		// Each call adds one more listener; the lambda reads yesBlock when the button is clicked.
		yesButton.onClick.AddListener (() => performYesBlock());
	}

	/// <summary>
	/// A null yesBlock throws here, so setYesBlock must have supplied an action.
	/// </summary>
	public void performYesBlock(){
		//Do action
		yesBlock();
	}

	public void setNoBlock(System.Action block){
		noBlock = block;
		// Each call adds one more listener, and the lambda reads noBlock at click time.
		noButton.onClick.AddListener (() => performNoBlock());
	}

	public void performNoBlock(){
		//Do action
		noBlock();
	}

	public void addCancelButton(){
		// This splits the span from No's left edge to Yes's right edge into three equal buttons
		// with two 10 gaps. With a 600-wide popup, No runs 10–295 and Yes 305–590, so totalWidth
		// is 580 and newWidth is 186.67; No then spans 10–196.67, Cancel 206.67–393.33 and Yes
		// 403.33–590.
		float totalWidth = yesButton.gameObject.right() - noButton.gameObject.left();
		float newWidth =  (totalWidth-20) / 3f;

		float noButtonLeft = noButton.gameObject.left ();

		noButton.gameObject.setWidth (newWidth);
		yesButton.gameObject.setWidth (newWidth);
		yesButton.gameObject.setLeft (newWidth*2+20+noButtonLeft);

		// The cancel button is instantiated straight from GNButtonPrefab, then placed at Yes's top
		// so all three share one row.
		GameObject cancelButtonObj = GameObject.Instantiate(Resources.Load("GNButtonPrefab")) as GameObject;
		cancelButtonObj.transform.SetParent(popupView.transform);
		AWButton cancelButton = cancelButtonObj.GetComponent<AWButton> ();
		cancelButton.name = "cancelButton";
		cancelButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Cancel");
		cancelButton.GetComponentInChildren<Text> ().color = Color.white;
		cancelButton.onClick.AddListener (() => dismissPopup ());
		UIKit.setToCGRect (new CGRect (newWidth+10+noButtonLeft, yesButton.gameObject.top(), newWidth, 30), cancelButtonObj.transform);
	}

	public override void dismissPopup ()
	{
		dismissPopupAnimated (true);
	}

}
