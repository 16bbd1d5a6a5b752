/*
 * Builds an information popup with no buttons: a steel title bar with a spaced, bold title, a
 * square image slot on the left and a summary beside it. The layout matches GNPermissionPopup,
 * except that the bottom strip is used for content. initWithFrame turns on tap-to-dismiss, so a
 * tap closes the popup. The setters change the controls created there, so initWithFrame must run
 * before them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNPopup : AWPopupView {

	public Text titleLabel, summaryLabel;
	public Image imageView;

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
		// Only 50 is subtracted because there is no button row, so a 225-high popup gets a 175
		// square image slot.
		UIKit.setToCGRect (new CGRect (10, 40, popupView.height () - 50, popupView.height () - 50), imageViewObj.transform);

		//summary label
		GameObject summaryLabelObj = new GameObject ("summaryLabel", typeof(Text));
		summaryLabelObj.transform.SetParent (popupView.transform);
		summaryLabel = summaryLabelObj.GetComponent<Text>();
		summaryLabel.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
		summaryLabel.color = Color.white;
		summaryLabel.alignment = TextAnchor.UpperLeft;
		summaryLabel.text = "Popup Content";
		summaryLabel.resizeTextForBestFit = true;
		summaryLabel.resizeTextMinSize = 0;
		UIKit.setLabelSize (summaryLabel, 18);
		// The summary begins 10 to the right of the image, stops 10 short of the right edge, and
		// is as tall as the image slot.
		UIKit.setToCGRect (new CGRect (imageView.gameObject.width()+20, 40, popupView.width() - imageView.gameObject.width()-30, popupView.height()-50), summaryLabelObj.transform);

		//allow for tap to dismiss
		setTapToDismiss (true);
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
			// Without an image, the summary spreads from x 10 across the full width less two 10
			// margins, keeping its top and height.
			UIKit.setToCGRect(new CGRect(10, summaryLabel.gameObject.top(), popupView.width()-20, summaryLabel.gameObject.height()), summaryLabel.transform);
		}
	}

}
