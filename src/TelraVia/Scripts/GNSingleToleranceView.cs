/*
 * A tolerance view variant that draws its bar with the single-bar sprite after the base setup. On
 * the stats page it also adds a small localized caption under the bar for zone 5, but only when
 * the current game uses biospheres.
 */
using UnityEngine;

public class GNSingleToleranceView : GNToleranceView {
	public override void initWithFrameAndToleranceAndZone(CGRect frame, CGPoint inputTolerance, int inputZoneID) {
		//Single tolerance views only need/ have space for 1 bar
		base.initWithFrameAndToleranceAndZone (frame, inputTolerance, inputZoneID);

		bar.sprite = Resources.Load<Sprite>("toleranceBarSingle");

	}

	public override void adjustForStatsPage (){
		base.adjustForStatsPage ();

		if (zoneID == 5 && AppDelegate.Instance.currentGame.isUsingBiospheres) {
			UnityEngine.UI.Text expandableText = UIKit.addLabel (bar.gameObject.left (), bar.gameObject.bottom (), bar.gameObject.width (), 15, transform);
			expandableText.text = GNLocalization.stringForKey ("(terrestrial plant support)");
			expandableText.color = Color.white;
			expandableText.gameObject.GetComponent<LetterSpacing> ().spacing = 0.5f;
		}
	}
}
