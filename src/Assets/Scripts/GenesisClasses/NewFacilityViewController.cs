/*
 * Builds the screen where the player picks a zone and then a facility type to build in a city.
 * Start reads the current game, the city and the spent genesis points stored on AppDelegate by the
 * previous screen. It then lays out six zone hexes around an empty center hex. Tapping a zone
 * fades the other zones, moves the tapped one to the center and lays out that zone's six facility
 * types; the back button reverses this. Each button's name holds its zone index or facility type
 * number, which later handlers read back with intValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GNConversationMap = System.Collections.Generic.Dictionary<string, object>;

public class NewFacilityViewController : MonoBehaviour
{
	public Canvas mainCanvas;
	public GNGame GNCurrentGame;
	public GNCity city;
	/// <summary>
	/// Read from AppDelegate in Start; goBack passes it to changeGenesisPoints, but only when it is
	/// above zero.
	/// </summary>
	public int genesisPointsSpent;

	/// <summary>
	/// Anchor hex: its left/top is the origin from which every zone and facility frame is computed.
	/// </summary>
	public GameObject centerButton;
	/// <summary>
	/// leftLabel and rightLabel are created on each zone entry and faded out in zoneExited.
	/// </summary>
	public Text leftLabel;
	public Text rightLabel;

	/// <summary>
	/// Recreated on every zone entry; it is only valid after zoneTapped has run.
	/// </summary>
	public GameObject backButton;


	// Use this for initialization
	public void Start()
	{
		//disable multitouch, to prevent people from fucking things up too easily.
		Input.multiTouchEnabled = false;

		// Expects both segue keys to have been stored before this scene loads.
		GNCurrentGame = AppDelegate.Instance.currentGame;
		city = (GNCity)AppDelegate.Instance.segueObjectValues ["NewFacilityViewController.city"];
		genesisPointsSpent = AppDelegate.Instance.segueIntValues ["NewFacilityViewController.genesisPointsSpent"];

		// 44x44 close control pinned to the top-right corner; it leaves through goBack.
		GameObject closeButton = UIKit.addButton (GNConstants.ScreenWidth() - 44, 0, 44, 44, mainCanvas.transform);
		closeButton.GetComponent<Text> ().text = "X";
		closeButton.GetComponent<Text> ().resizeTextMaxSize = 20;
		closeButton.GetComponent<Button> ().onClick.AddListener (() => {
			goBack();
		});

		// Its text and image children are destroyed, so it stays as an empty hex that only serves
		// as the layout anchor.
		centerButton = UIKit.addHexButton (GNConstants.ScreenWidth() / 2, GNConstants.ScreenHeight() / 2 - 120, mainCanvas.transform);
		Destroy (centerButton.GetComponentInChildren<Text> ().gameObject);
		Destroy (centerButton.GetChildGameObject ("Image"));

		displayZoneButtons ();


	}

	public void displayZoneButtons()
	{

		// The index i serves as the Labels index, the "Zone_i" sprite suffix, the GNHexPosition
		// slot and the base for the facility types i*6+1 to i*6+6.
		for (int i = 0; i < 6; i++) {
			List<string> Labels = new List<string> () {
				GNLocalization.stringForKey ("Temperature"),
				GNLocalization.stringForKey ("Pressure"),
				GNLocalization.stringForKey ("Oxygen"),
				GNLocalization.stringForKey ("Water"),
				GNLocalization.stringForKey ("Biomass"),
				GNLocalization.stringForKey ("Population")
			};


			// Every zone button spawns at the center hex's point and is then animated out to its
			// ring slot.
			GameObject nextButton = UIKit.addHexButton (GNConstants.ScreenWidth() / 2, GNConstants.ScreenHeight() / 2 - 120, mainCanvas.transform);
			// With N0, values 0 to 5 give bare digits, which zoneTapped parses back to compute
			// facility types.
			nextButton.name = i.ToString ("N0"); //this tag is used in the zone back button func.
			nextButton.GetComponentInChildren<Text> ().text = Labels [i];
			nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + i.ToString ());
			nextButton.GetComponent<Button> ().onClick.AddListener (() => {
				zoneTapped (nextButton.GetComponent<Button> ());
			});

			// Moving it to sibling index 0 draws it beneath the center hex and earlier buttons
			// while it starts from the same spot.
			nextButton.transform.SetSiblingIndex(0);

			bool hasResearchedZone = false;

			// The zone counts as researched if any one of its six types is; for example, zone 2
			// checks types 13 through 18 and stops at the first hit.
			for (int j = 0; j < 6; j++) {
				GNFacilityType type2 = (GNFacilityType)(i * 6 + j + 1);

				if (this.GNCurrentGame.hasResearchedType (type2)) {
					hasResearchedZone = true;
					break;
				}

			}

			// Unresearched zones are grayed and their tap is redirected to popupNoFacilities.
			if (!hasResearchedZone) {
				nextButton.GetComponent<Image> ().sprite = Resources.Load <Sprite> ("hexButton_gray");
				nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + i.ToString () + "_White");
				nextButton.GetChildGameObject ("Image").GetComponent<Image> ().color = Color.white.lightGray ();
				nextButton.GetComponentInChildren<Text> ().color = Color.white.lightGray ();
				nextButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
				nextButton.GetComponent<Button> ().onClick.AddListener (() => {
					popupNoFacilities (nextButton.GetComponent<Button> ());
				});

			}

			// Every zone except index 5 is disabled for a moon or an empty colony, overriding the
			// research state. Mathf.RoundToInt rounds halves to even, so a population of 0.5
			// counts as empty while 1.5 becomes 2.
			if (i != 5) {
				if (Mathf.RoundToInt ((float)this.city.population) == 0 || this.city is GNMoon) {
					nextButton.GetComponent<Image> ().sprite = Resources.Load <Sprite> ("hexButton_gray");
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + i.ToString () + "_White");
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().color = Color.white.lightGray ();
					nextButton.GetComponentInChildren<Text> ().color = Color.white.lightGray ();
					nextButton.GetComponent<Button> ().onClick.RemoveAllListeners ();

					// The moon check comes first, so a moon with zero population shows the lunar
					// popup rather than the abandoned one.
					if (this.city is GNMoon) {
						nextButton.GetComponent<Button> ().onClick.AddListener (() => {
							popupColonyIsMoon (nextButton.GetComponent<Button> ());
						});
					}
					else {
						nextButton.GetComponent<Button> ().onClick.AddListener (() => {
							popupColonyAbandoned (nextButton.GetComponent<Button> ());
						});
					}

				}
			}

			// Target frame in the ring around the center hex, chosen by casting the zone index to
			// a hex slot.
			CGRect endingFrame = frameForButtonAtPositionFromButton ((GNHexPosition)i, centerButton);



			// At tutorial step 5 the highlight falls on zone 5's slot.
			if (AppDelegate.Instance.tutorialCurrentStep () == 5 && i == 5) {
				StartCoroutine (AppDelegate.Instance.tutorialHighlightAtFrame (endingFrame));
			}


			// The move itself runs for 0.25 s inside a 0.25 s animation block.
			StartCoroutine (UIKit.animateWithDurationAnimations (0.25f, () => {
				StartCoroutine (UIKit.animateToCGPoint (endingFrame.x, endingFrame.y, 0.25f, nextButton.transform));
			}));






		}

	}

	/// <summary>
	/// Listeners on the tapped zone are cleared, so tapping it again once it sits in the center
	/// does nothing; the back button passes this same sender to zoneExited.
	/// </summary>
	public void zoneTapped(Button sender)
	{
		sender.onClick.RemoveAllListeners ();

		backButton = UIKit.addButton (0, 0, 44, 44, mainCanvas.transform);
		backButton.GetComponent<Text>().text = "<";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		backButton.GetComponent<Button> ().onClick.AddListener (() => {
			zoneExited(sender);
		});

		StartCoroutine(UIKit.FadeIn (backButton.gameObject, 0.25f, 0));



		// Finds each zone button by its index string and fades all but the tapped one.
		for (int i = 0; i < 6; i++) {
			GameObject button = mainCanvas.gameObject.GetChildWithTag (i.ToString ("N0"));
			if (button.name != sender.name) {
				StartCoroutine (UIKit.FadeOut (button, 0.25f, 0, true));
			}

		}

		// Moves the tapped zone to the last sibling, so it draws on top while it slides over the
		// center hex.
		sender.gameObject.transform.SetAsLastSibling ();


		// The facility ring is built only in the completion callback, after the zone has reached
		// the center.
		StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.25f, () => {
			StartCoroutine (UIKit.animateToCGPoint (centerButton.left(), centerButton.top(), 0.25f, sender.gameObject.transform));
		}, () => {




			for (int i = 0; i < 6; i++) {


				// Facility numbering is zone*6 + slot + 1; for example, zone 1 yields types 7 to
				// 12 in slots 0 to 5.
				GNFacilityType type2 = (GNFacilityType)(sender.name.intValue () * 6 + i + 1);
				Dictionary<string, string> info = GNFacility.infoForType (type2);
				GameObject nextButton = UIKit.addHexButton (GNConstants.ScreenWidth() / 2, GNConstants.ScreenHeight() / 2 - 120, mainCanvas.transform);
				// The name holds the facility type number, which typeTapped and the popups cast
				// back and zoneExited uses to find the button.
				nextButton.name = ((int)type2).ToString ("N0"); //this tag is used in the facility back button func.
				nextButton.GetComponentInChildren<Text> ().text = info ["name"];
				// The secondary "Label" child shows the type's primary effect text beneath the
				// name.
				nextButton.GetChildGameObject ("Label").GetComponent<Text> ().text = (GNFacility.primaryEffectForType (type2)).GNAddPlusIfNecessary ();
				nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + sender.name.intValue ().ToString ());
				nextButton.GetComponent<Button> ().onClick.AddListener (() => {
					typeTapped (nextButton.GetComponent<Button> ());
				});

				UIKit.setLabelSize (nextButton.GetComponentInChildren<Text> (), 12);
				UIKit.setLabelSize (nextButton.GetChildGameObject ("Label").GetComponent<Text> (), 15);

				nextButton.transform.SetSiblingIndex (0);
				// Unresearched types are grayed and open popupNoFacility instead of the build
				// flow.
				if (!(GNCurrentGame.hasResearchedType (type2))) {
					nextButton.GetComponent<Image> ().sprite = Resources.Load <Sprite> ("hexButton_gray");
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + (sender.name.intValue ().ToString () + "_White"));
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().color = Color.white.lightGray ();
					nextButton.GetComponentInChildren<Text> ().color = Color.white.lightGray ();
					nextButton.GetChildGameObject ("Label").GetComponent<Text> ().color = Color.white.lightGray ();
					nextButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
					nextButton.GetComponent<Button> ().onClick.AddListener (() => {
						popupNoFacility (nextButton.GetComponent<Button> ());
					});

				}

				//Habs are unavailable if the habitating operation would normally cancel itself. 
				if (i > 2 && Mathf.RoundToInt ((float)this.city.population) == 0) {
					nextButton.GetComponent<Image> ().sprite = Resources.Load <Sprite> ("hexButton_gray");
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Zone_" + (sender.name.intValue ().ToString () + "_White"));
					nextButton.GetChildGameObject ("Image").GetComponent<Image> ().color = Color.white.lightGray ();
					nextButton.GetComponentInChildren<Text> ().color = Color.white.lightGray ();
					nextButton.GetChildGameObject ("Label").GetComponent<Text> ().color = Color.white.lightGray ();
					nextButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
					nextButton.GetComponent<Button> ().onClick.AddListener (() => {
						popupColonyAbandoned (nextButton.GetComponent<Button> ());
					});

				}


				CGRect endingFrame = frameForButtonAtPositionFromButton ((GNHexPosition)i, centerButton);

				// At tutorial step 5 the highlight falls on the first facility slot.
				if (AppDelegate.Instance.tutorialCurrentStep () == 5 && i == 0) {
					StartCoroutine (AppDelegate.Instance.tutorialHighlightAtFrame (endingFrame));
				}


				StartCoroutine (UIKit.animateWithDurationAnimations (0.25f, () => {
					StartCoroutine (UIKit.animateToCGPoint (endingFrame.x, endingFrame.y, 0.25f, nextButton.transform));
				}));

			}

			// Tall 18-wide side labels: the left one at x=80, the right one 100 in from the right
			// edge, each spanning the screen height minus 20.
			leftLabel = UIKit.addLabel (80, 10, 18, GNConstants.ScreenHeight() - 20, mainCanvas.transform);
			rightLabel = UIKit.addLabel (GNConstants.ScreenWidth() - 100, 10, 18, GNConstants.ScreenHeight() - 20, mainCanvas.transform);
			// Zones 0 to 3 get decrease/increase captions, zone 4 gets aquatic/terrestrial and
			// zone 5 gets habitations/population; newlines are interspersed through each word.
			if (sender.name.intValue () <= 3) {
				leftLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("DECREASE"), "\n");
				rightLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("INCREASE"), "\n");
			}
			else if (sender.name.intValue () == 4) {
				leftLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("AQUATIC"), "\n");
				rightLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("TERRESTRIAL"), "\n");

			}
			else if (sender.name.intValue () == 5) {
				leftLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("HABITATIONS"), "\n");
				rightLabel.text = AWConstants.stringByInterspersingString (GNLocalization.stringForKey ("POPULATION"), "\n");
			}

			StartCoroutine (UIKit.FadeIn (leftLabel.gameObject, 0.25f, 0));
			StartCoroutine (UIKit.FadeIn (rightLabel.gameObject, 0.25f, 0));



		}));
	}

	/// <summary>
	/// Recomputes the six facility type numbers from the zone's name to find and fade each facility
	/// button. It then fades the centered zone, the labels and the back button, and rebuilds a
	/// fresh set of zone buttons.
	/// </summary>
	public void zoneExited(Button sender)
	{
		//hide all facilities before showing zones again.
		for (int i = 0; i < 6; i++) {
			// Uses the same zone*6 + slot + 1 formula as zoneTapped, so the names match.
			GNFacilityType type = (GNFacilityType)(sender.name.intValue () * 6 + i + 1);
			GameObject button = mainCanvas.gameObject.GetChildWithTag (((int)type).ToString ("N0"));
			if (button.name != sender.name) {
				StartCoroutine (UIKit.FadeOut (button, 0.25f, 0, true));
			}
		}
		StartCoroutine(UIKit.FadeOut (sender.gameObject, 0.25f, 0, true));
		StartCoroutine(UIKit.FadeOut (leftLabel.gameObject, 0.25f, 0, true));
		StartCoroutine(UIKit.FadeOut (rightLabel.gameObject, 0.25f, 0, true));
		StartCoroutine (UIKit.FadeOut (backButton.gameObject, 0.25f, 0, true));

		// The old centered zone button fades out, and displayZoneButtons creates a new button for
		// that zone along with the others.
		displayZoneButtons ();
	}

	public void typeTapped(Button sender)
	{
		// The button name set in zoneTapped holds the facility type number.
		GNFacilityType type = (GNFacilityType)sender.name.intValue ();
		Dictionary<string, string> facilityInfo = GNFacility.infoForType(type);

		// The build flow is offered only when money covers buildPrice; otherwise the
		// insufficient-funds popup is shown.
		if (this.GNCurrentGame.money >= facilityInfo["buildPrice"].doubleValue()) {
			// The build time is scaled by 1 - economy*0.5; for example, an economy of 0.4 gives
			// 0.8, so a buildTime of 100 is shown as 80.
			double timeModifier = 1 + -1 * this.GNCurrentGame.economy * 0.5;
			string effects = GNFacility.effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(type, 1, 1, false);
			// For a moon only the text before the first comma of the effects is kept.
			if (this.city is GNMoon){
				effects = effects.Split(',')[0];
			}

			// The popup is a fresh GameObject carrying GNPermissionPopup, and init runs before any
			// setter.
			GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
			permission.init();
			permission.setTitle(facilityInfo["name"]);
			// The summary is filled with the facility summary, the effects, the formatted price,
			// the current money and the abbreviated scaled build time.
			permission.setSummary(GNLocalization.stringForKey("%@\n\n%@\n\nCost: %@  (%@ available)\nTime: %@", facilityInfo["summary"], effects, facilityInfo["buildPrice"].doubleValue().GNFormatCurrency(),this.GNCurrentGame.money.GNFormatCurrency(), AWConstants.stringWithDurationAndStyle((int)(facilityInfo["buildTime"].intValue() * timeModifier), AWDurationStringStyle.AWDurationStringStyleAbbreviated)));
			permission.setImage(Resources.Load <Sprite> ("Zone_" + ((int)(GNFacility.zoneIDForType(type))).ToString ()));
			permission.setTapToDismiss(false);
			permission.setYesTitle(GNLocalization.stringForKey("Build"));
			permission.setNoTitle(GNLocalization.stringForKey("Cancel"));
			// On confirm, a facility is created for this city, added to its list and set to
			// construct this type, and then the city scene reloads.
			permission.setYesBlock(() => {
				GNFacility facility = new GNFacility(this.city);
				this.city.facilities.Add(facility);
				facility.beginConstructionOfType(type);

				SceneManager.LoadScene("ExamineCityViewController");
			});
			permission.show();

		} else {
			// Both the price and the current money are shown so the shortfall is visible.
			string insufficientFundsSummary = GNLocalization.stringForKey("Building this facility would cost %@, while you currently only have %@.", facilityInfo["buildPrice"].doubleValue().GNFormatCurrency(), GNCurrentGame.money.GNFormatCurrency());

			Sprite insufficientFundsImage = Resources.Load <Sprite> ("Zone_" + ((int)(GNFacility.zoneIDForType(type))).ToString ());


			AppDelegate.Instance.insufficientMoneyPopupWithSummaryAndIcon(insufficientFundsSummary, insufficientFundsImage);
		}
	}

	/// <summary>
	/// Shown when none of a zone's six types are researched; the popup dismisses on tap.
	/// </summary>
	public void popupNoFacilities(Button sender)
	{

		GNFacilityType type = (GNFacilityType)sender.name.intValue ();

		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();

		popup.init();
		popup.setTitle(GNLocalization.stringForKey("No Facilities Available"));
		popup.setSummary(GNLocalization.stringForKey("You haven't unlocked any of these facilities yet. To begin construction, first complete the necessary research from the Research section of the main menu."));
		popup.setImage(Resources.Load <Sprite> ("Zone_" + ((int)(GNFacility.zoneIDForType(type))).ToString ()));
		popup.setTapToDismiss(true);
		popup.show();
	}

	/// <summary>
	/// Shown for a single unresearched facility type; the popup dismisses on tap.
	/// </summary>
	public void popupNoFacility(Button sender)
	{
		GNFacilityType type = (GNFacilityType)sender.name.intValue ();

		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();

		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Facility Unavailable"));
		popup.setSummary(GNLocalization.stringForKey("You haven't unlocked this facility yet. To begin construction, first research the facility from the Research section of the main menu."));
		popup.setImage(Resources.Load <Sprite> ("Zone_" + ((int)(GNFacility.zoneIDForType(type))).ToString ()));
		popup.setTapToDismiss(true);
		popup.show();
	}

	/// <summary>
	/// Used for empty colonies in both the zone and the facility rings; the Zone_5 image matches
	/// the population zone.
	/// </summary>
	public void popupColonyAbandoned(Button sender)
	{


		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();

		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Colony Abandoned"));
		popup.setSummary(GNLocalization.stringForKey("This colony has been abandoned. To get colonists to return and get the colony back online, first build a Hab facility."));
		popup.setImage(Resources.Load <Sprite> ("Zone_5"));
		popup.setTapToDismiss(true);
		popup.show();
	}

	/// <summary>
	/// Shown for zones 0 to 4 when the city is a moon.
	/// </summary>
	public void popupColonyIsMoon(Button sender)
	{


		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();

		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Lunar Colony"));
		popup.setSummary(GNLocalization.stringForKey("Lunar colonies can support colonization in Habs, but they cannot contribute to the terraforming of the planet below."));
		popup.setImage(Resources.Load <Sprite> ("Icon_Moon"));
		popup.setTapToDismiss(true);
		popup.show();

	}



	/// <summary>
	/// Maps a hex slot to column/row offsets from the center hex. Any value not tested above, the
	/// left-top slot included, falls to (0, -1).
	/// </summary>
	public CGPoint coordinatesForButtonAtPosition(GNHexPosition position)
	{
		CGPoint coordinates;

		if (position == GNHexPosition.GNHexPositionRightTop) {
			coordinates = new CGPoint (1, -1);
		} else if (position == GNHexPosition.GNHexPositionRightMiddle) {
			coordinates = new CGPoint (1, 0);
		} else if (position == GNHexPosition.GNHexPositionRightBottom) {
			coordinates = new CGPoint (0, 1);
		} else if (position == GNHexPosition.GNHexPositionLeftBottom) {
			coordinates = new CGPoint (-1, 1);
		} else if (position == GNHexPosition.GNHexPositionLeftMiddle) {
			coordinates = new CGPoint (-1, 0);
		} else {
			coordinates = new CGPoint (0, -1);
		}
		return coordinates;
	}

	/// <summary>
	/// Frame from the source's left/top: each column step is one width (104), and each row step is
	/// 0.75 of the height (90) plus a half-width (52) sideways shift. The +coords and -coords terms
	/// cancel, so for RightBottom (0,1) the frame lands at left+52, top-90.
	/// </summary>
	public CGRect frameForButtonAtPositionFromButton(GNHexPosition position, GameObject sourceButton)
	{
		CGPoint coords = coordinatesForButtonAtPosition (position);

		float width = 104;
		float height = 120;


		//manual padding, since it was getting really complicated otherwise
		float x = sourceButton.left () + coords.x * width + coords.y * width * 0.5f + coords.x;
		float y = sourceButton.top () - coords.y * height * 0.75f - coords.y;

		x -= coords.x;
		y += coords.y;

		CGRect frame = new CGRect (x, y, width, height);

		return frame;
	}

	/// <summary>
	/// Checks the back key once per frame.
	/// </summary>
	private void Update()
	{
		AndroidBackButton ();
	}

	private void AndroidBackButton()
	{
		// Unity maps the Android back key to Escape, so it leaves through the same path as the
		// close button.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			goBack ();
		}
	}

	/// <summary>
	/// Leaving returns the spent genesis points to the game through changeGenesisPoints, then
	/// reloads the city scene.
	/// </summary>
	public void goBack()
	{
		if (this.genesisPointsSpent > 0) {
			GNCurrentGame.changeGenesisPoints (this.genesisPointsSpent);
		}
		SceneManager.LoadScene("ExamineCityViewController");
	}



}
