/*
 * Drives the screen for examining one colony, moon or outpost. It reads the chosen site from
 * AppDelegate's segue dictionary and builds a header with live stats, a facilities table and a
 * sliding info panel on the right. Row taps come back through didSelectRowInTableViewAtIndexPath,
 * which either opens a facility or mine panel or loads a build scene. Panel buttons call the tap
 * handlers below; most of them refuse to act while the game is paused, confirm through a
 * GNPermissionPopup, change game state and then rebuild a panel. Each panel builder first removes
 * any panel named "2552" through hideInfoPanel, and the header is refreshed every two seconds by a
 * repeating invoke.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// Implements GNTableViewDelegate so the facilities table reports row selection back here. The
/// header, labels and table are all created in code under mainCanvas in Start, and the state the
/// handlers need is kept in the public fields below.
/// </summary>
public class ExamineCityViewController : MonoBehaviour, GNTableViewDelegate {
	
	/// <summary>
	/// Parent of the header, the back button and the table. The panel builders and hideInfoPanel
	/// search its direct children for a panel named "2552", while the panels themselves are created
	/// under the canvas returned by UIKit.GetCanvas("Canvas").
	/// </summary>
	public Canvas mainCanvas;
	
	/// <summary>
	/// Taken from AppDelegate in Start. Every handler reads the pause flag, money, genesis points
	/// and site lists from here, and changes them here.
	/// </summary>
	public GNGame GNCurrentGame;
	
	/// <summary>
	/// The site being examined. Its runtime type (GNMoon, GNCity or GNOutpost) decides which header
	/// lines, panel text, table handling and demolish list apply.
	/// </summary>
	public GNSite site;
	/// <summary>
	/// The facility whose panel is open. hideInfoPanel sets it back to null, and refreshFacilities
	/// reopens this facility's panel whenever it is set.
	/// </summary>
	public GNFacility selectedFacility;

	/// <summary>
	/// Header labels created in Start and rewritten by updateHeaderInfo. thirdSubLabel shows the
	/// size class for moons and the altitude for every other site.
	/// </summary>
	private Text nameLabel;
	private Text subLabel;
	private Text secondSubLabel;
	private Text thirdSubLabel;
	/// <summary>
	/// Stored once Start builds the table, so that updateHeaderInfo, the panel-completion callbacks
	/// and refreshFacilities can reload its rows. It is still null during the first header fill.
	/// </summary>
	private FacilitiesListTableViewController facilitiesTable;
	
	// Use this for initialization
	public void Start () {
		
		GNCurrentGame = AppDelegate.Instance.currentGame;
		
		// The previous scene stores the site under this key before loading this scene. The cast
		// throws if the stored object is not a GNSite.
		site = (GNSite)AppDelegate.Instance.segueObjectValues[@"ExamineCityViewController.site"];
		
		// The full-width header strip, 90 high, is itself a button; tapping it reopens the site
		// stats panel in place of any facility or mine panel.
		GameObject headerView = UIKit.addButton(0.0f, 0.0f, GNConstants.ScreenWidth(), 90.0f, mainCanvas.transform);
		headerView.GetComponent<AWButton>().onClick.AddListener(() => {
      addCityStatsInfoPanel();
    });
		
		// A 44 by 44 close button in the top right corner; it leaves through goBack, the same path
		// the Escape key takes.
		GameObject backButton = UIKit.addButton(GNConstants.ScreenWidth() - 44.0f, 0.0f, 44.0f, 44.0f, mainCanvas.transform);
		backButton.GetComponent<Text>().text = "X";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		backButton.GetComponent<Button>().onClick.AddListener(() => {
			goBack();
		});
		
		// Places a 70 by 70 icon at 20,20. The four labels stack to its right at x 98, which is
		// the icon's right edge of 90 plus 8, at y 20, 38, 55 and 72.
		Image icon = UIKit.addImage(20.0f, 20.0f, 70.0f, 70.0f, headerView.transform);
		nameLabel = UIKit.addLabel(98.0f, 20.0f, GNConstants.ScreenWidth() - 98.0f, 21.0f, headerView.transform);
		nameLabel.GetComponent<LetterSpacing>().spacing = 2.0f;
		nameLabel.alignment = TextAnchor.MiddleLeft;
		
		subLabel = UIKit.addLabel(98.0f, 38.0f, GNConstants.ScreenWidth() - 98.0f, 18.0f, headerView.transform);
		subLabel.GetComponent<LetterSpacing>().spacing = 0.0f;
		subLabel.alignment = TextAnchor.MiddleLeft;
		UIKit.setLabelSize(subLabel, 14);
		
		secondSubLabel = UIKit.addLabel(98.0f, 55.0f, GNConstants.ScreenWidth() - 98.0f, 18.0f, headerView.transform);
		secondSubLabel.GetComponent<LetterSpacing>().spacing = 0.0f;
		secondSubLabel.alignment = TextAnchor.MiddleLeft;
		UIKit.setLabelSize(secondSubLabel, 14);
		
		thirdSubLabel = UIKit.addLabel(98.0f, 72.0f, GNConstants.ScreenWidth() - 98.0f, 18.0f, headerView.transform);
		thirdSubLabel.GetComponent<LetterSpacing>().spacing = 0.0f;
		thirdSubLabel.alignment = TextAnchor.MiddleLeft;
		UIKit.setLabelSize(thirdSubLabel, 14);
		
		// This first fill runs before facilitiesTable is assigned, which is why updateHeaderInfo
		// checks the table for null before reloading it.
		updateHeaderInfo();
		
		// Builds the table from the icon's left edge, starting 10 above the header's bottom and
		// spanning half the screen width minus that inset. This controller becomes its delegate,
		// so row taps arrive in didSelectRowInTableViewAtIndexPath.
		GameObject facilitiesTableObject = new GameObject("SitesTable", typeof(FacilitiesListTableViewController));
		facilitiesTableObject.GetComponent<FacilitiesListTableViewController>().site = site;
		facilitiesTableObject.GetComponent<FacilitiesListTableViewController>().SetupTableView(icon.gameObject.left(), headerView.bottom() - 10.0f, GNConstants.ScreenWidth() / 2.0f - icon.gameObject.left(), GNConstants.ScreenHeight() + (headerView.bottom() - 10.0f));
		facilitiesTableObject.GetComponent<FacilitiesListTableViewController>().tableViewDelegate = this;
		facilitiesTableObject.GetComponent<FacilitiesListTableViewController>().tableView.name = "1337";
		facilitiesTable = facilitiesTableObject.GetComponent<FacilitiesListTableViewController>();
		
		// Opens the stats panel right away, so the right half of the screen shows the site details
		// when the scene opens.
		addCityStatsInfoPanel();
		
	  // Calls updateHeaderInfo by its string name every 2 seconds, starting now. Renaming that
	  // method would stop the refresh without a compile error, and each call also reloads the
	  // table.
	  InvokeRepeating("updateHeaderInfo", 0.0f, 2.0f);
		
		icon = site.map(icon);
    
    // Tutorial text registered with AppDelegate for step 5; it tells the player to hurry the new
    // facility's construction with Genesis Points.
    AppDelegate.Instance.tutorialStepWithTitleAndMessage(5, GNLocalization.stringForKey(@"Genesis Points"), GNLocalization.stringForKey(@"Alright, construction has begun! Normally, this would take a while, but let's cut to the chase: you have a certain number of Genesis Points available to you. These allow you a number of advantages, including the ability to hurry production on a facility.\n\nTap the new facility, and choose 'Hurry Construction'."));
    
	  // Takes the rect of the last row in section 0, at index row count minus 1. For example, if 3
	  // facilities are shown in 4 rows, this is index 3, which didSelectRowInTableViewAtIndexPath
	  // treats as the add row because 3 is at least the facility count.
	  CGRect targetFrame = facilitiesTable.GetRectForRowAtIndexPath(facilitiesTable.tableView, new IndexPath(0, facilitiesTable.GetNumberOfRowsForTableViewInSection(facilitiesTable.tableView, 0) - 1));
    AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(4, GNLocalization.stringForKey(@"Colony Screen"), GNLocalization.stringForKey(@"Welcome to %@! From here you can manage your colony, taking it from a tiny interplanetary station to a home for millions of people.\n\nColonies are, among other things, the primary production facilities for your new world. Any terraforming efforts you make will be started from within a colony.\n\nFor now, let's build another Hab Unit, so there's room for more colonists. Tap 'Build New Facility', open the Population section, and begin construction on a new Hab Unit.", site.name), targetFrame);
    
		// At tutorial step 8 the first row is highlighted instead. The highlight runs as a
		// coroutine on this component.
		if (AppDelegate.Instance.tutorialCurrentStep() == 8) {
      CGRect targetFrame2 = facilitiesTable.GetRectForRowAtIndexPath(facilitiesTable.tableView, new IndexPath(0, 0));
		  StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(targetFrame2));
		}
		
    // Reports 100 percent progress on an achievement through Unity's Social API once a moon has
    // any population. The callback ignores the result.
    if (site is GNMoon && ((GNMoon)site).population > 0) {
      Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, (bool success) => {});
    }
	}
	
	/// <summary>
	/// Rewrites the header from the site's current values and reloads the table. It runs once from
	/// Start and then every two seconds, so it must tolerate a null table and stay cheap.
	/// </summary>
	public void updateHeaderInfo () {
		nameLabel.text = site.name.ToUpper();
		
		// The moon test comes before the city test because this code elsewhere treats a GNMoon as
		// also passing "is GNCity". With the order swapped, a moon would take the city branch and
		// lose its size line.
		if (site is GNMoon) {
			GNMoon moon = (GNMoon)site;
			List<string> sizeNames = new List<string>(){GNLocalization.stringForKey(@"Tiny"), GNLocalization.stringForKey(@"Small"), GNLocalization.stringForKey(@"Average"), GNLocalization.stringForKey(@"Large"), GNLocalization.stringForKey(@"Huge")};
			subLabel.text = GNLocalization.stringForKey(@"pop. %@", GNConstants.GNFormatPopulation(moon.population));
			secondSubLabel.text = GNLocalization.stringForKey(@"hab. %@", GNConstants.GNFormatPopulation(moon.habitations));
			// size is used both as a Roman numeral and as a 1-based index into the five names, so
			// it must lie from 1 to 5. For example, size 3 gives "III" and sizeNames[2],
			// "Average"; 0 or 6 would make the indexer throw.
			thirdSubLabel.text = GNLocalization.stringForKey(@"Size Class %@ (%@)", AWConstants.stringWithRomanNumeral((int)moon.size), sizeNames[(int)moon.size-1]);
		} else if (site is GNCity) {
			GNCity city = (GNCity)site;
			// An evacuating city gets a marker after its population. Otherwise the second
			// placeholder is filled with an empty string.
			subLabel.text = GNLocalization.stringForKey(@"pop. %@ %@", GNConstants.GNFormatPopulation(city.population), city.isEvacuating() ? GNLocalization.stringForKey(@"(EVACUATING)") : string.Empty);
			secondSubLabel.text = GNLocalization.stringForKey(@"hab. %@", GNConstants.GNFormatPopulation(city.habitations));
		} else if (site is GNOutpost) {
			GNOutpost outpost = (GNOutpost)site;
			// Outposts show revenue per minute and a mine count. Exactly one module picks the
			// singular text; any other count, zero included, uses the plural with N0 grouping, so
			// 1200 becomes "1,200" under a culture that groups with commas.
			subLabel.text = GNLocalization.stringForKey(@"%@ per min", GNConstants.GNFormatCurrencyWithPlus(outpost.outpostRevenue()));
			if (outpost.modules.Count == 1) {
				secondSubLabel.text = GNLocalization.stringForKey(@"1 mine");
			} else {
				secondSubLabel.text = GNLocalization.stringForKey(@"%lu mines", outpost.modules.Count.ToString(@"N0"));
			}
		}
		
		// Still null during the first call from Start.
		if (facilitiesTable != null) {
			facilitiesTable.tableView.ReloadData();
		}
		
		// Treats the altitude as centimetres. Above 100000 it is divided by 100000 for kilometres,
		// above 100 it is divided by 100 for metres, and otherwise it stays as is. For example,
		// 340000 gives 3.4, shown as "3 km" after N0, and 15000 gives "150 m". Exactly 100000
		// takes the metre branch and shows 1000 m, and zero or negative values fall to
		// centimetres.
		if (!(site is GNMoon)) {
			double altitude = site.heightAboveSeaLevel();
			if (altitude > 100000) {
				thirdSubLabel.text = GNLocalization.stringForKey(@"%@ km above sea level", (altitude / 100000.0f).ToString(@"N0"));
			} else if (altitude > 100) {
				thirdSubLabel.text = GNLocalization.stringForKey(@"%@ m above sea level", (altitude / 100.0f).ToString(@"N0"));
			} else {
				thirdSubLabel.text = GNLocalization.stringForKey(@"%@ cm above sea level", altitude.ToString(@"N0"));
			}
		}
	}
	
	/// <summary>
	/// Builds the site-wide panel: a header, scrollable text listing space elevator bonuses and
	/// site effects, then View from Orbit, Rename and Demolish buttons. It then slides the panel in
	/// from the right edge.
	/// </summary>
	public void addCityStatsInfoPanel () {
		// Any open panel is slid out and destroyed first. This also clears selectedFacility, so
		// refreshFacilities stops reopening a facility panel once this panel is shown.
		if (mainCanvas.gameObject.HasChildWithTag(@"2552")) {
			hideInfoPanel();
		}
		
		// The panel starts at x = ScreenWidth, fully off-screen, and is half a screen wide and
		// full height; the closing animation moves it to ScreenWidth minus its width. The name
		// "2552" is what the panel search matches on.
		Image newPanel = UIKit.addImage(GNConstants.ScreenWidth(), 0.0f, GNConstants.ScreenWidth() / 2.0f, GNConstants.ScreenHeight(), UIKit.GetCanvas(@"Canvas").transform);
		newPanel.name = @"2552";
		// A 60 percent opaque black backing.
		newPanel.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
		// Sibling index 1 draws the panel above the canvas's first child and beneath every later
		// child, because Unity UI draws later siblings on top.
		newPanel.transform.SetSiblingIndex(1);
		
		Text header = UIKit.addLabel(10.0f, 45.0f, newPanel.gameObject.width() - 20.0f, 30.0f, newPanel.gameObject.transform);
		if (site is GNCity) {
		  header.text = GNLocalization.stringForKey(@"LOCAL CULTURE");
		} else {
		  header.text = GNLocalization.stringForKey(@"LOCAL DETAILS");
		}
		
		header.GetComponent<LetterSpacing>().spacing = 2.0f;
		
		string infoString = string.Empty;
		
		// Elevator lines appear only for cities that are not moons, and only once the orbit has a
		// space elevator. The base city gets the socket population and money bonuses; every other
		// city gets only the other-city population bonus.
		if (GNCurrentGame.orbit.hasBuiltSpaceElevator && site is GNCity && !(site is GNMoon)) {
		  if (site.siteID == GNCurrentGame.orbit.elevatorBase) {
		    infoString += GNLocalization.stringForKey(@"SPACE ELEVATOR SOCKET\n%@ population\n%@", GNConstants.GNAddPlusIfNecessary(GNConstants.GNOrbitSpaceElevatorBasePopulationBonus), GNConstants.GNFormatCurrencyWithPlus(GNConstants.GNOrbitSpaceElevatorBaseMoneyBonus));
		  } else {
		    infoString += GNLocalization.stringForKey(@"SPACE ELEVATOR\n%@ population", GNConstants.GNAddPlusIfNecessary(GNConstants.GNOrbitSpaceElevatorOtherPopulationBonus));
		  }
		}
		
		// Each effect dictionary becomes one block: its "name" in upper case as a heading, then
		// one line for each other key. Any block added when text already exists, such as after the
		// elevator lines, is preceded by a blank line.
		foreach (GNDictionary effect in site.effects.effects) {
			string effectName = effect.ValueForKey(@"name");
			if (infoString.Length > 0) {
				infoString += "\n\n";
			}
			infoString += effectName.ToUpper();
			foreach (GNStringEntry entry in effect.entries) {
				string key = entry.key;
				if (key != @"name") {
					// Each non-name value goes through doubleValue. A "money" key is formatted as
					// signed currency; any other key shows as its signed value followed by the key
					// in lower case.
					double value = effect.ValueForKey(key).doubleValue();
					if (key == @"money") {
						infoString += "\n" + GNConstants.GNFormatCurrencyWithPlus(value);
					} else {
						infoString += "\n" + GNConstants.GNAddPlusIfNecessary(value) + " " + key.ToLower();
					}
				}
			}
		}
		
		// In the scroll text prefab, the first child's first child is the content rect. It is
		// sized to match the view, and the Text found beneath it receives the string.
		GameObject scrollView = Instantiate(Resources.Load(@"ScrollTextViewPrefab")) as GameObject;
		scrollView.name = @"ScrollTextView";
		scrollView.transform.SetParent(newPanel.transform);
		UIKit.setToCGRect(new CGRect(10.0f, header.gameObject.bottom() - 10.0f, newPanel.gameObject.width() - 20.0f, newPanel.gameObject.height() - header.gameObject.bottom() + 10.0f), scrollView.transform);
		scrollView.transform.GetChild(0).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(scrollView.width(), scrollView.height());
    
    scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = infoString;
    
		// Empty text means the site has no effects and no elevator line, so "(none)" is shown. A
		// city whose population rounds to 0 instead gets a message about a first colony (moon) or
		// an abandoned colony (other city); 0.4 rounds to 0, while 0.6 rounds to 1 and keeps
		// "(none)". Every empty case is centred at the top.
		if (infoString.Length == 0) {
			scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"(none)");
			if (site is GNCity && Mathf.RoundToInt((float)((GNCity)site).population) == 0) {
				if (site is GNMoon) {
					scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"NO COLONY ESTABLISHED\n(build a Hab facility to introduce first colonists)");
				} else {
					scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"COLONY ABANDONED\n(build a new Hab facility to reintroduce colonists)");
				}
			}
			scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().alignment = TextAnchor.UpperCenter;
		}
		
		// The View from Orbit button is positioned relative to the panel's bottom. The scroll
		// view's height is then set to reach from its own top to 10 past the button's top, and the
		// content rect is resized to match, so moving this button changes the scroll area.
		GameObject orbitButton = UIKit.addGNButton(10.0f, newPanel.gameObject.bottom() + 88.0f, newPanel.gameObject.width() - 20.0f, 34.0f, newPanel.transform);
    orbitButton.GetComponent<AWButton>().buttonObject = site;
    orbitButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"View from Orbit");
		orbitButton.GetComponent<AWButton>().onClick.AddListener(() => {
      viewFromOrbit(orbitButton.GetComponent<AWButton>());
    });
		
		scrollView.setHeight(orbitButton.top() - scrollView.top() + 10.0f);
		scrollView.transform.GetChild(0).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(scrollView.width(), scrollView.height());
    
		// Rename and Demolish share one row. Each is (width - 30) / 2 wide, with 10 margins and a
		// 10 gap: for a panel 400 wide, each button is 185 wide, Rename sits at x 10 and Demolish
		// at x 205.
		GameObject demolishButton = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 5.0f, newPanel.gameObject.bottom() + 44.0f, (newPanel.gameObject.width() - 30.0f) / 2.0f, 34.0f, newPanel.transform);
    demolishButton.GetComponent<AWButton>().buttonObject = site;
    demolishButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Demolish");
		demolishButton.GetComponent<AWButton>().onClick.AddListener(() => {
			destroyOutpost(demolishButton.GetComponent<AWButton>());
		});
    
		GameObject renameButton = UIKit.addGNButton(10.0f, newPanel.gameObject.bottom() + 44.0f, (newPanel.gameObject.width() - 30.0f) / 2.0f, 34.0f, newPanel.transform);
    renameButton.GetComponent<AWButton>().buttonObject = site;
    renameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Rename");
		renameButton.GetComponent<AWButton>().onClick.AddListener(() => {
			renameSite(renameButton.GetComponent<AWButton>());
		});
		
		// Slides the panel over 0.3 s to ScreenWidth minus its width, so its right edge meets the
		// screen edge. Completion reloads the table.
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.3f, delegate () {
      StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
		}, delegate () {
		  facilitiesTable.tableView.ReloadData();
		}));
	}
	
	/// <summary>
	/// Builds the panel for one facility. Its buttons depend on the first state that holds, tested
	/// in this order: upgrade running, construction running, disabled, otherwise normal. Most
	/// facility handlers call this again after a change, which replaces the old panel.
	/// </summary>
	public void addInfoPanelForFacility (GNFacility facility) {
		if (mainCanvas.gameObject.HasChildWithTag(@"2552")) {
			hideInfoPanel();
		}
		
    // While the game is not paused, an overdue timer (zero or fewer seconds to its next fire) is
    // fired now, so work that finished while this screen was open is completed before the panel
    // reads the timers. Only one timer fires per call, and construction is checked first.
    if (!GNCurrentGame.isPaused) {
			if (facility.constructionTimer.isActive() && facility.constructionTimer.timeIntervalToNextFireDate() <= 0) {
				facility.constructionTimer.fire();
			} else if (facility.upgradeTimer.isActive() && facility.upgradeTimer.timeIntervalToNextFireDate() <= 0) {
				facility.upgradeTimer.fire();
			}
    }
    
    // Assigned after hideInfoPanel, which sets this field to null, so moving this line above that
    // call would lose the selection.
    selectedFacility = facility;
    
		Image newPanel = UIKit.addImage(GNConstants.ScreenWidth(), 0.0f, GNConstants.ScreenWidth() / 2.0f, GNConstants.ScreenHeight(), UIKit.GetCanvas(@"Canvas").transform);
		newPanel.name = @"2552";
		newPanel.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
    newPanel.transform.SetSiblingIndex(1);
		
		Text header = UIKit.addLabel(10.0f, 45.0f, newPanel.gameObject.width() - 20.0f, 30.0f, newPanel.gameObject.transform);
		header.text = facility.name().ToUpper();
		header.GetComponent<LetterSpacing>().spacing = 2.0f;
		
		// Empty slots get only the header. Any other facility also gets its level as a Roman
		// numeral, its summary in an 80-high scroll view and its effect lines.
		if (facility.type != GNFacilityType.GNFacilityTypeEmpty) {
			Text subHeader = UIKit.addLabel(10.0f, header.gameObject.bottom(), newPanel.gameObject.width() - 20.0f, 16.0f, newPanel.transform);
			subHeader.text = GNLocalization.stringForKey(@"Level %@", AWConstants.stringWithRomanNumeral(facility.level));
			subHeader.GetComponent<LetterSpacing>().spacing = 1.5f;
			
			GameObject scrollView = Instantiate(Resources.Load(@"ScrollTextViewPrefab")) as GameObject;
			scrollView.name = @"ScrollTextView";
			scrollView.transform.SetParent(newPanel.transform);
			UIKit.setToCGRect(new CGRect(10.0f, subHeader.gameObject.bottom() - 10.0f, newPanel.gameObject.width() - 20.0f, 80.0f), scrollView.transform);
			scrollView.transform.GetChild(0).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(scrollView.width(), scrollView.height());
			
			scrollView.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = facility.summary();
			
			Text effectText = UIKit.addLabel(10.0f, scrollView.bottom() - 10.0f, newPanel.gameObject.width() - 20.0f, newPanel.gameObject.height() - 54.0f + (scrollView.bottom() - 10.0f), newPanel.transform);
			// The comma-separated effect string is split into lines and the localized "/min"
			// suffix is removed. For example, "+5 food/min, +2 science/min" would become the two
			// lines "+5 food" and "+2 science".
			effectText.text = facility.effectString().Replace(@", ", "\n").Replace(GNLocalization.stringForKey(@"/min"), string.Empty);
			UIKit.setLabelSize(effectText, 14);
			// On a moon only the first of those lines is kept.
			if (site is GNMoon) {
				effectText.text = effectText.text.Split('\n').First();
			}
    }
		
		// A running upgrade shows a countdown label, a progress bar, and Hurry and Cancel buttons.
		// This branch wins over construction, disabled and normal states.
		if (facility.upgradeTimer.isActive()) {
			GameObject countdownObject = new GameObject(@"CountdownLabel", typeof(AWCountdownLabel), typeof(LetterSpacing));
			countdownObject.transform.SetParent(newPanel.gameObject.transform);
			UIKit.setToCGRect(new CGRect(10.0f, newPanel.gameObject.height() - 78.0f, newPanel.gameObject.width() - 20.0f, 25.0f), countdownObject.transform);
			
			AWCountdownLabel countdownLabel = countdownObject.GetComponent<AWCountdownLabel>();
			countdownLabel.setBaseTextAndTargetDateWithStyle(GNLocalization.stringForKey(@"Upgrade in @time"), facility.upgradeTimer.nextFireDate(), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			
			countdownObject.GetComponent<LetterSpacing>().spacing = 6.0f;
			UIKit.setLabelFont(countdownLabel, "Roboto-Thin");
			UIKit.setLabelSize(countdownLabel, 14);
			
			AWCountdownProgressBar progressBar = UIKit.addCountdownProgressBar(10.0f, countdownObject.bottom(), newPanel.gameObject.width() - 20.0f, 5.0f, newPanel.gameObject.transform);
			// The bar starts at the next fire date minus the timer interval in seconds. For
			// example, a fire time of 12:10 with an interval of 600 gives a span from 12:00 to
			// 12:10.
			progressBar.setStartDateAndTargetDate(facility.upgradeTimer.nextFireDate().Subtract(new System.TimeSpan(0, 0, facility.upgradeTimer.timeInterval)), facility.upgradeTimer.nextFireDate());
			progressBar.setProgress(0.5f);
			progressBar.setTrackColor(Color.clear);

			// Hurry and Cancel split one row at (width - 25) / 2 each. For a panel 400 wide, each
			// is 187.5 wide, Hurry sits at x 10 and Cancel at x 202.5, leaving a 5 gap and 10
			// margins.
			GameObject hurryButton = UIKit.addGNButton(10.0f, progressBar.gameObject.bottom() - 10.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			hurryButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Hurry");
			hurryButton.GetComponent<AWButton>().buttonObject = facility;
			hurryButton.GetComponent<AWButton>().onClick.AddListener(() => {
				hurryUpgradeTapped(hurryButton.GetComponent<AWButton>());
			});
			
			GameObject cancelButtom = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 2.5f, progressBar.gameObject.bottom() - 10.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			cancelButtom.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Cancel");
			cancelButtom.GetComponent<AWButton>().buttonObject = facility;
			cancelButtom.GetComponent<AWButton>().onClick.AddListener(() => {
				cancelUpgradeTapped(cancelButtom.GetComponent<AWButton>());
			});
		} else if (facility.constructionTimer.isActive()) {
			// Shows the name of the type being built, looked up from constructionType rather than
			// from the facility's current type.
			Text constructionLabel = UIKit.addLabel(10.0f, header.gameObject.bottom() - 10.0f, newPanel.gameObject.width() - 20.0f, newPanel.gameObject.height() - 54.0f + (header.gameObject.bottom() + 10.0f), newPanel.transform);
			constructionLabel.text = GNLocalization.stringForKey(@"Building %@", GNFacility.infoForType(facility.constructionType)[@"name"]);
			UIKit.setLabelSize(constructionLabel, 14);
			
			GameObject countdownObject = new GameObject(@"CountdownLabel", typeof(AWCountdownLabel), typeof(LetterSpacing));
			countdownObject.transform.SetParent(newPanel.gameObject.transform);
			UIKit.setToCGRect(new CGRect(10.0f, newPanel.gameObject.height() - 78.0f, newPanel.gameObject.width() - 20.0f, 25.0f), countdownObject.transform);
			
			AWCountdownLabel countdownLabel = countdownObject.GetComponent<AWCountdownLabel>();
			countdownLabel.setBaseTextAndTargetDateWithStyle(GNLocalization.stringForKey(@"Complete in @time"), facility.constructionTimer.nextFireDate(), AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			
			countdownObject.GetComponent<LetterSpacing>().spacing = 6.0f;
			UIKit.setLabelFont(countdownLabel, "Roboto-Thin");
			UIKit.setLabelSize(countdownLabel, 14);
			
			AWCountdownProgressBar progressBar = UIKit.addCountdownProgressBar(10.0f, countdownObject.bottom(), newPanel.gameObject.width() - 20.0f, 5.0f, newPanel.gameObject.transform);
			// Uses the same bar span as the upgrade branch, but measured from the construction
			// timer.
			progressBar.setStartDateAndTargetDate(facility.constructionTimer.nextFireDate().Subtract(new System.TimeSpan(0, 0, facility.constructionTimer.timeInterval)), facility.constructionTimer.nextFireDate());
			progressBar.setProgress(0.5f);
			progressBar.setTrackColor(Color.clear);

			GameObject hurryButton = UIKit.addGNButton(10.0f, progressBar.gameObject.bottom() - 10.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			hurryButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Hurry");
			hurryButton.GetComponent<AWButton>().buttonObject = facility;
			hurryButton.GetComponent<AWButton>().onClick.AddListener(() => {
				hurryConstructionTapped(hurryButton.GetComponent<AWButton>());
			});
			
			// At tutorial step 6 the Hurry button is highlighted. Its frame is local to the panel,
			// so adding ScreenWidth minus the panel width moves it to where the panel rests after
			// sliding in.
			if (AppDelegate.Instance.tutorialCurrentStep() == 6) {
  		  CGRect targetFrame = hurryButton.frame();
		    targetFrame.x += GNConstants.ScreenWidth() - newPanel.gameObject.width();
  		  StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(targetFrame));
      }
			
			GameObject cancelButtom = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 2.5f, progressBar.gameObject.bottom() - 10.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			cancelButtom.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Cancel");
			cancelButtom.GetComponent<AWButton>().buttonObject = facility;
			cancelButtom.GetComponent<AWButton>().onClick.AddListener(() => {
				cancelConstructionTapped(cancelButtom.GetComponent<AWButton>());
			});
		} else if (facility.isDisabled) {
			GameObject destroyButton = UIKit.addGNButton(10.0f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			destroyButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Demolish");
			destroyButton.GetComponent<AWButton>().buttonObject = facility;
			destroyButton.GetComponent<AWButton>().onClick.AddListener(() => {
				destroyFacility(destroyButton.GetComponent<AWButton>());
			});
			
			GameObject enableButton = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 2.5f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			enableButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Enable");
			enableButton.GetComponent<AWButton>().buttonObject = facility;
			enableButton.GetComponent<AWButton>().onClick.AddListener(() => {
				enableFacility(enableButton.GetComponent<AWButton>());
			});
		} else {
			// A normal facility gets Upgrade on the left (or nothing, or a Fully Upgraded label)
			// and Disable on the right.
			GameObject mainButton = UIKit.addGNButton(10.0f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			mainButton.GetComponent<AWButton>().buttonObject = facility;
			
			// A city whose population rounds to 0 gets no upgrade control at all. This is checked
			// before canBeUpgraded, so an empty colony never shows Fully Upgraded.
			if (Mathf.RoundToInt((float)facility.city().population) == 0) {
			  Destroy(mainButton.gameObject);
			} else if (!facility.canBeUpgraded()) {
				Destroy(mainButton.gameObject);
				Text atMaxUpgradeLabel = UIKit.addLabel(10.0f, newPanel.gameObject.height() + 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
				atMaxUpgradeLabel.text = GNLocalization.stringForKey(@"Fully Upgraded");
			} else {
				mainButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Upgrade");
				mainButton.GetComponent<AWButton>().onClick.AddListener(() => {
					upgradeTapped(mainButton.GetComponent<AWButton>());
				});
			}
				
			GameObject disableButton = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 2.5f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			disableButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Disable");
			disableButton.GetComponent<AWButton>().buttonObject = facility;
			disableButton.GetComponent<AWButton>().onClick.AddListener(() => {
				disableFacility(disableButton.GetComponent<AWButton>());
			});
		}
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.3f, delegate () {
      StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
		}, delegate () {
		  facilitiesTable.tableView.ReloadData();
		}));
	}
	
	/// <summary>
	/// Builds the panel for one outpost mine: level, yield and income, a depletion countdown unless
	/// the mine is depleted, Upgrade or Fully Upgraded, and Demolish. It replaces any open panel
	/// the same way the other builders do.
	/// </summary>
	public void addInfoPanelForMine (GNMine mine) {
		if (mainCanvas.gameObject.HasChildWithTag(@"2552")) {
			hideInfoPanel();
		}
		
		Image newPanel = UIKit.addImage(GNConstants.ScreenWidth(), 0.0f, GNConstants.ScreenWidth() / 2.0f, GNConstants.ScreenHeight(), UIKit.GetCanvas(@"Canvas").transform);
		newPanel.name = @"2552";
		newPanel.color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
    newPanel.transform.SetSiblingIndex(1);
		
		Text header = UIKit.addLabel(10.0f, 45.0f, newPanel.gameObject.width() - 20.0f, 30.0f, newPanel.gameObject.transform);
		header.text = GNLocalization.stringForKey(@"%@ MODULE", mine.name().ToUpper());
		header.GetComponent<LetterSpacing>().spacing = 2.0f;
		
		Text subHeader = UIKit.addLabel(10.0f, header.gameObject.bottom(), newPanel.gameObject.width() - 20.0f, 16.0f, newPanel.transform);
		subHeader.text = GNLocalization.stringForKey(@"Level %@", AWConstants.stringWithRomanNumeral(mine.level));
		subHeader.GetComponent<LetterSpacing>().spacing = 1.5f;
		
		// Thirty iterations is the basis of the per-minute figure here, and upgradeModuleTapped
		// uses the same count for the next level.
		double productivityAmount = mine.standardHarvestAmountForIterationCount(30);
		
		Text effectText = UIKit.addLabel(10.0f, subHeader.gameObject.bottom() - 10.0f, newPanel.gameObject.width() - 20.0f, newPanel.gameObject.height() - 54.0f + (subHeader.gameObject.bottom() - 10.0f), newPanel.transform);
		effectText.text = GNLocalization.stringForKey(@"%@\n%@ kg/min (+%@)", GNMine.nameForResource(mine.resourceID), productivityAmount.ToString(@"N2"), GNConstants.GNFormatCurrency(mine.harvestReturnWithCount(30)));
		UIKit.setLabelSize(effectText, 14);
		
		if (!mine.isDepleted) {
			// Depletion time is the remaining quantity divided by yield per minute, then
			// multiplied by 60 to get seconds and added to now. For example, 600 remaining at 20
			// per minute gives 30 minutes, or 1800 s. The bar then spans from the mine's
			// established date to that moment.
			double minutesLeft = mine.resourceQuantity / productivityAmount;
			double secondsLeft = minutesLeft * 60.0f;
			System.DateTime nextDepletionDate = System.DateTime.Now.AddSeconds(secondsLeft);
			
			GameObject countdownObject = new GameObject(@"CountdownLabel", typeof(AWCountdownLabel), typeof(LetterSpacing));
			countdownObject.transform.SetParent(newPanel.gameObject.transform);
			UIKit.setToCGRect(new CGRect(10.0f, newPanel.gameObject.height() - 78.0f, newPanel.gameObject.width() - 20.0f, 25.0f), countdownObject.transform);
			
			AWCountdownLabel countdownLabel = countdownObject.GetComponent<AWCountdownLabel>();
			countdownLabel.setBaseTextAndTargetDateWithStyle(GNLocalization.stringForKey(@"Depletion in @time"), nextDepletionDate, AWDurationStringStyle.AWDurationStringStyleAbbreviated);
			
			countdownObject.GetComponent<LetterSpacing>().spacing = 6.0f;
			UIKit.setLabelFont(countdownLabel, "Roboto-Thin");
			UIKit.setLabelSize(countdownLabel, 14);
			
			AWCountdownProgressBar progressBar = UIKit.addCountdownProgressBar(10.0f, countdownObject.bottom(), newPanel.gameObject.width() - 20.0f, 5.0f, newPanel.gameObject.transform);
			progressBar.setStartDateAndTargetDate(mine.established, nextDepletionDate);
			progressBar.setProgress(0.5f);
			progressBar.setTrackColor(Color.clear);
		}
		
		GameObject mainButton = UIKit.addGNButton(10.0f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
		mainButton.GetComponent<AWButton>().buttonObject = mine;
		
		// A mine that cannot be upgraded loses the button and shows Fully Upgraded. An upgradable
		// but depleted mine keeps the button, disabled.
		if (!mine.canBeUpgraded()) {
			Destroy(mainButton.gameObject);
			Text atMaxUpgradeLabel = UIKit.addLabel(10.0f, newPanel.gameObject.height() + 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
			atMaxUpgradeLabel.text = GNLocalization.stringForKey(@"Fully Upgraded");
		} else {
			mainButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Upgrade");
			mainButton.GetComponent<AWButton>().onClick.AddListener(() => {
				upgradeModuleTapped(mainButton.GetComponent<AWButton>());
			});
			
			if (mine.isDepleted) {
			  mainButton.GetComponent<AWButton>().setEnabled(false);
			}
		}
			
		// The right-hand button demolishes the module, not a site, despite its variable name.
		GameObject disableButton = UIKit.addGNButton(newPanel.gameObject.width() / 2.0f + 2.5f, newPanel.gameObject.height() - 44.0f, (newPanel.gameObject.width() - 25.0f) / 2.0f, 34.0f, newPanel.gameObject.transform);
		disableButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey(@"Demolish");
		disableButton.GetComponent<AWButton>().buttonObject = mine;
		disableButton.GetComponent<AWButton>().onClick.AddListener(() => {
			destroyModule(disableButton.GetComponent<AWButton>());
		});
		
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.3f, delegate () {
      StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
		}, delegate () {
		  facilitiesTable.tableView.ReloadData();
		}));
	}
	
	/// <summary>
	/// Refuses while paused. Otherwise it compares money with upgradePrice: with enough, it asks
	/// for confirmation; Confirm calls beginUpgrade, then rebuilds the panel so the upgrade
	/// countdown appears, then dismisses the popup. With too little, it shows AppDelegate's
	/// insufficient-money popup with the zone icon.
	/// </summary>
	public void upgradeTapped (AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNFacility facility = (GNFacility)sender.buttonObject;
		if (GNCurrentGame.money >= facility.upgradePrice()) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Upgrade Facility"));
			popup.setSummary(GNLocalization.stringForKey(@"Upgrading this facility will cost %@ and take %@. Once complete, the productivity of all effects will be increased:\n\n%@\n\nWould you like to begin the upgrades now?", GNConstants.GNFormatCurrency(facility.upgradePrice()), AWConstants.stringWithDurationAndStyle(facility.upgradeTime(), AWDurationStringStyle.AWDurationStringStyleAbbreviated), facility.upgradeEffectsString().Replace(@", ", "\n")));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				facility.beginUpgrade();
				addInfoPanelForFacility(facility);
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			string popupSummary = GNLocalization.stringForKey(@"Upgrading this facility would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(facility.upgradePrice()), GNConstants.GNFormatCurrency(GNCurrentGame.money));
			Sprite popupImage = Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone());
			AppDelegate.Instance.insufficientMoneyPopupWithSummaryAndIcon(popupSummary, popupImage);
		}
	}
	
	/// <summary>
	/// Refuses while paused, then computes next-level yield and profit before checking money.
	/// Profit is yield times resource price times (1 + politics * 0.5) times (1 - values * 0.5).
	/// For example, 10 kg at price 2 with politics 0.2 and values 0.4 gives 20 * 1.1 * 0.8 = 17.6.
	/// </summary>
	public void upgradeModuleTapped (AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNMine module = (GNMine)sender.buttonObject;
		double upgradePrice = module.upgradePrice();
		double productivityAmount = module.harvestAmountForLevelAndIterationCount(module.level + 1, 30);
		double profitAmount = productivityAmount * GNMine.priceForResource(module.resourceID) * (1.0f + GNCurrentGame.politics * 0.5f) * (1.0f + -1.0f * GNCurrentGame.values * 0.5f);
		if (GNCurrentGame.money >= upgradePrice) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Upgrade Mine"));
			popup.setSummary(GNLocalization.stringForKey(@"Upgrading this mine will cost %@. Once complete, the productivity will be increased to:\n\n%@ kg/min (+%@)\n\nWould you like to order the upgrades now?", GNConstants.GNFormatCurrency(upgradePrice), productivityAmount.ToString(@"N0"), GNConstants.GNFormatCurrency(profitAmount)));
			popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				print(@"MISSING CODE - Adjust tracking");
				// Unlike upgradeTapped, the price is deducted here before module.upgrade runs, and
				// then the mine panel is rebuilt.
				GNCurrentGame.changeMoney(-1 * upgradePrice);
				module.upgrade();
				addInfoPanelForMine(module);
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			string popupSummary = GNLocalization.stringForKey(@"Upgrading this facility would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(upgradePrice), GNConstants.GNFormatCurrency(GNCurrentGame.money));
			Sprite popupImage = Resources.Load<Sprite>(@"Icon_Outpost");
			AppDelegate.Instance.insufficientMoneyPopupWithSummaryAndIcon(popupSummary, popupImage);
		}
	}
	
	/// <summary>
	/// Refuses while paused. canHurryConstruction decides between the confirmation and the
	/// shortfall popup. Costs are in Genesis Points, and the singular word is used only when the
	/// cost is exactly 1.
	/// </summary>
	public void hurryConstructionTapped (AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNFacility facility = (GNFacility)sender.buttonObject;
		Dictionary<string, string> facilityDetails = GNFacility.infoForType(facility.constructionType);
		if (facility.canHurryConstruction()) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Hurry Construction"));
			popup.setSummary(GNLocalization.stringForKey(@"Completing the %@ in %@ immediately will cost %d %@.\n\nAre you sure you want to continue?", facilityDetails[@"name"], site.name, facility.hurryConstructionCost().ToString(@"N0"), facility.hurryConstructionCost() == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points")));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)GNFacility.zoneIDForType(facility.constructionType)));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				// After hurrying, the panel is rebuilt and the tutorial text for step 6 is
				// registered before the popup closes.
				facility.hurryConstruction();
				addInfoPanelForFacility(facility);
	      AppDelegate.Instance.tutorialStepWithTitleAndMessage(6, GNLocalization.stringForKey(@"Outposts"), GNLocalization.stringForKey(@"Very good. Before long this colony will be a thriving city. As your terraforming efforts progress, you'll add more facilities like this to move you toward your goals.\n\nBut for now, our first requirement is income: we won't be able to get far without a few credits to spend!\n\nExit this view and return to the Colonies list. From there, you'll build your first outpost."));
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			// In the shortfall popup, the "no" button leads to the Genesis Points store and then
			// dismisses the popup.
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Not Enough Genesis Points"));
			popup.setSummary(GNLocalization.stringForKey(@"Completing this facility would cost %d %@, while you currently only have %d.", facility.hurryConstructionCost().ToString(@"N0"), facility.hurryConstructionCost() == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points"), GNCurrentGame.genesisPoints.ToString(@"N0")));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)GNFacility.zoneIDForType(facility.constructionType)));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
			popup.setNoTitle(GNLocalization.stringForKey(@"Get More Genesis Points"));
			popup.setNoBlock(() => {
				AppDelegate.Instance.showGenesisPointsStore();
				popup.dismissPopup();
			});
			popup.show();
		}
	}
	
	/// <summary>
	/// Same flow as hurryConstructionTapped, but gated by canHurryUpgrade and priced by
	/// hurryUpgradeCost. Confirm hurries the upgrade and rebuilds the facility panel.
	/// </summary>
	public void hurryUpgradeTapped(AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNFacility facility = (GNFacility)sender.buttonObject;
		if (facility.canHurryUpgrade()) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Hurry Upgrade"));
			popup.setSummary(GNLocalization.stringForKey(@"Upgrading the %@ in %@ immediately will cost %d %@.\n\nAre you sure you want to continue?", facility.name(), site.name, facility.hurryUpgradeCost().ToString(@"N0"), facility.hurryUpgradeCost() == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points")));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				facility.hurryUpgrade();
				addInfoPanelForFacility(facility);
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Not Enough Genesis Points"));
			popup.setSummary(GNLocalization.stringForKey(@"Hurrying this upgrade would cost %d %@, while you currently only have %d.", facility.hurryUpgradeCost().ToString(@"N0"), facility.hurryUpgradeCost() == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points"), GNCurrentGame.genesisPoints.ToString(@"N0")));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
			popup.setNoTitle(GNLocalization.stringForKey(@"Get More Genesis Points"));
			popup.setNoBlock(() => {
				AppDelegate.Instance.showGenesisPointsStore();
				popup.dismissPopup();
			});
			popup.show();
		}
	}
	
	/// <summary>
	/// Refuses while paused, then confirms before cancelling. Afterwards it opens the stats panel
	/// rather than the facility panel.
	/// </summary>
	public void cancelConstructionTapped(AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNFacility facility = (GNFacility)sender.buttonObject;
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey(@"Cancel Construction"));
		popup.setSummary(GNLocalization.stringForKey(@"Are you sure you want to cancel construction of this %@?\n\nWe will be able to recover some of the construction costs, but the amount already spent will be lost.", GNFacility.infoForType(facility.constructionType)[@"name"]));
		// The zone icon comes from constructionType as floor((type - 1) / 6), which groups six
		// types per zone. For example, type 6 gives Zone_0 and type 7 gives Zone_1.
		popup.setImage(Resources.Load<Sprite>(@"Zone_" + Mathf.FloorToInt(((int)facility.constructionType - 1) / 6.0f)));
		popup.setTapToDismiss(false);
		popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
		popup.setYesBlock(() => {
			facility.cancelConstruction();
			addCityStatsInfoPanel();
			popup.dismissPopup();
		});
		popup.setNoTitle(GNLocalization.stringForKey(@"Nevermind"));
		popup.show();
	}
	
	/// <summary>
	/// Refuses while paused. The message names the level being abandoned as the current level plus
	/// 1, so a level 2 facility reads "Level 3". Confirm cancels the upgrade and reopens the
	/// facility panel.
	/// </summary>
	public void cancelUpgradeTapped(AWButton sender) {
		if (GNCurrentGame.isPaused) {
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		
		GNFacility facility = (GNFacility)sender.buttonObject;
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey(@"Cancel Upgrade"));
		popup.setSummary(GNLocalization.stringForKey(@"Are you sure you want to cancel the Level %@ upgrade for this %@?\n\nWe will be able to recover some of the upgrade costs, but the amount already spent will be lost.", (facility.level + 1).ToString(@"N0"), facility.name()));
		popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
		popup.setTapToDismiss(false);
		popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
		popup.setYesBlock(() => {
			facility.cancelUpgrade();
			addInfoPanelForFacility(facility);
			popup.dismissPopup();
		});
		popup.setNoTitle(GNLocalization.stringForKey(@"Nevermind"));
		popup.show();
	}
	
	/// <summary>
	/// Clears the selection, then slides every child of mainCanvas named "2552" to x = ScreenWidth
	/// over 0.3 s and destroys it when the animation completes. Each closure keeps its own panel
	/// because a C# foreach variable is fresh on each pass.
	/// </summary>
	public void hideInfoPanel () {
    selectedFacility = null;
		foreach (Transform child in mainCanvas.transform) {
			if (child.gameObject.name == @"2552") {
				StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.3f, delegate () {
          StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth(), 0.3f, child.transform));
				}, delegate () {
					Destroy(child.gameObject);
				}));
			}
		}
	}
	
	/// <summary>
	/// Refuses while paused. Population-zone facilities with a type below 34 need confirmation
	/// first, with the warning depending on whether the planet can support fauna. Any other
	/// facility is disabled at once. Both paths rebuild the panel, which then offers Demolish and
	/// Enable.
	/// </summary>
	public void disableFacility (AWButton sender) {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
		GNFacility facility = (GNFacility)sender.buttonObject;
		if (facility.typeZone() == GNFacilityZone.GNFacilityZonePopulation && (int)facility.type < 34) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Disable Hab"));
			if (GNCurrentGame.canSupportFauna()) {
				popup.setSummary(GNLocalization.stringForKey(@"Disabling a Hab facility will prevent anyone from living in it. If %@ becomes uninhabitable in the future, no one will be able to seek refuge there until it is re-enabled.\n\nAre you sure you want to continue?", GNCurrentGame.localizedPlanetName()));
			} else {
				popup.setSummary(GNLocalization.stringForKey(@"Disabling a Hab facility will prevent anyone from living in it. Any population that cannot fit in the remaining Hab facilities will be lost.\n\nAre you sure you want to continue?"));
			}
			popup.setImage(Resources.Load<Sprite>(@"Zone_5"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				facility.isDisabled = true;
				addInfoPanelForFacility(facility);
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			facility.isDisabled = true;
			addInfoPanelForFacility(facility);
		}
	}
	
	/// <summary>
	/// Refuses while paused, then re-enables without confirmation and rebuilds the panel to show
	/// the normal buttons.
	/// </summary>
	public void enableFacility (AWButton sender) {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
		GNFacility facility = (GNFacility)sender.buttonObject;
		facility.isDisabled = false;
		addInfoPanelForFacility(facility);
	}
	
	/// <summary>
	/// Refuses while paused. The demolish price is level times tier times 100; for example, a level
	/// 3 facility of tier 2 costs 600.
	/// </summary>
	public void destroyFacility (AWButton sender) {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
		GNFacility facility = (GNFacility)sender.buttonObject;
		int price = facility.level * facility.typeTier() * 100;
		if (GNCurrentGame.money >= price) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Demolish Facility"));
			popup.setSummary(GNLocalization.stringForKey(@"Demolishing this facility entirely, and freeing up its space for new construction, will cost %@.\n\nAre you sure you want to continue?", GNConstants.GNFormatCurrency(price)));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				((GNCity)site).facilities.Remove(facility);
				GNCurrentGame.changeMoney(-1 * price);
				addCityStatsInfoPanel();
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Not Enough Credits"));
			popup.setSummary(GNLocalization.stringForKey(@"Demolishing this facility would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(price), GNConstants.GNFormatCurrency(GNCurrentGame.money)));
			popup.setImage(Resources.Load<Sprite>(@"Zone_" + (int)facility.typeZone()));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
			popup.setNoTitle(GNLocalization.stringForKey(@"Get More Credits"));
			popup.setNoBlock(() => {
				// The "no" button here opens the money store.
				AppDelegate.Instance.showMoneyStore();
				popup.dismissPopup();
			});
			popup.show();
		}
	}
	
	/// <summary>
	/// Refuses while paused. demolishPrice is rounded to a whole number before both the money check
	/// and the charge; for example, 149.6 becomes 150.
	/// </summary>
	public void destroyModule (AWButton sender) {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
		GNMine module = (GNMine)sender.buttonObject;
		int price = Mathf.RoundToInt((float)module.demolishPrice());
		if (GNCurrentGame.money >= price) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Demolish Mine"));
			popup.setSummary(GNLocalization.stringForKey(@"Demolishing this mine entirely, and freeing up its space for new construction, will cost %@.\n\nAre you sure you want to continue?", GNConstants.GNFormatCurrency(price)));
			popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				((GNOutpost)site).modules.Remove(module);
				GNCurrentGame.changeMoney(-1 * price);
				addCityStatsInfoPanel();
				popup.dismissPopup();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Not Enough Credits"));
			popup.setSummary(GNLocalization.stringForKey(@"Demolishing this mine would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(price), GNConstants.GNFormatCurrency(GNCurrentGame.money)));
			popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
			popup.setNoTitle(GNLocalization.stringForKey(@"Get More Credits"));
			popup.setNoBlock(() => {
				AppDelegate.Instance.showMoneyStore();
				popup.dismissPopup();
			});
			popup.show();
		}
	}

  /// <summary>
  /// Closes the panel, stores the site under the orbit scene's key, then loads that scene. It does
  /// not check for a pause.
  /// </summary>
  public void viewFromOrbit (AWButton sender) {
    hideInfoPanel();
		AppDelegate.Instance.segueObjectValues[@"FromOrbitViewController.site"] = site;
    SceneManager.LoadScene(@"FromOrbitViewController");
  }
  
	/// <summary>
	/// Refuses while paused and charges the site's own demolishPrice. Cities and outposts get
	/// separate titles and messages.
	/// </summary>
	public void destroyOutpost (AWButton sender) {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
		double price = site.demolishPrice();
		if (GNCurrentGame.money >= price) {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			if (site is GNCity) {
				popup.setTitle(GNLocalization.stringForKey(@"Demolish Colony"));
				popup.setSummary(GNLocalization.stringForKey(@"Demolishing this colony entirely, and freeing up its space for new construction, will cost %@.\n\nAre you sure you want to continue?", GNConstants.GNFormatCurrency(price)));
      } else {
				popup.setTitle(GNLocalization.stringForKey(@"Demolish Outpost"));
				popup.setSummary(GNLocalization.stringForKey(@"Demolishing this outpost entirely, and freeing up its space for new construction, will cost %@.\n\nAre you sure you want to continue?", GNConstants.GNFormatCurrency(price)));
      }
			popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
			popup.setYesBlock(() => {
				// Cities, moons included, are removed from the game's city list; any other site is
				// cast to GNOutpost and removed from the outpost list. The game then returns to
				// the main scene.
				if (site is GNCity) {
        	GNCurrentGame.cities.Remove((GNCity)site);
        } else {
        	GNCurrentGame.outposts.Remove((GNOutpost)site);
        }
				GNCurrentGame.changeMoney(-1 * price);
				goBack();
			});
			popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
			popup.show();
		} else {
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey(@"Not Enough Credits"));
			popup.setSummary(GNLocalization.stringForKey(@"Demolishing this site would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(price), GNConstants.GNFormatCurrency(GNCurrentGame.money)));
			popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
			popup.setNoTitle(GNLocalization.stringForKey(@"Get More Credits"));
			popup.setNoBlock(() => {
				AppDelegate.Instance.showMoneyStore();
			});
			popup.show();
		}
	}
	
	/// <summary>
	/// Turns a permission popup into a rename dialog. It removes the popup's summary and image,
	/// then adds a prompt label and an input field prefilled with the current name, placed a
	/// quarter of the way down the popup.
	/// </summary>
	public void renameSite (AWButton sender) {
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		if (site is GNCity) {
		  popup.setTitle(GNLocalization.stringForKey(@"Colony Name"));
		} else {
		  popup.setTitle(GNLocalization.stringForKey(@"Outpost Name"));
      }
		popup.setYesTitle(GNLocalization.stringForKey(@"Rename"));
		popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
		Destroy(popup.summaryLabel.gameObject);
		Destroy(popup.imageView.gameObject);
		Text summaryText = UIKit.addLabel(10.0f, GraphicExtensions.height(popup.popupView) / 4, GraphicExtensions.width(popup.popupView) - 20.0f, 30.0f, popup.popupView.transform);
	  summaryText.color = Color.white;
    if (site is GNCity) {
		  summaryText.text = GNLocalization.stringForKey(@"Input Colony Name:");
    } else {
		  summaryText.text = GNLocalization.stringForKey(@"Input Outpost Name:");
    }
		UIKit.setLabelSize(summaryText, 17);
		summaryText.GetComponent<LetterSpacing>().spacing = 0.0f;
		
		GameObject inputFieldObject = Instantiate(Resources.Load(@"InputField")) as GameObject;
		inputFieldObject.transform.SetParent(popup.popupView.transform);
		UIKit.setToCGRect(new CGRect(50.0f, summaryText.gameObject.bottom() - 10.0f, GraphicExtensions.width(popup.popupView) - 100.0f, 30.0f), inputFieldObject.transform);
		InputField inputField = inputFieldObject.GetComponent<InputField>();
		inputField.text = site.name;
		inputField.gameObject.GetChildGameObject(@"Text").GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
    
		// Removes every listener already on the yes button, so only the block below runs on tap.
		// Because of this, the dialog stays open whenever the name is rejected.
		popup.yesButton.onClick.RemoveAllListeners();
		popup.setYesBlock(() => {
			// An empty name opens a separate dismissable popup on top.
			if (inputField.text.Length == 0) {
				GameObject popupObject2 = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup2 = popupObject2.GetComponent<GNPopup>();
				popup2.init();
				popup2.setTitle(GNLocalization.stringForKey(@"Name Required"));
				if (site is GNCity) {
					popup2.setSummary(GNLocalization.stringForKey(@"Please provide a name for the new colony."));
				} else {
					popup2.setSummary(GNLocalization.stringForKey(@"Please provide a name for the new outpost."));
        }
				popup2.setImage(GNCurrentGame.factionIcon());
				popup2.setTapToDismiss(true);
				popup2.show();
      } else if (GNCurrentGame.cityExistsWithName(inputField.text)) {
        GameObject popupObject2 = new GameObject("GNPopup", typeof(GNPopup));
        GNPopup popup2 = popupObject2.GetComponent<GNPopup>();
        popup2.init();
        popup2.setTitle(GNLocalization.stringForKey(@"Name Already Taken"));
        popup2.setSummary(GNLocalization.stringForKey(@"One of your colonies or outposts already has that name."));
        popup2.setImage(GNCurrentGame.factionIcon());
        popup2.setTapToDismiss(true);
        popup2.show();
      } else {
        // On success, the site is renamed, and every city's "Trade Route with" effect naming the
        // old site is rewritten. This is needed because entries are found by their full localized
        // name; renaming "Alpha" to "Beta" turns "Trade Route with Alpha" into "Trade Route with
        // Beta". Only cities' effects are scanned.
        string oldName = site.name;
        string newName = inputField.text;
				site.name = newName;
        foreach (GNCity city in GNCurrentGame.cities) {
          GNDictionary entry = city.effects.entryWithName(GNLocalization.stringForKey(@"Trade Route with %@", oldName));
          if (entry != null) {
            entry.Add(@"name", GNLocalization.stringForKey(@"Trade Route with %@", newName));
          }
        }
				popup.dismissPopup();
			}
		});
		popup.show();
	}
	
	/// <summary>
	/// Rows at or past the facility or module count are the add row; rows below it open a panel for
	/// an existing entry.
	/// </summary>
	public void didSelectRowInTableViewAtIndexPath (Tacticsoft.TableView tableView, IndexPath indexPath) {
		if (site is GNCity) {
			GNCity city = (GNCity)site;
			if (indexPath.row >= city.facilities.Count) {
				// The add row is refused while paused; opening an existing entry is not.
				if (GNCurrentGame.isPaused) {
					AppDelegate.Instance.showPausedPopup();
					return;
				}
				
				// When free slots remain, the NewFacilityViewController scene opens with the city
				// and 0 Genesis Points spent passed through the segue dictionaries.
				if (city.facilitiesRemaining() > 0) {
					AppDelegate.Instance.segueObjectValues[@"NewFacilityViewController.city"] = city;
					AppDelegate.Instance.segueIntValues[@"NewFacilityViewController.genesisPointsSpent"] = 0;
					SceneManager.LoadScene(@"NewFacilityViewController");
				} else {
					// With no free slots, moons get no response. Other cities may buy a plot for
					// facility count + 1 Genesis Points: 4 facilities cost 5. The singular word
					// appears only at a cost of 1, which requires an empty list. On confirm, the
					// points are deducted and the amount is passed to the next scene.
					if (!(site is GNMoon)) {
						int plotCost = Mathf.Max(1, city.facilities.Count + 1);
						if (GNCurrentGame.genesisPoints >= plotCost) {
							GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
							GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
							popup.init();
							popup.setTitle(GNLocalization.stringForKey(@"Add New Facility"));
							popup.setSummary(GNLocalization.stringForKey(@"Adding an extra facility immediately will cost %d %@.\n\nAre you sure you want to continue?", plotCost.ToString(@"N0"), plotCost == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points")));
							popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
							popup.setTapToDismiss(false);
							popup.setYesTitle(GNLocalization.stringForKey(@"Confirm"));
							popup.setNoTitle(GNLocalization.stringForKey(@"Cancel"));
							popup.setYesBlock(() => {
								GNCurrentGame.changeGenesisPoints(-1 * plotCost);
								AppDelegate.Instance.segueObjectValues[@"NewFacilityViewController.city"] = city;
								AppDelegate.Instance.segueIntValues[@"NewFacilityViewController.genesisPointsSpent"] = plotCost;
								SceneManager.LoadScene(@"NewFacilityViewController");
								print(@"MISSING CODE - Adjust tracking");
							});
							popup.show();
						} else {
							GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
							GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
							popup.init();
							popup.setTitle(GNLocalization.stringForKey(@"Not Enough Genesis Points"));
							popup.setSummary(GNLocalization.stringForKey(@"Adding an extra facility now would cost %d %@, while you currently only have %d.", plotCost.ToString(@"N0"), plotCost == 1 ? GNLocalization.stringForKey(@"Genesis Point") : GNLocalization.stringForKey(@"Genesis Points"), GNCurrentGame.genesisPoints.ToString(@"N0")));
							popup.setImage(Resources.Load<Sprite>(@"Icon_Outpost"));
							popup.setTapToDismiss(false);
							popup.setYesTitle(GNLocalization.stringForKey(@"Ok"));
							popup.setNoTitle(GNLocalization.stringForKey(@"Get More Genesis Points"));
							popup.setNoBlock(() => {
								AppDelegate.Instance.showGenesisPointsStore();
							});
							popup.show();
						}
					}
				}
			} else {
				// The city's list is sorted in place with the table controller's comparer before
				// indexing, so the row number picks a facility in that order.
				city.facilities.Sort(FacilitiesListTableViewController.compareFacilities);
				
				GNFacility facility = city.facilities[indexPath.row];
				addInfoPanelForFacility(facility);
			}
		} else {
			GNOutpost outpost = (GNOutpost)site;
			if (indexPath.row >= outpost.modules.Count) {
				if (GNCurrentGame.isPaused) {
					AppDelegate.Instance.showPausedPopup();
					return;
				}
				
				// For outposts, the add row opens the mine placement scene with the outpost passed
				// through the segue dictionary.
				AppDelegate.Instance.segueObjectValues[@"MinePlacementViewController.outpost"] = outpost;
				SceneManager.LoadScene(@"MinePlacementViewController");
			} else {
				GNMine module = outpost.modules[indexPath.row];
				addInfoPanelForMine(module);
			}
		}
	}
	
	/// <summary>
	/// Reloads the rows and, when a facility is selected, rebuilds its panel so timers and buttons
	/// match the current state.
	/// </summary>
	public void refreshFacilities () {
		facilitiesTable.tableView.ReloadData();
    if (selectedFacility != null) {
      addInfoPanelForFacility(selectedFacility);
    }
	}
	
	/// <summary>
	/// Checks the Escape key every frame; Unity reports the Android back button as Escape.
	/// </summary>
	void Update() {
		AndroidBackButton();
	}
	
	private void AndroidBackButton() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			goBack();
		}
	}
	
	/// <summary>
	/// Every exit loads the GameViewController scene. That unloads this scene, and with it the
	/// repeating header refresh and any open panels.
	/// </summary>
	public void goBack () {
		SceneManager.LoadScene(@"GameViewController");
	}
}
