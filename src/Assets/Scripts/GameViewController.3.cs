/*
 * Drives the main game screen's switch between the planet overview and two side panels: a colony
 * list and a research list. Each activate method fades out the overview labels and hex field,
 * builds a table in the left half of the screen once that fade completes, fades the table in, and
 * then runs the tutorial step for that section. The matching deactivate method fades the table out
 * and restores the overview. Tables and the research progress panel are found again later through
 * the strings "1337", "5225" and "423", which they are given as names. The hurry and cancel popups
 * act on the shared research state and then rebuild the panel and table so they show the new
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate {
	
	/// <summary>
	/// Stacks three phases through nested completion callbacks, so each one starts only after the
	/// previous 0.25 s animation ends: hide the overview, build and fade in the sites table, then
	/// do the tutorial work.
	/// </summary>
	public void activateCitiesView() {
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
			
			StartCoroutine(UIKit.FadeOut(habitabilityTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(habitabilityDesc.gameObject, 0.25f, 0f, false));
				
			StartCoroutine(UIKit.FadeOut(populationTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(populationDesc.gameObject, 0.25f, 0f, false));
			
			StartCoroutine(UIKit.FadeOut(priorityTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(priorityDesc.gameObject, 0.25f, 0f, false));
			
			StartCoroutine(UIKit.FadeOut(hexField.gameObject, 0.25f, 0f, false));
			// Turning off interaction and raycasts keeps the hidden hex field from catching taps
			// meant for the table that replaces it.
			hexField.GetComponent<CanvasGroup>().interactable = false;
			hexField.GetComponent<CanvasGroup>().blocksRaycasts = false;
			
		}, () => {
			
			GameObject sitesTable = new GameObject("SitesTable", typeof(SitesListTableViewController));
			// Places the table under the header button and gives it the left half of the screen.
			// Its height is the screen height minus the header's height.
			sitesTable.GetComponent<SitesListTableViewController>().SetupTableView(0f, headerLeftButtonObject.gameObject.height(), GNConstants.ScreenWidth() / 2f, GNConstants.ScreenHeight() - headerLeftButtonObject.gameObject.height());
			sitesTable.GetComponent<SitesListTableViewController>().tableViewDelegate = this;
			// deactivateCitiesView looks this name up again to find and fade out the table.
			sitesTable.GetComponent<SitesListTableViewController>().tableView.name = "1337";
			
			// Shrinks the planet and moves it right so it sits beside the table.
			// deactivateCitiesView restores these exact values (scale 3, x 1.5, light position,
			// rotation speed 1).
			StartCoroutine(planetSphere.animateScale(1f, 1f));
			StartCoroutine(planetSphere.animatePosition(new Vector3(0.67f, 0f, 0f), 1f));
			
			StartCoroutine(pointLight.animatePosition(new Vector3(-1.25f, 1f, -2f), 1f));
			
			planetSphere.RotationSpeed = 0f;
			
			StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
			
				StartCoroutine(UIKit.FadeIn(sitesTable.GetComponent<SitesListTableViewController>().tableView.gameObject, 0.25f, 0f));
				
			}, () => {
				
				// Completed construction is checked only after the table is visible, before the
				// tutorial frames are measured.
				GNCurrentGame.checkForCompletedConstruction();
				
				// Gets the frame of the last row in section 0. The index is the row count of
				// section 0 minus one, so with 3 rows it is IndexPath(0, 2). That frame is the
				// highlight for tutorial step 1.
				CGRect lastRowFrame = sitesTable.GetComponent<SitesListTableViewController>().GetRectForRowAtIndexPath(sitesTable.GetComponent<SitesListTableViewController>().tableView, new IndexPath(0, sitesTable.GetComponent<SitesListTableViewController>().GetNumberOfRowsForTableViewInSection(sitesTable.GetComponent<SitesListTableViewController>().tableView, 0) - 1));
				AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(1, GNLocalization.stringForKey("Colonies"), GNLocalization.stringForKey("In this section you'll find a list of all your current colonies. From here you'll be able to manage and expand your settlements all across the planet, even as you dramatically transform the surface.\n\nThis is also where you'll come to found entirely new colonies. Let's do that now: tap 'Found New Colony' to choose a proper site for your next settlement."), lastRowFrame);
				// Tutorial steps 4 and 8 each highlight a specific fixed row instead of the last
				// one.
				if(AppDelegate.Instance.tutorialCurrentStep() == 4) {
					CGRect foundFrame = sitesTable.GetComponent<SitesListTableViewController>().GetRectForRowAtIndexPath(sitesTable.GetComponent<SitesListTableViewController>().tableView, new IndexPath(0, 1));
					StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(foundFrame));
				}
				if(AppDelegate.Instance.tutorialCurrentStep() == 8) {
					CGRect preserveFrame = sitesTable.GetComponent<SitesListTableViewController>().GetRectForRowAtIndexPath(sitesTable.GetComponent<SitesListTableViewController>().tableView, new IndexPath(1, 1));
					StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(preserveFrame));
				}
				
			}));
			
		}));
		
	}
	
	/// <summary>
	/// Undoes activateCitiesView. The table is faded out first, and only after that finishes are
	/// the planet, light and overview labels restored.
	/// </summary>
	public void deactivateCitiesView() {
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
			StartCoroutine(UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("1337"), 0.25f, 0f, true));
			// The "1338" object may not exist, so it is faded only when present. GetChildWithTag
			// for "1337" is called without that check.
			if(mainCanvas.gameObject.HasChildWithTag("1338")) {
				StartCoroutine(UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("1338"), 0.25f, 0f, true));
			}
		}, () => {
			
			StartCoroutine(planetSphere.animateScale(3f, 1f));
			StartCoroutine(planetSphere.animatePosition(new Vector3(1.5f, 0f, 0f), 1f));
			StartCoroutine(pointLight.animatePosition(new Vector3(-2f, 1f, -0.5f), 1f));
			planetSphere.RotationSpeed = 1f;
			
			StartCoroutine(UIKit.FadeIn(habitabilityTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(habitabilityDesc.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(populationTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(populationDesc.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(priorityTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(priorityDesc.gameObject, 0.5f, 0f));
			
			StartCoroutine(UIKit.FadeIn(hexField.gameObject, 0.5f, 0f));
			// Re-enables input on the hex field that activateCitiesView turned off.
			hexField.GetComponent<CanvasGroup>().interactable = true;
			hexField.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
		}));
		
	}
	
	/// <summary>
	/// Hands the tapped site to the next scene by storing it in the shared segue dictionary under
	/// "ExamineCityViewController.site", then loading that scene by name.
	/// </summary>
	public void examineCity(AWButton sender) {
		
		selectedCity = (GNSite)sender.buttonObject;
		
		AppDelegate.Instance.segueObjectValues["ExamineCityViewController.site"] = selectedCity;
		UnityEngine.SceneManagement.SceneManager.LoadScene("ExamineCityViewController");
		
	}
	
	/// <summary>
	/// Turns the planet so the given site faces the viewer. Auto-rotation is stopped first so it
	/// does not drift the site away afterwards.
	/// </summary>
	public void rotateToCityAnimated(GNSite city, bool animated) {
		planetSphere.RotationSpeed = 0f;
		
		// Maps the site's x (0 to 1) onto -180 to 180 degrees, then adds a fixed 110 degrees. For
		// x = 0.75: (0.25 × 2) × 180 = 90, plus 110 gives 200. For x = 0.5 the result is 110.
		double degreesToRotate = ((city.x - 0.5) * 2f) * 180f;
		degreesToRotate += 90f;
		degreesToRotate += 20f;
		
		Vector3 rotationToChangeBy = new Vector3(0f, (float)degreesToRotate, 0f);
		
		if(animated) {
			StartCoroutine(planetSphere.animateRotation(rotationToChangeBy, 0.5f));
		}
		else {
			planetSphere.Rotate(rotationToChangeBy);
		}
	}
	
	/// <summary>
	/// Follows the same three-phase pattern as activateCitiesView, but leaves the planet where it
	/// is. It checks research completion both before the panel is built and after it appears.
	/// </summary>
	public void activateResearchList() {
		
		GNCurrentGame.checkForCompletedResearch();
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
			
			StartCoroutine(UIKit.FadeOut(habitabilityTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(habitabilityDesc.gameObject, 0.25f, 0f, false));
				
			StartCoroutine(UIKit.FadeOut(populationTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(populationDesc.gameObject, 0.25f, 0f, false));
			
			StartCoroutine(UIKit.FadeOut(priorityTitle.gameObject, 0.25f, 0f, false));
			StartCoroutine(UIKit.FadeOut(priorityDesc.gameObject, 0.25f, 0f, false));
			
			StartCoroutine(UIKit.FadeOut(hexField.gameObject, 0.25f, 0f, false));
			hexField.GetComponent<CanvasGroup>().interactable = false;
			hexField.GetComponent<CanvasGroup>().blocksRaycasts = false;
			
		}, () => {
			
			GameObject researchTable = new GameObject("ResearchTable", typeof(ResearchListTableViewController));
			researchTable.GetComponent<ResearchListTableViewController>().SetupTableView(0f, headerLeftButtonObject.gameObject.height(), GNConstants.ScreenWidth() / 2f, GNConstants.ScreenHeight() - headerLeftButtonObject.gameObject.height());
			researchTable.GetComponent<ResearchListTableViewController>().tableViewDelegate = this;
			// The name "5225" is how deactivateResearchList, the progress panel and the popups'
			// reload find this table.
			researchTable.GetComponent<ResearchListTableViewController>().tableView.name = "5225";
			
			// Moving the table to sibling index 0 puts it first among its siblings, so in Unity UI
			// it draws behind the other canvas elements.
			researchTable.GetComponent<ResearchListTableViewController>().tableView.gameObject.transform.SetSiblingIndex(0);
			
			StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
				StartCoroutine(UIKit.FadeIn(researchTable.GetComponent<ResearchListTableViewController>().tableView.gameObject, 0.25f, 0f));
			}, () => {
				
				GNCurrentGame.checkForCompletedResearch();
				
				// Tutorial step 10 highlights the header's right button, which the message directs
				// the player to.
				AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(10, GNLocalization.stringForKey("Research"), GNLocalization.stringForKey("Colonizing and terraforming an entire planet will require the development of entirely new industries, and those begin with researching new technologies.\n\nHere you'll find a list of all the technologies available for research in your labs, divided into the six zones of interest for your terraforming efforts.\n\nWhen you're finished examining this section, tap the Planet icon to return to the main menu, and visit the Culture section."), headerRightButtonObject.frame());
				
			}));
			
			// Must run after the table above exists, because activateResearchProgressView shows
			// its panel only when an object named "5225" is present.
			activateResearchProgressView();
			
		}));
		
	}
	
	/// <summary>
	/// The progress panel is removed first, so it slides out together with the table instead of
	/// being left behind on its own.
	/// </summary>
	public void deactivateResearchList() {
		
		deactivateResearchProgressView();
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.5f, () => {
			
			StartCoroutine(UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("5225"), 0.25f, 0f, true));
			
		}, () => {
			
			StartCoroutine(UIKit.FadeIn(habitabilityTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(habitabilityDesc.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(populationTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(populationDesc.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(priorityTitle.gameObject, 0.5f, 0f));
			StartCoroutine(UIKit.FadeIn(priorityDesc.gameObject, 0.5f, 0f));
			
			StartCoroutine(UIKit.FadeIn(hexField.gameObject, 0.5f, 0f));
			hexField.GetComponent<CanvasGroup>().interactable = true;
			hexField.GetComponent<CanvasGroup>().blocksRaycasts = true;
			
		}));
		
	}
	
	/// <summary>
	/// Rebuilds the research progress panel from scratch. Any existing panel is slid away first, so
	/// repeated calls from the hurry and cancel popups do not stack panels.
	/// </summary>
	public void activateResearchProgressView() {
		
		deactivateResearchProgressView();
		
		// If the research timer is active but its fire date has already passed, it is fired now.
		// The panel is then built from the finished state instead of showing an overdue countdown.
		if(GNCurrentGame.researchTimer.isActive() && GNCurrentGame.researchTimer.nextFireDate().timeIntervalSinceNow() <= 0) {
			GNCurrentGame.researchTimer.fire();
		}
		
		if(GNCurrentGame.researchType != GNFacilityType.GNFacilityTypeEmpty && mainCanvas.gameObject.HasChildWithTag("5225") && !mainCanvas.gameObject.HasChildWithTag("432")) {
			
			// The panel is 124 units tall and takes the right half of the screen. It starts with
			// its top at the screen height and is slid up at the end of this method by animateTop.
			Image progressView = UIKit.addImage(GNConstants.ScreenWidth() / 2f, GNConstants.ScreenHeight(), GNConstants.ScreenWidth() / 2f, 124f, mainCanvas.transform);
			progressView.name = "423";
			progressView.color = new Color(0f, 0f, 0f, 0.67f);
			progressView.gameObject.addOutline(false);
			
			progressView.transform.SetSiblingIndex(0);
			
			Dictionary<string, string> researchInfo = GNFacility.infoForType(GNCurrentGame.researchType);
			
			Text researchItemLabel = UIKit.addLabel(10f, 10f, progressView.gameObject.width() - 20f, 20f, progressView.transform);
			researchItemLabel.text = researchInfo["name"].ToUpper();
			researchItemLabel.GetComponent<LetterSpacing>().spacing = 2f;
			
			AWCountdownProgressBar researchTimerProgressBar = UIKit.addCountdownProgressBar(10f, 65f, progressView.gameObject.width() - 20f, 3f, progressView.gameObject.transform);
			// The bar runs from the fire date minus the timer's interval to the fire date. With a
			// 3600 s interval, it spans the hour that ends when the research completes.
			researchTimerProgressBar.setStartDateAndTargetDate(GNCurrentGame.researchTimer.nextFireDate().Subtract(new TimeSpan(0, 0, GNCurrentGame.researchTimer.timeInterval)), GNCurrentGame.researchTimer.nextFireDate());
			researchTimerProgressBar.setProgress(0.5f);
			researchTimerProgressBar.setTrackColor(Color.clear);
			
			GameObject researchTimerLabel = new GameObject("CountdownLabel", typeof(AWCountdownLabel), typeof(LetterSpacing));
			researchTimerLabel.transform.SetParent(progressView.gameObject.transform);
			UIKit.setToCGRect(new CGRect(10f, 30f, progressView.gameObject.width() - 20f, 25f), researchTimerLabel.transform);
			AWCountdownLabel researchTimerLabelLabel = researchTimerLabel.GetComponent<AWCountdownLabel>();
			// The label counts down to the same fire date as the bar, using the abbreviated
			// duration style.
			researchTimerLabelLabel.setBaseTextAndTargetDateWithStyle("@time", GNCurrentGame.researchTimer.nextFireDate(), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			researchTimerLabel.GetComponent<LetterSpacing>().spacing = 6f;
			UIKit.setLabelFont(researchTimerLabelLabel, "Roboto-Thin");
			UIKit.setLabelSize(researchTimerLabelLabel, 17);
			
			// Two buttons share the panel's width with 10-unit margins on both outer edges and
			// between them. For a width of 500, each button is (500 − 30) / 2 = 235 wide.
			GameObject gnHurryButton = UIKit.addGNButton(10f, 80f, (progressView.gameObject.width() - 30f) / 2f, 34f, progressView.transform);
			gnHurryButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Hurry");
			gnHurryButton.GetComponent<AWButton>().onClick.AddListener(() => {
				hurryResearchTapped();
			});
			UIKit.setLabelSize(gnHurryButton.GetComponentInChildren<Text>(), 20);
			
			GameObject gnCancelButton = UIKit.addGNButton(gnHurryButton.right() + 10f, 80f, (progressView.gameObject.width() - 30f) / 2f, 34f, progressView.transform);
			gnCancelButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Cancel");
			gnCancelButton.GetComponent<AWButton>().onClick.AddListener(() => {
				cancelResearchTapped();
			});
			UIKit.setLabelSize(gnCancelButton.GetComponentInChildren<Text>(), 20);
			
			StartCoroutine(UIKit.animateWithDurationAnimations(0.25f, () => {
				
				// Slides the panel up until its bottom edge meets the bottom of the screen.
				StartCoroutine(UIKit.animateTop(GNConstants.ScreenHeight() - progressView.gameObject.height(), 0.25f, progressView.transform));
				
			}));
			
		}
		else {
			deactivateResearchProgressView();
		}
		
	}
	
	/// <summary>
	/// A paused game blocks hurrying with a popup. Otherwise the popup shown depends on whether
	/// canHurryResearch allows the spend.
	/// </summary>
	public void hurryResearchTapped() {
		
		if(GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		Dictionary<string, string> researchInfo = GNFacility.infoForType(GNCurrentGame.researchType);
		
		if(GNCurrentGame.canHurryResearch()) {
			
			GameObject hurryGameObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup hurryResearchPopup = hurryGameObject.GetComponent<GNPermissionPopup>();
			hurryResearchPopup.init();
			hurryResearchPopup.setTitle(GNLocalization.stringForKey("Hurry Research"));
			// hurryResearchCost is read once for the number and again to choose between "Genesis
			// Point" and "Genesis Points". A cost of 1 gives the singular form.
			hurryResearchPopup.setSummary(GNLocalization.stringForKey("Completing your research into %@ immediately will cost %d %@.\n\nAre you sure you want to continue?", researchInfo["name"], GNCurrentGame.hurryResearchCost().ToString(), GNCurrentGame.hurryResearchCost() == 1 ? GNLocalization.stringForKey("Genesis Point") : GNLocalization.stringForKey("Genesis Points")));
			hurryResearchPopup.setImage(Resources.Load<Sprite>("Icon_Science"));
			hurryResearchPopup.setTapToDismiss(false);
			hurryResearchPopup.setYesTitle(GNLocalization.stringForKey("Confirm"));
			hurryResearchPopup.setNoTitle(GNLocalization.stringForKey("Cancel"));
			hurryResearchPopup.setYesBlock(() => {
				
				// After hurrying, the panel is rebuilt and the research table reloaded, so neither
				// shows the old research.
				GNCurrentGame.hurryResearch();
				activateResearchProgressView();
				mainCanvas.gameObject.GetChildWithTag("5225").GetComponent<Tacticsoft.TableView>().ReloadData();
				
			});
			hurryResearchPopup.show();
			
		}
		else {
			
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup newPopup = popupObject.GetComponent<GNPermissionPopup>();
			newPopup.init();
			newPopup.setTitle(GNLocalization.stringForKey("Not Enough Genesis Points"));
			// The player's balance is formatted with "N0", which groups thousands and drops
			// decimals.
			newPopup.setSummary(GNLocalization.stringForKey("Hurrying this research would cost %d %@, while you currently only have %d.", GNCurrentGame.hurryResearchCost().ToString(), GNCurrentGame.hurryResearchCost() == 1 ? GNLocalization.stringForKey("Genesis Point") : GNLocalization.stringForKey("Genesis Points"), GNCurrentGame.genesisPoints.ToString("N0")));
			newPopup.setImage(Resources.Load<Sprite>("Icon_Science"));
			newPopup.setTapToDismiss(false);
			newPopup.setYesTitle(GNLocalization.stringForKey("Ok"));
			newPopup.setNoTitle(GNLocalization.stringForKey("Get More Genesis Points"));
			// The "no" button of this popup opens the Genesis Points store instead of only
			// dismissing it.
			newPopup.setNoBlock(() => {
				AppDelegate.Instance.showGenesisPointsStore();
			});
			newPopup.show();
			
		}
		
	}
	
	/// <summary>
	/// Unlike hurrying, cancelling always shows a confirmation once the game is not paused. Nothing
	/// changes unless the player confirms.
	/// </summary>
	public void cancelResearchTapped() {
		
		if(GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
			
		Dictionary<string, string> researchInfo = GNFacility.infoForType(GNCurrentGame.researchType);
		
		GameObject cancelGameObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup cancelResearchPopup = cancelGameObject.GetComponent<GNPermissionPopup>();
		cancelResearchPopup.init();
		cancelResearchPopup.setTitle(GNLocalization.stringForKey("Cancel Research"));
		cancelResearchPopup.setSummary(GNLocalization.stringForKey("Are you sure you want to cancel your research into %@?\n\nWe will be able to recover some of the research costs, but the amount already spent will be lost.", researchInfo["name"]));
		cancelResearchPopup.setImage(Resources.Load<Sprite>("Icon_Science"));
		cancelResearchPopup.setTapToDismiss(false);
		cancelResearchPopup.setYesTitle(GNLocalization.stringForKey("Confirm"));
		cancelResearchPopup.setNoTitle(GNLocalization.stringForKey("Nevermind"));
		cancelResearchPopup.setYesBlock(() => {
			
			// Same refresh order as the hurry path: change the research state, rebuild the panel,
			// then reload the table named "5225".
			GNCurrentGame.cancelResearch();
			activateResearchProgressView();
			mainCanvas.gameObject.GetChildWithTag("5225").GetComponent<Tacticsoft.TableView>().ReloadData();
			
		});
		cancelResearchPopup.show();
		
	}
	
	/// <summary>
	/// Does nothing when no "423" panel exists. Otherwise it slides the panel below the screen and
	/// destroys it only after that 0.25 s slide completes.
	/// </summary>
	public void deactivateResearchProgressView() {
		
		if(mainCanvas.gameObject.HasChildWithTag("423")) {
			
			StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.25f, () => {
				
				StartCoroutine(UIKit.animateTop(GNConstants.ScreenHeight(), 0.25f, mainCanvas.gameObject.GetChildWithTag("423").transform));
				
			}, () => {
				
				Destroy(mainCanvas.gameObject.GetChildWithTag("423"));
				
			}));
			
		}
		
	}
}
