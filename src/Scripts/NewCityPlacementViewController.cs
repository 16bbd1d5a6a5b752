/*
 * Lets the player pick a map site for a new colony or outpost, then name it and pay for it. Start
 * reads the current game and a colony/outpost flag from AppDelegate. It then builds the whole
 * screen in code: a map image, two toggles that switch between a rendered planet map and a
 * height-map sprite, a crosshair, and markers for existing cities and outposts. mapViewTouched
 * takes a tap in screen fractions and animates the crosshair there. It then converts the tap to
 * map fractions, checks the site with the game, and shows either an error popup or a naming popup
 * whose Build action adds the site and returns to the game scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewCityPlacementViewController : MonoBehaviour {

	/// <summary>
	/// Parent transform for every control that Start creates directly.
	/// </summary>
	public Canvas mainCanvas;
	public GNGame GNCurrentGame;
	/// <summary>
	/// Read once in Start; it picks the validity check, every message text and whether Build
	/// creates a GNCity or a GNOutpost.
	/// </summary>
	public bool isColony;
	public bool usedDefaultName;
	/// <summary>
	/// The two toggles; list index i matches the intTag of the button at that position.
	/// </summary>
	public List<GNToggleButton> segmentedControl;
	/// <summary>
	/// Starts as a placeholder image and is then replaced by the image that WorldSphere.CreateMap
	/// returns; markers and tap conversion use that final image.
	/// </summary>
	public Image mapView;
	public Image crosshairs;
	/// <summary>
	/// Cleared when a tap is accepted and set again at the end of the animation completion, so taps
	/// during the 0.3 s crosshair move are ignored.
	/// </summary>
	private bool canTap = true;

	// Use this for initialization
	public void Start () {

		GNCurrentGame = AppDelegate.Instance.currentGame;
		// The value stored under this key decides colony versus outpost for the whole screen.
		isColony = AppDelegate.Instance.segueBoolValues["NewCityPlacementViewController.isColony"];

		Text titleLabel = UIKit.addLabel(0, 15, GNConstants.ScreenWidth(), 20, mainCanvas.transform);
		titleLabel.text = GNLocalization.stringForKey("SELECT LOCATION");
		titleLabel.GetComponent<LetterSpacing>().spacing = 1;

		GameObject closeButton = UIKit.addButton(GNConstants.ScreenWidth() - 44, 0, 44, 44, mainCanvas.transform);
		closeButton.GetComponent<Text>().text = "X";
		closeButton.GetComponent<Text>().resizeTextMaxSize = 20;
        closeButton.GetComponent<Button>().onClick.AddListener(() => {
			goBack();
        });

		// Fits a 2:1 map into the screen less a 40-point side margin and 100 points of header.
		float viewSize = GNConstants.ScreenWidth() - 40;
		float totalAvailableVerticalSpace = GNConstants.ScreenHeight() - 100;
		float mapWidth = 0;
		float mapHeight = 0;
		// Example on 1136x640: viewSize 1096, vertical 540, ratio 2.03 > 2, so the map is 1080x540
		// at (28, 80). On 1024x768 the ratio is 1.47, so the map is 984x492 and its top is at 334
		// − 246 + 80 = 168.
		if (((viewSize) / totalAvailableVerticalSpace) > 2) {
			mapHeight = totalAvailableVerticalSpace;
			mapWidth = mapHeight * 2;
		}
		else {
			mapWidth = viewSize;
			mapHeight = mapWidth / 2;
		}
		// Centres the map in the available area, offset 20 points from the left and 80 from the
		// top.
		mapView = UIKit.addImage((viewSize/2 - mapWidth/2) + 20, (totalAvailableVerticalSpace/2 - mapHeight/2) + 80, mapWidth, mapHeight, mainCanvas.transform);
		mapView.gameObject.addOutline(false);
		mapView.gameObject.AddComponent<SelectionInteractor>();
		
		// CreateMap is given the placeholder image and its return value becomes mapView, so later
		// code must use mapView rather than the first image.
		mapView = WorldSphere.CreateMap(GNCurrentGame.planetName,
		                                GNCurrentGame.biomassRatio(),
		                                GNCurrentGame.oceanTotalRatio(),
		                                1 - GNCurrentGame.iceLevel(),
		                                GNCurrentGame.airPressureRatio(),
		                                GNCurrentGame.oxygenRatio(),
		                                GNCurrentGame.scienceLevel(),
		                                GNCurrentGame.allSites(),
		                                mapView);

		// Two 135-point toggles sit side by side: the left one starts at (W − 270)/2 and the right
		// one at W/2, so together they are centred.
		GameObject leftButton = UIKit.addToggleButton((GNConstants.ScreenWidth() - 270) / 2,
                                                      titleLabel.gameObject.bottom() - 10, 135, 30, mainCanvas.transform);
		
		leftButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(leftButton.GetComponentInChildren<Text>(), 13);
		
		leftButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Satellite");
		leftButton.addOutline(false);
		// intTag chooses the branch in controlChanged and the index passed to
		// setIndexForSegmentControl.
		leftButton.GetComponent<GNToggleButton>().intTag = 0;
		
		leftButton.GetComponent<GNToggleButton>().onClick.AddListener(() => {
			controlChanged(leftButton.GetComponent<GNToggleButton>());
		});
		
		GameObject rightButton = UIKit.addToggleButton(GNConstants.ScreenWidth()/2,
		                                               titleLabel.gameObject.bottom() - 10,
		                                               135, 30, mainCanvas.transform);
		
		rightButton.GetComponentInChildren<LetterSpacing>().spacing = 5;
		UIKit.setLabelSize(rightButton.GetComponentInChildren<Text>(), 13);
		
		rightButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Elevation");
		rightButton.addOutline(false);
		rightButton.GetComponent<GNToggleButton>().intTag = 1;
		
		rightButton.GetComponent<GNToggleButton>().onClick.AddListener(() => {
			controlChanged(rightButton.GetComponent<GNToggleButton>());
		});
		
		segmentedControl = new List<GNToggleButton> { leftButton.GetComponent<GNToggleButton>(), rightButton.GetComponent<GNToggleButton>() };
		// Selects Satellite first, which matches the planet map just drawn.
		setIndexForSegmentControl (0, segmentedControl);

		// A 2048-point square placed at x = −2048 stays off-screen until the first tap. The
		// CanvasGroup stops it from catching raycasts, so taps still reach the map beneath it.
		crosshairs = UIKit.addImage(-2048, 0, 2048, 2048, mainCanvas.transform);
		crosshairs.sprite = Resources.Load<Sprite>("Crosshairs");
		crosshairs.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
		
		// city.x and city.y are fractions of the map size, so 0.5 centres a marker on the map.
		// City markers are 30 × GNPlanetSizeModifier; the labels are 40 points wider than the
		// marker and sit just below it.
		foreach (GNCity city in GNCurrentGame.cities) {
			Image marker = UIKit.addImage(-100, -100, 30 * GNConstants.GNPlanetSizeModifier, 30 * GNConstants.GNPlanetSizeModifier, mapView.transform);
			marker.sprite = GNCurrentGame.factionIcon();
			marker.gameObject.setCenter(new Vector2((float)city.x * mapView.gameObject.width(), (float)city.y * mapView.gameObject.height()));
			Text cityLabel = UIKit.addLabel(marker.gameObject.left() - 20, marker.gameObject.bottom(), marker.gameObject.width() + 40, 15, mapView.transform);
			cityLabel.text = city.name;
			cityLabel.GetComponent<LetterSpacing>().spacing = 0;
		}
		
		// Outposts use the same layout with markers half the size of city markers.
		foreach (GNOutpost outpost in GNCurrentGame.outposts) {
			Image marker = UIKit.addImage(-100, -100, 15 * GNConstants.GNPlanetSizeModifier, 15 * GNConstants.GNPlanetSizeModifier, mapView.transform);
			marker.sprite = GNCurrentGame.factionIcon();
			marker.gameObject.setCenter(new Vector2((float)outpost.x * mapView.gameObject.width(), (float)outpost.y * mapView.gameObject.height()));
			Text outpostLabel = UIKit.addLabel(marker.gameObject.left() - 20, marker.gameObject.bottom(), marker.gameObject.width() + 40, 15, mapView.transform);
			outpostLabel.text = outpost.name;
			outpostLabel.GetComponent<LetterSpacing>().spacing = 0;
		}

		// Tutorial step 2 is shown only when placing a colony.
		if (isColony) {
			AppDelegate.Instance.tutorialStepWithTitleAndMessage(2, GNLocalization.stringForKey("New Colony Placement"), GNLocalization.stringForKey("Your colonists are ready to land, they just need a proper site. On this page you'll find a map of the planet as it currently exists. Tap anywhere on the map to found a colony, and then provide it with a name suitable for its place in history.\n\nBe sure to keep one eye on the elevation map as well: as your terraforming efforts progress the sea levels will likely begin to change, and any colony submerged beneath the waves will be destroyed! The darker areas on the elevation map are lower, and will be the first to fill with water."));
		}
	}

	/// <summary>
	/// Tag 0 re-renders the planet map. Any other tag clears the material so the plain sprite
	/// shows, then loads the Texture2D resource named Planet_&lt;planetName&gt;_Height and wraps
	/// the whole texture in a sprite with pivot (0, 0).
	/// </summary>
	public void controlChanged(GNToggleButton sender) {
		setIndexForSegmentControl(sender.intTag, segmentedControl);
		if (sender.intTag == 0) {
			mapView = WorldSphere.CreateMap(GNCurrentGame.planetName, GNCurrentGame.biomassRatio(), GNCurrentGame.oceanTotalRatio(), 1 - GNCurrentGame.iceLevel(), GNCurrentGame.airPressureRatio(), GNCurrentGame.oxygenRatio(), GNCurrentGame.scienceLevel(), GNCurrentGame.allSites(), mapView);
		}
		else {
			mapView.material = null;
			Texture2D heightMap = Resources.Load<Texture2D>("Planet_"+GNCurrentGame.planetName+"_Height");
			Sprite heightMapSprite = Sprite.Create(heightMap, new Rect(0, 0, heightMap.width, heightMap.height), new Vector2(0, 0));
			mapView.sprite = heightMapSprite;
		}
	}

	/// <summary>
	/// Turns on only the button at index and turns off all others; an index outside the list turns
	/// every button off.
	/// </summary>
	public void setIndexForSegmentControl (int index, List<GNToggleButton> segmentControl) {
		for (int i = 0; i < segmentControl.Count; i++) {
			GNToggleButton button = segmentControl[i];
			
			if (i == index) {
				button.setIsToggled(true);
			}
			else {
				button.setIsToggled(false);
			}
		}
	}

	/// <summary>
	/// positionPercents are fractions of the screen size; y is flipped with 1 − y before it is
	/// compared with the map's top edge.
	/// </summary>
	public void mapViewTouched (Vector2 positionPercents) {
		if (canTap == false) return;
		canTap = false;

		StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.3f, () => {
			// Subtracting 1024, half the crosshair's 2048 size, centres the crosshair image on the
			// tap horizontally.
			StartCoroutine(UIKit.animateToCGPoint(GNConstants.ScreenWidth()*positionPercents.x-1024, GNConstants.ScreenHeight()*positionPercents.y + (1024 - GNConstants.ScreenHeight()), 0.3f, crosshairs.transform, true));
		}, () => {
			// This reduces to (tap x in points − map left) / map width. With the 1080-wide map at
			// x 28 on a 1136 screen, a tap at 568 gives (568 − 28) / 1080 = 0.5. Y is worked out
			// the same way, measured from the top with the magnitude of top().
			float mapPercentX = (positionPercents.x - mapView.gameObject.left()/GNConstants.ScreenWidth()) * (GNConstants.ScreenWidth()/mapView.gameObject.width());
			float mapPercentY = ((1-positionPercents.y) - Mathf.Abs(mapView.gameObject.top())/GNConstants.ScreenHeight()) * (GNConstants.ScreenHeight()/mapView.gameObject.height());
			
			// The popups below treat 1 as underwater and 2 as too close to another site; any other
			// value opens the naming popup.
			int validLocation = 0;
			if (isColony) {
				validLocation = GNCurrentGame.canFoundCityAtCoordinatesXAndY(mapPercentX, mapPercentY);
			}
			else {
				validLocation = GNCurrentGame.canFoundOutpostAtCoordinatesXAndY(mapPercentX, mapPercentY);
			}
			
			// Elevation is the site's elevation fraction times elevationRange, less sea level. The
			// unit divisors below imply centimetres: 1,234,567 shows "12 km" and 5,000 shows "50
			// m". Zero or negative values fall through to the cm text.
			double elevation = GNSite.elevationForXPositionAndYPosition(mapPercentX, mapPercentY)*GNCurrentGame.elevationRange-GNCurrentGame.seaLevel();
			string elevationString = String.Empty;
			if (elevation > 100000) {
				elevationString = GNLocalization.stringForKey("%@ km above sea level", (elevation/100000).ToString("N0"));
			}
			else if (elevation > 100) {
				elevationString = GNLocalization.stringForKey("%@ m above sea level", (elevation/100).ToString("N0"));
			}
			else {
				elevationString = GNLocalization.stringForKey("%@ cm above sea level", elevation.ToString("N0"));
			}
			
			// Map x 0..1 maps to longitude −180..180, and y 0..1 maps to latitude −90..90. For
			// example, x 0.75 gives 90°E and y 0.25 gives −45, shown as 45°N.
			float METlongitude = (mapPercentX * 360) - 180;
			float METlatitude = (mapPercentY * 180) - 90;
			
			string longitudeSuffix = GNLocalization.stringForKey("E");
			if (METlongitude < 0) longitudeSuffix = GNLocalization.stringForKey("W");
			string latitudeSuffix = GNLocalization.stringForKey("N");
			// Latitude ≤ 0, the top half of the map, is labelled N, and positive latitude is
			// labelled S; exactly zero shows E and N.
			if (METlatitude > 0) latitudeSuffix = GNLocalization.stringForKey("S");
			
			if (validLocation == 1) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Invalid Location"));
				if (isColony) {
					popup.setSummary(GNLocalization.stringForKey("Colonies can't be built underwater. Choose a location for your colony that is above the current sea level."));
				}
				else {
					popup.setSummary(GNLocalization.stringForKey("Outposts can't be built underwater. Choose a location for your outpost that is above the current sea level."));
				}
				popup.setImage(GNCurrentGame.factionIcon());
				popup.setTapToDismiss(true);
				popup.show();
			}
			else if (validLocation == 2) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Invalid Location"));
				if (isColony) {
					popup.setSummary(GNLocalization.stringForKey("Colonies and outposts can't be built too close together. Choose a location for your colony that isn't so close to any other sites."));
				}
				else {
					popup.setSummary(GNLocalization.stringForKey("Colonies and outposts can't be built too close together. Choose a location for your outpost that isn't so close to any other sites."));
				}
				popup.setImage(GNCurrentGame.factionIcon());
				popup.setTapToDismiss(true);
				popup.show();
			}
			else {
				// Removes a naming popup left from an earlier tap, found by name, before a new one
				// is built.
				DestroyImmediate(GameObject.Find("GNPermissionPopup"));
				GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
				GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
				popup.init();
				if (isColony) {
					popup.setTitle(GNLocalization.stringForKey("Colony Name"));
				}
				else {
					popup.setTitle(GNLocalization.stringForKey("Outpost Name"));
				}
				popup.setYesTitle(GNLocalization.stringForKey("Build"));
				popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
				
				// The summary and image are removed to make room for the name label, input field
				// and coordinates label laid out below.
				Destroy(popup.summaryLabel.gameObject);
				Destroy(popup.imageView.gameObject);
				
				Text nameLabel = UIKit.addLabel(10, popup.popupView.height() / 4, popup.popupView.width() - 20, 30, popup.popupView.transform);
				nameLabel.color = Color.white;
				if (isColony) {
					nameLabel.text = GNLocalization.stringForKey("Input Colony Name:");
				}
				else {
					nameLabel.text = GNLocalization.stringForKey("Input Outpost Name:");
				}
				UIKit.setLabelSize(nameLabel, 17);
				nameLabel.GetComponent<LetterSpacing>().spacing = 0;
				
				// The input field comes from the InputField prefab in Resources and is prefilled
				// with the game's name suggestion.
				GameObject inputObject = GameObject.Instantiate(Resources.Load("InputField")) as GameObject;
				inputObject.transform.SetParent(popup.popupView.transform);
				
				UIKit.setToCGRect(new CGRect(50, nameLabel.gameObject.bottom() - 10, popup.popupView.width()-100, 30), inputObject.transform);
				
				InputField inputField = inputObject.GetComponent<InputField>();
				inputField.text = GNCurrentGame.cityNameSuggestion();
				inputField.gameObject.GetChildGameObject("Text").GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
				
				Text coordinatesLabel = UIKit.addLabel(10, inputObject.bottom() - 10, popup.popupView.width() - 20, 40, popup.popupView.transform);
				coordinatesLabel.color = Color.white;
				// Shows absolute degrees with hemisphere suffixes and the elevation text built
				// above.
				coordinatesLabel.text = GNLocalization.stringForKey("Coordinates: %.0f°%@, %.0f°%@\nElevation: %@", Mathf.Abs(METlatitude).ToString("N0"), latitudeSuffix, Mathf.Abs(METlongitude).ToString("N0"), longitudeSuffix, elevationString);
				UIKit.setLabelSize(coordinatesLabel, 14);
				coordinatesLabel.alignment = TextAnchor.UpperCenter;
				coordinatesLabel.GetComponent<LetterSpacing>().spacing = 0;
				
				// Clears any listeners already on the yes button before the build action is
				// installed.
				popup.yesButton.onClick.RemoveAllListeners();
				// Checks run in order: empty name, then a name already used by a colony or
				// outpost. Either failure shows an extra popup and leaves the naming popup open.
				// mapPercentX and mapPercentY are captured from this tap.
				popup.setYesBlock(() => {
					if (inputField.text.Length == 0) {
						GameObject popupObject2 = new GameObject("GNPopup", typeof(GNPopup));
						GNPopup popup2 = popupObject2.GetComponent<GNPopup>();
						popup2.init();
						popup2.setTitle(GNLocalization.stringForKey("Name Required"));
						if (isColony) {
							popup2.setSummary(GNLocalization.stringForKey("Please provide a name for the new colony."));
						}
						else {
							popup2.setSummary(GNLocalization.stringForKey("Please provide a name for the new outpost."));
						}
						popup2.setImage(GNCurrentGame.factionIcon());
						popup2.setTapToDismiss(true);
						popup2.show();
					}
					else if (GNCurrentGame.cityExistsWithName(inputField.text)) {
						GameObject popupObject2 = new GameObject("GNPopup", typeof(GNPopup));
						GNPopup popup2 = popupObject2.GetComponent<GNPopup>();
						popup2.init();
						popup2.setTitle(GNLocalization.stringForKey("Name Already Taken"));
						popup2.setSummary(GNLocalization.stringForKey("One of your colonies or outposts already has that name."));
						popup2.setImage(GNCurrentGame.factionIcon());
						popup2.setTapToDismiss(true);
						popup2.show();
					}
					else {
						// A colony charges newCityPrice and is added to the game. If the planet
						// cannot support fauna, it gets a level-1 population-decrease hab unit;
						// otherwise it starts with population 100.
						if (isColony) {
							print("MISSING CODE - Adjust tracking");
							GNCurrentGame.changeMoney(-1 * GNCurrentGame.newCityPrice());
							GNCity city = new GNCity(inputField.text, mapPercentX, mapPercentY);
							GNCurrentGame.cities.Add(city);
							if (!GNCurrentGame.canSupportFauna()) {
								city.facilities.Add(GNFacility.facilityOfTypeAndLevelInCity(GNFacilityType.GNFacilityTypePopulationDecreaseHabUnit, 1, city));
							}
							else {
								city.population = 100;
							}
							print("MISSING CODE - Fabric tracking");
						}
						else {
							print("MISSING CODE - Adjust tracking");
							// An outpost charges newOutpostPrice and is added with no other setup.
							GNCurrentGame.changeMoney(-1 * GNCurrentGame.newOutpostPrice());
							GNOutpost outpost = new GNOutpost(inputField.text, mapPercentX, mapPercentY);
							GNCurrentGame.outposts.Add(outpost);
							print("MISSING CODE - Fabric tracking");
						}
						
						// After a successful build, the popup closes and the game scene loads.
						popup.dismissPopup();
						goBack();
					}
				});
				popup.show();
			}
			
			// Runs as soon as the popup is shown, not when it closes, so the map accepts taps
			// again while a popup is open.
			canTap = true;
		}));
	}
	
	/// <summary>
	/// Polls every frame so the Escape key, which Android sends for its back button, leaves the
	/// screen.
	/// </summary>
	void Update () {
		AndroidBackButton ();
	}
	
	void AndroidBackButton () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			goBack ();
		}
	}
	
	/// <summary>
	/// Replaces this scene with GameViewController. The close button, the back key and a completed
	/// build all come here.
	/// </summary>
	public void goBack () {
		SceneManager.LoadScene("GameViewController");
	}
}
