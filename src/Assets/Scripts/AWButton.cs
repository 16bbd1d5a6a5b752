/*
 * A Button that calls the app delegate's audioBlip on each click once Start has run, and can be
 * switched on or off with a matching text colour.
 */
using UnityEngine;
using UnityEngine.UI;


public class AWButton : Button
{
	public object buttonObject;
	public int intTag;

	public bool hasBackground = false;
	public bool isEnabled = true;

	protected override void Start()
	{
		onClick.AddListener (delegate {
			AppDelegate.Instance.audioBlip();
		});
	}

	public void setEnabled (bool yesno)
	{
		this.isEnabled = yesno;
		this.interactable = yesno;

		// The text colour changes only when this object also has an Image.
		if (this.gameObject.GetComponent<Image> ()) {
			if (this.isEnabled) {
				this.gameObject.GetComponentInChildren<Text> ().color = GNConstants.GNColorBlueGlow;
			} else {
				this.gameObject.GetComponentInChildren<Text> ().color = Color.white;
			}
		}
	}
}
