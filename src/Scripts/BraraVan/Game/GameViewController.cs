/*
 * Builds, fills and dismisses the slide-in info panels on the game screen for orbital satellites
 * and Tresuunak modules, and runs the popups that begin or hurry satellite construction. Each
 * panel is created just off the right edge and filled with name, summary and effect text. Its
 * bottom controls are chosen from the current game state, and it is then slid in to cover the
 * right half of the screen. Any existing right panel is dismissed first. Buttons carry their
 * satellite type or module ID in AWButton.buttonObject, and the click handlers unbox that value to
 * act. Confirmation popups change game state only in their yes-blocks, then rebuild the satellite
 * panel so it shows the new state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Tacticsoft;
using UnityEngine.Events;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
{
	public void addInfoPanelForSatellite (GNSatelliteType satellite)
	{
		// An existing right panel is dismissed before the new one is built, but hideRightInfoPanel
		// destroys it only in the completion callback of its slide-out, not at this point.
		if (mainCanvas.gameObject.HasChildWithTag ("8765")) {
			hideRightInfoPanel ();
		}
	
		// selectedSatellite is stored on the controller before the panel is built, so the table
		// reload in the slide-in completion runs after it has changed.
		this.selectedSatellite = satellite;
		Dictionary<string,string> info = GNOrbit.infoForSatelliteType (this.selectedSatellite);
		// The panel is half the screen wide and full height, placed at x = ScreenWidth so it
		// starts just past the right edge; the slide at the end moves it to ScreenWidth - width.
		// With a 1920-wide screen it starts at 1920, is 960 wide and ends at 960.
		Image newPanel = UIKit.addImage (GNConstants.ScreenWidth (), 0, GNConstants.ScreenWidth () / 2f, GNConstants.ScreenHeight (), (UIKit.GetCanvas ("Canvas")).transform);
		// hideRightInfoPanel matches the name "8765" to find and remove this panel, so no other
		// panel may use this name.
		newPanel.name = "8765";
		newPanel.color = new Color (0, 0, 0, 0.6f);
		// Sibling index 1 puts the panel second in the canvas draw order, so siblings after it
		// draw on top.
		newPanel.transform.SetSiblingIndex (1);
		Text nameLabel = UIKit.addLabel (10, 45, newPanel.gameObject.width () - 20, 30, newPanel.gameObject.transform);
		nameLabel.text = info ["name"].ToUpper ();
		nameLabel.GetComponent<LetterSpacing> ().spacing = 2f;
		GameObject scrollTextView = UnityEngine.Object.Instantiate (Resources.Load ("ScrollTextViewPrefab")) as GameObject;
		scrollTextView.name = "ScrollTextView";
		scrollTextView.transform.SetParent (newPanel.transform);
		UIKit.setToCGRect (new CGRect (10, nameLabel.gameObject.bottom (), newPanel.gameObject.width () - 20, 80), (scrollTextView.transform));
		// The prefab's inner content (child 0 of child 0) is resized to the scroll view's own
		// size; this depends on the prefab keeping that hierarchy.
		scrollTextView.transform.GetChild (0).transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollTextView.width (), scrollTextView.height ());
		scrollTextView.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<Text> ().text = info ["summary"];

		Text effectLabel = UIKit.addLabel (10, scrollTextView.bottom () - 10, newPanel.gameObject.width () - 20, newPanel.gameObject.height () - 54 + (scrollTextView.gameObject.bottom () + 10), newPanel.gameObject.transform);
		effectLabel.text = info ["effect"];
		UIKit.setLabelSize (effectLabel, 12);
		effectLabel.GetComponent<LetterSpacing> ().spacing = 2f;

		// Branch order matters. An active construction timer is checked before any built test, and
		// the Soletta slider is checked before the generic built test, so a built Soletta shows
		// its slider rather than "Operational". A satellite that is neither building nor built
		// gets the Begin Construction button.
		if (this.GNCurrentGame.orbit.constructionTimerForSatelliteOfType (this.selectedSatellite).isActive ()) {
			GameObject countdownLabel = new GameObject ("CountdownLabel", new System.Type[2]{ typeof(AWCountdownLabel), typeof(LetterSpacing) });
			countdownLabel.transform.SetParent (newPanel.gameObject.transform);
			// The bottom rows are laid out from the panel height: the countdown at height-78 (25
			// tall), the 5-tall bar directly under it, and the button at height-44 (34 tall). With
			// height 1080 these are countdown 1002, bar 1027, and button 1036 to 1070.
			UIKit.setToCGRect (new CGRect (10, newPanel.gameObject.height () - 78, newPanel.gameObject.width () - 20, 25), countdownLabel.transform);
			AWCountdownLabel countdown = countdownLabel.GetComponent<AWCountdownLabel> ();
			countdown.setBaseTextAndTargetDateWithStyle (GNLocalization.stringForKey ("Complete in @time", new string[0]), this.GNCurrentGame.orbit.constructionTimerForSatelliteOfType (satellite).nextFireDate (), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			countdownLabel.GetComponent<LetterSpacing> ().spacing = 6.0f;
			UIKit.setLabelFont (countdown, "Roboto-Thin");
			UIKit.setLabelSize (countdown, 14);
			AWCountdownProgressBar progressBar = UIKit.addCountdownProgressBar (10, countdownLabel.bottom (), newPanel.gameObject.width () - 20, 5, newPanel.gameObject.transform);
			// The bar starts at the fire date minus the timer interval in seconds, which is the
			// start of the current period. With an interval of 600 and fire date T, the bar spans
			// T-600s to T.
			progressBar.setStartDateAndTargetDate (this.GNCurrentGame.orbit.constructionTimerForSatelliteOfType (satellite).nextFireDate ().Subtract (new TimeSpan (0, 0, this.GNCurrentGame.orbit.constructionTimerForSatelliteOfType (satellite).timeInterval)), this.GNCurrentGame.orbit.constructionTimerForSatelliteOfType (satellite).nextFireDate ());
			progressBar.setProgress (0.5f);
			progressBar.setTrackColor (Color.clear);
		
			GameObject hurryButton = UIKit.addGNButton (10, newPanel.gameObject.height () - 44, newPanel.gameObject.width () - 20, 34, newPanel.gameObject.transform);
			hurryButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Hurry", new string[0]);
			// The satellite type is boxed into buttonObject, and hurrySatelliteTapped reads it
			// back with a cast to GNSatelliteType.
			hurryButton.GetComponent<AWButton> ().buttonObject = satellite;
			hurryButton.GetComponent<AWButton> ().onClick.AddListener (delegate {
				this.hurrySatelliteTapped (hurryButton.GetComponent<AWButton> ());
			});
		} else if (this.GNCurrentGame.orbit.hasBuiltSoletta && satellite == GNSatelliteType.GNSatelliteTypeSoletta) {
			GameObject newObj = MonoBehaviour.Instantiate (Resources.Load<GameObject> ("SolettaSliderPrefab"));
			newObj.name = "Slider";
			newObj.transform.SetParent (newPanel.transform);
			UIKit.setToCGRect (new CGRect (10, newPanel.gameObject.height () - 30, newPanel.gameObject.width () - 20, 20), (newObj.transform));
		
			Slider focusSlider = newObj.GetComponent<Slider> ();
			focusSlider.minValue = 0.0f;
			focusSlider.maxValue = 1.0f;
		
			GameObject fillObject = focusSlider.fillRect.gameObject;
			RectTransform fillRectTransform = fillObject.GetComponent<RectTransform> ();
			// Zeroing the offsets puts the edges of the fill rect and of its parent slide area
			// exactly on their anchors, with no inset.
			fillRectTransform.offsetMin = Vector2.zero;
			fillRectTransform.offsetMax = Vector2.zero;
		
			RectTransform slideAreaRectTransform = fillObject.transform.parent.GetComponent<RectTransform> ();
			slideAreaRectTransform.name = "bean hut";
			slideAreaRectTransform.offsetMin = slideAreaRectTransform.offsetMax = Vector2.zero;
		
			// The starting value is set before the listener is added, so it does not call
			// solettaSliderChanged. That is why the call is made explicitly further down.
			focusSlider.value = (float)this.GNCurrentGame.orbit.solettaCurrentSliderValue ();
			focusSlider.onValueChanged.AddListener ((value) => {
				// The listener ignores the new value and passes the slider itself, so
				// solettaSliderChanged reads the value from the slider.
				this.GNCurrentGame.orbit.solettaSliderChanged (focusSlider);
			});
		
			Text descriptLabel = UIKit.addLabel (10, focusSlider.gameObject.top () + 30, newPanel.gameObject.width () - 20, 20, newPanel.gameObject.transform);
			descriptLabel.text = GNLocalization.stringForKey ("", new string[0]);
			descriptLabel.GetComponent<LetterSpacing> ().spacing = 2f;
			UIKit.setLabelSize (descriptLabel, 14);
		
			// The label is handed to the orbit before the explicit solettaSliderChanged call so
			// that call can write into it at once. Swapping these two lines would run the update
			// against the previously stored label.
			this.GNCurrentGame.orbit.solettaGoalLabel = descriptLabel;
			this.GNCurrentGame.orbit.solettaSliderChanged (focusSlider);
		} else if (this.GNCurrentGame.orbit.hasBuiltSatelliteOfType (satellite)) {
			Text lockedLabel = UIKit.addLabel (10, newPanel.gameObject.height () - 44, newPanel.gameObject.width () - 20, 34, newPanel.gameObject.transform);
			lockedLabel.text = GNLocalization.stringForKey ("Operational", new string[0]);
			lockedLabel.GetComponent<LetterSpacing> ().spacing = 2f;
			UIKit.setLabelSize (lockedLabel, 20);

		} else {
			GameObject mainButton = UIKit.addGNButton (10, newPanel.gameObject.height () - 44, newPanel.gameObject.width () - 20, 34, newPanel.gameObject.transform);
			mainButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Begin Construction", new string[0]);
			mainButton.GetComponent<AWButton> ().buttonObject = satellite;
			mainButton.GetComponent<AWButton> ().onClick.AddListener (delegate {
				this.beginSatelliteConstruction (mainButton.GetComponent<AWButton> ());
			});
		}

		// The slide-in lasts 0.3 s. Its completion reloads the TableView under the child tagged
		// "1969" only if that child exists, so the panel also works when no table is shown.
		StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.3f,  delegate() {
			StartCoroutine (UIKit.animateLeft (GNConstants.ScreenWidth () - newPanel.gameObject.width (), 0.3f, newPanel.gameObject.transform));
		},  delegate() {
			if (mainCanvas.gameObject.HasChildWithTag ("1969")) {
				mainCanvas.gameObject.GetChildWithTag ("1969").GetComponent<TableView> ().ReloadData ();
			}
		}));
	}

	/// <summary>
	/// Builds the module panel for moduleID 0 to 4. Any other ID, or a module whose world has no
	/// recorded victory, falls through to the disabled UNAVAILABLE button.
	/// </summary>
	public void addInfoPanelForTresuunak (int moduleID)
	{
		if (mainCanvas.gameObject.HasChildWithTag ("8765")) {
			hideRightInfoPanel ();
		}
		Image newPanel = UIKit.addImage (GNConstants.ScreenWidth (), 0, GNConstants.ScreenWidth () / 2f, GNConstants.ScreenHeight (), (UIKit.GetCanvas ("Canvas")).transform);
		newPanel.name = "8765";
		newPanel.color = new Color (0, 0, 0, 0.6f);
		newPanel.transform.SetSiblingIndex (1);
		// The name, summary and effect widgets are created empty here and filled only in the
		// unlocked branch, so a locked module shows a blank panel with a disabled button.
		Text nameLabel = UIKit.addLabel (10, 45, newPanel.gameObject.width () - 20, 30, newPanel.gameObject.transform);
		nameLabel.GetComponent<LetterSpacing> ().spacing = 2f;
		GameObject scrollTextView = UnityEngine.Object.Instantiate (Resources.Load ("ScrollTextViewPrefab")) as GameObject;
		scrollTextView.name = "ScrollTextView";
		scrollTextView.transform.SetParent (newPanel.transform);
		UIKit.setToCGRect (new CGRect (10, nameLabel.gameObject.bottom (), newPanel.gameObject.width () - 20, 80), (scrollTextView.transform));
		scrollTextView.transform.GetChild (0).transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollTextView.width (), scrollTextView.height ());
		Text effectLabel = UIKit.addLabel (10, scrollTextView.bottom () - 10, newPanel.gameObject.width () - 20, newPanel.gameObject.height () - 54 + (scrollTextView.gameObject.bottom () + 10), newPanel.gameObject.transform);
		UIKit.setLabelSize (effectLabel, 12);
		effectLabel.GetComponent<LetterSpacing> ().spacing = 2f;
		// Each module ID unlocks only after a victory on its paired world: 0 Damu, 1 Aja, 2
		// Ruaumoko, 3 Asintmah, 4 Aranyani.
		if ((moduleID == 0 && AppDelegate.Instance.hasAchievedVictoryOnWorld ("Damu")) ||
			(moduleID == 1 && AppDelegate.Instance.hasAchievedVictoryOnWorld ("Aja")) ||
			(moduleID == 2 && AppDelegate.Instance.hasAchievedVictoryOnWorld ("Ruaumoko")) ||
			(moduleID == 3 && AppDelegate.Instance.hasAchievedVictoryOnWorld ("Asintmah")) ||
			(moduleID == 4 && AppDelegate.Instance.hasAchievedVictoryOnWorld ("Aranyani"))) {
			// moduleID is cast directly to GNModuleType, so IDs 0 to 4 must line up with that
			// enum's values.
			Dictionary<string,string> info = GNGame.infoForModuleType ((GNModuleType)moduleID);
			nameLabel.text = info ["name"].ToUpper ();
			scrollTextView.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<Text> ().text = info ["summary"];
			effectLabel.text = info ["effect"];
			GameObject countdownLabel = new GameObject ("CountdownLabel", new System.Type[2]{ typeof(AWCountdownLabel), typeof(LetterSpacing) });
			countdownLabel.transform.SetParent (newPanel.gameObject.transform);
			UIKit.setToCGRect (new CGRect (10, newPanel.gameObject.height () - 78, newPanel.gameObject.width () - 20, 25), countdownLabel.transform);
			AWCountdownLabel countdown = countdownLabel.GetComponent<AWCountdownLabel> ();
			// All modules read the same tresuunakTimer, so every module shows the same countdown
			// and charging state.
			countdown.setBaseTextAndTargetDateWithStyle (GNLocalization.stringForKey ("Available in @time", new string[0]), GNCurrentGame.tresuunakTimer.nextFireDate (), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			countdownLabel.GetComponent<LetterSpacing> ().spacing = 6.0f;
			UIKit.setLabelFont (countdown, "Roboto-Thin");
			UIKit.setLabelSize (countdown, 14);
			AWCountdownProgressBar progressBar = UIKit.addCountdownProgressBar (10, countdownLabel.bottom (), newPanel.gameObject.width () - 20, 5, newPanel.gameObject.transform);
			progressBar.setStartDateAndTargetDate (GNCurrentGame.tresuunakTimer.nextFireDate ().Subtract (new TimeSpan (0, 0, GNCurrentGame.tresuunakTimer.timeInterval)), GNCurrentGame.tresuunakTimer.nextFireDate ());
			progressBar.setProgress (0.5f);
			progressBar.setTrackColor (Color.clear);
			GameObject fireButton = UIKit.addGNButton (10, newPanel.gameObject.height () - 44, newPanel.gameObject.width () - 20, 34, newPanel.gameObject.transform);
			fireButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("ACTIVATE", new string[0]);
			// The module ID is boxed as an int, and refreshTresuunakInfoPanel unboxes it with an
			// int cast.
			fireButton.GetComponent<AWButton> ().buttonObject = moduleID;
			fireButton.GetComponent<AWButton> ().onClick.AddListener (delegate {
				// After firing, the whole panel is rebuilt so the ready or charging state and the
				// button text reflect the timer's new state.
				GNCurrentGame.fireTresuunak (fireButton.GetComponent<AWButton> ());
				refreshTresuunakInfoPanel (fireButton.GetComponent<AWButton> ());
			});
			// When ready, the countdown and bar stay in the hierarchy but are made fully
			// transparent. Module 4 also needs a research facility type other than Empty, or its
			// button is disabled with "LABS NOT ENGAGED".
			if (GNCurrentGame.isTresuunakReady) {
				UIKit.setOpacity (countdownLabel, 0.0f);
				UIKit.setOpacity (progressBar.gameObject, 0.0f);
			
				if (moduleID == 4 && GNCurrentGame.researchType == GNFacilityType.GNFacilityTypeEmpty) {
					fireButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("LABS NOT ENGAGED", new string[0]);
					fireButton.GetComponent<AWButton> ().setEnabled (false);
				}
			} else {
				// While charging, the button is disabled and relabelled, and the countdown and bar
				// stay visible.
				fireButton.GetComponent<AWButton> ().setEnabled (false);
				fireButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("TRESUUNAK CHARGING", new string[0]);
			}
			// Module 0 also shows the artifact timer from trappistTimer, using a countdown label
			// and progress bar built the same way as the main pair.
			if (moduleID == 0) {
				GameObject artifactCountdownLabel = new GameObject ("CountdownLabel", new System.Type[2]{ typeof(AWCountdownLabel), typeof(LetterSpacing) });
				artifactCountdownLabel.transform.SetParent (newPanel.gameObject.transform);
				UIKit.setToCGRect (new CGRect (10, countdownLabel.top () + 35, newPanel.gameObject.width () - 20, 25), artifactCountdownLabel.transform);
				AWCountdownLabel artifactCountdown = artifactCountdownLabel.GetComponent<AWCountdownLabel> ();
				artifactCountdown.setBaseTextAndTargetDateWithStyle (GNLocalization.stringForKey ("Artifact Fires in @time", new string[0]), GNCurrentGame.trappistTimer.nextFireDate (), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
				artifactCountdownLabel.GetComponent<LetterSpacing> ().spacing = 6.0f;
				UIKit.setLabelFont (artifactCountdown, "Roboto-Thin");
				UIKit.setLabelSize (artifactCountdown, 14);
				AWCountdownProgressBar artifactProgressBar = UIKit.addCountdownProgressBar (10, artifactCountdownLabel.bottom (), newPanel.gameObject.width () - 20, 5, newPanel.gameObject.transform);
				artifactProgressBar.setStartDateAndTargetDate (GNCurrentGame.trappistTimer.nextFireDate ().Subtract (new TimeSpan (0, 0, GNCurrentGame.trappistTimer.timeInterval)), GNCurrentGame.trappistTimer.nextFireDate ());
				artifactProgressBar.setProgress (0.5f);
				artifactProgressBar.setTrackColor (Color.clear);
				// When the main countdown is hidden, the artifact row moves up into its slot at
				// height-78, and its bar is placed again just below it.
				if (GNCurrentGame.isTresuunakReady) {
					artifactCountdownLabel.setTop (newPanel.gameObject.height () - 78);
					artifactProgressBar.gameObject.setTop (artifactCountdownLabel.bottom ());
				}
			}
		} else {
			GameObject lockedButton = UIKit.addGNButton (10, newPanel.gameObject.height () - 44, newPanel.gameObject.width () - 20, 34, newPanel.gameObject.transform);
			lockedButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("UNAVAILABLE", new string[0]);
			lockedButton.GetComponent<AWButton> ().setEnabled (false);
		}
		StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.3f,  delegate() {
			StartCoroutine (UIKit.animateLeft (GNConstants.ScreenWidth () - newPanel.gameObject.width (), 0.3f, newPanel.gameObject.transform));
		},  delegate() {
			if (mainCanvas.gameObject.HasChildWithTag ("1969")) {
				mainCanvas.gameObject.GetChildWithTag ("1969").GetComponent<TableView> ().ReloadData ();
			}
		}));
	}

	/// <summary>
	/// Rebuilds the module panel from the ID in the sender. The unboxing cast succeeds only if
	/// buttonObject holds a boxed int, as addInfoPanelForTresuunak stores.
	/// </summary>
	public void refreshTresuunakInfoPanel (AWButton sender)
	{
		int moduleID = (int)sender.buttonObject;
		this.addInfoPanelForTresuunak (moduleID);
	}

	/// <summary>
	/// The flow checks the elevator site, then funds, then asks for confirmation. Game state
	/// changes only in the yes-block, and this method does not subtract the price itself.
	/// </summary>
	public void beginSatelliteConstruction (AWButton sender)
	{
		GNSatelliteType type = (GNSatelliteType)sender.buttonObject;
		Dictionary<string,string> info = GNOrbit.infoForSatelliteType (type);
		double price = GNCurrentGame.orbit.priceForSatelliteOfType (type);
		// The city is looked up for every type but used only for the Space Elevator, so a null
		// city is harmless for other types.
		GNCity city = GNCurrentGame.equatorialCity ();
		string locationText = string.Empty;
		// A Space Elevator needs an equatorial colony. Without one, an information popup is shown
		// and the method returns before the price check.
		if (type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			if (city == null) {
				GameObject popupObj = new GameObject ("GNPopup", new System.Type[1]{ typeof(GNPopup) });
				GNPopup popup = popupObj.GetComponent<GNPopup> ();
				popup.init ();
				popup.setTitle (GNLocalization.stringForKey ("No Socket Site Available", new string[0]));
				popup.setSummary (GNLocalization.stringForKey ("A Space Elevator must be tethered to the planet along the equator. No colonies currently exist between 3°N and 3°S latitude.\n\nTo find a suitable site, tap on the map in the Colony Placement screen: the site's coordinates will be listed in the 'Input Name' popup.", new string[0]));
				popup.setImage (Resources.Load<Sprite> ("Icon_Satellites"));
				popup.setTapToDismiss (true);
				popup.show ();
				return;
			}
			locationText = GNLocalization.stringForKey (" in %@", new string[]{ city.name });
		}
		// Money equal to the price is enough. Otherwise the No button is relabelled to open the
		// money store, and Yes has no block set.
		if (GNCurrentGame.money >= price) {
			GameObject popupObj = new GameObject ("GNPermissionPopup", new System.Type[1]{ typeof(GNPermissionPopup) });
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup> ();
			popup.init ();
			popup.setTitle (GNLocalization.stringForKey ("Construct Satellite", new string[0]));
			// Build time shrinks with the economy value: buildTime * (1 - economy * 0.5),
			// truncated by the int cast. For example, buildTime 3600 and economy 0.4 give 3600 *
			// 0.8 = 2880.
			int buildTime = (int)(info ["buildTime"].doubleValue () * (1.0 - GNCurrentGame.economy * 0.5));
			popup.setSummary (GNLocalization.stringForKey ("Construction on the %@%@ will cost %@ and take %@ to complete. \n\nWould you like to begin construction now?", new string[] {
				info ["name"],
				locationText,
				GNConstants.GNFormatCurrency (price),
				AWConstants.stringWithDurationAndStyle (buildTime, AWDurationStringStyle.AWDurationStringStyleAbbreviated)
			}));
			popup.setImage (Resources.Load<Sprite> ("Icon_Satellites"));
			popup.setTapToDismiss (false);
			popup.setYesTitle (GNLocalization.stringForKey ("Confirm", new string[0]));
			popup.setNoTitle (GNLocalization.stringForKey ("Cancel", new string[0]));
			// The yes-block starts construction and rebuilds the panel for the new state. For the
			// elevator it then records the base from the city captured above, which is non-null on
			// that path because of the earlier return.
			popup.setYesBlock (delegate {
				GNCurrentGame.orbit.beginSatelliteConstructionOfType (type);
				addInfoPanelForSatellite (type);
				if (type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
					GNCurrentGame.orbit.elevatorBase = city.siteID;
				}
			});
			popup.show ();
		} else {
			GameObject popupObj = new GameObject ("GNPermissionPopup", new System.Type[1]{ typeof(GNPermissionPopup) });
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup> ();
			popup.init ();
			popup.setTitle (GNLocalization.stringForKey ("Not Enough Credits", new string[0]));
			popup.setSummary (GNLocalization.stringForKey ("Completing this satellite would cost %@, while you currently only have %@.", new string[] {
				GNConstants.GNFormatCurrency (price),
				GNConstants.GNFormatCurrency (GNCurrentGame.money)
			}));
			popup.setImage (Resources.Load<Sprite> ("Icon_Satellites"));
			popup.setTapToDismiss (false);
			popup.setYesTitle (GNLocalization.stringForKey ("Ok", new string[0]));
			popup.setNoTitle (GNLocalization.stringForKey ("Get More Credits", new string[0]));
			popup.setNoBlock (delegate {
				AppDelegate.Instance.showMoneyStore ();
			});
			popup.show ();
		}
	}

	/// <summary>
	/// The hurry cost in Genesis Points is 50, or 100 for the Space Elevator, doubled on Expert,
	/// giving 50, 100, 100 or 200. None of these is 1, so the plural name is always chosen with
	/// these values.
	/// </summary>
	public void hurrySatelliteTapped (AWButton sender)
	{
		double costMultiplier = 1.0;
		if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
			costMultiplier = 2.0;
		}
		GNSatelliteType type = (GNSatelliteType)sender.buttonObject;
		Dictionary<string,string> info = GNOrbit.infoForSatelliteType (type);
		int gpCost = (int)(50.0 * costMultiplier);
		if (type == GNSatelliteType.GNSatelliteTypeSpaceElevator) {
			gpCost = (int)(100.0 * costMultiplier);
		}
		string pointsName = GNLocalization.stringForKey ("Genesis Point", new string[0]);
		if (gpCost != 1) {
			pointsName = GNLocalization.stringForKey ("Genesis Points", new string[0]);
		}
		// Points equal to the cost are enough. On confirmation, the points are deducted before the
		// hurry call, and then the panel is rebuilt.
		if (GNCurrentGame.genesisPoints >= gpCost) {
			GameObject popupObj = new GameObject ("GNPermissionPopup", new System.Type[1]{ typeof(GNPermissionPopup) });
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup> ();
			popup.init ();
			popup.setTitle (GNLocalization.stringForKey ("Hurry Construction", new string[0]));
			popup.setSummary (GNLocalization.stringForKey ("Completing the %@ immediately will cost %d %@.\n\nAre you sure you want to continue?", new string[] {
				info ["name"],
				gpCost.ToString (),
				pointsName
			}));
			popup.setImage (Resources.Load<Sprite> ("Icon_Satellites"));
			popup.setTapToDismiss (false);
			popup.setYesTitle (GNLocalization.stringForKey ("Confirm", new string[0]));
			popup.setNoTitle (GNLocalization.stringForKey ("Cancel", new string[0]));
			popup.setYesBlock (delegate {
				GNCurrentGame.genesisPoints -= gpCost;
				GNCurrentGame.orbit.hurrySatelliteConstructionOfType (type);
				addInfoPanelForSatellite (type);
			});
			popup.show ();
		} else {
			// Without enough points, the No button is relabelled to open the Genesis Points store,
			// and Yes has no block set.
			GameObject popupObj = new GameObject ("GNPermissionPopup", new System.Type[1]{ typeof(GNPermissionPopup) });
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup> ();
			popup.init ();
			popup.setTitle (GNLocalization.stringForKey ("Not Enough Genesis Points", new string[0]));
			popup.setSummary (GNLocalization.stringForKey ("Completing this satellite would cost %d %@, while you currently only have %d.", new string[] {
				gpCost.ToString (),
				pointsName,
				GNCurrentGame.genesisPoints.ToString ()
			}));
			popup.setImage (Resources.Load<Sprite> ("Icon_Satellites"));
			popup.setTapToDismiss (false);
			popup.setYesTitle (GNLocalization.stringForKey ("Ok", new string[0]));
			popup.setNoTitle (GNLocalization.stringForKey ("Get More Genesis Points", new string[0]));
			popup.setNoBlock (delegate {
				AppDelegate.Instance.showGenesisPointsStore ();
			});
			popup.show ();
		}
	}

	/// <summary>
	/// Dismisses both side panels. Each hide does nothing when no direct child of mainCanvas has
	/// its name.
	/// </summary>
	public void hideAllInfoPanels ()
	{
		hideLeftInfoPanel ();
		hideRightInfoPanel ();
	}

	public void hideRightInfoPanel ()
	{
		// Matches by the name "8765" among mainCanvas's direct children. Destroying in the
		// completion callback keeps the panel alive until its slide to x = ScreenWidth has run.
		foreach (Transform child in mainCanvas.transform) {
			if (child.gameObject.name == "8765") {
				StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.3f, delegate() {
					StartCoroutine (UIKit.animateLeft (GNConstants.ScreenWidth (), 0.3f, child.transform));
				}, delegate() {
					UnityEngine.Object.Destroy (child.gameObject);
				}));
			}
		}
	}

	public void hideLeftInfoPanel ()
	{
		// Left panels are named "8766" and slide to minus their own width, just past the left
		// edge; a 960-wide panel ends at x = -960.
		foreach (Transform child in mainCanvas.transform) {
			if (child.gameObject.name == "8766") {
				StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.3f, delegate() {
					StartCoroutine (UIKit.animateLeft (child.gameObject.width () * -1f, 0.3f, child.transform));
				}, delegate() {
					UnityEngine.Object.Destroy (child.gameObject);
				}));
			}
		}
	}

	public void refreshSatellites ()
	{
		print ("MISSING METHOD");
	}
}
