/*
 * Builds the new-game details screen in code and turns the player's choices into settings on
 * AppDelegate.Instance.currentGame before loading the game scene. Start lays out a three-way
 * difficulty control, a tutorial toggle and a two-way ecosystem control, then picks defaults.
 * controlChanged keeps the two segmented controls consistent with each other and uses
 * setIndexForSegmentControl to leave one button toggled in a list. startGame reads the toggled
 * states by list position, writes difficulty, money, tutorial and biosphere settings, logs an
 * analytics event and switches scenes. Update polls for the Escape key every frame to offer
 * quitting.
 */
using System;
using System.Collections.Generic;
using Fabric.Answers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewGameDetailsViewController : MonoBehaviour {

	public Canvas mainCanvas;

	/// <summary>
	/// Difficulty buttons in the order Beginner, Normal, Expert; each position matches the button's
	/// intTag 0..2, which controlChanged and startGame both rely on. Start replaces whatever list
	/// is assigned here.
	/// </summary>
	public List<GNToggleButton> segmentedControl;
	/// <summary>
	/// Ecosystem buttons in the order Biomass, Biospheres with intTag 0 and 1; startGame treats
	/// index 0 as Biomass and index 1 as Biospheres.
	/// </summary>
	public List<GNToggleButton> bioControl;
	/// <summary>
	/// Tutorial toggle created in Start; startGame reads its state to decide whether to reset the
	/// tutorial step.
	/// </summary>
	public GameObject tutorialButton;


	// Use this for initialization
	void Start () {
		// Everything is created at runtime on mainCanvas, with positions derived from the screen
		// size: the difficulty block sits near one third of the height and the tutorial and
		// ecosystem blocks near two thirds.
		Text titleLabel = UIKit.addLabel(0, 10, GNConstants.ScreenWidth(), 50,mainCanvas.transform);
		titleLabel.text = GNLocalization.stringForKey("GAME DETAILS");
		titleLabel.GetComponent<LetterSpacing>().spacing = 43;
		UIKit.setLabelSize(titleLabel,40);
			
		Text difficultyTitle = UIKit.addLabel(0, GNConstants.ScreenHeight()/3 - 60, GNConstants.ScreenWidth(),30,mainCanvas.transform);
		difficultyTitle.text = GNLocalization.stringForKey("DIFFICULTY");
		difficultyTitle.GetComponent<LetterSpacing>().spacing = 45;
		UIKit.setLabelSize(difficultyTitle,30);

		//segmented control
		GameObject leftButton = UIKit.addToggleButton((GNConstants.ScreenWidth() - 600)/2,difficultyTitle.gameObject.bottom() - 10, 200, 30,mainCanvas.transform);
		leftButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(leftButton.GetComponentInChildren<Text>(),13);
		leftButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Beginner");
		leftButton.addOutline(false);
		// The intTag doubles as the button's index in segmentedControl, so
		// setIndexForSegmentControl(sender.intTag, ...) selects exactly the tapped button.
		leftButton.GetComponent<GNToggleButton>().intTag = 0;
		leftButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.controlChanged(leftButton.GetComponent<GNToggleButton>()));

		// The three 200-wide buttons form a 600-wide strip centred on screen: with a screen width
		// of 1000 their x positions are 200, 400 and 600.
		GameObject middleButton = UIKit.addToggleButton((GNConstants.ScreenWidth() - 600)/2 + 200, difficultyTitle.gameObject.bottom() - 10, 200, 30,mainCanvas.transform);
		middleButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(middleButton.GetComponentInChildren<Text>(),13);
		middleButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Normal");
		middleButton.addOutline(false);
		middleButton.GetComponent<GNToggleButton>().intTag = 1;
		middleButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.controlChanged(middleButton.GetComponent<GNToggleButton>()));

		GameObject rightButton = UIKit.addToggleButton((GNConstants.ScreenWidth() - 600)/2 + 400, difficultyTitle.gameObject.bottom() - 10, 200, 30,mainCanvas.transform);
		rightButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(rightButton.GetComponentInChildren<Text>(),13);
		rightButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Expert");
		rightButton.addOutline(false);
		rightButton.GetComponent<GNToggleButton>().intTag = 2;
		rightButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.controlChanged(rightButton.GetComponent<GNToggleButton>()));

		// Built only after all three buttons exist; the click handlers look it up at click time,
		// so the order must stay Beginner, Normal, Expert.
		segmentedControl = new List<GNToggleButton>{leftButton.GetComponent<GNToggleButton>(),middleButton.GetComponent<GNToggleButton>(),rightButton.GetComponent<GNToggleButton>()};

		//subdescriptions
		Text btnlabel0desc = UIKit.addLabel((GNConstants.ScreenWidth() - 600)/2,leftButton.gameObject.bottom() - 10 , 200,35,mainCanvas.transform);
		// Each description sits under its button column, and all three are aligned on the bottom
		// of the left button.
		btnlabel0desc.text = GNLocalization.stringForKey("faster gameplay\nsimplified features");
		UIKit.setLabelFont(btnlabel0desc,"Roboto-Light");
		UIKit.setLabelSize(btnlabel0desc,14);

		Text btnlabel1desc = UIKit.addLabel((GNConstants.ScreenWidth() - 600)/2 + 200,leftButton.gameObject.bottom() - 10 , 200,35,mainCanvas.transform);
		btnlabel1desc.text = GNLocalization.stringForKey("strategic gameplay\ncomplete features");
		UIKit.setLabelFont(btnlabel1desc,"Roboto-Light");
		UIKit.setLabelSize(btnlabel1desc,14);

		Text btnlabel2desc = UIKit.addLabel((GNConstants.ScreenWidth() - 600)/2 + 400,leftButton.gameObject.bottom() - 10 , 200,35,mainCanvas.transform);
		btnlabel2desc.text = GNLocalization.stringForKey("intense gameplay\nunique challenges");
		UIKit.setLabelFont(btnlabel2desc,"Roboto-Light");
		UIKit.setLabelSize(btnlabel2desc,14);

		Text tutorialLabel = UIKit.addLabel(0, GNConstants.ScreenHeight()/3*2 - 55, GNConstants.ScreenWidth()/2,30,mainCanvas.transform);
		tutorialLabel.text = GNLocalization.stringForKey("TUTORIAL");
		tutorialLabel.GetComponent<LetterSpacing>().spacing = 45;
		UIKit.setLabelSize(tutorialLabel,30);

		// Centres a button of width (W/2 - 40)/2 inside the left-half tutorial label: with W =
		// 1000 the button is 230 wide and the label 500, so x = (500 - 230)/2 = 135.
		tutorialButton = UIKit.addToggleButton((tutorialLabel.gameObject.width() - (GNConstants.ScreenWidth()/2 - 40)/2)/2,tutorialLabel.gameObject.bottom() - 10, (GNConstants.ScreenWidth()/2 - 40)/2, 30,mainCanvas.transform);
		tutorialButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(tutorialButton.GetComponentInChildren<Text>(),13);
		tutorialButton.addOutline(false);
		tutorialButton.GetComponent<GNToggleButton>().isGenericText = true;
		// Unlike the segmented buttons, this toggle is wired to switchFlipped, which asks for
		// confirmation when the toggle ends up off.
		tutorialButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.switchFlipped(tutorialButton.GetComponent<GNToggleButton>()));


		// Uses the tutorial label's top so both sections share a row, with the ecosystem section
		// taking the right half of the screen.
		Text bioLabel = UIKit.addLabel(GNConstants.ScreenWidth()/2, tutorialLabel.gameObject.top(), GNConstants.ScreenWidth()/2,30,mainCanvas.transform);
		bioLabel.text = GNLocalization.stringForKey("ECOSYSTEM");
		bioLabel.GetComponent<LetterSpacing>().spacing = 45;
		UIKit.setLabelSize(bioLabel,30);

		// The two ecosystem buttons split the right half minus 20-px margins: with W = 1000 each
		// is 230 wide, the left starts at 520 and the right starts at the left button's right
		// edge, 750.
		GameObject leftBioButton = UIKit.addToggleButton(GNConstants.ScreenWidth()/2+20, bioLabel.gameObject.bottom() - 10, (GNConstants.ScreenWidth()/2 - 40)/2, 30,mainCanvas.transform);
		leftBioButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(leftBioButton.GetComponentInChildren<Text>(),13);
		leftBioButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Biomass");
		leftBioButton.addOutline(false);
		leftBioButton.GetComponent<GNToggleButton>().intTag = 0;
		leftBioButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.controlChanged(leftBioButton.GetComponent<GNToggleButton>()));

		GameObject rightBioButton = UIKit.addToggleButton(leftBioButton.right(), bioLabel.gameObject.bottom() - 10, (GNConstants.ScreenWidth()/2 - 40)/2, 30,mainCanvas.transform);
		rightBioButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(rightBioButton.GetComponentInChildren<Text>(),13);
		rightBioButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Biospheres");
		rightBioButton.addOutline(false);
		rightBioButton.GetComponent<GNToggleButton>().intTag = 1;
		rightBioButton.GetComponent<GNToggleButton>().onClick.AddListener(() => this.controlChanged(rightBioButton.GetComponent<GNToggleButton>()));

		bioControl = new List<GNToggleButton>{leftBioButton.GetComponent<GNToggleButton>(), rightBioButton.GetComponent<GNToggleButton>()};

		Text btnlabel3desc = UIKit.addLabel(leftBioButton.left(), leftBioButton.gameObject.bottom() - 10 , leftBioButton.width(),35,mainCanvas.transform);
		btnlabel3desc.text = GNLocalization.stringForKey("recommended for\nnew & casual players");
		UIKit.setLabelFont(btnlabel3desc,"Roboto-Light");
		UIKit.setLabelSize(btnlabel3desc,14);

		Text btnlabel4desc = UIKit.addLabel(rightBioButton.left(), leftBioButton.gameObject.bottom() - 10 , rightBioButton.width(),35,mainCanvas.transform);
		btnlabel4desc.text = GNLocalization.stringForKey("recommended for\nexperts only");
		UIKit.setLabelFont(btnlabel4desc,"Roboto-Light");
		UIKit.setLabelSize(btnlabel4desc,14);

		//start game button
		GameObject gnbutton = Instantiate(Resources.Load("GNButtonPrefab")) as GameObject;
		// The start button comes from a prefab loaded from Resources rather than from UIKit, so it
		// is parented to the canvas by hand and then placed with setToCGRect, 200 wide and centred
		// at y = screen height minus 54.
		gnbutton.transform.SetParent(mainCanvas.transform);

		AWButton startGameButton = gnbutton.GetComponent<AWButton>();
		startGameButton.name = "startGameButton";
		startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Begin Game");
		startGameButton.onClick.AddListener(() => this.startGame());

		UIKit.setToCGRect(new CGRect ((GNConstants.ScreenWidth()-200)/2, GNConstants.ScreenHeight()-54, 200,34), startGameButton.transform);

		//set default vaules
		setIndexForSegmentControl(1, segmentedControl);
		setIndexForSegmentControl(0, bioControl);

		tutorialButton.GetComponent<GNToggleButton>().setIsToggled(false);
		// A player with no saved games gets Beginner and the tutorial switched on instead of the
		// Normal, tutorial-off defaults set just above; ecosystem stays on Biomass either way.
		// These calls bypass controlChanged, so no cross-control coupling runs here.
		if (AppDelegate.Instance.savedGamesList().Count == 0) {
			setIndexForSegmentControl(0, segmentedControl);
			tutorialButton.GetComponent<GNToggleButton>().setIsToggled(true);
		}
	}

	/// <summary>
	/// Keeps the two controls compatible: Beginner forces Biomass, Expert forces Biospheres, and
	/// picking Biospheres while Beginner is on moves difficulty to Normal. The cross-control change
	/// is made before the sender's own control is updated. Example: tapping Expert (intTag 2) first
	/// toggles bioControl index 1, then leaves only Expert on; Normal (intTag 1) leaves bioControl
	/// untouched.
	/// </summary>
	public void controlChanged(GNToggleButton sender)
	{
		if (segmentedControl.Contains(sender)) {
			if (sender.intTag == 0) {
				setIndexForSegmentControl(0, bioControl);
			} else if (sender.intTag == 2) {
				setIndexForSegmentControl(1, bioControl);
			}

			setIndexForSegmentControl(sender.intTag, segmentedControl);
		} else if (bioControl.Contains(sender)) {

			// Beginner's state is read before bioControl changes; choosing Biomass (tag 0) never
			// alters difficulty.
			if (sender.intTag == 1 && segmentedControl[0].isToggled) {
				setIndexForSegmentControl(1, segmentedControl);
			}

			setIndexForSegmentControl(sender.intTag, bioControl);
		}
	}

	/// <summary>
	/// When the tutorial toggle reads as off in this click handler, a confirmation popup appears;
	/// Cancel turns the toggle back on, and since no yes-block is set, Confirm leaves it off.
	/// Turning it on shows nothing. The popup image needs currentGame to be set.
	/// </summary>
	public void switchFlipped(GNToggleButton sender)
	{
		if (!sender.isToggled) {
			GameObject popupObj = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Are You Sure?"));
			popup.setSummary(GNLocalization.stringForKey("This looks like it's your first time playing. TerraGenesis can be a complex game, and the tutorial popups can help guide you through how to play.\n\nAre you sure you want to disable the tutorial?"));
			popup.setImage(AppDelegate.Instance.currentGame.factionIcon());
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
			popup.setNoTitle(GNLocalization.stringForKey("Cancel"));

			popup.setNoBlock(()=>{
				sender.setIsToggled(true);
			});

			popup.show();
		}
	}

	/// <summary>
	/// Turns on the button at index and turns off every other one. An index outside 0..Count-1
	/// leaves all buttons off, and an empty list does nothing.
	/// </summary>
	public void setIndexForSegmentControl(int index, List<GNToggleButton> segmentControl)
	{
		for (int i = 0; i < segmentControl.Count; i++) {
			GNToggleButton btn = segmentControl[i];

			if (i == index) {
				btn.setIsToggled(true);
			} else {
				btn.setIsToggled(false);
			}
		}
	}

	/// <summary>
	/// Reads the controls by list position rather than intTag: segmentedControl[0] is Beginner, [2]
	/// is Expert, and bioControl[1] is Biospheres.
	/// </summary>
	public void startGame()
	{
		// Normal is the fall-through: neither branch runs, so currentGame.difficulty and money
		// keep their existing values and only the analytics label reads Normal.
		string difficulty = "Normal";

		if (segmentedControl[0].isToggled) {
			AppDelegate.Instance.currentGame.difficulty = GNGameDifficulty.GNGameDifficultyBeginner;
			difficulty = "Beginner";
		} else if (segmentedControl[2].isToggled) {
			AppDelegate.Instance.currentGame.difficulty = GNGameDifficulty.GNGameDifficultyExpert;
			difficulty = "Expert";

			// Expert sets starting money to 10000 on Earth and 5000 elsewhere; on Earth with
			// Biomass selected it also adds a named effect entry carrying oxygen "-24".
			if (AppDelegate.Instance.currentGame.planetName == "Earth") {
				if (bioControl[0].isToggled) {
					AppDelegate.Instance.currentGame.effects.addEntryWithEffects(GNLocalization.stringForKey("Stable Biosphere"),new GNDictionary("oxygen","-24"));
				}
				AppDelegate.Instance.currentGame.money = 10000;
			} else {
				AppDelegate.Instance.currentGame.money = 5000;
			}
		}
			
		// tutorialStep is reset to 0 only when the toggle is on; otherwise the game's existing
		// value is kept.
		if (tutorialButton.GetComponent<GNToggleButton>().isToggled) {
			AppDelegate.Instance.currentGame.tutorialStep = 0;
		}

		// Biospheres always gets a fresh GNBiosphere, but the setup coroutine is started only for
		// Earth and Lethe, and it runs on this component.
		if (bioControl[1].isToggled) {
			AppDelegate.Instance.currentGame.isUsingBiospheres = true;
			AppDelegate.Instance.currentGame.biosphere = new GNBiosphere ();

			if (AppDelegate.Instance.currentGame.planetName == "Earth" || AppDelegate.Instance.currentGame.planetName == "Lethe") {
				StartCoroutine(GNBiosphere.setupBiosphereOnWorld(AppDelegate.Instance.currentGame));
			}
		}

		// The analytics event uses the planet name only if it appears in the archived
		// GNTotalPlanets list; any other name is reported as Random.
		string targetPlanet = AppDelegate.Instance.currentGame.planetName;

		if (Archiver.LoadList("GNTotalPlanets").Contains(targetPlanet) == false) {
			targetPlanet = "Random";
		}


		// Event details cover the faction adjective indexed by factionID, archived game count
		// minus one as prior games (3 archived gives "2"), system and device info, the difficulty
		// label, the biosphere flag and the app version.
		Dictionary<string, object> details = new Dictionary<string, object> (){ {"Faction", GNGame.factionAdjectives()[(int)AppDelegate.Instance.currentGame.factionID]},
			{ "Prior Games", (Archiver.CountGames()-1).ToString()},
			{ "Android OS Version", SystemInfo.operatingSystem.ToString()},
			{ "Device Type", SystemInfo.deviceType.ToString()},
			{ "Device Model", SystemInfo.deviceModel.ToString()},
			{ "Language", Application.systemLanguage.ToString()},
			{ "Difficulty", difficulty},
			{ "Biospheres", AppDelegate.Instance.currentGame.isUsingBiospheres.ToString()},
			{ "AppVersion", Application.version.ToString()},
		};

		// Logged through Fabric Answers as a level start named after the planet, before the scene
		// changes.
		Answers.LogLevelStart (targetPlanet, details);

		print ("MISSING CODE - Adjust tracking");

		// Loads the game scene, which replaces this one; the chosen settings stay on
		// AppDelegate.Instance.currentGame.
		SceneManager.LoadScene ("GameViewController");
	}
		
	void Update() 
	{
		AndroidBackButton ();
	}

	/// <summary>
	/// GetKeyUp is true once per release of Escape, which Unity also reports for the Android back
	/// key. Each release builds a new exit popup; only Confirm calls quiteGame, and Cancel has no
	/// block attached.
	/// </summary>
	void AndroidBackButton()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			//exit prompt
			GameObject popupObj = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObj.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Are you sure?"));
			popup.setSummary("Are you sure you want to exit TerraGenesis?");
			popup.setImage(Resources.Load<Sprite>("Icon_Science"));
			popup.setTapToDismiss(false);
			popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
			popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
			popup.setYesBlock(() => this.quiteGame());
			popup.show();
		}
	}

	/// <summary>
	/// Application.Quit has no effect when running inside the Unity editor.
	/// </summary>
	public void quiteGame()
	{
		Application.Quit();
	}
}
