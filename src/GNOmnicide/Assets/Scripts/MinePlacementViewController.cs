/*
 * Runs the mine-placement screen: the player moves a square scanner target over an outpost map,
 * and the screen reads how much of the chosen resource lies under it. Start builds every control
 * in code and then loads the saved resource choice. That choice sets distributionMap, whose green
 * channel under the target becomes currentScannerValue. Each frame, Update draws that value as a
 * jittering fill bar. Map touches, joystick touches and the focus slider all move or resize the
 * target and then re-sample the map. When the slider sits at its minimum, establishTapped checks
 * the site and the player's funds and then adds a GNMine to the outpost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Both the results bar and any new mine read from currentScannerValue, so it must be re-sampled
/// after every change to the target, the map or the resource.
/// </summary>
public class MinePlacementViewController : MonoBehaviour
{
	public Canvas mainCanvas;
	
	public GNGame GNCurrentGame;
	public GNOutpost outpost;
	
	/// <summary>
	/// Start overwrites this with the saved preference, so a value set in the inspector does not
	/// survive.
	/// </summary>
	public GNMineResource resourceType;
	
	/// <summary>
	/// These are the largest and smallest side lengths of the square target, in map points. The
	/// target starts at FocusSliderMax, and a mine can only be established at exactly
	/// FocusSliderMin.
	/// </summary>
	public float FocusSliderMax = 150f;
	public float FocusSliderMin = 30f;
	
	public Texture2D distributionMap;
	
	public Image mapView;
	public Image targetView;
	
	public Image joystick;
	public Image scannerField;
	public Image resultsView;
	
	public GameObject resourceButton;
	
	public Slider focusSlider;
	
	/// <summary>
	/// This is a random-walk offset in points, added to the results bar so it flickers. Update
	/// keeps it between -10 and 10.
	/// </summary>
	public float fluctuationChange;
	/// <summary>
	/// This is the mean green channel (0 to 1) of distributionMap under the target. It scales both
	/// the bar fill and the quantity of a new mine.
	/// </summary>
	public float currentScannerValue;
	
	/// <summary>
	/// The order of setup steps matters. chooseResourceID and updateCurrentScannerValue use
	/// resourceButton, mapView, targetView and outpost, so they run only after those are created.
	/// </summary>
	public void Start() {
		GNCurrentGame = AppDelegate.Instance.currentGame;
		
		outpost = (GNOutpost)AppDelegate.Instance.segueObjectValues["MinePlacementViewController.outpost"];

		// Back Button
		GameObject backButton = UIKit.addButton(0, 0, 44f, 44f, mainCanvas.transform);
		backButton.GetComponent<Text>().text = "X";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		backButton.GetComponent<Button>().onClick.AddListener(delegate () { goBack(); });
		
		// The map is square and as large as fits both the screen height and 70% of its width. For
		// example, on a 1920x1080 screen, min(1080, 1344) gives 1080.
		float mapSize = Mathf.Min(GNConstants.ScreenHeight(), GNConstants.ScreenWidth() * 0.7f);
		mapView = UIKit.addImage(0f, 0f, mapSize, mapSize, mainCanvas.transform);
		mapView.gameObject.setCenter(new Vector2(GNConstants.ScreenWidth() / 2f, GNConstants.ScreenHeight() / 2f));
		mapView.gameObject.addOutline(false);
		mapView.name = "mapView";
		// outpost.map receives the new image and returns the Image that the rest of the screen
		// uses, so later code must read mapView only after this reassignment.
		mapView = outpost.map(mapView);
		
		mapView.gameObject.AddComponent<SelectionInteractor>();
		
		// The target is a child of the map, so its left, center and frame are in map-local points.
		// Both the sampling and the mine position depend on this.
		targetView = UIKit.addImage(0f, 0f, FocusSliderMax, FocusSliderMax, mapView.transform);
		
		targetView.sprite = Resources.Load<Sprite>("Scanner_Target");
		targetView.gameObject.setCenter(new Vector2(mapView.gameObject.width() / 2f, mapView.gameObject.height() / 2f));
		
		// Results View
		
		float buttonsPanelWidth = GNConstants.ScreenHeight() / 3f;
		float mapLeft = mapView.gameObject.left() - 10f;
		// Side panels take the smaller of one third of the screen height and the free space left
		// of the map, less a 10-point margin.
		float framesWidth = mapLeft > buttonsPanelWidth ? buttonsPanelWidth : mapLeft;
		
		Text titleLabel = UIKit.addLabel(0f, 44f, mapLeft, 20f, mainCanvas.transform);
		titleLabel.color = Color.white;
		titleLabel.text = GNLocalization.stringForKey("SCANNING FOR:");
		titleLabel.GetComponent<LetterSpacing>().spacing = 0.5f;
		
		// The joystick is a square in the bottom-left corner, framesWidth on a side.
		joystick = UIKit.addImage(0f, GNConstants.ScreenHeight() - framesWidth, framesWidth, framesWidth, mainCanvas.transform);
		joystick.sprite = Resources.Load<Sprite>("Joystick");
		
		joystick.gameObject.AddComponent<SelectionInteractor>();
		
		float candidatesViewHeight = framesWidth * 0.75f;
		// The scanner field is 0.75 of framesWidth tall and is placed relative to the joystick's
		// top plus a 10-point gap.
		scannerField = UIKit.addImage(0f, joystick.gameObject.top() + candidatesViewHeight + 10f, framesWidth, candidatesViewHeight, mainCanvas.transform);
		
		scannerField.sprite = Resources.Load<Sprite>("Scanner_Results_Empty");
		scannerField.gameObject.addOutline();
		
		resultsView = UIKit.addImage(0f, 0f, scannerField.gameObject.width(), candidatesViewHeight, scannerField.transform);
		resultsView.sprite = Resources.Load<Sprite>("Scanner_Results_Full");
		
		// With a horizontal fill, Update can grow the full-results sprite from the left over the
		// empty one beneath it by setting fillAmount alone.
		resultsView.type = Image.Type.Filled;
		resultsView.fillMethod = Image.FillMethod.Horizontal;
		
		resultsView.gameObject.addOutline();
		
		// The button's height is the space between the title's bottom and the scanner field's top,
		// less 20 points, so it fills the gap in the left column.
		resourceButton = UIKit.addButton(0f, titleLabel.gameObject.bottom() - 10f, mapLeft, Mathf.Abs(scannerField.gameObject.top()) - Mathf.Abs(titleLabel.gameObject.bottom()) - 20f, mainCanvas.transform);
		// chooseResourceID replaces this text once the saved preference is loaded further down.
		resourceButton.GetComponent<Text>().text = GNMine.nameForResource(resourceType).ToUpper();
		resourceButton.GetComponent<LetterSpacing>().spacing = 1f;
		resourceButton.GetComponent<AWButton>().onClick.AddListener(delegate () { resourceTapped(resourceButton.GetComponent<AWButton>()); });
		UIKit.setLabelSize(resourceButton.GetComponent<Text>(), 18);
		
		// The joystick and scanner field keep their vertical positions but are centered
		// horizontally on the resource button.
		joystick.gameObject.setCenter(new Vector2(resourceButton.center().x, joystick.gameObject.center().y));
		scannerField.gameObject.setCenter(new Vector2(resourceButton.center().x, scannerField.gameObject.center().y));
		
		// Slider Panel
		
		Image sliderPanelView = UIKit.addImage(GNConstants.ScreenWidth() - mapLeft, 0f, mapLeft, GNConstants.ScreenHeight() - 54f, mainCanvas.transform);
		sliderPanelView.sprite = Resources.Load<Sprite>("Texture_Steel_Light");
		sliderPanelView.preserveAspect = false;
		sliderPanelView.name = "sliderPanel";
		
		Text focusLabel = UIKit.addLabel(0f, 10f, mapLeft, 20f, sliderPanelView.transform);
		focusLabel.text = GNLocalization.stringForKey("FOCUS");
		focusLabel.color = Color.black;
		
		Shadow focusShadow = focusLabel.gameObject.AddComponent<Shadow>();
		focusShadow.effectColor = Color.white;
		
		focusLabel.GetComponent<LetterSpacing>().spacing = 2f;
		
		// The slider length is the panel height minus the FOCUS label's extent and a 20-point
		// margin.
		float sliderHeight = sliderPanelView.gameObject.height() - Mathf.Abs(focusLabel.gameObject.bottom()) - 20f;
		
		GameObject sliderBase = GameObject.Instantiate(Resources.Load<GameObject>("MinePlacementSliderPrefab"));
		sliderBase.name = "Slider";
		sliderBase.transform.SetParent(sliderPanelView.transform);
		
		// sliderHeight is passed as the frame's width argument and 20 as its height.
		CGRect sliderFrame = new CGRect((mapLeft - 20f) / 2f, sliderPanelView.gameObject.height() - 10f, sliderHeight, 20f);
		UIKit.setToCGRect(sliderFrame, sliderBase.transform);
		
		focusSlider = sliderBase.GetComponent<Slider>();
		focusSlider.maxValue = FocusSliderMax;
		focusSlider.minValue = FocusSliderMin;
		// The target was created at FocusSliderMax size, so the slider starts at the maximum to
		// match it.
		focusSlider.value = FocusSliderMax;
		
		focusSlider.onValueChanged.AddListener(delegate (float value) { sliderChanged(focusSlider); });
		
		GameObject establishButton = UIKit.addGNButton(GNConstants.ScreenWidth() - mapLeft, GNConstants.ScreenHeight() - 44f, mapLeft, 44f, mainCanvas.transform);
		establishButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Establish Mine");
		establishButton.GetComponent<AWButton>().onClick.AddListener(delegate () { establishTapped(establishButton.GetComponent<AWButton>()); });
		
		// Load up everything
		
		resourceType = (GNMineResource)Archiver.LoadInt("GNPreferredResourceUDKey");
		chooseResourceID(resourceType);
		
		// Each existing mine stores x and y as fractions of the map size. The marker is created
		// off-map at -100 and then centered at fraction times map size.
		foreach(GNMine mine in outpost.modules) {
			Image marker = UIKit.addImage(-100f, -100f, 30f * GNConstants.GNPlanetSizeModifier, 30f * GNConstants.GNPlanetSizeModifier, mapView.transform);
			marker.sprite = Resources.Load<Sprite>("Icon_Outpost");
			marker.gameObject.setCenter(new Vector2((float)mine.x * mapView.gameObject.width(), (float)mine.y * mapView.gameObject.height()));
			
			Text mineLabel = UIKit.addLabel(marker.gameObject.left() - 20f, marker.gameObject.bottom(), marker.gameObject.width() + 40f, 15f, mapView.transform);
			mineLabel.text = mine.name() + " " + AWConstants.stringWithRomanNumeral(mine.level) + " (" + GNMine.symbolForResource(mine.resourceID) + ")";
			mineLabel.GetComponent<LetterSpacing>().spacing = 0f;
		}
		
		AppDelegate.Instance.tutorialStepWithTitleAndMessage(AppDelegate.TutorialSteps.TutorialStepMines,
			GNLocalization.stringForKey("Mine Placement"),
			GNLocalization.stringForKey("Alright, you're ready to place your first mine! Use the direction controls to move the scanner, and watch for a spike in the results on the left. When you've found a significant deposit, focus your scans using the slider on the right. When you've tightened your scan all the way down, you'll be able to tap 'Establish Mine' and place your first mine.\n\nFrom there, this mine will produce credits for you automatically until it is depleted. Feel free to establish multiple mines in the area, to increase your revenue stream.\n\nWhen you're done, place a mine and then return to the Main Menu."));

		// This repeats the sampling after the whole layout is in place. It relies on
		// distributionMap already being set by chooseResourceID above.
		updateCurrentScannerValue();
	}
	
	/// <summary>
	/// The button's name holds the resource index, written by resourceButtonForResource. Only
	/// resources present in resourceLog can be chosen. Any other choice opens a second popup and
	/// leaves the selection popup open.
	/// </summary>
	public void resourceTypeSelected(Button sender) {
		if (GNCurrentGame.resourceLog.Contains((GNMineResource)(sender.name.intValue()))) {
			chooseResourceID((GNMineResource)(sender.name.intValue()));
			// This dismisses the first GNPopup found under the canvas, which is taken to be the
			// resource-selection popup.
			mainCanvas.GetComponentInChildren<GNPopup>().dismissPopup();
			
		} else {
			GNMineResource mineChoice = (GNMineResource)(sender.name.intValue());
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			
			popup.setTitle(GNLocalization.stringForKey("Resource Unavailable"));
			popup.setSummary(GNLocalization.stringForKey("Before you can start building %@ mines, you have to research the necessary technology. You can begin that research from the Main Menu.",GNMine.nameForResource(mineChoice)));
			popup.setImage(Resources.Load<Sprite>("Icon_Science"));
			popup.setTapToDismiss(true);
			popup.show();
		}
	}
	
	/// <summary>
	/// This is the single path for changing resource. It updates the label, persists the choice,
	/// swaps in the resource's distribution map and re-samples it. The map is drawn from that
	/// texture only when an orbital surveyor satellite exists.
	/// </summary>
	public void chooseResourceID(GNMineResource resourceID) {
		resourceType = resourceID;
		resourceButton.GetComponent<Text>().text = GNMine.nameForResource(resourceType).ToUpper();
		Archiver.Save((int)resourceType, "GNPreferredResourceUDKey");
		
		distributionMap = outpost.distributionMapForResource((int)resourceType);
		updateCurrentScannerValue();

		if (GNCurrentGame.orbit.hasBuiltSatelliteOfType(GNSatelliteType.GNSatelliteTypeOrbitalSurveyor)) {
			// A sprite covering the whole texture replaces the map image. Clearing the material
			// means only the sprite tinted with the glow color is drawn.
			mapView.sprite = Sprite.Create(distributionMap , new Rect(0f, 0f, distributionMap.width, distributionMap.height), new Vector2(0f, 0f));
			mapView.color = GNConstants.GNColorBlueGlow;
			mapView.material = null;

			print("MISSING CODE - Overlay oceans on distribution map");
		}
	}
	
	/// <summary>
	/// This builds a fixed-size popup holding one button per resource index, 0 through 4. The
	/// summary and image views are destroyed because the buttons take their place.
	/// </summary>
	public void resourceTapped(AWButton sender) {
		GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
		GNPopup popup = popupObject.GetComponent<GNPopup>();
		popup.initWithSize(new CGSize(GNConstants.ScreenWidth() - 20f, 175f));
		
		popup.setTitle(GNLocalization.stringForKey("Resource Type"));
		Destroy(popup.summaryLabel.gameObject);
		Destroy(popup.imageView.gameObject);

		popup.name = "987";
		
		for(int i=0;i<5;i++) {
			GameObject resourceButton = resourceButtonForResource((GNMineResource)i);
			resourceButton.transform.SetParent(popup.popupView.transform);
			resourceButton.setTop(-25f);
			// The buttons sit in five equal columns across the screen width less 40 points. For
			// example, on a 1040-point screen each column is 200 points, so button 2 starts at
			// 410.
			resourceButton.setLeft(10f + ((GNConstants.ScreenWidth() - 40f) / 5f) * i);
		}
		
		popup.showWithInstantDismissal();
	}
	
	/// <summary>
	/// The button is first built under mainCanvas and reparented by the caller. Its tap passes the
	/// button itself to resourceTypeSelected, which reads the index back from the name.
	/// </summary>
	public GameObject resourceButtonForResource(GNMineResource resourceID) {
		
		float individualButtonWidth = (GNConstants.ScreenWidth() - 40f) / 5f;
		CGRect buttonFrame = new CGRect(20f, 30f, individualButtonWidth, 145f);
		
		GameObject majorButton = UIKit.addButton(buttonFrame.x, buttonFrame.y, buttonFrame.width, buttonFrame.height, mainCanvas.transform);
		// For indices 0 to 4, "N0" yields the plain digits "0" to "4", which resourceTypeSelected
		// parses back.
		majorButton.name = ((int)resourceID).ToString("N0");
		majorButton.GetComponent<AWButton>().onClick.AddListener(delegate () { resourceTypeSelected(majorButton.GetComponent<AWButton>()); });
		
		Text informalNameLabel = UIKit.addLabel(0f, buttonFrame.height - 40f, buttonFrame.width, 30f, majorButton.transform);
		informalNameLabel.text = GNMine.tagForResource(resourceID);
		informalNameLabel.GetComponent<LetterSpacing>().spacing = 1f;
		
		Text resourceNameLabel = UIKit.addLabel(0f, buttonFrame.height - 70f, buttonFrame.width, 20f, majorButton.transform);
		resourceNameLabel.text = GNMine.nameForResource(resourceID);
		resourceNameLabel.GetComponent<LetterSpacing>().spacing = 1f;
		
		Text symbolLabel = UIKit.addLabel(0f, 0f, buttonFrame.width, buttonFrame.height - 55f, majorButton.transform);
		symbolLabel.text = GNMine.symbolForResource(resourceID);
		symbolLabel.GetComponent<LetterSpacing>().spacing = 1f;
		UIKit.setLabelSize(symbolLabel, 50);
		
		// Resources not yet in resourceLog still get a tappable button, but all three labels are
		// drawn light gray.
		if (!GNCurrentGame.resourceLog.Contains(resourceID)) {
			informalNameLabel.color = Color.white.lightGray();
			resourceNameLabel.color = Color.white.lightGray();
			symbolLabel.color = Color.white.lightGray();
		}
		
		return majorButton;
	}
	
	/// <summary>
	/// The bar shows currentScannerValue plus jitter. For example, if the scanner field is 200
	/// points wide, the value is 0.4 and the offset is +5, the fill is 80 + 5 = 85 points, giving a
	/// fillAmount of 0.425.
	/// </summary>
	void Update() {
		// Close when back button on Android is pressed
		AndroidBackButton();
		
		// Results Bar
		
		float targetFillAmount = scannerField.gameObject.width() * currentScannerValue;
		
		fluctuationChange += ((float)AWConstants.AWRand(2) - 1f);
		fluctuationChange = (float)AWConstants.AWMinMax(-10f, fluctuationChange, 10f);
		
		targetFillAmount += fluctuationChange;
		// The fill in points is clamped to the field width before dividing, so fillAmount stays
		// between 0 and 1. resultsView was created with the field's width.
		targetFillAmount = (float)AWConstants.AWMinMax(0f, targetFillAmount, scannerField.gameObject.width());
		resultsView.fillAmount = targetFillAmount / resultsView.gameObject.width();
	}
	
	/// <summary>
	/// This converts the target's map-local frame into texture pixels, crops that region, and keeps
	/// its average green channel. For example, a 512-pixel texture on a 256-point map gives 2
	/// pixels per point, so a 30-point target covers 60 pixels.
	/// </summary>
	public void updateCurrentScannerValue() {
		float pixelsPerPoint = distributionMap.width / mapView.gameObject.width();
		
		// The x value is floored at 0. The y value is measured from the map's bottom, as map
		// height minus the magnitude of the target's bottom edge, and is capped at the texture
		// height.
		Rect cropRect = new Rect(Mathf.Max(0f, targetView.gameObject.left() * pixelsPerPoint), Mathf.Min(distributionMap.height, (mapView.gameObject.height() - Mathf.Abs(targetView.gameObject.bottom())) * pixelsPerPoint), targetView.gameObject.width() * pixelsPerPoint, targetView.gameObject.height() * pixelsPerPoint);
		Texture2D croppedView = distributionMap.cropAtRect(cropRect);
		
		Color average = croppedView.AverageColorFromTexture();
		// A new texture is made on every sample, including every joystick or slider event, so it
		// is destroyed right after averaging.
		Destroy(croppedView);
		this.currentScannerValue = average.g;
	}
	
	/// <summary>
	/// positionPercents are screen fractions with y measured upward. They are turned into fractions
	/// of sourceObject, with y flipped to run downward from its top. For example, on a 1000-wide
	/// screen, a 500-wide source at left 200 maps a touch at x 0.5 to (0.5 - 0.2) × 2 = 0.6.
	/// </summary>
	public void mapViewTouched(Vector2 positionPercents, GameObject sourceObject) {
		
		Vector2 touchPercents = new Vector2((positionPercents.x - (sourceObject.left() / GNConstants.ScreenWidth())) * (GNConstants.ScreenWidth() / sourceObject.width()), (1 - positionPercents.y - (Mathf.Abs(sourceObject.top()) / GNConstants.ScreenHeight())) * (GNConstants.ScreenHeight() / sourceObject.height()));
		
		// The center is clamped to half the target size from each map edge, so the whole target
		// stays on the map.
		targetView.gameObject.setCenter(new Vector2(
			(float)AWConstants.AWMinMax(targetView.gameObject.width() / 2f, touchPercents.x * mapView.gameObject.width(), mapView.gameObject.width() - targetView.gameObject.width() / 2f),
			(float)AWConstants.AWMinMax(targetView.gameObject.height() / 2f, touchPercents.y * mapView.gameObject.height(), mapView.gameObject.height() - targetView.gameObject.height() / 2f)
			));

		updateCurrentScannerValue();
	}
	
	/// <summary>
	/// The touch is converted to a fraction of the joystick as in mapViewTouched. Its offset from
	/// the joystick's center is scaled by maximumSpeed. A touch at the right edge (fraction 1)
	/// moves the target 2 points per call, and the center moves it nothing.
	/// </summary>
	public void joystickTouched(Vector2 positionPercents, GameObject sourceObject) {
		Vector2 touchPercents = new Vector2((positionPercents.x - (sourceObject.left() / GNConstants.ScreenWidth())) * (GNConstants.ScreenWidth() / sourceObject.width()), (1 - positionPercents.y - (Mathf.Abs(sourceObject.top()) / GNConstants.ScreenHeight())) * (GNConstants.ScreenHeight() / sourceObject.height()));

		float maximumSpeed = 4f;
		
		float xChange = (touchPercents.x - 0.5f) * maximumSpeed;
		float yChange = (touchPercents.y - 0.5f) * maximumSpeed;
		
		Vector2 currentCenter = targetView.gameObject.center();
		
		print(currentCenter.y + " / " + yChange);
	
		// The y step is subtracted because the flipped touch fraction grows downward. The result
		// is then clamped to keep the target inside the map, like a map touch.
		targetView.gameObject.setCenter(new Vector2(
			(float)AWConstants.AWMinMax(targetView.gameObject.width() / 2f, currentCenter.x + xChange, mapView.gameObject.width() - targetView.gameObject.width() / 2f),
			(float)AWConstants.AWMinMax(targetView.gameObject.height() / 2f, Mathf.Abs(currentCenter.y - yChange), mapView.gameObject.height() - targetView.gameObject.height() / 2f)
			));
		
		updateCurrentScannerValue();
		
	}
	
	/// <summary>
	/// The target is resized to the slider value around its previous center. Without restoring the
	/// center, a resize would shift it on the map.
	/// </summary>
	public void sliderChanged(Slider sender) {
		Vector2 currentCenter = targetView.gameObject.center();
		
		targetView.gameObject.setWidth(sender.value);
		targetView.gameObject.setHeight(sender.value);
		targetView.gameObject.setCenter(currentCenter);
		
		updateCurrentScannerValue();
	}
	
	public void establishTapped(AWButton sender) {
		// This is an exact float comparison, so placement is allowed only when the slider rests on
		// its minimum.
		if (focusSlider.value == FocusSliderMin) {
			double elevation = outpost.elevationAtRectFromFrame(targetView.gameObject.frame(), mapView.gameObject.frame());
			
			// This compares the elevation under the target with the game's ocean ratio. Any lower
			// site is rejected as underwater before any cost is checked.
			if (elevation < GNCurrentGame.oceanTotalRatio()) {
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Invalid Location"));
				popup.setSummary(GNLocalization.stringForKey("Mines can't be built underwater. Choose a location for your mine that is above the current sea level."));
				popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
				popup.setTapToDismiss(true);
				popup.show();
				
				return;
			}

			// The position is stored as fractions of the map size, matching how existing mines are
			// drawn in Start.
			float xPos = targetView.gameObject.center().x / mapView.gameObject.width();
            float yPos = targetView.gameObject.center().y / mapView.gameObject.height();

			foreach(GNMine mine in outpost.modules) {
				// The test is a square box, not a circle: a site is rejected only if both its x
				// and y distances to some mine are under MinMineRadius.
				if (Mathf.Abs(xPos - (float)mine.x) < GNConstants.MinMineRadius && Mathf.Abs(yPos - (float)mine.y) < GNConstants.MinMineRadius) {
					GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
					GNPopup popup = popupObject.GetComponent<GNPopup>();
					popup.init();
					popup.setTitle(GNLocalization.stringForKey("Invalid Location"));
					popup.setSummary(GNLocalization.stringForKey("Mines can't be built too close together. Choose a location for your new mine that isn't so close to any existing mine."));
					popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
					popup.setTapToDismiss(true);
					popup.show();
					
					return;
				}
			}
			
			// The price rises with the resource index. For example, index 2 costs three times
			// newModulePrice.
			double newPrice = outpost.newModulePrice() * (1 + (int)resourceType);
						
			if (GNCurrentGame.money >= newPrice) {
				
				GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
				GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Confirm Mine Placement"));
				popup.setSummary(GNLocalization.stringForKey("Constructing a %@ mine here will cost %@. Are you sure you want to proceed?",GNMine.lowercaseNameForResource(resourceType), GNConstants.GNFormatCurrency(newPrice)));
				popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
				
				popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
				// The confirm block captures xPos, yPos, elevation and newPrice from this tap. It
				// reads resourceType and currentScannerValue only when Confirm is pressed.
				popup.setYesBlock(delegate() {
					GNCurrentGame.changeMoney(-1.0 * newPrice);

					GNMine newModule = new GNMine(outpost, xPos, yPos);
					
					newModule.elevation = elevation;
					newModule.resourceID = resourceType;
					
					// Quantity is scanner value times the per-mine maximum. A fully green sample
					// (1.0) gives the whole maximum.
					newModule.resourceQuantity = currentScannerValue * GNMine.maxKgPerMine();
					newModule.resourceScarcity = currentScannerValue;

					outpost.modules.Add(newModule);
					
					print("MISSING CODE - Fabric and Adjust tracking");
					
					// The game is saved before leaving, so the new mine persists before the scene
					// changes.
					GNCurrentGame.saveGame();
					goBack();
				});

				popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
				popup.show();
			} else {
				// If credits are short, the fallback costs 1 plus the resource index in genesis
				// points. For example, index 0 costs 1 point, which selects the singular label.
				int plotCost = 1 + (int)resourceType;
				
				if (GNCurrentGame.genesisPoints >= plotCost) {
					GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
					GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
					popup.init();
					popup.setTitle(GNLocalization.stringForKey("Not Enough Credits"));
					popup.setSummary(GNLocalization.stringForKey("You do not have enough credits to begin construction. Adding an extra mine immediately will cost %d %@.\n\nAre you sure you want to continue?", plotCost.ToString("N0"), plotCost == 1 ? GNLocalization.stringForKey("Genesis Point") : GNLocalization.stringForKey("Genesis Points")));
					popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
					
					popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
					popup.setYesBlock(delegate() {
						GNCurrentGame.changeGenesisPoints(-1 * plotCost);
						GNMine newModule = new GNMine(outpost, xPos, yPos);
						
						newModule.elevation = elevation;
						newModule.resourceID = resourceType;
						
						newModule.resourceQuantity = currentScannerValue * GNMine.maxKgPerMine();
						newModule.resourceScarcity = currentScannerValue;
						
						outpost.modules.Add(newModule);
						
						print("MISSING CODE - Fabric and Adjust tracking");
						
						GNCurrentGame.saveGame();
						goBack();
					});
					
					popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
					popup.show();
				} else {
					GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
					GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
					popup.init();
					popup.setTitle(GNLocalization.stringForKey("Not Enough Genesis Points"));
					popup.setSummary(GNLocalization.stringForKey("Adding an extra mine now would cost %@ or %d %@, while you currently only have %d.", GNConstants.GNFormatCurrency(newPrice), plotCost.ToString("N0"), plotCost == 1 ? GNLocalization.stringForKey("Genesis Point") : GNLocalization.stringForKey("Genesis Points"), GNCurrentGame.genesisPoints.ToString("N0")));
					popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
					
					popup.setYesTitle(GNLocalization.stringForKey("Ok"));
					popup.setNoTitle(GNLocalization.stringForKey("Get More Genesis Points"));
					// Here the "No" button opens the genesis points store, while "Ok" only closes
					// the popup.
					popup.setNoBlock(delegate() {
						AppDelegate.Instance.showGenesisPointsStore();
					});
					popup.show();
				}
			}
		} else {
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup popup = popupObject.GetComponent<GNPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Mine Placement Unclear"));
			popup.setSummary(GNLocalization.stringForKey("In order to establish a new mine, you must focus your scans tightly. Pull the Focus slider down to its tightest level, and then choose a location for your new mine."));
			popup.setImage(Resources.Load<Sprite>("Icon_Outpost"));
			popup.setTapToDismiss(true);
			popup.show();
		}
	}
	
	#region Android Specific
	void AndroidBackButton()
	{
		// On Android the back button arrives as Escape, and releasing it leaves the screen the
		// same way the X button does.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			goBack();
		}
	}
	#endregion
	
	/// <summary>
	/// This loads the examine-city scene by name, which replaces this screen. The confirm blocks
	/// call it only after saving.
	/// </summary>
	public void goBack() {
		SceneManager.LoadScene("ExamineCityViewController");
	}
}
