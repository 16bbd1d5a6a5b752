/*
 * Builds and tears down a temporary share overlay. sharePlanet hides the five controls tagged
 * "922" to "926", adds a caption and two rich-text panels of planet data, and starts
 * screenShotTextSetUp. That coroutine captures the screen, passes the file to an Android share
 * sheet, restores those controls and destroys the overlay labels. The rest handles the map popup,
 * touch-driven planet rotation polled in Update, the Escape/back key, the return from planet view,
 * the reward button, and the rebuildable hex menu. These share the fields isRotatingWorld,
 * rewardButton, hexField and mainCanvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
{

	public void sharePlanet ()
	{
		

		// Hide the planet-view controls so they are not in the screenshot; screenShotTextSetUp
		// sets the same five back to opacity 1 after capturing.
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("922"), 0);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("923"), 0);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("924"), 0);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("925"), 0);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("926"), 0);
		// Small 100-wide caption placed toward the lower-right corner and aligned LowerRight, so
		// its text hugs that corner.
		Text bottomTextTag = UIKit.addLabel(GNConstants.ScreenWidth() - 105, GNConstants.ScreenHeight() - 10, 100, 10, mainCanvas.transform);
		bottomTextTag.text = GNLocalization.stringForKey ("Made with TerraGenesis");
		bottomTextTag.setLabelSize (10);
		bottomTextTag.alignment = TextAnchor.LowerRight;
		// The names "tag", "LeftInfo" and "RightInfo" are the strings screenShotTextSetUp later
		// looks up to destroy these overlays.
		bottomTextTag.name = "tag";

		// Both panels must exist before the coroutine starts, because its first step captures the
		// screen.
		LeftPanelInfo();
		RightPanelInfo();

		// Runs as a coroutine so it can wait after the capture before sharing and cleaning up.
		StartCoroutine(screenShotTextSetUp());

	}

	private void LeftPanelInfo ()
	{
		// Builds one rich-text string from nested size tags. Mission year is currentYear minus
		// yearWithIncrements(0), e.g. 2150 and 2100 give "Mission Year 50". Independence is scaled
		// to a percent, so 0.42 shows "42". "unified" is used only when the localized planet name
		// equals "Earth". Each culture axis shows its first word when positive and its second when
		// zero or negative, e.g. economy 0 gives "Ecological". The size=12 tag opened on the year
		// line is closed by the final "</size>".
		string leftText = "<size=30>" + GNLocalization.stringForKey("%@",GNCurrentGame.localizedPlanetName().ToUpper()) + "</size> " + "\n"
+ "<size=12>" + GNLocalization.stringForKey("%d (Mission Year %d)",GNCurrentGame.currentYear().ToString (),(GNCurrentGame.currentYear() - GNCurrentGame.yearWithIncrements (0)).ToString ()) + "\n"
+ GNLocalization.stringForKey("%@",GNCurrentGame.localizedFactionName()) + "\n"
+ GNLocalization.stringForKey("Population %@",GNCurrentGame.population().ToString ("N0")) + "\n"
+ GNLocalization.stringForKey("%.0f%% %@",(GNCurrentGame.independence*100).ToString (),GNCurrentGame.localizedPlanetName() == "Earth" ? "unified" : "independent") + "\n"
+ "\n"
+ "<size=18>" + GNLocalization.stringForKey("STATISTICS") + "</size>\n"
+ GNLocalization.stringForKey("TEMPERATURE - %@ K",GNCurrentGame.heat().ToString ("N0")) + '\n'
+ GNLocalization.stringForKey("AIR PRESSURE - %@ Pa",GNCurrentGame.airPressure.ToString ("N0")) + "\n"
+ GNLocalization.stringForKey("OXYGEN - %@ ppm",GNCurrentGame.oxygenContent.ToString ("N0")) + "\n"
+ GNLocalization.stringForKey("SEA LEVEL - %@ cm",GNCurrentGame.seaLevel().ToString ("N0")) + "\n"
+ GNLocalization.stringForKey("BIOMASS - %@ Mt",GNCurrentGame.biomass.ToString ("N0")) + "\n"
+ "\n"
+ "<size=18>" + GNLocalization.stringForKey("CULTURE") + "</size>\n"
+ GNLocalization.stringForKey("ECONOMY - %@",GNCurrentGame.economy > 0 ? "Industrial" : "Ecological") + "\n"
+ GNLocalization.stringForKey("ECO-POLICY - %@",GNCurrentGame.environmentalism > 0 ? "Transformation" : "Conservation") + "\n"
+ GNLocalization.stringForKey("POLITICS - %@",GNCurrentGame.politics > 0 ? "Plutocracy" : "Democracy") + "\n"
+ GNLocalization.stringForKey("VALUES - %@",GNCurrentGame.values > 0 ? "Knowledge" : "Wealth") + "\n"
+ "\n"
+ "</size>";

		// The biosphere section appears only when biospheres are in use and counts species per
		// terrain by list Count.
		if (GNCurrentGame.isUsingBiospheres) {
			leftText += "<size=15>" + GNLocalization.stringForKey("BIOSPHERE") + "</size>" + "\n"
			+ "<size=12>" + GNLocalization.stringForKey("AQUATIC - %lu species",GNCurrentGame.biosphere.allOrganismsForTerrain(GNOrganismTerrainType.GNOrganismTerrainTypeSea).Count.ToString ()) + "\n"
			+ GNLocalization.stringForKey("TERRESTRIAL - %lu species",GNCurrentGame.biosphere.allOrganismsForTerrain(GNOrganismTerrainType.GNOrganismTerrainTypeLand).Count.ToString ()) + "\n"
			+ "\n"
			+ "</size>";
		}

		// Adds a satellite section only if at least one satellite exists.
		if (GNCurrentGame.orbit.hasBuiltAnySatellites()) {
			leftText += "<size=15>" + GNLocalization.stringForKey("SATELLITES") + "</size>\n"
				+ "<size=12>";
			// Checks satellite types 0 through 4 by casting the loop index, listing the "name"
			// entry for each type that has been built.
			for (int i=0; i<5; i++) {
				if (GNCurrentGame.orbit.hasBuiltSatelliteOfType((GNSatelliteType)i)) {
					leftText += GNOrbit.infoForSatelliteType((GNSatelliteType)i)["name"] + "\n";
				}
			}
			// Closes the size=12 tag opened with the section header.
			leftText += "</size>";
		}


		// Left panel spans the left half of the screen, inset 5 units from the edge.
		Text leftLabel = UIKit.addLabel (5, 0, GNConstants.ScreenWidth() / 2, GNConstants.ScreenHeight(), mainCanvas.transform);
		leftLabel.text = leftText;
		leftLabel.setLabelSize (0);
		leftLabel.alignment = TextAnchor.UpperLeft;
		leftLabel.name = "LeftInfo";
		leftLabel.resizeTextForBestFit = false;
	}

	private void RightPanelInfo ()
	{
		// Starts empty, so with no colonies and no outposts the right panel is blank.
		string rightText = string.Empty;
		int colonies = GNCurrentGame.cities.Count;
		if (colonies > 0) {
			rightText = "<size=18>" + GNLocalization.stringForKey("COLONIES") + "</size>" + "<size=12>\n";
			for (int i=0; i<colonies; i++) {
				// One line per colony; "N0" adds digit grouping with no decimals, e.g. 12345
				// becomes "12,345" in an English culture.
				rightText += GNLocalization.stringForKey("%@ - pop. %@",GNCurrentGame.cities[i].name,GNCurrentGame.cities[i].population.ToString ("N0")) + "\n";
			}
			rightText += "</size>" + "\n";
		}

		int outposts = GNCurrentGame.outposts.Count;
		if (outposts > 0) {
			rightText += "<size=18>" + GNLocalization.stringForKey("OUTPOSTS") + "</size>" + "<size=12>\n";
			for (int i=0; i<outposts; i++) {
				rightText += GNLocalization.stringForKey("%@",GNCurrentGame.outposts[i].name) + "\n";
			}
			rightText += "</size>";
		}

		// x is width minus half width minus 10, e.g. width 800 gives 390 with width 400, so the
		// panel ends 10 units from the right edge; it starts 20 units lower than the left panel.
		Text rightLabel = UIKit.addLabel (GNConstants.ScreenWidth() - GNConstants.ScreenWidth() / 2 - 10, 20, GNConstants.ScreenWidth() / 2, GNConstants.ScreenHeight(), mainCanvas.transform);
		rightLabel.text = rightText;
		rightLabel.setLabelSize (0);
		rightLabel.alignment = TextAnchor.UpperRight;
		rightLabel.name = "RightInfo";
		rightLabel.resizeTextForBestFit = false;
	}

	IEnumerator screenShotTextSetUp ()
	{
		// A relative file name is written under persistentDataPath on mobile, which is why the
		// path is rebuilt from that folder below. The capture is taken at the end of the frame, so
		// the overlays added in sharePlanet appear in it.
		ScreenCapture.CaptureScreenshot("ShareScreenshot.png");
		// Short pause so the screenshot has time to be written before the file is shared.
		yield return new WaitForSeconds(.1f);
		string destination = System.IO.Path.Combine(Application.persistentDataPath, "ShareScreenshot.png");
		// The planet name is used for the subject, title and message alike.
		ShareImage(destination,GNCurrentGame.localizedPlanetName (),GNCurrentGame.localizedPlanetName (),GNCurrentGame.localizedPlanetName ());

		// Restore the controls hidden in sharePlanet.
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("922"), 1);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("923"), 1);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("924"), 1);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("925"), 1);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("926"), 1);
		// Remove the overlay labels by the names given to them when they were created.
		Destroy(mainCanvas.gameObject.GetChildWithTag("LeftInfo"));
		Destroy(mainCanvas.gameObject.GetChildWithTag("RightInfo"));
		Destroy(mainCanvas.gameObject.GetChildWithTag("tag"));
	}

	public void ShareImage(string imageFileName , string subject , string title, string message )
	{
		// Android Java classes are not available in the editor, so this returns early; the
		// analytics call at the end is skipped too.
		if(Application.isEditor)
		{
			return;
		}
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imageFileName);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

		//PNG format
		intentObject.Call<AndroidJavaObject>("setType", "image/png");

		//subject
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

		//title
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);

		//message
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);


		// The intent is started from Unity's current Android activity through a chooser titled
		// "TerraShare", letting the user pick the receiving app.
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "TerraShare");
		currentActivity.Call("startActivity", chooser);

		// The share is then logged to Fabric Answers with method "Android", the internal planet
		// name, and this class's name.
		string MyMethod = "Android";
		string PlanetName = GNCurrentGame.planetName;
		string MyClass = this.GetType().Name;

		Dictionary<string,object> SyncShareDict = new Dictionary<string,object>();
		SyncShareDict.Add ("Habitability", GNCurrentGame.habitabilityDesc());
		SyncShareDict.Add ("Population", GNCurrentGame.population());
		SyncShareDict.Add ("Independence", GNCurrentGame.independence);
		SyncShareDict.Add ("Faction", GNCurrentGame.factionAdjective());
		// Difficulty is cast to an index into this list, mapping 0 through 3 to Unknown, Beginner,
		// Normal and Expert.
		SyncShareDict.Add ("Difficulty", new List<String>{"Unknown","Beginner","Normal","Expert"}[(int) GNCurrentGame.difficulty]);
		// TotalDays is fractional, so 36 hours since creation logs 1.5.
		SyncShareDict.Add ("Days Played", (DateTime.Now - GNCurrentGame.createdDate).TotalDays);
		SyncShareDict.Add ("Device Type", SystemInfo.deviceType.ToString());
		SyncShareDict.Add ("Days Since Install", (DateTime.Now - Archiver.firstInstalled()).TotalDays);
		SyncShareDict.Add ("App Version", Application.version.ToString());
		SyncShareDict.Add ("Language", Application.systemLanguage.ToString());
		SyncShareDict.Add ("Android OS Version", SystemInfo.operatingSystem.ToString());
		Fabric.Answers.Answers.LogShare(MyMethod,PlanetName,MyClass,null,SyncShareDict);
	}

	public void mapPopup ()
	{
		float popupWidth = 0;
		float popupHeight = 0;
		// Sizes the map at a 2:1 ratio. On screens wider than 2:1 it fits the height, e.g.
		// 3000x1000 gives height 950 and width 1900. Otherwise it fits the width, e.g. 1000x800
		// gives width 980 and height 490.
		if (GNConstants.ScreenWidth() / GNConstants.ScreenHeight() > 2.0f) {
			popupHeight = GNConstants.ScreenHeight() - 50;
			popupWidth = popupHeight * 2.0f;
		} else {
			popupWidth = GNConstants.ScreenWidth() - 20;
			popupHeight = popupWidth / 2.0f;
		}

		GameObject popupGameObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupGameObject.GetComponent<GNPopup> ();
		// The extra 30 height leaves room for the title above the map.
		popup.initWithSize (new CGSize (popupWidth, popupHeight+30));
		popup.setTitle(GNCurrentGame.localizedPlanetName().ToUpper());
		LetterSpacing mapTitleSpacing = popup.titleLabel.gameObject.AddComponent<LetterSpacing> ();
		mapTitleSpacing.spacing = 35;

		// The default summary and image are removed and replaced by an Image that fills the space
		// under the title.
		GameObject.Destroy (popup.summaryLabel.gameObject);
		GameObject.Destroy (popup.imageView.gameObject);

		GameObject imageGameObject = new GameObject ("imageView", typeof(Image));
		imageGameObject.transform.SetParent (popup.popupView.transform);


		Image imageView = imageGameObject.GetComponent<Image> ();
		// The rect starts below the title label and takes the remaining popup height at full
		// width.
		UIKit.setToCGRect (new CGRect (0, popup.titleLabel.gameObject.height (), popup.popupView.gameObject.width (), popup.popupView.gameObject.height () - popup.titleLabel.gameObject.height ()), imageGameObject.transform);
		// Ice is passed inverted as 1 minus iceLevel, alongside the other planet ratios and all
		// sites.
		imageView = WorldSphere.CreateMap (GNCurrentGame.planetName, GNCurrentGame.biomassRatio(), GNCurrentGame.oceanTotalRatio(), 1 - GNCurrentGame.iceLevel(), GNCurrentGame.airPressureRatio(), GNCurrentGame.oxygenRatio(), GNCurrentGame.scienceLevel(), GNCurrentGame.allSites (), imageView);

		popup.setTapToDismiss (true);
		popup.show();
	}

	public void toggleTouchRotation (AWButton sender)
	{
		// The button sprite tracks the state. Turning rotation off goes through
		// disableTouchRotation so the spheres are also reset.
		if (isRotatingWorld) {
			sender.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Button_Touch_Off");
			disableTouchRotation ();
		} else {
			sender.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Button_Touch_On");
			isRotatingWorld = true;
		}
	}

	public void disableTouchRotation ()
	{
		isRotatingWorld = false;
		// Both the planet and atmosphere spheres are reset to identity so they stay aligned.
		planetSphere.planetSphere.transform.rotation = Quaternion.identity;
		planetSphere.atmoSphere.transform.rotation = Quaternion.identity;
	}

	void Update () {

		// The back key is polled every frame, before touch handling.
		AndroidBackButton ();
		if (isRotatingWorld) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
				} else if (touch.phase == TouchPhase.Moved) {
					// Rotate the object by the start to end distance in x and y components
					planetSphere.Rotate (new Vector3 (-touch.deltaPosition.y * rotationRate, -touch.deltaPosition.x * rotationRate, 0.0f));
				} else if (touch.phase == TouchPhase.Ended) {
				}
			}
		}

	}

	private void AndroidBackButton ()
	{
		// Escape is handled in priority order. If tag "923" exists, leave planet view; else if
		// priorityDesc is hidden (alpha 0), call rightButtonTapped; else dismiss an open
		// permission popup; otherwise ask to exit.
		if (Input.GetKeyUp(KeyCode.Escape)) { 
			if (mainCanvas.gameObject.GetChildWithTag("923")) {
				returnFromPlanetView (mainCanvas.gameObject.GetChildWithTag ("923").GetComponent<AWButton> ());
			} else if (priorityDesc.GetComponent<CanvasGroup>().alpha == 0) {
				rightButtonTapped ();
			} else if (mainCanvas.gameObject.GetChildWithTag("GNPermissionPopup")) {
				mainCanvas.gameObject.GetChildWithTag("GNPermissionPopup").GetComponent<GNPermissionPopup>().dismissPopup ();
			} else {
				// The new popup's object is named with the same string the previous branch
				// searches for.
				GameObject exitPopupGameObject = new GameObject ("GNPermissionPopup", typeof(GNPermissionPopup));
				GNPermissionPopup exitPopup = exitPopupGameObject.GetComponent<GNPermissionPopup> ();

				exitPopup.init ();
				exitPopup.setTitle (GNLocalization.stringForKey("Are you sure?"));
				exitPopup.setSummary ("Are you sure you want to exit TerraGenesis?");
				exitPopup.setImage (Resources.Load<Sprite> ("Icon_Science"));
				// Tapping outside does not dismiss the popup, so only Confirm or Cancel closes it;
				// Confirm closes the application.
				exitPopup.setTapToDismiss (false);
				exitPopup.setYesTitle (GNLocalization.stringForKey("Confirm"));
				exitPopup.setNoTitle (GNLocalization.stringForKey("Cancel"));
				exitPopup.setYesBlock (delegate() {
					GNCurrentGame.CloseApplication();
				});
				exitPopup.show ();

			}
		}
	}

	public void returnFromPlanetView (AWButton sender)
	{
		// Touch rotation is stopped first so the spheres are reset before the return animations
		// start.
		headerButtonObject.GetComponent<AWButton>().setEnabled(true);
		if (isRotatingWorld) {
			disableTouchRotation ();
		}
		// Over one second, the main HUD and hex menu fade in and the planet-view controls fade
		// out. The planet scales to 3 and moves to x 1.5, the light moves, and automatic rotation
		// resumes at speed 1.
		StartCoroutine(UIKit.animateWithDurationAnimations (1.0f, delegate() {

			StartCoroutine( UIKit.FadeIn(headerBar.gameObject,1.0f,0));
			StartCoroutine( UIKit.FadeIn(	headerLeftButtonObject, 1.0f, 0));
			StartCoroutine( UIKit.FadeIn(	headerRightButtonObject,1.0f, 0));
			StartCoroutine( UIKit.FadeIn(habitabilityTitle.gameObject,1.0f, 0));
			StartCoroutine( UIKit.FadeIn(habitabilityDesc.gameObject,1.0f, 0));
			StartCoroutine( UIKit.FadeIn(populationTitle.gameObject,1.0f, 0));
			StartCoroutine( UIKit.FadeIn(populationDesc.gameObject, 1.0f, 0));
			StartCoroutine( UIKit.FadeIn(priorityTitle.gameObject	,1.0f, 0));
			StartCoroutine( UIKit.FadeIn(priorityDesc.gameObject	, 1.0f, 0));




			StartCoroutine( UIKit.FadeIn(hexField.gameObject	, 1.0f, 0));


			StartCoroutine( UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("922")	, 1.0f, 0,true));
			StartCoroutine( UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("923")	, 1.0f, 0,true));
			StartCoroutine( UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("924")	, 1.0f, 0,true));
			StartCoroutine( UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("925")	, 1.0f, 0,true));
			StartCoroutine( UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("926")	, 1.0f, 0,true));

			StartCoroutine( planetSphere.animateScale(3.0f, 1.0f));
			StartCoroutine( planetSphere.animatePosition(new Vector3(1.5f, 0f, 0f), 1.0f));
			StartCoroutine( pointLight.animatePosition(new Vector3(-2f, 1, -0.5f), 1.0f));
			planetSphere.RotationSpeed = 1.0f;

		}));
	}

	public void showRewardButton ()
	{
		print ("Reward Ready");
		// Creates a button only when a rewarded ad is ready and none is showing, so repeated calls
		// do not stack buttons.
		if (DravaRio.DravaRioSDK.Instance.RewardedAdReady && rewardButton == null) {
			float btnWidth = 250.0f;
			// Centered horizontally, e.g. screen width 800 gives x = 400 - 125 = 275.
			rewardButton = UIKit.addGNButton (GNConstants.ScreenWidth () / 2.0f - btnWidth / 2.0f, 34, btnWidth, 34, mainCanvas.transform);
			rewardButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey(" <<< Incoming Transmission >>> ");
			rewardButton.GetComponent<AWButton>().onClick.AddListener(rewardButtonTapped);

			// Slides the button to top 0 over half a second.
			StartCoroutine (UIKit.animateWithDurationAnimationsCompletion (0.5f, delegate() {
				
				StartCoroutine (UIKit.animateTop (0, 0.5f, rewardButton.transform));

			},null));
		}
	}

	public void rewardButtonTapped ()
	{


		// The reward is granted immediately. The button then slides away by its own height and is
		// destroyed in the completion block; Unity's overloaded equality makes the destroyed
		// button compare equal to null, so showRewardButton can create a new one.
		GNCurrentGame.acceptReward ();
		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion (0.5f, delegate() {

			StartCoroutine(UIKit.animateTop (rewardButton.gameObject.height(), 0.5f, rewardButton.transform));
		}, delegate() {
			Destroy (rewardButton.gameObject);
		}));
	}



	public void setupDefaultButtons ()
	{
		// hexField is created once. Later calls remove the five old buttons with DestroyImmediate
		// so they are gone before replacements with the same names are added.
		if (hexField == null) {
			hexField = new GameObject("HexField", typeof(RectTransform), typeof(CanvasGroup));
			hexField.transform.SetParent(mainCanvas.transform);
			UIKit.setToCGRect(new CGRect(0, 0, GNConstants.ScreenWidth(), GNConstants.ScreenHeight()), hexField.transform);
		} else {
			DestroyImmediate(hexField.GetChildWithTag("centerButton"));
			DestroyImmediate(hexField.GetChildWithTag("leftButton"));
			DestroyImmediate(hexField.GetChildWithTag("rightButton"));
			DestroyImmediate(hexField.GetChildWithTag("bottomLeftButton"));
			DestroyImmediate(hexField.GetChildWithTag("bottomRightButton"));
		}

		// Center button at a quarter of the screen width, with y set to minus two thirds of the
		// height, e.g. height 900 gives -600.
		GameObject centerButton = UIKit.addHexButton(GNConstants.ScreenWidth() / 4, GNConstants.ScreenHeight() / 3 * 2 * - 1, hexField.transform);
		centerButton.gameObject.name = "centerButton";
		centerButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("COLONIES");
		centerButton.GetChildGameObject("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Zone_5");
		centerButton.GetComponent<Button>().onClick.AddListener(delegate() {
			activateCitiesView();
		});

		// Left and right buttons sit 104 units to either side of the center button; the bottom
		// pair below sit 52 to either side and 90 lower, forming a hex cluster.
		GameObject leftButton = UIKit.addHexButton(centerButton.gameObject.center().x - 104, centerButton.gameObject.center().y, hexField.transform);
		leftButton.gameObject.name = "leftButton";
		leftButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("RESEARCH");
		leftButton.GetChildGameObject("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Science");
		leftButton.GetComponent<Button>().onClick.AddListener(delegate() {
			activateResearchList();
		});

		GameObject rightButton = UIKit.addHexButton(centerButton.gameObject.center().x + 104, centerButton.gameObject.center().y, hexField.transform);
		rightButton.gameObject.name = "rightButton";
		rightButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("CULTURE");
		rightButton.GetChildGameObject("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Culture");
		rightButton.GetComponent<Button>().onClick.AddListener(delegate() {
			activateCultureView();
		});

		// Shows the remaining culture count on the CULTURE button's label only when it is
		// positive.
		if (GNCurrentGame.cultureRemaining() > 0) {
			rightButton.GetChildGameObject("Label").GetComponent<Text>().text = GNConstants.GNAddPlusIfNecessary(GNCurrentGame.cultureRemaining());
		}

		GameObject bottomLeftButton = UIKit.addHexButton(centerButton.gameObject.center().x - 52, centerButton.gameObject.center().y + (-90), hexField.transform);
		bottomLeftButton.gameObject.name = "bottomLeftButton";
		bottomLeftButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("SATELLITES");
		bottomLeftButton.GetChildGameObject("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Satellites");
		bottomLeftButton.GetComponent<Button>().onClick.AddListener(delegate() {
			activateSatelliteView();
		});

		GameObject bottomRightButton = UIKit.addHexButton(centerButton.gameObject.center().x + 52, centerButton.gameObject.center().y + (-90), hexField.transform);
		bottomRightButton.gameObject.name = "bottomRightButton";
		bottomRightButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("BIOSPHERE");
		bottomRightButton.GetChildGameObject("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Genetics");
		bottomRightButton.GetComponent<Button>().onClick.AddListener(delegate() {
			activateBiosphereView();
		});

	}
}
