/*
 * A button that flips between on and off on every click and shows its state through colour: on
 * fills the background with the blue glow and makes the text black, off clears the background and
 * makes the text blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class GNToggleButton : AWButton {

	//Toggle button is a button that is either "on" or "off"
	public bool isToggled;
	public bool isGenericText;
	public Text textLabel;

	override protected void Awake(){
		//Set up image
		gameObject.AddComponent<Image> ().color = Color.clear;
		RectTransform rect = gameObject.GetComponent<RectTransform> ();
		textLabel = UIKit.addLabel (0f, 0f, rect.sizeDelta.x, rect.sizeDelta.y, gameObject.transform);
		UIKit.setLabelFont (textLabel, "Roboto-Light");
		UIKit.setLabelSize (textLabel, 14);

		onClick.AddListener (delegate() {
			setIsToggled(!isToggled);
		});
	}

	public void setIsToggled(bool yesno){
		isToggled = yesno;

		if (isToggled) {
			gameObject.GetComponent<Image> ().color = GNConstants.GNColorBlueGlow;
			textLabel.color = Color.black;

			// The label text changes only when isGenericText is set, to the localized Enabled or
			// Disabled; otherwise the caller's text stays.
			if (isGenericText) {
				textLabel.text = GNLocalization.stringForKey ("Enabled");
			}
		} else {
			gameObject.GetComponent<Image> ().color = Color.clear;
			textLabel.color = GNConstants.GNColorBlueGlow;

			if (isGenericText) {
				textLabel.text = GNLocalization.stringForKey ("Disabled");
			}
		}
	}
}
