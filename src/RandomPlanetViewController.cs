/*
 * Drives a screen that rolls random planet values, shows them as text and a rendered globe, and
 * starts a new game from them or reopens saved worlds and saved games. Start builds the layout and
 * then calls randomize, which locks the reload button and runs the asynchRandomize coroutine. The
 * coroutine shows a spinning placeholder sphere, rolls the values into the fields, renders the
 * maps and the planet, and only at the end re-enables the buttons. The rolled fields are shared
 * state: newGameTapped copies them into a new game and into a saved world record. The bottom
 * collection view calls back into didSelectRowInCollectionViewAtIndexPath to reopen a saved world
 * or one of its games.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Tacticsoft;

public class RandomPlanetViewController : MonoBehaviour, GNCollectionViewDelegate {

	public Canvas mainCanvas;
	public GNGame GNCurrentGame;
	public NameGenerator nameGenerator;
	public string planetName;
	/// <summary>
	/// The rendered planet component; asynchRandomize destroys it and both of its sphere objects
	/// before each reroll.
	/// </summary>
	public WorldSphere planetNode;
	/// <summary>
	/// Grid-textured placeholder sphere shown while a planet is generated; Update spins it, and it
	/// is destroyed just before the real planet is added.
	/// </summary>
	public GameObject emptyWorld;

	/// <summary>
	/// The most recently rolled world. newGameTapped copies these values unchanged into the game
	/// and the saved record, so they match what the description showed.
	/// </summary>
	public GNPlanetSize planetSize;
	public double elevationRange;
	public double idealSeaLevel;
	public double baseHeat;
	public double airPressure;
	public double oxygenContent;
	public double baseSeaLevel;
	public List<GNMoon> moons;

	public Text titleLabel;
	public Text subtitleLabel;
	/// <summary>
	/// Uses the same rectangle as the description scroll view and shows progress text over it while
	/// generating; its opacity is set to zero when done.
	/// </summary>
	public Text loadingLabel;
	public GameObject planetDesc;

	public AWButton randomizeButton;
	public AWButton startButton;

	public Image screen;
	public Image screen2;

	public GameObject collectionView;

	public void Start() {
		
		GNCurrentGame = AppDelegate.Instance.currentGame;

		// Back button in the top-left 44-point square; the title and subtitle start at x = 44 to
		// sit beside it.
		GameObject backButton = UIKit.addButton(0f, 0f, 44f, 44f, mainCanvas.transform);
		backButton.GetComponent<Text>().text = "<";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		backButton.GetComponent<Button>().onClick.AddListener(delegate {
			goBack();
		});

		nameGenerator = new NameGenerator("names");

		// Title width is 40% of the screen width less two 44-point margins; on a 1000-wide screen
		// that is 400 - 88 = 312.
		titleLabel = UIKit.addLabel(44f, 0f, GNConstants.ScreenWidth() * 0.4f - (44f * 2f), 44f, mainCanvas.transform);
		titleLabel.text = string.Empty;
		titleLabel.GetComponent<LetterSpacing>().spacing = 20f;
		UIKit.setLabelSize(titleLabel, 30);
		UIKit.setLabelFont(titleLabel, "Roboto-Thin");

		subtitleLabel = UIKit.addLabel(44f, titleLabel.gameObject.bottom(), GNConstants.ScreenWidth() * 0.4f - (44f * 2f), 18f, mainCanvas.transform);
		subtitleLabel.text = string.Empty;
		subtitleLabel.GetComponent<LetterSpacing>().spacing = 33f;
		UIKit.setLabelSize(subtitleLabel, 27);
		UIKit.setLabelFont(subtitleLabel, "Roboto-Thin");

		// The description area is 40% of the screen width less 20 wide and the screen height less
		// 250 tall.
		Vector2 descSize = new Vector2(GNConstants.ScreenWidth() * 0.4f - 20f, GNConstants.ScreenHeight() - 250f);
		planetDesc = Instantiate( Resources.Load("ScrollTextViewPrefab")) as GameObject;
		planetDesc.name = "ScrollTextView";
		planetDesc.transform.SetParent (mainCanvas.transform);
		// This child path leads to the prefab's Text; asynchRandomize uses the same path to clear
		// and fill the description.
		planetDesc.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<Text> ().text = string.Empty;
		planetDesc.transform.GetChild (0).transform.GetChild (0).GetComponent<RectTransform> ().sizeDelta = descSize;
		UIKit.setToCGRect(new CGRect(10f, subtitleLabel.gameObject.bottom() - 5f, descSize.x, descSize.y), planetDesc.transform);



		loadingLabel = UIKit.addLabel(10f, subtitleLabel.gameObject.bottom() - 5f, descSize.x, descSize.y, mainCanvas.transform);
		loadingLabel.text = string.Empty;
		UIKit.setLabelSize(loadingLabel, 21);

		// Start and reload buttons split the description width: reload at x = 10 and start at
		// descSize.x / 2 + 10, each (descSize.x - 10) / 2 wide, leaving a 5-point gap, both just
		// under the description.
		GameObject buttonHolder = UIKit.addGNButton(descSize.x / 2f + 10f, planetDesc.bottom() - 10f, (descSize.x - 10) / 2f, 34f, mainCanvas.transform);
		startButton = buttonHolder.GetComponent<AWButton>();
		startButton.name = "startButton";
		GameObject randomObj = Instantiate(Resources.Load("GNButtonPrefab")) as GameObject;
		randomizeButton = randomObj.GetComponent<AWButton>();
		randomizeButton.name = "randomizeButton";
		randomizeButton.transform.SetParent(mainCanvas.transform);
		randomizeButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("RELOAD", new string[0]);
		randomizeButton.onClick.AddListener(delegate {
			randomize();
		});
		UIKit.setToCGRect(new CGRect(10f, planetDesc.bottom() - 10f, (descSize.x - 10) / 2f, 34f), randomizeButton.transform);

		// Bottom strip 44 high across the screen listing saved worlds; row taps come back to this
		// controller through its delegate.
		collectionView = new GameObject();
		collectionView.AddComponent<SavedWorldsCollectionViewController>();
		collectionView.GetComponent<SavedWorldsCollectionViewController>().SetupCollectionView(10f, GNConstants.ScreenHeight() - 54f, GNConstants.ScreenWidth() - 10f, 44f);
		collectionView.GetComponent<SavedWorldsCollectionViewController>().collectionViewDelegate = this;

		// Must run after both buttons exist, since randomize disables randomizeButton and the
		// coroutine's updateForPurchase rewires startButton.
		randomize();
	}

	/// <summary>
	/// Generates one world over about three seconds, yielding between steps so the progress text in
	/// loadingLabel is drawn before each slow render. Start it only through randomize, which
	/// disables the reload button first; the button is restored only at the end.
	/// </summary>
	public IEnumerator asynchRandomize(bool shouldEnable) {
		/* Allows the endFrame of the last frame to run before we destroy something creating a flash */
		yield return new WaitForEndOfFrame();

		Vector3 planetPosition = new Vector3(0.7f, 0f, 0f);

		// Tears down the previous planet, both its sphere objects and the component itself;
		// planetNode is null on the first run from Start.
		if (planetNode != null) {
			Destroy(planetNode.atmoSphere.gameObject);
			Destroy(planetNode.planetSphere.gameObject);
			Destroy(planetNode);
		}

		// The placeholder sits at the same position the real planet will take.
		emptyWorld = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		emptyWorld.transform.position = planetPosition;
		emptyWorld.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		Material emptyMaterial = Resources.Load<Material>("Materials/Planet_Empty_Grid");
		emptyWorld.GetComponent<Renderer>().material = emptyMaterial;

		loadingLabel.text = GNLocalization.stringForKey("RENDERING STATS...", new string[0]);
		UIKit.setOpacity(loadingLabel.gameObject, 1f);
		planetDesc.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<Text> ().text = string.Empty;
		// This runs while randomizeButton is disabled, so when the generator is owned the start
		// button stays disabled for the whole generation.
		updateForPurchase();

		planetName = nameGenerator.name().capitalizedString();
		// Size drives everything after it. The elevation range scales with it, the atmosphere
		// chance is 11 percent per size step, and moon count and moon sizes are capped by it. For
		// size 3 the elevation range is 1,500,000 to 6,000,000 and idealSeaLevel is 30 to 70
		// percent of that.
		planetSize = (GNPlanetSize)AWConstants.AWRandBetween(1d, 5d);
		elevationRange = AWConstants.AWRandBetween(500000d, 2000000d) * (int)planetSize;
		idealSeaLevel = elevationRange * (AWConstants.AWRandBetween(30d, 70d) / 100f);
		baseHeat = AWConstants.AWRandBetween(150000d, 450000d);
		// Defaults for a world without atmosphere: no pressure, no oxygen and no sea.
		airPressure = 0d;
		oxygenContent = 0d;
		baseSeaLevel = 0d;
		// Size 3 gives a 33 percent chance of any atmosphere. Within one, pressure and oxygen each
		// take the high band one time in five, and a sea appears one time in four, so a world
		// without atmosphere never has a sea.
		int chanceofAtmosphere = 11 * (int)planetSize;
		if (AWConstants.AWRandPercent(chanceofAtmosphere)) {
			if (AWConstants.AWRandPercent(20)) {
				airPressure = AWConstants.AWRandBetween(1000000, 10000000);
			} else {
				airPressure = AWConstants.AWRandBetween(1000, 200000);
			}
			if (AWConstants.AWRandPercent(20)) {
				oxygenContent = AWConstants.AWRandBetween(400000, 1000000);
			} else {
				oxygenContent = AWConstants.AWRandBetween(0, 100000);
			}
			if (AWConstants.AWRandPercent(25)) {
				baseSeaLevel = AWConstants.AWRandBetween(10, 90) / 100f * elevationRange;
			}
		}
		// Between zero and size moons, each no larger than the planet.
		moons = new List<GNMoon>();
		int moonCount = AWConstants.AWRandBetween(0, (int)planetSize);
		for (int i = 0; i < moonCount; i++) {
			GNMoon moon = new GNMoon(nameGenerator.name().capitalizedString());
			moon.size = (GNPlanetSize)AWConstants.AWRandBetween(1, (int)planetSize);
			moons.Add(moon);
		}
		// Localized size names indexed by size minus one, so size 1 is Tiny and size 5 is Huge.
		List<string> sizes = new List<string>() {
			GNLocalization.stringForKey("Tiny", new string[0]), GNLocalization.stringForKey("Small", new string[0]), GNLocalization.stringForKey("Average", new string[0]), GNLocalization.stringForKey("Large", new string[0]), GNLocalization.stringForKey("Huge", new string[0])
		};

		titleLabel.text = planetName.ToUpper();
		subtitleLabel.text = string.Empty;

		loadingLabel.text = GNLocalization.stringForKey("RENDERING ELEVATION...", new string[0]);
		yield return new WaitForSeconds(1f);
		// Maps are built from the planet name; the preview images are filled only when screen and
		// screen2 are assigned.
		Texture2D heightMap = WorldSphere.HeightMap(planetName);
		if (screen != null) {
			screen.sprite = Sprite.Create(heightMap, new Rect(0, 0, heightMap.width, heightMap.height), new Vector2(0, 0));
		}

		loadingLabel.text = GNLocalization.stringForKey("RENDERING SURFACE...", new string[0]);
		yield return new WaitForSeconds(1f);
		Texture2D diffuseMap = WorldSphere.DiffuseMap(planetName);
		if (screen2 != null) {
			screen2.sprite = Sprite.Create(diffuseMap, new Rect(0, 0, diffuseMap.width, diffuseMap.height), new Vector2(0, 0));
		}

		loadingLabel.text = GNLocalization.stringForKey("BUILDING PLANET...", new string[0]);
		// Pressure adds 0.046 mK per Pa on top of baseHeat: 100,000 Pa over a base of 250,000
		// gives 254,600.
		double heat = baseHeat + airPressure * (4.6 / 100000) * 1000; // Pa (K->mK)
		// Tent curve over heat that peaks at 1 at 300,000 and falls to 0 at or below about 200,500
		// and at or above about 399,500. At 254,600 it is (0.5 - 45.4 / 199) * 2, about 0.54.
		double seaLevelHeatModifier = Mathf.Max(0, (0.5f - Mathf.Abs(((float)heat - 200000) / 1000 - 100) / Mathf.Abs(199)) * 2); // liquid water range
		// Fraction of the elevation range under water; zero when no sea was rolled or the heat is
		// outside the liquid band.
		double oceanTotalRatio = baseSeaLevel * seaLevelHeatModifier / elevationRange;
		double iceLevel = 0;
		// Frozen share of the ocean, only for heat up to 300,000: all of it at 200,000 or below,
		// none at 300,000, and about 45 percent of oceanTotalRatio at 254,600.
		if (heat <= 300000) {
			iceLevel = (1d - Mathf.Max(0, (float)heat - 200000) / 100000) * oceanTotalRatio;
		}

		yield return new WaitForSeconds(1f);
		Destroy(emptyWorld);
		planetNode = gameObject.AddComponent<WorldSphere>();
		// Pressure and oxygen are divided by 100,000 before they are passed in, and 1 - iceLevel
		// is passed as the fourth argument.
		planetNode.Populate(planetName, 0d, oceanTotalRatio, 1d - iceLevel, airPressure / 100000, oxygenContent / 100000, 0d, new List<GNSite>());
		planetNode.Move(planetPosition);
		planetNode.RotationSpeed = 5f;
		// Scale grows by half per size step from 1 at size 2: size 1 gives 0.5 and size 5 gives
		// 2.5.
		float scale = 1f + ((int)planetSize - 2) * 0.5f;
		planetNode.Resize(scale);

		subtitleLabel.text = GNLocalization.stringForKey("Class %@ (%@)", new string[2]{ AWConstants.stringWithRomanNumeral((int)planetSize), sizes[(int)planetSize - 1] });

		// The sea level shown is the rolled base scaled by the liquid-water factor, so a hot or
		// cold world shows less than baseSeaLevel.
		string description = GNLocalization.stringForKey("Temperature: %@ mK\nPressure: %@ Pa\nOxygen: %@ ppm\nSea Level: %@ cm\n\nIdeal Sea Level: %@ cm\nElevation Range: %@ cm", new string[6]{
			heat.ToString("N0"),
			airPressure.ToString("N0"),
			oxygenContent.ToString("N0"),
			(baseSeaLevel * seaLevelHeatModifier).ToString("N0"),
			idealSeaLevel.ToString("N0"),
			elevationRange.ToString("N0")
		});
		if (moons.Count > 0) {
			description += GNLocalization.stringForKey("\n\nMOONS", new string[0]);
			foreach (GNMoon moon in moons) {
				description += GNLocalization.stringForKey("\n-%@ (%@)", new string[2] { moon.name, sizes[(int)moon.size - 1] });
			}
		}
		planetDesc.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<Text> ().text = description;

		// The reload button is enabled before updateForPurchase so that a purchased start button
		// copies the enabled state.
		UIKit.setOpacity(loadingLabel.gameObject, 0f);
		randomizeButton.setEnabled(true);
		updateForPurchase();
	}

	/// <summary>
	/// Logs a generation event with install age and device details, then locks the reload button
	/// until the coroutine re-enables it, and starts the coroutine.
	/// </summary>
	public void randomize() {
		string purchaseStatus = "Not Purchased";
		if (Archiver.LoadList("GNAvailablePlanets").Contains("Random")) {
			purchaseStatus = "Purchased";
		}

		AppDelegate.Instance.LogCustom("Generated Random World", new Dictionary<string, object>(){
			{"Days Installed", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays},
			{"Device Type", SystemInfo.deviceType.ToString()},
			{"App Version", Application.version.ToString()},
			{"Language", Application.systemLanguage.ToString()},
			{"Android OS Version", SystemInfo.operatingSystem.ToString()}

		});

		randomizeButton.setEnabled(false);
		StartCoroutine(asynchRandomize (false));
	}

	/// <summary>
	/// Rewires the start button from the purchase state. Clearing listeners first keeps repeated
	/// calls, two per reroll, from stacking handlers. When the generator is owned, the button
	/// starts a game and mirrors the reload button's enabled state; otherwise it offers the
	/// purchase with the localized price and stays enabled.
	/// </summary>
	public void updateForPurchase() {
		startButton.onClick.RemoveAllListeners();
		if (Archiver.LoadList("GNAvailablePlanets").Contains("Random")) {
			startButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("NEW GAME", new string[0]);
			startButton.onClick.AddListener(delegate {
				newGameTapped(startButton);
			});
			startButton.setEnabled(randomizeButton.isEnabled);
		}
		else {
			string buttonString = GNLocalization.stringForKey("Buy Generator", new string[0]);
			string price = AppDelegate.Instance.localizedPriceForProductID("Generator.Random");
			buttonString = buttonString + " (" + price + ")";
			startButton.GetComponentInChildren<Text>().text = buttonString;
			startButton.onClick.AddListener(delegate {
				AppDelegate.Instance.buyRandomGeneratorTapped();
			});
			startButton.setEnabled(true);
		}
	}

	/// <summary>
	/// Copies the rolled world into a fresh game and grants the starting hab research, plus heating
	/// research below 240,000 heat or cooling research above 340,000. It then stores the world
	/// under its name so it appears in the saved list, and opens faction selection.
	/// </summary>
	public void newGameTapped(AWButton sender) {
		GNGame game = new GNGame(planetName);
		game.planetSize = planetSize;
		game.elevationRange = elevationRange;
		game.idealSeaLevel = idealSeaLevel;
		game.baseHeat = baseHeat;
		game.airPressure = airPressure;
		game.oxygenContent = oxygenContent;
		game.baseSeaLevel = baseSeaLevel;
		game.orbit.moons = moons;
		game.addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
		if (game.heat() < 240000) {
			game.addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
		}
		else if (game.heat() > 340000) {
			game.addResearch(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant);
		}
		AppDelegate.Instance.setCurrentGame(game);

		GNGeneratedWorld savedPlanet = new GNGeneratedWorld();
		savedPlanet.planetName = this.planetName;
		savedPlanet.planetSize = this.planetSize;
		savedPlanet.elevationRange = this.elevationRange;
		savedPlanet.idealSeaLevel = this.idealSeaLevel;
		savedPlanet.baseHeat = this.baseHeat;
		savedPlanet.airPressure = this.airPressure;
		savedPlanet.oxygenContent = this.oxygenContent;
		savedPlanet.baseSeaLevel = this.baseSeaLevel;
		savedPlanet.moons = this.moons;

		Archiver.Save(savedPlanet, savedPlanet.planetName);

		UnityEngine.Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, (bool success) => {
		});

		UnityEngine.SceneManagement.SceneManager.LoadScene("NewGameFactionSelectionViewController");
	}

	/// <summary>
	/// Each section is one saved world. Row 0 starts a new game from it with the same setup as
	/// newGameTapped, and rows from 1 on are its saved games, looked up at row - 1.
	/// </summary>
	public void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {
		if (indexPath.row == 0) {
			GNGeneratedWorld planet = AppDelegate.Instance.generatedPlanets()[indexPath.section];
			GNGame game = new GNGame(planet.planetName);
			game.planetSize = planet.planetSize;
			game.elevationRange = planet.elevationRange;
			game.idealSeaLevel = planet.idealSeaLevel;
			game.baseHeat = planet.baseHeat;
			game.airPressure = planet.airPressure;
			game.oxygenContent = planet.oxygenContent;
			game.baseSeaLevel = planet.baseSeaLevel;
			game.orbit.moons = planet.moons;
			game.addResearch(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit);
			if (game.heat() < 240000) {
				game.addResearch(GNFacilityType.GNFacilityTypeHeatIncreaseHeatingCluster);
			}
			else if (game.heat() > 340000) {
				game.addResearch(GNFacilityType.GNFacilityTypeHeatDecreaseCoolingPlant);
			}
			AppDelegate.Instance.setCurrentGame(game);
			UnityEngine.SceneManagement.SceneManager.LoadScene("NewGameFactionSelectionViewController");
		}
		else {
			string planetName = AppDelegate.Instance.generatedPlanets()[indexPath.section].planetName;
			List<GNSavedGame> savedGames = AppDelegate.Instance.savedGamesFromPlanet(planetName);
			GNSavedGame game = savedGames[indexPath.row - 1];

			GameObject popupObject = new GameObject("GNPermissionPopup", new System.Type[] { typeof(GNPermissionPopup) });
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(game.planetName.ToUpper());
			popup.setSummary(game.planetDesc);
			popup.setImage(Resources.Load<Sprite>("Faction_" + (int)game.factionID));
			popup.setTapToDismiss(false);
			popup.addCancelButton();
			popup.setYesTitle(GNLocalization.stringForKey("Load Game", new string[0]));
			// Loading hands over the stored game and subtracts its transferred Genesis Points from
			// both the balance and the purchased count.
			popup.setYesBlock(delegate {
				int newGP = game.transferredGPs;
				AppDelegate.Instance.setCurrentGame(game.game);
				AppDelegate.Instance.currentGame.changeGenesisPoints(-1 * newGP);
				AppDelegate.Instance.currentGame.genesisPointsPurchased -= newGP;
				UnityEngine.SceneManagement.SceneManager.LoadScene("GameViewController");
			});
			popup.setNoTitle(GNLocalization.stringForKey("Delete", new string[0]));
			// Delete opens a second confirmation popup, then dismisses this one.
			popup.setNoBlock(delegate {
				deleteGameTapped(indexPath);
				popup.dismissPopup();
			});
			popup.show();
		}
	}

	/// <summary>
	/// Looks up the saved game from the index path the same way selection does and asks for
	/// confirmation. If the game still holds transferrable Genesis Points, the warning shows their
	/// count. Confirming deletes by game ID and reloads the list.
	/// </summary>
	public void deleteGameTapped(IndexPath indexPath) {
		string summary = GNLocalization.stringForKey("Are you sure you want to delete this game?", new string[0]);
		string planetName = AppDelegate.Instance.generatedPlanets()[indexPath.section].planetName;
		List<GNSavedGame> savedGames = AppDelegate.Instance.savedGamesFromPlanet(planetName);
		GNSavedGame game = savedGames[indexPath.row - 1];
		int transferrableGPs = game.transferrableGPs;
		if (transferrableGPs > 0) {
			string noteString = GNLocalization.stringForKey("NOTE: You have %d purchased Genesis Points in this game. If you delete it before transfering them, they will be lost. They can be transferred out by opening a new game, going to 'Get Genesis Points' from the Control Panel, and tapping 'Transfer.'", new string[1] { transferrableGPs.ToString("N0") });
			summary = summary + "\n\n" + noteString;
		}
		GameObject popupObject = new GameObject("GNPermissionPopup", new System.Type[] { typeof(GNPermissionPopup) });
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Delete Game", new string[0]));
		popup.setSummary(summary);
		popup.setImage(Resources.Load<Sprite>("Faction_" + (int)game.factionID));
		popup.setTapToDismiss(false);
		popup.setYesTitle(GNLocalization.stringForKey("Confirm", new string[0]));
		popup.setYesBlock(delegate {
			Archiver.DeleteGame(game.gameID);
			collectionView.GetComponent<SavedWorldsCollectionViewController>().collectionView.ReloadData();
			popup.dismissPopup();
		});
		popup.setNoTitle(GNLocalization.stringForKey("Cancel", new string[0]));
		popup.show();
	}

	/// <summary>
	/// Spins the placeholder at 5 degrees per second while it exists; once destroyed it compares
	/// equal to null and the spin stops.
	/// </summary>
	void Update() {
		AndroidBackButton();
		if (emptyWorld != null) {
			emptyWorld.transform.Rotate(Vector3.up, -5.0f * Time.deltaTime);
		}
	}
	
	/// <summary>
	/// The Escape key-up, which is how the platform back key arrives, goes back the same way the
	/// on-screen button does.
	/// </summary>
	void AndroidBackButton() {
		if (Input.GetKeyUp(KeyCode.Escape)){
			goBack();
		}
	}

	public void goBack() {
		UnityEngine.SceneManagement.SceneManager.LoadScene("BundleListViewController");
	}
}
