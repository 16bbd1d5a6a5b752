using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using DravaRio;

// The application delegate: one persistent object (DontDestroyOnLoad) that every scene reaches through
// AppDelegate.Instance. It holds the game in play, the values scenes hand to each other, the unlocked worlds
// and victories (Archiver), runs the simulation tick, the stores (DravaRio SDK), the tutorial and the shared popups.
public class AppDelegate : MonoBehaviour
{
	public enum TutorialSteps {
		TutorialStepMines = 8
	}

	private static AppDelegate instance;

	// The first caller brings the app delegate up, so it exists before any scene's Start and before GNConstants
	// reads the current game.
	public static AppDelegate Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<AppDelegate>();
				if (instance == null) {
					GameObject appDelegateObject = new GameObject("AppDelegate");
					appDelegateObject.AddComponent<AppDelegate>();
				}
			}
			return instance;
		}
	}

	//State
	public GNGame currentGame;
	public Dictionary<string, object> segueObjectValues;
	public Dictionary<string, bool> segueBoolValues;
	public Dictionary<string, int> segueIntValues;
	public bool hasReturned;
	public GameObject tutorialPopup;
	public GNVideoReward rewardType;
	public int rewardAmount;

	//Local notifications the device would deliver: id -> title, body and fire date
	public class GNLocalNotification {
		public string title;
		public string body;
		public DateTime fireDate;
	}
	public Dictionary<string, GNLocalNotification> localNotifications;

	//Tick
	private Coroutine catchUpRoutine;
	private bool isCatchingUp;

	//Tutorial
	private GameObject tutorialStepPopup;
	private int tutorialStepPopupStep = -1;

	//Store
	private bool hasInitializedPurchasing;
	private bool isListeningToStore;
	private bool isWaitingForVideoReward;
	private GNVideoReward pendingRewardType;
	private int pendingRewardAmount;
	private GNGame pendingRewardGame;

	//Bundles 0-7 (8 is the random generator). Order is the display order; Mars must stay at index 4 of bundle 0.
	private static readonly string[][] bundles = new string[][] {
		new string[] { "Mercury", "Venus", "Earth", "Moon", "Mars" },
		new string[] { "Io", "Europa", "Ganymede", "Callisto" },
		new string[] { "Tethys", "Dione", "Rhea", "Titan", "Iapetus" },
		new string[] { "Miranda", "Ariel", "Umbriel", "Titania", "Oberon" },
		new string[] { "Triton" },
		new string[] { "Ceres", "Pluto", "Charon", "Makemake", "Eris", "Sedna" },
		new string[] { "Damu", "Aja", "Huanca", "Ruaumoko", "Asintmah", "Ostara", "Aranyani" },
		new string[] { "Bacchus", "Pontus", "Lethe", "Ragnarok", "Boreas" }
	};

	//Store product ids of the bundles (index 4, Neptune's single moon, has no bundle), named like their Bundle_ art
	private static readonly string[] bundleProductIDs = new string[] {
		"Bundle.Terrestrial", "Bundle.Jupiter", "Bundle.Saturn", "Bundle.Uranus", null, "Bundle.Dwarf", "Bundle.Trappist", "Bundle.Fictional"
	};
	private const string GNProductIDAllPlanets = "Bundle.All";
	private const string GNProductIDRandomGenerator = "Generator.Random";
	private static readonly int[] genesisPointProducts = new int[] { 10, 50, 200, 500, 15, 20, 75, 300, 400, 750 };

	//////////////////////
	//  MonoBehaviour
	//////////////////////
	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		//No game yet: an empty placeholder (planetName "")
		currentGame = new GNGame();
		hasReturned = false;

		//Scene parameters, with the defaults a scene opened on its own needs
		segueObjectValues = new Dictionary<string, object>();
		segueBoolValues = new Dictionary<string, bool>();
		segueBoolValues["NewCityPlacementViewController.isColony"] = true;
		segueIntValues = new Dictionary<string, int>();
		segueIntValues["OrbitSelectionViewController.selectedSection"] = 0;
		segueIntValues["NewFacilityViewController.genesisPointsSpent"] = 0;

		localNotifications = new Dictionary<string, GNLocalNotification>();

		seedStoredData();

		//The simulation tick
		StartCoroutine(incrementTimer());
	}

	void Start()
	{
		if (!ReferenceEquals(instance, this)) {
			return;
		}
		listenToStore();
		initPurchasing();
	}

	void OnDestroy()
	{
		stopListeningToStore();
	}

	//First launch: the worlds a new player has (Mars) and every shipped world, written only when absent, plus the
	//empty lists other screens read before anything has been written to them.
	private void seedStoredData()
	{
		GNData data = Archiver.LoadAll();
		bool changed = false;

		List<string> totalPlanets = allShippedPlanets();
		if (!data.ContainsListKey(GNConstants.GNTotalPlanetsUDKey)) {
			data.Add(GNConstants.GNTotalPlanetsUDKey, totalPlanets);
			changed = true;
		}
		if (!data.ContainsListKey(GNConstants.GNAvailablePlanetsUDKey)) {
			data.Add(GNConstants.GNAvailablePlanetsUDKey, new List<string> { "Mars" });
			changed = true;
		}

		string[] emptyLists = new string[] { GNConstants.GNPurchaseHistoryUDKey, GNConstants.GNVictoryHistoryUDKey, GNConstants.GNVictoryHistoryBeginnerUDKey, GNConstants.GNVictoryHistoryNormalUDKey, GNConstants.GNVictoryHistoryExpertUDKey, GNConstants.GNVictoryHistoryBiosphereUDKey };
		foreach (string key in emptyLists) {
			if (!data.ContainsListKey(key)) {
				data.Add(key, new List<string>());
				changed = true;
			}
		}
		if (!data.ContainsKey(GNConstants.GNMusicPreferenceUDKey)) {
			data.Add(GNConstants.GNMusicPreferenceUDKey, true.ToString());
			changed = true;
		}

		//"Get all worlds" includes the worlds of later updates
		if (data.ContainsKey(GNConstants.GNHasBoughtAllPlanetsUDKey) && data.ValueForKey(GNConstants.GNHasBoughtAllPlanetsUDKey).boolValue()) {
			List<string> availablePlanets = data.ListForKey(GNConstants.GNAvailablePlanetsUDKey);
			foreach (string planetName in totalPlanets) {
				if (!availablePlanets.Contains(planetName)) {
					availablePlanets.Add(planetName);
					changed = true;
				}
			}
			data.Add(GNConstants.GNAvailablePlanetsUDKey, availablePlanets);
		}

		if (changed) {
			Archiver.SaveToFile(JsonUtility.ToJson(data));
		}
	}

	//////////////////////
	//  Game and Saves
	//////////////////////
	public void setCurrentGame(GNGame game)
	{
		if (game == null) {
			game = new GNGame();
		}
		currentGame = game;
		hasReturned = false;

		//Catch up from the last increment once the next scene is up (its popups, e.g. "Welcome Back", live on
		//that scene's canvas). The regular tick waits until then so it doesn't swallow the time away.
		if (catchUpRoutine != null) {
			StopCoroutine(catchUpRoutine);
		}
		catchUpRoutine = StartCoroutine(catchUpCurrentGame(game));
	}

	private IEnumerator catchUpCurrentGame(GNGame game)
	{
		isCatchingUp = true;
		yield return null;
		yield return null;
		isCatchingUp = false;
		catchUpRoutine = null;

		if (game == currentGame && hasGameInProgress()) {
			currentGame.incrementResourcesFromLast();
		}
	}

	//Every GNGameIncrementTimeInterval seconds of game time while a game is in play and not paused
	private IEnumerator incrementTimer()
	{
		while (true) {
			yield return new WaitForSeconds(GNConstants.GNGameIncrementTimeInterval);
			if (isCatchingUp || !hasGameInProgress() || currentGame.isPaused) {
				continue;
			}
			currentGame.incrementResources();
		}
	}

	private bool hasGameInProgress()
	{
		return currentGame != null && !string.IsNullOrEmpty(currentGame.planetName);
	}

	public void StartChildCoroutine(IEnumerator routine)
	{
		StartCoroutine(routine);
	}

	public List<GNSavedGame> savedGamesList()
	{
		return Archiver.AllGames();
	}

	//Most recently saved first; saving happens only in play, so the order holds while a list is on screen
	public List<GNSavedGame> savedGamesFromPlanet(string planetName)
	{
		List<GNSavedGame> games = new List<GNSavedGame>();
		foreach (GNSavedGame savedGame in Archiver.AllGames()) {
			if (savedGame != null && savedGame.planetName == planetName) {
				games.Add(savedGame);
			}
		}
		games.Sort((a, b) => {
			int order = b.savedDate.CompareTo(a.savedDate);
			if (order == 0) {
				order = string.CompareOrdinal(a.gameID, b.gameID);
			}
			return order;
		});
		return games;
	}

	public GNSavedGame mostRecentSavedGameFromPlanet(string planetName)
	{
		List<GNSavedGame> games = savedGamesFromPlanet(planetName);
		if (games.Count == 0) {
			return null;
		}
		return games[0];
	}

	public List<GNGeneratedWorld> generatedPlanets()
	{
		return Archiver.AllWorlds();
	}

	public void deliverGenesisPointsWasPurchase(int amount, bool wasPurchase)
	{
		currentGame.changeGenesisPoints(amount);
		if (wasPurchase) {
			currentGame.genesisPointsPurchased += amount;
			currentGame.genesisPointsCheck += amount;
		}
	}

	//////////////////////
	//  Worlds, Bundles and Victories
	//////////////////////
	public List<string> planetsInBundleAtIndex(int index)
	{
		if (index < 0 || index >= bundles.Length) {
			return new List<string>();
		}
		return new List<string>(bundles[index]);
	}

	private List<string> allShippedPlanets()
	{
		List<string> planets = new List<string>();
		for (int i = 0; i < bundles.Length; i++) {
			planets.AddRange(bundles[i]);
		}
		return planets;
	}

	//Worlds whose water starts as ice sheets over the whole surface (GNGame: sea level 1.5x the elevation range,
	//never shown as polar caps): Jupiter's icy moons Europa ("a water world" under kilometers of ice), Ganymede and
	//Callisto; Saturn's Tethys ("almost entirely water ice"), Dione and Rhea ("ice worlds"); Uranus' Miranda ("made
	//mostly of water ice"). Worlds whose presets set their own water (Boreas, Asintmah, Aranyani) keep it.
	public List<string> iceWorlds()
	{
		return new List<string> { "Europa", "Ganymede", "Callisto", "Tethys", "Dione", "Rhea", "Miranda" };
	}

	public bool hasAchievedVictoryOnWorld(string planetName)
	{
		List<string> victories = Archiver.LoadList(GNConstants.GNVictoryHistoryUDKey);
		return victories != null && victories.Contains(planetName);
	}

	public void addPlanet(string planetName)
	{
		List<string> availablePlanets = Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey);
		if (availablePlanets == null) {
			availablePlanets = new List<string>();
		}
		if (!availablePlanets.Contains(planetName)) {
			availablePlanets.Add(planetName);
			Archiver.Save(availablePlanets, GNConstants.GNAvailablePlanetsUDKey);
			NSNotificationCenter.postNotification(GNConstants.GNNotificationAvailablePlanetsChanged);
		}
	}

	public double percentCompleteForBundle(int index)
	{
		List<string> planets = planetsInBundleAtIndex(index);
		if (planets.Count == 0) {
			return 0;
		}
		List<string> victories = Archiver.LoadList(GNConstants.GNVictoryHistoryUDKey);
		if (victories == null) {
			return 0;
		}
		int won = 0;
		foreach (string planetName in planets) {
			if (victories.Contains(planetName)) {
				won++;
			}
		}
		return 100.0 * won / planets.Count;
	}

	//A bundle counts as bought when all of its worlds are open (bought one by one, as a bundle, or won)
	public bool hasPurchasedBundleAtIndex(int index)
	{
		if (hasBoughtAllPlanets() && index < bundles.Length) {
			return true;
		}
		List<string> availablePlanets = Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey);
		if (availablePlanets == null) {
			return false;
		}
		if (index == bundles.Length) {
			return availablePlanets.Contains("Random");
		}
		List<string> planets = planetsInBundleAtIndex(index);
		if (planets.Count == 0) {
			return false;
		}
		foreach (string planetName in planets) {
			if (!availablePlanets.Contains(planetName)) {
				return false;
			}
		}
		return true;
	}

	public bool hasBoughtAllPlanets()
	{
		string value = Archiver.Load(GNConstants.GNHasBoughtAllPlanetsUDKey);
		return value != null && value.boolValue();
	}

	//////////////////////
	//  Store
	//////////////////////
	//Every product the game sells, under one id on both stores (the id is also the SDK's reference name)
	private List<string> storeProductIDs()
	{
		List<string> productIDs = new List<string>();
		foreach (string planetName in allShippedPlanets()) {
			if (planetName != "Mars") {
				productIDs.Add("Planets." + planetName);
			}
		}
		foreach (string bundleID in bundleProductIDs) {
			if (bundleID != null) {
				productIDs.Add(bundleID);
			}
		}
		productIDs.Add(GNProductIDAllPlanets);
		productIDs.Add(GNProductIDRandomGenerator);
		foreach (int amount in genesisPointProducts) {
			productIDs.Add("GP." + amount);
		}
		return productIDs;
	}

	private bool isStoreProduct(string productID)
	{
		return productID != null && storeProductIDs().Contains(productID);
	}

	private void initPurchasing()
	{
		if (hasInitializedPurchasing) {
			return;
		}
		hasInitializedPurchasing = true;

		List<CrossPlatformProduct> products = new List<CrossPlatformProduct>();
		foreach (string productID in storeProductIDs()) {
			ProductType type = productID.StartsWith("GP.") ? ProductType.Consumable : ProductType.NonConsumable;
			products.Add(new CrossPlatformProduct(productID, productID, productID, type));
		}
		DravaRioSDK.Instance.InitPurchasing(products);
	}

	private void listenToStore()
	{
		if (isListeningToStore) {
			return;
		}
		isListeningToStore = true;
		DravaRioSDK.OnProductPurchaseSuccess += productPurchaseSucceeded;
		DravaRioSDK.OnProductPurchaseFailed += productPurchaseFailed;
		DravaRioSDK.OnRewardedVideoAdReward += rewardedVideoRewarded;
	}

	private void stopListeningToStore()
	{
		if (!isListeningToStore) {
			return;
		}
		isListeningToStore = false;
		DravaRioSDK.OnProductPurchaseSuccess -= productPurchaseSucceeded;
		DravaRioSDK.OnProductPurchaseFailed -= productPurchaseFailed;
		DravaRioSDK.OnRewardedVideoAdReward -= rewardedVideoRewarded;
	}

	//The store's price, or "..." while the store has not listed (or not priced) the product
	public string localizedPriceForProductID(string productID)
	{
		if (DravaRioSDK.Instance.PuchasingAvailable) {
			Product[] products = DravaRioSDK.Instance.ListAvailableProducts();
			if (products != null) {
				foreach (Product product in products) {
					if (product != null && product.definition != null && product.definition.id == productID && product.metadata != null && !string.IsNullOrEmpty(product.metadata.localizedPriceString)) {
						return product.metadata.localizedPriceString;
					}
				}
			}
		}
		return "...";
	}

	public void buyTapped(string productID)
	{
		if (!isStoreProduct(productID)) {
			Debug.LogWarning("AppDelegate.buyTapped: unknown product " + productID);
			return;
		}
		listenToStore();
		if (!DravaRioSDK.Instance.PuchasingAvailable) {
			//Not initialised (or it failed): ask the store again for next time
			hasInitializedPurchasing = false;
			initPurchasing();
			showPurchaseFailedPopup(productID, GNLocalization.stringForKey("The store is not available right now. Please try again later."));
			return;
		}

		List<EconomyWrapper> rewards = new List<EconomyWrapper>();
		if (productID.StartsWith("GP.")) {
			rewards.Add(EconomyWrapper.CreateHardCurrency("Genesis Points", productID.Substring(3).intValue()));
		} else {
			rewards.Add(EconomyWrapper.CreateItem(productID, 1));
		}
		DravaRioSDK.Instance.PurchaseProduct(productID, rewards, SceneManager.GetActiveScene().name);
	}

	//The bundle index is the button's name (both callers name it after the section)
	public void buyBundleTapped(AWButton sender)
	{
		int index;
		if (sender == null || !int.TryParse(sender.name.Replace(",", string.Empty), out index) || index < 0 || index >= bundles.Length) {
			Debug.LogWarning("AppDelegate.buyBundleTapped: no bundle for " + (sender == null ? "null" : sender.name));
			return;
		}
		if (bundleProductIDs[index] == null) {
			buyTapped("Planets." + bundles[index][0]);
			return;
		}
		buyTapped(bundleProductIDs[index]);
	}

	public void buyAllPlanetsTapped()
	{
		buyTapped(GNProductIDAllPlanets);
	}

	public void buyRandomGeneratorTapped()
	{
		buyTapped(GNProductIDRandomGenerator);
	}

	//A purchase the store confirmed, or a restored one (the store hands owned worlds back on every start): deliver
	//Genesis Points, or unlock what is not unlocked yet
	private void productPurchaseSucceeded(PurchaseEventArgs args)
	{
		if (args == null || args.purchasedProduct == null || args.purchasedProduct.definition == null) {
			return;
		}
		string productID = args.purchasedProduct.definition.id;
		if (!isStoreProduct(productID)) {
			return;
		}

		string title;
		string summary;
		if (productID.StartsWith("GP.")) {
			int amount = productID.Substring(3).intValue();
			if (!hasGameInProgress()) {
				Debug.LogWarning("AppDelegate: " + productID + " purchased with no game in play");
				return;
			}
			deliverGenesisPointsWasPurchase(amount, true);
			currentGame.saveGame();
			title = GNLocalization.stringForKey("Genesis Points Added");
			summary = GNLocalization.stringForKey("Thank you for your support! %@ have been added to %@.", GNConstants.GNFormatGenesisPoints(amount), currentGame.localizedPlanetName());
		} else {
			List<string> unlocked = new List<string>();
			List<string> availablePlanets = Archiver.LoadList(GNConstants.GNAvailablePlanetsUDKey);
			if (availablePlanets == null) {
				availablePlanets = new List<string>();
			}
			if (productID == GNProductIDAllPlanets) {
				unlocked = allShippedPlanets();
			} else if (productID == GNProductIDRandomGenerator) {
				unlocked.Add("Random");
			} else if (productID.StartsWith("Planets.")) {
				unlocked.Add(productID.Substring("Planets.".Length));
			} else {
				unlocked = planetsInBundleAtIndex(Array.IndexOf(bundleProductIDs, productID));
			}
			unlocked.RemoveAll(planetName => availablePlanets.Contains(planetName));
			bool isNewAllPlanets = productID == GNProductIDAllPlanets && !hasBoughtAllPlanets();
			if (unlocked.Count == 0 && !isNewAllPlanets) {
				Debug.Log("AppDelegate: " + productID + " already unlocked");
				return;
			}
			if (productID == GNProductIDAllPlanets) {
				Archiver.Save(true, GNConstants.GNHasBoughtAllPlanetsUDKey);
			}
			foreach (string planetName in unlocked) {
				addPlanet(planetName);
			}

			if (productID == GNProductIDAllPlanets) {
				title = GNLocalization.stringForKey("All Worlds Unlocked");
				summary = GNLocalization.stringForKey("Thank you for your support! Every world is now open for colonization, along with all worlds in future updates.");
			} else if (productID == GNProductIDRandomGenerator) {
				title = GNLocalization.stringForKey("Generator Unlocked");
				summary = GNLocalization.stringForKey("Thank you for your support! You can now generate random worlds and colonize them.");
			} else if (unlocked.Count == 1) {
				title = GNLocalization.stringForKey("World Unlocked");
				summary = GNLocalization.stringForKey("Thank you for your support! %@ is now open for colonization.", GNLocalization.stringForKey(unlocked[0]));
			} else {
				List<string> names = new List<string>();
				foreach (string planetName in unlocked) {
					names.Add(GNLocalization.stringForKey(planetName));
				}
				title = GNLocalization.stringForKey("Worlds Unlocked");
				summary = GNLocalization.stringForKey("Thank you for your support! These worlds are now open for colonization: %@.", string.Join(", ", names.ToArray()));
			}
		}
		Debug.Log("AppDelegate: purchased " + productID);

		List<string> history = Archiver.LoadList(GNConstants.GNPurchaseHistoryUDKey);
		if (history == null) {
			history = new List<string>();
		}
		history.Add(productID);
		Archiver.Save(history, GNConstants.GNPurchaseHistoryUDKey);

		//Refresh the screen that sells worlds
		OrbitSelectionViewController orbitSelection = FindObjectOfType<OrbitSelectionViewController>();
		if (orbitSelection != null) {
			orbitSelection.updateForPurchase();
		}
		RandomPlanetViewController randomPlanet = FindObjectOfType<RandomPlanetViewController>();
		if (randomPlanet != null && randomPlanet.startButton != null && randomPlanet.randomizeButton != null) {
			randomPlanet.updateForPurchase();
		}

		if (UIKit.GetCanvas("Canvas") != null) {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(title);
			popup.setSummary(summary);
			popup.setImage(hasGameInProgress() ? currentGame.factionIcon() : null);
			popup.show();
		}
	}

	private void productPurchaseFailed(Product product, string reason)
	{
		string productID = (product != null && product.definition != null) ? product.definition.id : null;
		if (!isStoreProduct(productID)) {
			return;
		}

		List<string> failedHistory = Archiver.LoadList(GNConstants.GNPurchaseFailedHistoryUDKey);
		if (failedHistory == null) {
			failedHistory = new List<string>();
		}
		failedHistory.Add(productID);
		Archiver.Save(failedHistory, GNConstants.GNPurchaseFailedHistoryUDKey);

		showPurchaseFailedPopup(productID, reason);
	}

	private void showPurchaseFailedPopup(string productID, string reason)
	{
		Debug.Log("AppDelegate: purchase of " + productID + " failed: " + reason);
		if (UIKit.GetCanvas("Canvas") == null) {
			return;
		}
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Purchase Failed"));
		popup.setSummary(GNLocalization.stringForKey("The purchase could not be completed, and nothing has been unlocked.\n\n%@", string.IsNullOrEmpty(reason) ? string.Empty : "(" + reason + ")"));
		popup.setImage(hasGameInProgress() ? currentGame.factionIcon() : null);
		popup.show();
	}

	public void showMoneyStore()
	{
		float width = Mathf.Min(GNConstants.ScreenWidth() - 20, 600);
		GNPopup popup = storePopup(GNLocalization.stringForKey("GET CREDITS"), width, 250);

		BuyCreditsCollectionViewController controller = addCollectionView<BuyCreditsCollectionViewController>(popup, new CGRect(10, 40, width - 20, 160));

		addStoreButton(GNLocalization.stringForKey("Close"), "closeButton", new CGRect(10, 210, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(true);
		});
		popup.show();
	}

	public void showGenesisPointsStore()
	{
		float width = Mathf.Min(GNConstants.ScreenWidth() - 20, 600);
		GNPopup popup = storePopup(GNLocalization.stringForKey("GET GENESIS POINTS"), width, 250);

		BuyGenesisPointsCollectionViewController controller = addCollectionView<BuyGenesisPointsCollectionViewController>(popup, new CGRect(10, 40, width - 20, 160));

		float buttonWidth = (width - 30) / 2;
		addStoreButton(GNLocalization.stringForKey("Transfer"), "transferButton", new CGRect(10, 210, buttonWidth, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(false);
			showTransferGenesisPoints();
		});
		addStoreButton(GNLocalization.stringForKey("Close"), "closeButton", new CGRect(20 + buttonWidth, 210, buttonWidth, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(true);
		});
		popup.show();
	}

	//"Transfer": move purchased GP out of the other saved games into this one
	private void showTransferGenesisPoints()
	{
		float width = Mathf.Min(GNConstants.ScreenWidth() - 20, 600);
		GNPopup popup = storePopup(GNLocalization.stringForKey("TRANSFER GENESIS POINTS"), width, 210);

		TransferGPsCollectionView controller = addCollectionView<TransferGPsCollectionView>(popup, new CGRect(10, 40, width - 20, 120));

		if (controller.savedGames.Count == 0) {
			Text emptyLabel = UIKit.addLabel(10, 40, width - 20, 120, popup.popupView.transform);
			emptyLabel.text = GNLocalization.stringForKey("There are no other saved games to transfer Genesis Points from.");
			UIKit.setLabelSize(emptyLabel, 14);
		}

		addStoreButton(GNLocalization.stringForKey("Close"), "closeButton", new CGRect(10, 170, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(true);
		});
		popup.show();
	}

	private GNPopup storePopup(string title, float width, float height)
	{
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.initWithSize(new CGSize(width, height));
		popup.setTitle(title);
		popup.setTapToDismiss(false);
		Destroy(popup.imageView.gameObject);
		Destroy(popup.summaryLabel.gameObject);
		return popup;
	}

	//SetupCollectionView puts the list on the canvas; it belongs inside the popup, so it goes when the popup goes,
	//and so do the cell templates SetupCollectionView leaves at the root
	private T addCollectionView<T>(GNPopup popup, CGRect frame) where T : GNBaseCollectionViewController
	{
		GameObject controllerObject = new GameObject(typeof(T).Name);
		controllerObject.transform.SetParent(popup.popupView.transform);
		T controller = controllerObject.AddComponent<T>();
		controller.SetupCollectionView(frame.x, frame.y, frame.width, frame.height);
		controller.collectionView.transform.SetParent(popup.popupView.transform, false);
		UIKit.setToCGRect(frame, controller.collectionView.transform);
		StartCoroutine(destroyWithPopup(popup.gameObject, new GameObject[] { controller.cellPrefab.gameObject, controller.headerCellPrefab.gameObject }));
		return controller;
	}

	private IEnumerator destroyWithPopup(GameObject popupObject, GameObject[] objects)
	{
		while (popupObject) {
			yield return null;
		}
		foreach (GameObject obj in objects) {
			if (obj) {
				Destroy(obj);
			}
		}
	}

	private AWButton addStoreButton(string title, string name, CGRect frame, AWPopupView popup)
	{
		GameObject buttonObject = UIKit.addGNButton(frame.x, frame.y, frame.width, frame.height, popup.popupView.transform);
		buttonObject.name = name;
		buttonObject.GetComponentInChildren<Text>().text = title;
		buttonObject.GetComponentInChildren<Text>().color = Color.white;
		return buttonObject.GetComponent<AWButton>();
	}

	//Rewarded video (DravaRio ads): rewardType and rewardAmount are set just before
	public void showRewardedVideo()
	{
		listenToStore();
		pendingRewardType = rewardType;
		pendingRewardAmount = rewardAmount;
		pendingRewardGame = currentGame;
		isWaitingForVideoReward = true;

		List<EconomyWrapper> rewards = new List<EconomyWrapper>();
		if (rewardType == GNVideoReward.GNVideoRewardGPs) {
			rewards.Add(EconomyWrapper.CreateHardCurrency("Genesis Points", rewardAmount));
		} else {
			rewards.Add(EconomyWrapper.CreateItem(rewardType.ToString(), 1));
		}

		if (!DravaRioSDK.Instance.ShowRewardedVideoAd("GNVideoReward", SceneManager.GetActiveScene().name, rewards)) {
			isWaitingForVideoReward = false;
			pendingRewardGame = null;
			LogCustom("Uncached Video", new Dictionary<string, object>() {{ "App Version", Application.version }, { "Fail Point", "showRewardedVideo" }});

			if (UIKit.GetCanvas("Canvas") != null) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Transmission Lost"));
				popup.setSummary(GNLocalization.stringForKey("The video could not be played right now. Please try again later."));
				popup.setImage(hasGameInProgress() ? currentGame.factionIcon() : null);
				popup.show();
			}
		}
	}

	private void rewardedVideoRewarded(AdsPlacement placement)
	{
		if (!isWaitingForVideoReward) {
			return;
		}
		isWaitingForVideoReward = false;
		GNGame game = pendingRewardGame;
		pendingRewardGame = null;
		if (game == null || game != currentGame || !hasGameInProgress()) {
			return;
		}

		string summary;
		if (pendingRewardType == GNVideoReward.GNVideoRewardGPs) {
			deliverGenesisPointsWasPurchase(pendingRewardAmount, false);
			summary = GNLocalization.stringForKey("The crew of the ship has delivered supplies worth %@.", GNConstants.GNFormatGenesisPoints(pendingRewardAmount));
		} else {
			//An hour of boost, added to a boost still running
			if (pendingRewardType == GNVideoReward.GNVideoRewardCreditsBoostMines || pendingRewardType == GNVideoReward.GNVideoRewardCreditsBoostBoth) {
				game.mineBoostEndDate = (game.mineBoostEndDate.timeIntervalSinceNow() > 0 ? game.mineBoostEndDate : DateTime.Now).AddHours(1);
				if (pendingRewardAmount > 0) {
					game.mineBoostFactor = pendingRewardAmount;
				}
			}
			if (pendingRewardType == GNVideoReward.GNVideoRewardCreditsBoostCulture || pendingRewardType == GNVideoReward.GNVideoRewardCreditsBoostBoth) {
				game.cultureBoostEndDate = (game.cultureBoostEndDate.timeIntervalSinceNow() > 0 ? game.cultureBoostEndDate : DateTime.Now).AddHours(1);
				if (pendingRewardAmount > 0) {
					game.cultureBoostFactor = pendingRewardAmount;
				}
			}
			summary = GNLocalization.stringForKey("The information in the transmission has boosted our revenue for the next hour!");
		}
		game.videosWatched++;
		game.saveGame();

		if (UIKit.GetCanvas("Canvas") != null) {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Reward Received"));
			popup.setSummary(summary);
			popup.setImage(game.factionIcon());
			popup.show();
		}
	}

	//////////////////////
	//  UI
	//////////////////////
	//Tap sound: there is no audio off-engine
	public void audioBlip()
	{
	}

	public void showPausedPopup()
	{
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Game Paused"));
		popup.setSummary(GNLocalization.stringForKey("%@ is paused. Nothing can be built or changed until you resume the game from the Control Panel (tap the header bar).", currentGame.localizedPlanetName()));
		popup.setImage(currentGame.factionIcon());
		popup.show();
	}

	//The Control Panel: pause or resume, the two stores, back to the main menu
	public void headerTapped(AWButton sender)
	{
		if (!hasGameInProgress()) {
			return;
		}

		float width = Mathf.Min(GNConstants.ScreenWidth() - 20, 400);
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.initWithSize(new CGSize(width, 220));
		popup.setTitle(GNLocalization.stringForKey("CONTROL PANEL"));
		popup.setTapToDismiss(false);
		Destroy(popup.imageView.gameObject);
		UIKit.setToCGRect(new CGRect(10, 35, width - 20, 20), popup.summaryLabel.transform);
		popup.summaryLabel.alignment = TextAnchor.MiddleCenter;
		UIKit.setLabelSize(popup.summaryLabel, 14);
		popup.setSummary(currentGame.localizedPlanetName() + " - " + GNConstants.GNFormatCurrency(currentGame.money) + " - " + GNConstants.GNFormatGenesisPoints(currentGame.genesisPoints) + (currentGame.isPaused ? " - " + GNLocalization.stringForKey("(Game Paused)") : string.Empty));

		string pauseTitle = currentGame.isPaused ? GNLocalization.stringForKey("Resume Game") : GNLocalization.stringForKey("Pause Game");
		addStoreButton(pauseTitle, "pauseButton", new CGRect(10, 60, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(false);
			setPaused(!currentGame.isPaused);
		});
		addStoreButton(GNLocalization.stringForKey("Get Credits"), "creditsButton", new CGRect(10, 100, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(false);
			showMoneyStore();
		});
		addStoreButton(GNLocalization.stringForKey("Get Genesis Points"), "genesisPointsButton", new CGRect(10, 140, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(false);
			showGenesisPointsStore();
		});
		addStoreButton(GNLocalization.stringForKey("Close"), "closeButton", new CGRect(10, 180, width - 20, 30), popup).onClick.AddListener(() => {
			popup.dismissPopupAnimated(true);
		});
		popup.show();
	}

	//Paused time is not caught up later: resuming starts counting from now
	private void setPaused(bool paused)
	{
		currentGame.isPaused = paused;
		if (!paused) {
			currentGame.lastIncrement = DateTime.Now;
		}
		currentGame.saveGame();
	}

	public void insufficientMoneyPopupWithSummaryAndIcon(string summary, Sprite icon)
	{
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(GNLocalization.stringForKey("Not Enough Credits"));
		popup.setSummary(summary);
		popup.setImage(icon);
		popup.setTapToDismiss(false);
		popup.setYesTitle(GNLocalization.stringForKey("Ok"));
		popup.setNoTitle(GNLocalization.stringForKey("Get More Credits"));
		popup.setNoBlock(() => {
			showMoneyStore();
			popup.dismissPopup();
		});
		popup.show();
	}

	//Leaving the game for the menu: keep it saved and put the placeholder back
	public void returnToMainMenu()
	{
		if (hasGameInProgress()) {
			currentGame.saveGame();
		}
		setCurrentGame(null);
		SceneManager.LoadScene("MainMenu");
	}

	//Analytics custom event (Fabric Answers style): logged
	public void LogCustom(string eventName, Dictionary<string, object> attributes)
	{
		List<string> pairs = new List<string>();
		if (attributes != null) {
			foreach (KeyValuePair<string, object> pair in attributes) {
				pairs.Add(pair.Key + "=" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
		}
		Debug.Log("LogCustom: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}

	//////////////////////
	//  Local Notifications
	//////////////////////
	public void ScheduleLocalNotificationWithID(string id, string title, string body, int seconds)
	{
		GNLocalNotification notification = new GNLocalNotification();
		notification.title = title;
		notification.body = body;
		notification.fireDate = DateTime.Now.AddSeconds(seconds);
		localNotifications[id] = notification;
		Debug.Log("LocalNotification scheduled: " + id + " \"" + title + "\" at " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + ": " + body);
	}

	public void ClearAndScheduleLocalNotification(string id, string title, string body, int seconds)
	{
		RemoveLocalNotificationWithID(id);
		ScheduleLocalNotificationWithID(id, title, body, seconds);
	}

	public void RemoveLocalNotificationWithID(string id)
	{
		if (localNotifications.Remove(id)) {
			Debug.Log("LocalNotification removed: " + id);
		}
	}

	//////////////////////
	//  Tutorial
	//////////////////////
	public int tutorialCurrentStep()
	{
		return currentGame.tutorialStep;
	}

	public void tutorialStepWithTitleAndMessage(int step, string title, string message)
	{
		showTutorialStep(step, title, message, false, new CGRect());
	}

	public void tutorialStepWithTitleAndMessage(TutorialSteps step, string title, string message)
	{
		tutorialStepWithTitleAndMessage((int)step, title, message);
	}

	public void tutorialStepWithTitleAndMessageAndHighlightFrame(int step, string title, string message, CGRect frame)
	{
		showTutorialStep(step, title, message, true, frame);
	}

	//The popup of the current step; the step advances only when the player dismisses it (several steps are
	//asked for in a row, only the current one shows), then the highlight points at what to tap next.
	private void showTutorialStep(int step, string title, string message, bool highlight, CGRect frame)
	{
		if (currentGame.tutorialStep != step) {
			return;
		}
		if (tutorialStepPopup && tutorialStepPopupStep == step) {
			return;
		}
		if (tutorialPopup) {
			Destroy(tutorialPopup);
		}

		GNGame game = currentGame;
		GameObject popupObject = new GameObject("GNTutorialPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		popup.init();
		popup.setTitle(title);
		popup.setSummary(message);
		popup.setImage(game.factionIcon());
		popup.setDismissable(false);
		popup.setYesTitle(GNLocalization.stringForKey("Ok"));
		popup.yesButton.gameObject.setLeft(popup.noButton.gameObject.left());
		popup.yesButton.gameObject.setWidth(popup.popupView.width() - 20);
		Destroy(popup.noButton.gameObject);
		popup.setYesBlock(() => {
			tutorialStepPopup = null;
			tutorialStepPopupStep = -1;
			if (game.tutorialStep == step) {
				game.tutorialStep = step + 1;
			}
			if (highlight && game == currentGame) {
				StartCoroutine(tutorialHighlightAtFrame(frame));
			}
		});
		popup.show();

		tutorialStepPopup = popupObject;
		tutorialStepPopupStep = step;
	}

	//A pulsing frame over what to tap next; it lets taps through, and goes with its scene, the next highlight,
	//the next tutorial popup, or whoever destroys tutorialPopup.
	public IEnumerator tutorialHighlightAtFrame(CGRect frame)
	{
		if (tutorialPopup) {
			Destroy(tutorialPopup);
		}
		Canvas canvas = UIKit.GetCanvas("Canvas");
		if (canvas == null) {
			yield break;
		}

		GameObject highlight = new GameObject("TutorialHighlight", typeof(Image), typeof(CanvasGroup));
		highlight.transform.SetParent(canvas.transform);
		UIKit.setToCGRect(frame, highlight.transform);
		Image image = highlight.GetComponent<Image>();
		image.color = GNConstants.GNColorBlueGlow.colorWithAlpha(0.2f);
		Outline outline = highlight.AddComponent<Outline>();
		outline.effectColor = GNConstants.GNColorBlueGlow;
		outline.effectDistance = new Vector2(3f, 3f);
		CanvasGroup group = highlight.GetComponent<CanvasGroup>();
		group.blocksRaycasts = false;
		group.interactable = false;
		tutorialPopup = highlight;

		float startTime = Time.time;
		while (highlight) {
			group.alpha = 0.6f + 0.4f * (float)Math.Cos((Time.time - startTime) * Math.PI);
			yield return null;
		}
	}
}
