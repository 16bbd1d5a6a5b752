/*
 * Drives the world-picker screen for one bundle of planets. Start reads the chosen section index
 * and that section's planet list from AppDelegate, then builds a row of small rotating globes with
 * screen-space name labels, sets the backdrop body for the section and lays out the bundle
 * purchase or completion line. A globe tap arrives in sceneTapped, which records indexTapped, sets
 * hasZoomedIn, animates the camera, backdrop and sun toward that globe and builds the detail
 * panel, start button and saved-games list; goBack reverses all of it or, when not zoomed, returns
 * to the bundle list. updateForPurchase serves both states and relies on planets, selectedSection,
 * indexTapped and startGameButton already being set, while saved-game rows open load and delete
 * popups and the share flow hides controls, captures the screen, hands the file to an Android
 * share chooser and restores them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Fabric.Answers;
using Tacticsoft;

/// <summary>
/// Acts as the delegate for the saved-games collection view, so row taps come back here through
/// didSelectRowInCollectionViewAtIndexPath; the overview and single-world states are told apart by
/// hasZoomedIn.
/// </summary>
public class OrbitSelectionViewController : MonoBehaviour, GNCollectionViewDelegate
{
	//
	// SCENE CONTENTS
	//

	public GNGame GNCurrentGame;

	/// <summary>
	/// Parent transform for every label, button and scroll view this screen creates at runtime;
	/// positions are given in GNConstants screen-width and screen-height units.
	/// </summary>
	public Canvas           mainCanvas;
	/// <summary>
	/// Tinted only for section 6, where it takes a warm color; other sections leave it as it is in
	/// the scene.
	/// </summary>
	public Light            sunLight;
	/// <summary>
	/// Backdrop body: Start swaps its texture per section and Update spins it about the vertical
	/// axis at 3 degrees per second.
	/// </summary>
	public GameObject       sunSphere;
	/// <summary>
	/// Repositioned only for section 2, so the rings sit beside the Saturn backdrop.
	/// </summary>
	public GameObject       saturnRings;
	/// <summary>
	/// Bundle index copied from the segue value in Start; it drives the backdrop, label offsets,
	/// purchase text, TRAPPIST gating and the share title.
	/// </summary>
	public int              selectedSection;
	/// <summary>
	/// Index into planets and miniGlobes of the last tapped globe; it stays 0 until the first tap,
	/// and updateForPurchase reads planets[indexTapped] whenever startGameButton exists.
	/// </summary>
	public int              indexTapped;
	/// <summary>
	/// True while the detail view for one world is open; sceneTapped ignores taps while it is set,
	/// and goBack uses it to choose between zooming out and leaving the scene.
	/// </summary>
	public bool             hasZoomedIn;
	/// <summary>
	/// Planet names for the section in display order; globe index, label index and indexTapped all
	/// share this order.
	/// </summary>
	public List<string>     planets;
	/// <summary>
	/// One WorldSphere per planet, added in the same order as planets, so an index means the same
	/// world in both lists.
	/// </summary>
	public List<WorldSphere>miniGlobes;
	/// <summary>
	/// sharePlanet replaces this text with the section title for the screenshot, and the share
	/// coroutine puts "SELECT WORLD" back.
	/// </summary>
	public Text             headerLabel;
	/// <summary>
	/// Exists only when the bundle is owned; updateForPurchase destroys and recreates it on each
	/// call.
	/// </summary>
	public Text             completionLabel;
	public Text             planetNameLabel;
	public Text             planetDifficultyLabel;
	public Text             subtitleLabel;
	/// <summary>
	/// Full-screen container for the name labels with its own CanvasGroup, so the whole row can
	/// fade as one during zoom while each label runs its own staggered fade-in.
	/// </summary>
	public GameObject       planetNamesRow;
	/// <summary>
	/// Scroll view instantiated from a prefab on each zoom-in; goBack fades it out.
	/// </summary>
	public GameObject       planetDesc;
	/// <summary>
	/// Bundle purchase button, destroyed and rebuilt by each updateForPurchase call; it stays
	/// absent when the bundle is owned or the section is 4.
	/// </summary>
	public AWButton         purchaseButton;
	/// <summary>
	/// Created on each zoom in sceneTapped; updateForPurchase rebinds its listeners and text to the
	/// tapped world.
	/// </summary>
	public AWButton         startGameButton;
	public Image            background;
	/// <summary>
	/// Host object for the SavedGamesCollectionViewController of the current zoom; goBack destroys
	/// it after its fade.
	/// </summary>
	public GameObject       collectionView;
	/// <summary>
	/// One name label per globe, in the same order as miniGlobes.
	/// </summary>
	public List<Text>       nameLabels;

	//
	// MonoBehaviour FUNCTIONS
	//

	void Start () {
		// Alias current game
		GNCurrentGame = AppDelegate.Instance.currentGame;

		// Setup variables
		selectedSection = AppDelegate.Instance.segueIntValues["OrbitSelectionViewController.selectedSection"];
		// Starts in the overview state; the first globe tap in sceneTapped sets it.
		hasZoomedIn     = false;

		// Add header label
		headerLabel = UIKit.addLabel( 0, 10, GNConstants.ScreenWidth(), 40, mainCanvas.transform );
		headerLabel.text           = GNLocalization.stringForKey( "SELECT WORLD" );
		headerLabel.name           = "Title";
		headerLabel.GetComponent<LetterSpacing>().spacing = 18;
		UIKit.setLabelFont( headerLabel, "Roboto-Thin" );
		UIKit.setLabelSize( headerLabel, 100 );

		// Add a back button
		GameObject backButton = UIKit.addButton( 0, 0, 44, 44, mainCanvas.transform );
		// A plain text "<" button that calls goBack, the same path the Escape key takes in Update.
		backButton.GetComponent<Text>().text = "<";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		backButton.GetComponent<Button>().onClick.AddListener( () => { goBack(); } );

		// Add share button
		GameObject shareButton = UIKit.addIconButton( GNConstants.ScreenWidth() - 54, 10, 44, 44, mainCanvas.transform );
		// The share button's sprite is loaded from Resources by name.
		shareButton.GetComponent<Image>().sprite = Resources.Load<Sprite>( "Button_Share" );
		shareButton.GetComponent<AWButton>().onClick.AddListener( () => { sharePlanet(); } );
		// sharePlanet and the share coroutine pass this same string to GetChildWithTag when hiding
		// and restoring controls, so the two must stay in step.
		shareButton.name = "923";

		// Create a PlanetNamesRow layer which will be used exclusive of the animations otherwise running
		// for each object's opacity.
		planetNamesRow = new GameObject( "PlanetNamesRow",
										 typeof(RectTransform),
										 typeof(CanvasRenderer),
										 typeof(CanvasGroup) );
		// Parented to the canvas first, then given a rectangle covering the full screen size, so
		// the name labels are laid out against the whole screen.
		planetNamesRow.transform.SetParent( mainCanvas.transform );
		UIKit.setToCGRect( new CGRect( 0, // Fill the whole canvas
									   0,
									   GNConstants.ScreenWidth(),
									   GNConstants.ScreenHeight() ),
						   planetNamesRow.transform );

		// Pull planets from wherever the HUB set them
		planets = AppDelegate.Instance.planetsInBundleAtIndex( selectedSection );

		// Add purchase button
		updateForPurchase();

		// Set up each mini-globe with MIN/MAX values for each variable.
		for( int i = 0; i < planets.Count; i++ ) {
			// Globe i, label i and the interactor's worldIndex i all refer to planets[i].
			string planetName = planets[i];
			
			//
			// Configure some planet data
			//
			WorldSphere sphere;
			// When a saved game exists, the globe's look comes from its stored levels; otherwise
			// the globe uses the defaults for that planet name.
			GNSavedGame savedGame = AppDelegate.Instance.mostRecentSavedGameFromPlanet( planetName );
			if( savedGame != null ) {
				// ACTUAL VALUES
				double bioLevel    = savedGame.biosphereLevel;
				double atmoLevel   = savedGame.atmosphereLevel;
				double atmoColor   = savedGame.atmosphereColor;
				double oceanLevel  = savedGame.oceanLevel;
				double heatLevel   = savedGame.heatLevel;

				// Scaled a bit, for coolness
				sphere = gameObject.AddComponent<WorldSphere>();
				sphere.shouldAddNormal = false;
				// Ice is derived as the inverse of heat, so a heatLevel of 0.25 gives an ice level
				// of 0.75 and a heatLevel of 1.0 gives none. Science is fixed at 0 and the site
				// list is empty, so the mini globe shows only terrain and atmosphere.
				sphere.Populate( aPlanetName:        		planetName,
								 aBioLevel:		(float)bioLevel,
								 aWaterLevel:    		(float)oceanLevel,
								 aIceLevel:    		1.0f - (float)heatLevel,
								 aCloudLevel:       (float)atmoLevel,
								 aCloudColorLevel:  		(float)atmoColor,
								 aScienceLevel:		0,
								 aSites:         		new List<GNSite>() );
				// The x position comes from positionForIteration, which spreads the globes evenly
				// along the row; y and z stay 0.
				sphere.Move( new Vector3( positionForIteration(i), 0, 0 ) );
				sphere.RotationSpeed = 3;
				sphere.SetScaleForPlanet( 0.3f );
			} else {
				sphere = gameObject.AddComponent<WorldSphere>();
				sphere.shouldAddNormal = false;
				// Placement, rotation speed and 0.3 scale match the saved-game branch; only the
				// surface data differs.
				sphere.PopulateWithDefaultValues( planetName );
				sphere.Move( new Vector3( positionForIteration(i), 0, 0 ) );
				sphere.RotationSpeed = 3;
				sphere.SetScaleForPlanet( 0.3f );
			}

			// Rotate the TRAPPIST-1 worlds
			if( selectedSection == 6 ) {
				// Section 6 turns each globe a quarter turn about the vertical axis.
				sphere.Rotate( new Vector3( 0, 90, 0 ) );
			}

			// Make the atmosphere tappable
			OrbitSelectionInteractor osi = sphere.atmoSphere.AddComponent<OrbitSelectionInteractor>();
			// The interactor sits on the atmosphere sphere and carries the index that matches
			// planets and miniGlobes for this globe.
			osi.worldIndex = i;

			// Track it
			miniGlobes.Add( sphere );
		}

		// Use Jupiter as the background body
		if( selectedSection == 1 ) {
			// Sections 1 to 4 swap only the main texture; section 6 and the Sun fallback also set
			// an emission color and map.
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_Jupiter") as Texture;
		}
		// Use Saturn as the background body and place its rings
		else if( selectedSection == 2 ) {
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_Saturn") as Texture;

			// The rings go to x -3.33, the same x that goBack animates the sun object back to.
			saturnRings.transform.position = new Vector3( -3.33f, 0.15f, 0 );
		}
		// Use Uranus as the background body
		else if( selectedSection == 3 ) {
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_Uranus") as Texture;
		}
		// Use Neptune as the background body
		else if( selectedSection == 4 ) {
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_Neptune") as Texture;
		}
		// Use TRAPPIST-1 as the background body
		else if( selectedSection == 6 ) {
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_TRAPPIST-1") as Texture;
			// The emission here is dimmer (0.4 grey) than for the Sun fallback (0.75 grey), and
			// the same texture doubles as the emission map.
			sunSphere.GetComponent<Renderer>().material.SetColor   ( "_EmissionColor", new Color(0.4f, 0.4f, 0.4f) );
            sunSphere.GetComponent<Renderer>().material.SetTexture ( "_EmissionMap",   Resources.Load("Planet_Background_TRAPPIST-1") as Texture );
            // The color is given in 256ths: 232/256 is about 0.906 red, 197/256 about 0.770 green
            // and 137/256 about 0.535 blue.
            sunLight.color = new Color( 232f/256f, 197f/256f, 137f/256f );
		}
		// Use the Sun as the background body
		else {
			// Sections 0, 5, 7 and any other value not matched above fall through to the Sun
			// backdrop.
			sunSphere.GetComponent<Renderer>().material.mainTexture = Resources.Load("Planet_Background_Sun") as Texture;
			sunSphere.GetComponent<Renderer>().material.SetColor   ( "_EmissionColor", new Color(0.75f, 0.75f, 0.75f) );
            sunSphere.GetComponent<Renderer>().material.SetTexture ( "_EmissionMap",   Resources.Load("Planet_Background_Sun") as Texture );
		}
		
		// Add Planet Name Labels
		nameLabels = new List<Text>();
		// Counts labels for the staggered fade delay and advances in step with i.
		int index  = 0;
		// Every label gets a 100-wide frame before setCenter moves it under its globe.
		double planetWidth = 100;

		// Iterates miniGlobes, which has the same count and order as planets, and reads each name
		// back from the globe.
		for( int i = 0; i < miniGlobes.Count; i++ ) {
			WorldSphere miniWorld = miniGlobes[i];
			
			string text   = miniWorld.planetName;
			// Placeholder y only; the real position comes from setCenter below.
			float yValue = 0;

			// The label is placed at x 44 first; setCenter below moves it under its globe.
			Text label    = UIKit.addLabel( 44, yValue, (float)planetWidth, 44, planetNamesRow.transform );
			label.text    = GNLocalization.stringForKey( text );
			UIKit.setLabelSize( label, 21 );

			nameLabels.Add( label );

			// Move to the planetSphere location
			Vector3 worldPosition  = miniWorld.planetSphere.transform.position;
			// Converts the globe's world position to viewport fractions (0 to 1 across the
			// screen), then scales those by the GNConstants screen size.
			Vector2 viewPortPoint  = Camera.main.WorldToViewportPoint( worldPosition );
			Vector2 proportionalXY = new Vector2( viewPortPoint.x * GNConstants.ScreenWidth(), viewPortPoint.y * GNConstants.ScreenHeight() );
			// For example, a viewport y of 0.5 on a 768-high screen gives 384, which is stored as
			// -384; the offsets below subtract from this value.
			proportionalXY.y = -1 * proportionalXY.y; // flip it for openXY transform

			// Saturn's labels sit 100 below the globe's point instead of 80.
			if( selectedSection == 2 ) {
				label.gameObject.setCenter( new Vector2( proportionalXY.x, 
														 proportionalXY.y - 100 ) );
			} else if( selectedSection == 6 ) {
				// Make the names aligned at different heights to fit better
				float extraSpace = 0;
				// Even-indexed TRAPPIST labels drop a further 25, so neighbours alternate between
				// 105 and 80 below their globes and long names are less likely to overlap.
				if( i % 2 == 0 ) {
					extraSpace = 25;
				}

				label.gameObject.setCenter( new Vector2( proportionalXY.x, 
														 proportionalXY.y - 80 - extraSpace ) );
			} else {
				// Every other section uses an offset of 80.
				label.gameObject.setCenter( new Vector2( proportionalXY.x, 
														 proportionalXY.y - 80 ) );
			}

			// Check if the world is available
			if( !Archiver.LoadList("GNAvailablePlanets").Contains(text) ) {
				// A world missing from the saved GNAvailablePlanets list gets a mid-grey label;
				// the list is reloaded for every label.
				label.color = new Color( 0.5f, 0.5f, 0.5f, 1 );
			}

			// Each fade lasts 0.5 s and starts after 0.5 + 0.4 × index seconds, so the first label
			// begins at 0.5 s, the second at 0.9 s and the third at 1.3 s.
			StartCoroutine( UIKit.FadeIn( label.gameObject, 0.5f, 0.5f + index * 0.4f ) );
			index = index + 1;
		}

		// Outline the next step
		highlightMars();

		// Load the high detail maps shortly after
		StartCoroutine( OnSceneLoaded() );
	}

	/// <summary>
	/// Started as a coroutine at the end of Start; the 0.1 s wait delays the detail work until
	/// after at least one frame has shown the plain globes.
	/// </summary>
	IEnumerator OnSceneLoaded() {
		yield return new WaitForSeconds( 0.1f );

		// Make the planets beautiful and high detail!
		foreach( WorldSphere world in miniGlobes ) {
			// The globes were created with shouldAddNormal false, so their normal maps are added
			// here, each in its own coroutine.
			StartCoroutine( world.AddNormalMap(world.surfaceMaterial) );
		}
	}
	
	// Update is called once per frame
	void Update () {
		// check escape key
		if( Input.GetKeyUp(KeyCode.Escape) ) {
			// Unity also reports the Android back key as Escape, so the hardware key follows the
			// same path as the on-screen back button.
			goBack();
		}
		
		// Rotate the Sun
		sunSphere.transform.Rotate( Vector3.up, -3 * Time.deltaTime );
	}

	//
	// PROPERTY FUNCTIONS
	//

	public float spacing() {
		// Spreads the globes over a total width of 2.33 world units; with 5 planets the step is
		// 2.33 / 4 = 0.5825. With one planet the divisor would be 0, which is why
		// positionForIteration does not call this for a single world.
		return (2.33f) / (planets.Count - 1);
	}

	/// <summary>
	/// Positions run from x -1 to -1 + 2.33 = 1.33; with 5 planets they are -1, -0.4175, 0.165,
	/// 0.7475 and 1.33.
	/// </summary>
	public float positionForIteration( int iteration ) {
		// A lone planet is centered at 0 instead.
		if( planets.Count > 1 ) {
			return -1.0f + spacing() * iteration;
		} else {
			return 0;
		}
	}

	//
	// HELPER FUNCTIONS
	//

	public void updateForPurchase() {
		// Earlier widgets are destroyed first, so repeated calls from Start and from each zoom
		// leave at most one completion label and one purchase button.
		if( completionLabel ) {
			DestroyObject( completionLabel.gameObject );
		}
		
		if( purchaseButton ) {
			DestroyObject( purchaseButton.gameObject );
		}
		
		// An owned bundle shows a completion percentage at the bottom of the screen in place of a
		// purchase button.
		if( AppDelegate.Instance.hasPurchasedBundleAtIndex( selectedSection ) ) {
			completionLabel = UIKit.addLabel( 0, GNConstants.ScreenHeight() - 50, GNConstants.ScreenWidth(), 40, mainCanvas.transform );
			// The percentage is rounded with "N0" before it goes into the localized format, so
			// 66.7 shows as 67.
			completionLabel.text = GNLocalization.stringForKey( "COMPLETED: %.0f%%", AppDelegate.Instance.percentCompleteForBundle(selectedSection).ToString("N0") );
			UIKit.setLabelSize( completionLabel, 21 );
			UIKit.setLabelFont( completionLabel, "Roboto-Thin" );
			completionLabel.GetComponent<LetterSpacing>().spacing = 50; // letter space it
		} else {
			// No bundle for Neptune's single moon
			if( selectedSection != 4 ) {
				// Calculate the discount
				double y = planets.Count;
				// The discount is 100 divided by the number of planets, so 4 planets give 25 and 5
				// give 20; sections 0 and 6 replace this text below.
				double x = 1/y;
				double z = x * 100;
				
				// Add the button to the content
				GameObject button = UIKit.addButton( (GNConstants.ScreenWidth() - 175)/2, GNConstants.ScreenHeight() - 35, 200, 25, mainCanvas.transform );
				purchaseButton = button.GetComponent<AWButton>();
				// The section index rides on the button as its payload.
				purchaseButton.buttonObject = selectedSection;
				
				// Make it blue and intereting and not disgusting looking
				purchaseButton.GetComponent<Text>().resizeTextMinSize = 8;
				purchaseButton.GetComponent<LetterSpacing>().spacing = 5;
				// Section 6 shows the store price of its bundle product instead of a discount, and
				// section 0 always shows 50.
				if( selectedSection == 6 ) {
					// Trappist is unique
					purchaseButton.GetComponent<Text>().text = GNLocalization.stringForKey( "Buy Campaign (" + AppDelegate.Instance.localizedPriceForProductID("Bundle.Trappist") + ")" );
					UIKit.setLabelSize( purchaseButton.GetComponent<Text>(), 14 );
				} else if( selectedSection == 0 ) {
					// Solar System Bundle is always 50%
					purchaseButton.GetComponent<Text>().text = GNLocalization.stringForKey( "Buy Bundle (%.0f%% Off)", 50.ToString("N0") );
					UIKit.setLabelSize( purchaseButton.GetComponent<Text>(), 14 );
				} else {
					purchaseButton.GetComponent<Text>().text = GNLocalization.stringForKey( "Buy Bundle (%.0f%% Off)", z.ToString("N0") );
					UIKit.setLabelSize( purchaseButton.GetComponent<Text>(), 14 );
				}

				// Set it's name for detection later (seems useless, but is in reality most likely to break with prior format)
				purchaseButton.name = selectedSection.ToString("N0");
				purchaseButton.gameObject.addOutline( false );

				// Add button method
				purchaseButton.onClick.AddListener( () => {
					// The lambda reads the purchaseButton field when clicked, not when added, so
					// it passes whatever button that field holds at click time.
					AppDelegate.Instance.buyBundleTapped( purchaseButton );
				} );
			}
		}
		
		// Set only after a globe tap, so the call from Start skips the rest and
		// planets[indexTapped] is not read before a world has been chosen.
		if( startGameButton ) {
			// Listeners are cleared because this method runs again on every zoom and would
			// otherwise stack handlers; audioBlip is then the first handler each time.
			startGameButton.onClick.RemoveAllListeners();
			startGameButton.onClick.AddListener(() => {
				AppDelegate.Instance.audioBlip(); // in case of tutorial
			});
			
			// Availability comes from the saved GNAvailablePlanets list, not from bundle
			// ownership.
			if( Archiver.LoadList("GNAvailablePlanets").Contains(planets[indexTapped]) ) {
				// World is available, start a new game
				startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey( "NEW GAME" );
				startGameButton.onClick.AddListener(() => {
					newGameTapped();
				});

				// Special handles only for trappist set
				if( selectedSection == 6 ) {
					// Huanca is always playable; the other worlds require completing it first,
					// and Ostara requires all the others.
					if( planets[indexTapped] == "Huanca" ) {
						// Do nothing, continue normally.
					} else if( !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Huanca" ) ) {
						// In section 6, any world other than Huanca stays locked until Huanca has
						// a victory; the button is relabelled and disabled.
						startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey( "COMPLETE HUANCA" );
						startGameButton.setEnabled( false );
					} else if( planets[indexTapped] == "Ostara" && ( !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Damu" ) ||
																	 !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Aja" )  ||
																	 !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Ruaumoko" ) ||
																	 !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Asintmah" ) ||
																	 !AppDelegate.Instance.hasAchievedVictoryOnWorld( "Aranyani" ) ) ) {
						// Ostara also needs victories on all five of Damu, Aja, Ruaumoko, Asintmah
						// and Aranyani, and a single missing victory keeps it locked.
						startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey( "COMPLETE OTHER WORLDS" );
						startGameButton.setEnabled( false );
					}
				}
			} else {
				// Buy Campaign Mode for Trappist
				if( selectedSection == 6 ) {
					// For TRAPPIST an unavailable world offers the whole campaign at its store
					// price, and the method returns after naming the button, skipping the
					// single-world path below.
					startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey( "Buy Campaign (" + AppDelegate.Instance.localizedPriceForProductID("Bundle.Trappist") + ")" );
					startGameButton.onClick.AddListener(() => {
						AppDelegate.Instance.buyBundleTapped( startGameButton );
					});
					// The button takes the section index as its name, as the bundle purchase
					// button does above.
					startGameButton.name = selectedSection.ToString("N0");
					return;
				}

				// Show the price
				startGameButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey( "Buy World (%@)", AppDelegate.Instance.localizedPriceForProductID("Planets." + planets[indexTapped]) );
				// Other sections offer the single world at the store price of "Planets." plus its
				// name; the click goes to purchaseTapped, which reads the planet name from
				// buttonObject.
				startGameButton.onClick.AddListener(() => {
					purchaseTapped( startGameButton );
				});
			}
		}
	}

	/// <summary>
	/// Shows the tutorial highlight only in section 0 and only when no saved games exist at all; it
	/// targets miniGlobes[4], so section 0 must hold at least five globes in that order.
	/// </summary>
	public void highlightMars() {
		// Mars step in the TERRESTRIAL PLANET category (selected == 0)
		if( selectedSection == 0 && AppDelegate.Instance.savedGamesList().Count == 0 ) {
			// Move to the next planetSphere location
			Vector3 worldPosition  = miniGlobes[4].planetSphere.transform.position;
			// Same viewport-to-screen conversion and y flip as the name labels in Start.
			Vector2 viewPortPoint  = Camera.main.WorldToViewportPoint( worldPosition );
			Vector2 proportionalXY = new Vector2( viewPortPoint.x * GNConstants.ScreenWidth(), viewPortPoint.y * GNConstants.ScreenHeight() );
			proportionalXY.y = -1 * proportionalXY.y; // flip it for openXY transform

			float size = 40;
			// The frame is 80 by 80 (size 40 doubled), with its origin shifted 40 from the globe's
			// screen point on each axis.
			StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame( new CGRect( proportionalXY.x - size,
																					  proportionalXY.y + size,
																					  size * 2,
																					  size * 2 ) ) );
		}
	}

	// Tap
	public void sceneTapped( int worldIndex ) {
		// The blip plays for every tap, including one that is ignored because a world is already
		// open.
		AppDelegate.Instance.audioBlip();

		// Taps that arrive while a world is open are ignored until goBack clears hasZoomedIn.
		if( !hasZoomedIn ) {
			// Stored first because the labels, the description and updateForPurchase below all
			// read planets[indexTapped].
			this.indexTapped = worldIndex;
			hasZoomedIn = true;

			// Magnify on the selected world
			WorldSphere selectedWorld = miniGlobes[indexTapped];
			// The camera, backdrop and sun all move over the same one second, keeping the three
			// animations in step.
			Transform selectedTransform = selectedWorld.planetSphere.transform;
			// The camera is centered 0.2 left of the globe at z -20 and scaled to 0.22; goBack
			// undoes this with x 0 and scale 1.
			StartCoroutine( GraphicExtensions.animatePosition( Camera.main.gameObject,
															   new Vector3( selectedTransform.position.x - 0.2f, 0, -20 ),
															   1f ) );

			StartCoroutine( GraphicExtensions.animateCameraScale( Camera.main,
															      0.22f,
															      1f ) );

			// Move the background image too
			StartCoroutine( GraphicExtensions.animatePosition( GameObject.Find( "Background Image" ),
															   new Vector3( selectedTransform.position.x - 0.2f, 0, 20 ),
															   1f ) );

			// The backdrop follows the camera to the same x and the same 0.22 scale, staying at z
			// 20 behind the globes.
			StartCoroutine( GraphicExtensions.animateScale( GameObject.Find( "Background Image" ),
															0.22f,
															1f ) );

			// Move the sun towards the left more
			StartCoroutine( GraphicExtensions.animatePosition( GameObject.Find( "sunSphere" ),
															   new Vector3( -3.75f, 0, 0 ),
															   1f ) );

			// Open up the content view like the other screens
			// add PLANET NAME keys and 28pts
			string planetName = planets[indexTapped];
			// The name and difficulty labels take the left 40% of the screen, less 44 on each
			// side.
			planetNameLabel                 = UIKit.addLabel( 44, 0, GNConstants.ScreenWidth() * 0.4f - 88, 44, mainCanvas.transform );
			// The name is upper-cased before lookup, so the localization key is "MARS" rather than
			// "Mars".
			planetNameLabel.text            = GNLocalization.stringForKey( planetName.ToUpper() );
			planetNameLabel.GetComponent<LetterSpacing>().spacing = 33; // letter space it
			UIKit.setLabelSize( planetNameLabel, 35 );
			UIKit.setLabelFont( planetNameLabel, "Roboto-Thin" );
			// All detail widgets fade in over 1 s with no delay, alongside the camera move.
			StartCoroutine( UIKit.FadeIn(planetNameLabel.gameObject, 1.0f, 0) );

			// add EASY/MEDIUM/HARD key and 14pts
			planetDifficultyLabel       = UIKit.addLabel( 44, planetNameLabel.gameObject.bottom(), GNConstants.ScreenWidth() * 0.4f - 88, 18, mainCanvas.transform );
			// difficultyForPlanet already returns a localized string, which passes through the
			// localizer once more here.
			planetDifficultyLabel.text  = GNLocalization.stringForKey( difficultyForPlanet(planetName) );
			planetDifficultyLabel.GetComponent<LetterSpacing>().spacing = 33; // letter space it
			UIKit.setLabelSize( planetDifficultyLabel, 27 );
			UIKit.setLabelFont( planetDifficultyLabel, "Roboto-Thin" );
			StartCoroutine( UIKit.FadeIn(planetDifficultyLabel.gameObject, 1.0f, 0) );

			// planetDesKey 14pts scroll view
			Vector2 size = new Vector2( GNConstants.ScreenWidth() * 0.4f - 20, GNConstants.ScreenHeight() - 250 );
			// A fresh scroll view is instantiated on every zoom, and goBack fades out this
			// instance.
			planetDesc = Instantiate( Resources.Load("ScrollTextViewPrefab") ) as GameObject;
			planetDesc.name = "ScrollTextView";
			planetDesc.transform.SetParent( mainCanvas.transform );
			// The text component is found under the prefab's first grandchild, so this depends on
			// the prefab's child order.
			planetDesc.transform.GetChild(0).transform.GetChild(0).GetComponentInChildren<Text>().text = GNLocalization.stringForKey( descriptionForPlanet(planetName) );
			// Sized to 40% of the screen width minus 20, and the screen height minus 250.
			planetDesc.transform.GetChild(0).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = size;
			// Placed just under the difficulty label, overlapping it by 5.
			UIKit.setToCGRect( new CGRect( 10, 
										   planetDifficultyLabel.gameObject.bottom() - 5, 
										   size.x, 
										   size.y ), 
							   planetDesc.transform );
			StartCoroutine( UIKit.FadeIn(planetDesc, 1.0f, 0) );

			// Add button at bottom of scroll view
			GameObject button = UIKit.addGNButton( 10, 
												   planetDesc.bottom() - 10, 
												   size.x, 
												   34f, 
												   mainCanvas.transform );
			// Must be assigned before updateForPurchase runs, because that method sets up the
			// start button only when this field is set.
			startGameButton             = button.GetComponent<AWButton>();
			// The planet name becomes the button's payload, which purchaseTapped later casts back
			// to a string.
			startGameButton.buttonObject = planetName;
			startGameButton.name = "startGameButton";
			// Rebuilds the purchase button and completion label and binds the start button to the
			// tapped world.
			updateForPurchase();
			StartCoroutine( UIKit.FadeIn(button, 1.0f, 0) );

			// add UNAVAILABLE
			// INCLUDE ALTERNATIVE disclaimers for Venus and Earth regarding Mars
			if( !Archiver.LoadList("GNAvailablePlanets").Contains(planetName) ) {
				// When Venus or Earth is unavailable, an extra line under the start button names
				// the other world whose colonization can also unlock it.
				if( planetName == "Venus" ) {
					subtitleLabel = UIKit.addLabel( 10, startGameButton.gameObject.bottom(), planetDesc.gameObject.width(), 34f, mainCanvas.transform );
					subtitleLabel.text = GNLocalization.stringForKey( "-- or successfully colonize Mars --" );
					UIKit.setLabelSize( subtitleLabel, 14 );
				} else if( planetName == "Earth" ) {
					subtitleLabel = UIKit.addLabel( 10, startGameButton.gameObject.bottom(), planetDesc.gameObject.width(), 34f, mainCanvas.transform );
					subtitleLabel.text = GNLocalization.stringForKey( "-- or successfully colonize Venus --" );
					UIKit.setLabelSize( subtitleLabel, 14 );
				}
			}

			// add the Saved Games
			collectionView = new GameObject();
			// A new GameObject hosts the saved-games list for this planet as a 44-high strip along
			// the bottom of the screen.
			collectionView.AddComponent<SavedGamesCollectionViewController>();
			collectionView.GetComponent<SavedGamesCollectionViewController>().planetName = planetName;
			collectionView.GetComponent<SavedGamesCollectionViewController>().SetupCollectionView( 10, 
																								   GNConstants.ScreenHeight() - 54,
																								   GNConstants.ScreenWidth() - 10,
																								   44 );
			// Routes row taps back to didSelectRowInCollectionViewAtIndexPath.
			collectionView.GetComponent<SavedGamesCollectionViewController>().collectionViewDelegate = this;

			// Hide the planet names before or along with the header/completion labels
			StartCoroutine( UIKit.FadeOut( planetNamesRow.gameObject, 1.0f, 0, false ) );
			// The list fades in during the same second in which the name row, header and
			// completion label fade out.
			StartCoroutine( UIKit.FadeIn( collectionView.GetComponent<SavedGamesCollectionViewController>().collectionView.gameObject, 1.0f, 0 ) );
			StartCoroutine( UIKit.FadeOut( headerLabel.gameObject, 1.0f, 0, false ) );
			// completionLabel exists only for an owned bundle.
			if( completionLabel ) {
				StartCoroutine( UIKit.FadeOut( completionLabel.gameObject, 1.0f, 0, false ) );
			}

			// Hide the purchase button, or move it
			if( purchaseButton ) {
				// Go away if already purchased
				if( Archiver.LoadList("GNAvailablePlanets").Contains(planetName) ) {
					// For an available world, the bundle button leaves along with the other
					// overview widgets.
					StartCoroutine( UIKit.FadeOut( purchaseButton.gameObject, 1.0f, 0, false ) );
				}
				// Otherwise move to stay with the new game button
				else {
					// Otherwise the button slides horizontally, keeping its y, until its center
					// lines up with the start button's center: x = start x + start width / 2 − own
					// width / 2.
					StartCoroutine( UIKit.animateToCGPoint( startGameButton.GetComponent<RectTransform>().anchoredPosition.x + startGameButton.GetComponent<RectTransform>().sizeDelta.x/2 - purchaseButton.GetComponent<RectTransform>().sizeDelta.x/2,
															purchaseButton.GetComponent<RectTransform>().anchoredPosition.y,
															1f,
															purchaseButton.transform ) );
				}
			}
		}
	}
	
	// Button Tapped
	public void newGameTapped() {
		// Uses indexTapped, so the new game is for the globe opened last.
		string planetName = planets[indexTapped];
		// The new GNGame is installed as current before the faction selection scene loads, and
		// that scene continues the setup.
		AppDelegate.Instance.setCurrentGame( new GNGame(planetName) );

		SceneManager.LoadScene( "NewGameFactionSelectionViewController" );
	}
	
	// Button tapped
	public void buyBundleTapped() {
		print("MISSING CODE - OrbitSelectionViewController.buyBundleTapped");
	}
	
	/// <summary>
	/// The sender's buttonObject must be a planet name string, as sceneTapped sets on
	/// startGameButton; any other payload makes the cast fail.
	/// </summary>
	public void purchaseTapped( AWButton sender ) {
		string planetName = (string)sender.buttonObject;
		
		// Trigger purchase popup for planet
		GameObject popupObject = new GameObject( "GNPermissionPopup", typeof(GNPermissionPopup) );
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
		// The width is the screen width minus 60, capped at 600, and the height is 200.
		popup.initWithSize( new CGSize( Mathf.Min(GNConstants.ScreenWidth() - 60, 600), 200 ) );
		popup.setTitle( planetName.ToUpper() );
		popup.setSummary( GNLocalization.stringForKey("Would you like to get one world, or unlock all playable worlds for 50% off and get all future worlds for free as well?\n\nHelp support an indie game developer, and unlock all worlds now!") );
		popup.setImage( null );
		popup.summaryLabel.alignment = TextAnchor.MiddleCenter;
		popup.setYesTitle( GNLocalization.stringForKey("Buy World") );
		// "Buy World" buys the single product named "Planets." plus the planet name, and the other
		// answer buys all planets at once.
		popup.setYesBlock(() => {
			AppDelegate.Instance.buyTapped( "Planets." + planetName );
		});
		popup.setNoTitle( GNLocalization.stringForKey("Buy All (50% Off)") );
		popup.setNoBlock(() => {
			AppDelegate.Instance.buyAllPlanetsTapped();
		});
		// A separate cancel button lets the user close the popup without buying.
		popup.addCancelButton();
		popup.show();
	}

	// Subtitle
	public string descriptionForPlanet( string planetName ) {
		// TERRESTRIAL PLANETS
		if( planetName == "Mercury" ) {
			// The planet name selects a fixed English text, which is also its localization key; a
			// name that no branch matches returns an empty string.
			return GNLocalization.stringForKey("Named for the quick-footed messenger of the classical Roman gods, the planet Mercury is a heat-blasted rock orbiting closer than any other to our Sun.\n\nWith a daily temperature cycle of over 700 K, Mercury experiences greater temperature extremes than any other body in the solar system. Interestingly, though, the planet spins so slowly that it would be possible to walk in twilight forever, keeping pace with the sunrise in the relatively mild pre-dawn temperatures.");
		}
		else if( planetName == "Venus" ) {
			return GNLocalization.stringForKey("With a surface temperature over 850 degrees Fahrenheit and an atmosphere thicker than ocean water, Venus is as close as we've ever come to discovering Hell.\n\nIn order to tame this nightmare, your first priorities will be to thin the atmosphere, cool the planet, and clear the skies. Only then will you be able to gather water on the surface, and begin planting the first seeds of life.");
		}
		else if( planetName == "Earth" ) {
			return GNLocalization.stringForKey("Earth is the cradle of civilization and the only known home of life in the universe, but it is under threat. Climate change is altering our planet rapidly, and the effects are accelerating.\n\nIn order to save our world, you must slow the increase of atmospheric gases and return the planet to a stable, sustainable pattern. Preferably, before any massive ecological die-offs or societal collapse.");
		}
		else if( planetName == "Moon" ) {
			return GNLocalization.stringForKey("The moment that Neil Armstrong first stepped foot onto the surface of the Moon, our eventual colonization became inevitable. Decades would pass without us ever revisiting after those first few missions, but humanity has finally returned.\n\nThe Moon is much smaller than a planet, so you'll need to manage the space for your colonies wisely. But with luck, you'll turn humanity's first step into our next home.");
		}
		else if( planetName == "Mars" ) {
			return GNLocalization.stringForKey("Before humanity even knew what the stars were, we dreamed of visiting Mars. The bright red light in the sky has always held a particular fascination for our species, and now we can finally call it home.\n\nMars was once very much like Earth, but since then the atmosphere has thinned, the water has been hidden away, and any life has long since disappeared. Begin by thickening the atmosphere and warming up the planet, and then you can set about re-introducing water, and eventually life.");
		}
		
		else if( planetName == "Io" ) {
			return GNLocalization.stringForKey("Io is named for one of the many lovers of Zeus in classical Greek mythology, and the moon has held a unique place in the development of modern science. Not only was it discovered by Galileo in 1610 and helped inspire the heliocentric model of the solar system, it was also used by the Danish astronomer Ole R\u00f8mer in 1676 to make the first measurement of the speed of light.\n\nCovered in over 400 active volcanoes, some of which spew sulfer over 500 kilometers into the sky, Io is painted in brilliant shades of yellow and red from the deposits of sulfer and other chemicals on its surface. Colonizing this moon will be a challenge, but one thing is certain: your colonists will never lack for dramatic vistas.");
		}
		else if( planetName == "Europa" ) {
			return GNLocalization.stringForKey("If life exists beyond Earth in our solar system, it could very well exist on Europa. Slightly smaller than Earth's Moon and blanketed by sheets of ice many kilometers thick, it is theorized that Europa also has a sub-surface ocean of liquid water, warmed by the tidal forces of Jupiter's gravity.\n\nAs a water world, Europa will pose unique challenges to the first colonists who land there. It will be up to you to determine whether to leave it as-is and live on top of the ice, or to melt it and risk flooding the whole world.");
		}
		else if( planetName == "Ganymede" ) {
			return GNLocalization.stringForKey("While all four of the Galilean moons are named for mythological lovers of the god Zeus, Ganymede is the only one to be named after a male, the beautiful son of King Tros of Troy. There are even reports that the Chinese astronomer Gan De might have witnessed Ganymede as early as 365 BC.\n\nThe largest moon in the entire solar system, Ganymede is even larger than the planet Mercury. This makes it ideal for colonization, as it provides plenty of space for our colonists and has, at 0.12 g, at least a workable gravity field.");
		}
		else if( planetName == "Callisto" ) {
			return GNLocalization.stringForKey("Craters are at home throughout the solar system, but nowhere more so than on the surface of Callisto: this moon has the oldest and most heavily cratered surface of any known planet or moon. Under the right terraforming circumstances, this could make for a particularly interesting (or a particularly difficult) landscape of lakes and ridges.\n\nThough less favorable than nearby Europa, Callisto is thought to contain a subsurface ocean that could harbor native life. It also has the lowest radiation levels of all the moons of Jupiter, so it makes a perfect place in which to begin our colonization of the Jupiter planetary system.");
		}
		
		else if( planetName == "Tethys" ) {
			return GNLocalization.stringForKey("With the lowest density of any major moon in the solar system, Tethys is likely composed almost entirely of water ice with very little rock. Its surface contains the usual craters, ridges, and cryovolcanoes you might expect from a body of its size and composition, with one notable impact crater being over 400 kilometers wide. To be honest, Tethys isn't a terribly exciting moon. It's a large, unusually pure snowball in space.\n\nAt least, that used to be true: after today, it will be your home.");
		}
		else if( planetName == "Dione" ) {
			return GNLocalization.stringForKey("Discovered in 1684 by Giovanni Domenico Cassini at the Paris Observatory, Dione is similar in many respects to its sister moon, Rhea. Both are ice worlds with high albedos and varied terrain, differing between their leading and trailing hemispheres.\n\nOne feature sure to draw some immigration and tourism are the icy cliffs on Dione, some of which are hundreds of meters tall. Already, your office is receiving requests from adventure-seekers wanting to climb or jump from the cliffs. But before they can arrive, they'll need somewhere to live.");
		}
		else if( planetName == "Rhea" ) {
			return GNLocalization.stringForKey("The second-largest of Saturn's moons, Rhea is also the second-smallest body in the solar system to have reached hydrostatic equilibrium, which among other things means that it has a differentiated core.\n\nThough often second-place, Rhea does have one potential claim to being absolutely unique in the solar system: several readings from the Cassini spacecraft in 2005 have indicated that Rhea might have its own system of rings, which would make it the only known moon to do so. Only future exploration, and the first-hand reports of your colonists, will be able to confirm this romantic idea.");
		}
		else if( planetName == "Titan" ) {
			return GNLocalization.stringForKey("With a mass greater than all of Saturn's other moons combined, Titan truly deserves its name. It is 50% larger and 80% more massive than Earth's Moon, it is larger than the planet Mercury, and it is the only moon in the solar system to have a significant atmosphere and stable pools of surface liquid.\n\nColonizing Titan will be a unique challenge, but there are significant attractions as well: in addition to its size and unbeatable views of Saturn, Titan's mix of high air pressure and low gravity make it possible to live the dream of Daedalus and Icarus, strapping wings onto your arms and flying by your own strength!");
		}
		else if( planetName == "Iapetus" ) {
			return GNLocalization.stringForKey("Known to early settlers as \"The Walnut of Saturn\", Iapetus is most recognizable for the tall ridge running most of the way around the moon along its equator, comprised of some of the tallest mountains in the entire solar system. Although at only 2% of Earth's gravity there isn't much need for a Space Elevator, such a prominent equatorial ridge would make for a perfect socket site if one were to be built.\n\nWe expect significant French immigration, as surface features of Iapetus are named after characters and places from the French epic poem, The Song of Roland. Though, given that Iapetus orbits almost three times farther out from Saturn even than Titan, immigration in general might be slower than usual.");
		}
		
		else if( planetName == "Miranda" ) {
			return GNLocalization.stringForKey("Miranda is a relatively unimpressive moon, a small body made mostly of water ice, but it does have one incredible feature: the single tallest cliff in the entire solar system, a sheer drop of over five kilometers. With the right equipment and Miranda's low gravity, a base jumper would be falling for almost 20 minutes before they reached the ground.\n\nColonizing Miranda will be difficult, but for such a tiny moon so far away from the Sun, we've already got an extensive waiting list of potential colonists. Start building Habs, and you'll be guaranteed to fill them.");
		}
		else if( planetName == "Ariel" ) {
			return GNLocalization.stringForKey("Following the pattern of naming the moons of Uranus after characters from English literature, Ariel is actually named after two: a sky spirit in both Alexander Pope's 'The Rape of the Lock' and Shakespeare's 'The Tempest'.\n\nIt is an frigid world comprised of roughly equal parts ice and rock, with a surface relatively free of craters, indicating that it was completely resurfaced some time in its history. It is a world of extremes (daylight on each side of the moon lasts for 42 Earth-years), but it is a challenge your colonists are eager to overcome.");
		}
		else if( planetName == "Umbriel" ) {
			return GNLocalization.stringForKey("Umbriel is a world of craters. Some are mere meters wide, while others stretch to over 200 kilometers. A never-ending landscape of ice and rock, covered in craters. Even the most prominent surface feature, a large deposit of an unknown white substance, lines the inside of an enormous crater along the equator.\n\nThis makes Umbriel a perfect world for Hab Domes, as the craters make for the ideal foundation in which to build the first colonies, but if your goal is terraforming you're in for a world of lakes. Be sure to keep careful control of the sea level, or you might flood your colonies!");
		}
		else if( planetName == "Titania" ) {
			return GNLocalization.stringForKey("Titania is a Shakespeare lover's dream: drawing its name from the queen of the fairies in A Midsummer Night's Dream, every surface feature is named for a female character from one of the Bard's plays.\n\nMade of roughly equal parts rock and ice, Titania is the largest moon of Uranus and has a wide variety of craters, canyons, and scarps. We expect it to make a decent home for humanity, but building that home will be a challenge.");
		}
		else if( planetName == "Oberon" ) {
			return GNLocalization.stringForKey("Named for the king of the fairies in Shakespeare's A Midsummer Night's Dream, Oberon is the masculine mirror to its fellow moon Titania, with all of its features being named for male characters from Shakespeare's works.\n\nConsisting of roughly equal parts ice and rock, Oberon poses many of the same challenges as the other moons of Uranus: freezing temperatures, an over-abundance of ice, and low gravity making life difficult for the colonists. But no frontier is without its difficulties, and already people are signing up to follow you to Oberon.");
		}
		
		else if( planetName == "Triton" ) {
			return GNLocalization.stringForKey("Discovered in 1846 but not named for decades later, Triton draws its name from the Titan in Greek mythology that ruled the sea before the arrival of Poseidon (Neptune to the Romans) and the other Olympian gods.\n\nConsisting mainly of water ice and frozen nitrogen with a rocky core, Triton counts for 99.5% of the mass of all of Neptune's 14 moons. It is also one of the few moons in the Solar System known to be geologically active, meaning its surface is relatively young with sparse impact craters, and a complex geological history revealed in intricate cryovolcanic and tectonic terrains.");
		}
		
		
		// DWARF PLANETS
		//############################################################################################
		else if( planetName == "Ceres" ) {
			return GNLocalization.stringForKey("The largest object in the asteroid belt, Ceres was actually thought to be a planet before more and more objects were discovered in its orbit, leading to the discovery of the asteroid belt itself.\n\nA mix of ice and rock, Ceres is believed to have massive ice volcanoes on its surface, spraying ice up from the surface. It is believed by many that this effect produced the bright spots discovered by the Dawn spacecraft in 2015.");
		}
		else if( planetName == "Pluto" ) {
			return GNLocalization.stringForKey("Originally considered a full planet by many people, Pluto was ultimately classified as a dwarf planet in 2006 when the International Astronomical Union set down the official conditions for planethood, because it had not \"cleared the neighborhood\" around its orbit.\n\nSince the early days of interplanetary colonization Pluto has been a goal for many people, but its frigid conditions and distant orbit made it a challenge. It is up to you to rise to meet that challenge.");
		}
		else if( planetName == "Charon" ) {
			return GNLocalization.stringForKey("The largest of five moons of Pluto, Charon is a very large moon in comparison to its parent body: it has half the diameter and one eighth the mass of Pluto, making it look almost more like a binary planetary system than a planet and moon.\n\nIn September 2016, astronomers announced that the reddish-brown cap of the north pole of Charon is composed of tholins, organic macromolecules that may be essential ingredients of life. This is one of many mysteries your colonists will be able to investigate upon arrival.");
		}		
		else if( planetName == "Makemake" ) {
			return GNLocalization.stringForKey("Originally discovered shortly after Easter in 2005, Makemake was given the codename 'Easterbunny' while researchers investigated its existence and properties.\n\nUpon realizing that it was a dwarf planet the scientists named it Makemake, after the creator of humanity and god of fertility in the mythos of the Rapa Nui, the native people of Easter Island, to preserve the object's connection with Easter.");
		}
		else if( planetName == "Eris" ) {
			return GNLocalization.stringForKey("Originally considered to be a tenth planet because it appeared larger than Pluto, Eris is the most massive and second-largest dwarf planet known in the Solar System.\n\nIts surface is a cracked and shattered mess, in keeping with it being named after the goddess of chaos and strife. It will be a difficult world to colonize, but then that's never stopped you before.");
		}
		else if( planetName == "Sedna" ) {
			return GNLocalization.stringForKey("Orbiting at almost three times the distance of Neptune's orbit from the Sun, Sedna is quite large for its orbital neighborhood and easily recognizable as one of the reddest worlds in the outer Solar System.\n\nWith an orbit taking 11,400 years to complete, many scientists believe that Sedna was actually captured from a passing solar system by our Sun's gravity, or even that its orbit may be evidence for a large planet beyond the orbit of Neptune.");
		}
		
		// TRAPPIST
		//############################################################################################
		else if( planetName == "Damu" ) {
			// Each TRAPPIST world except Huanca shows its real description only after a Huanca
			// victory and shows the shared locked text before that, mirroring the start-button
			// gating in updateForPurchase.
			if( AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("A heat-blasted rock, Damu has no atmosphere to speak of and a brightly colored surface from its sulfur-rich crust. It will be a harsh (and smelly) world, but one that many still want to call home.\n\nInterestingly, our drones and unmanned probes have all lost contact shortly after landing, far faster than can be explained by the temperature. Watch out, as we have yet to explain what is destroying them so quickly.");
			} else {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			}
		}
		else if( planetName == "Aja" ) {
			if( AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("Even from the surface of Huanca, our colonists have admired the oceans of Aja. A patchwork of land and sea beneath thick orange clouds, this world makes for a very striking neighbor in the sky.\n\nIt's worth mentioning that we've discovered some unusual atmospheric fluctuations that we can't quite explain. Colonists would be advised to pay special attention to atmospheric composition until this effect is fully understood.");
			} else {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			}
		}
		else if( planetName == "Huanca" ) {
			// Huanca has no condition, matching its always-playable start button.
			return GNLocalization.stringForKey("Our new home. After eight generations in this hollowed-out asteroid, we have finally arrived at TRAPPIST-1.\n\nBegin by disembarking on Huanca. Our advance scans indicate that it is the most suitable to human life, and will make an excellent base from which to expand out into the rest of the system. From there, you can begin to explore TRAPPIST-1 and discover what mysteries lie within.");
		}
		else if( planetName == "Ruaumoko" ) {
			if( AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("A world almost entirely covered in water, Ruaumoko will require very careful land management until we can begin to lower the sea levels. Once we do, scans indicate that it will be a very suitable home for our colonists.\n\nPlease note: our sensors are detecting some anomalies with the exact sea level, making it difficult to measure. It's likely a problem with the sensors themselves, or else some as-yet unexplained tidal phenomenon, but you should still be careful when managing the seas on Ruaumoko.");
			} else {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			}
		}
		else if( planetName == "Asintmah" ) {
			if( AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("Playfully nicknamed 'the Doom Star' by colonists, Asintmah is dominated by a massive crater at its equator. The rest of the surface is ice and will prove challenging to manage, but we can be assured that whatever meltwater we create, it will head there first.\n\nOur unmanned probes report nothing out of the ordinary for an ice world like this, but it is worth mentioning that the only manned landing attempted so far resulted in the mysterious disappearance of all crew. Further investigaton is called for, but be cautious with your personnel.");
			} else {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			}
		}
		else if( planetName == "Ostara" ) { 
			// Ostara has three stages: locked until Huanca is won, then a waiting text until all
			// five other TRAPPIST worlds are won, then its final description.
			if( !AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			} else if( !AppDelegate.Instance.hasAchievedVictoryOnWorld("Damu")      ||
			           !AppDelegate.Instance.hasAchievedVictoryOnWorld("Aja")       ||
				       !AppDelegate.Instance.hasAchievedVictoryOnWorld("Ruaumoko")  ||
				       !AppDelegate.Instance.hasAchievedVictoryOnWorld("Asintmah")  ||
				       !AppDelegate.Instance.hasAchievedVictoryOnWorld("Aranyani") ) {
				return GNLocalization.stringForKey("Even after all we've learned of this system, none of our ships or scans has penetrated the atmosphere of Ostara.\n\nPerhaps the Tresuunak will be able to do so, but we dare not make the attempt until it is fully upgraded.\n\nContinue colonizing the system, and return when only this world remains.");
			} else {
				return GNLocalization.stringForKey("The Tresuunak has been completely upgraded, and our understanding of its technology has never been so complete. Ostara remains a mystery, but our engineers are increasingly confident that the Tresuunak can survive entry through the atmosphere.\n\nThis will be a dangerous journey, one that will likely require everything we've learned colonizing the worlds that came before. But with focus, determination, and a little luck, we might finally be able to tame TRAPPIST-1.");
			}
		}
		else if( planetName == "Aranyani" ) {
			if( AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca") ) {
				return GNLocalization.stringForKey("A frozen snowball littered with craters, Aranyani is the outermost world in the TRAPPIST-1 system.\n\nFrankly, we don't know much about this ice world, because each time we send probes to explore its surface they seem to short out upon entering orbit. Physically they remain fine as far as we can tell, but something about the planet seems to be erasing any software included in the probe, rendering them universally nonfunctional.");
			} else {
				return GNLocalization.stringForKey("We hope eventually to colonize all the worlds in this system, but first we must establish a solid foothold.\n\nOur generation ship contains supplies for colonizing Huanca, and only after we have successfully colonized that world can we attempt to tame the more hostile planets near it.\n\nComplete your colonization of Huanca before attempting to land on this world.");
			}
		}
		
		// FICTIONAL
		//############################################################################################
		else if( planetName == "Bacchus" ) {
			return GNLocalization.stringForKey("Bacchus is a beautiful world of unexpected colors and rock formations, created by the unique composition of the planet's crust and the gravitational influence of nearby planets.\n\nWe expect colonization to be fairly straightforward, following the Martian precedent. Be careful, however: every planet has its unique quirks, and this one is likely no different.");
		}
		else if( planetName == "Pontus" ) {
			return GNLocalization.stringForKey("The search for liquid water beyond Earth hit the jackpot with the discovery of Pontus, a world almost entirely covered in a single, planet-spanning ocean.\n\nEstablish a base on one of the few remaining islands. From there you can begin lowering the sea level, revealing new lands for colonization and ultimately a new world for humanity, from underneath the waves.");
		}
		else if( planetName == "Lethe" ) {
			return GNLocalization.stringForKey("Lethe was one of humanity's first successful colonies in another solar system. It was thriving, a jewel of our burgeoning galactic civilization, until ten years ago when the entire population, almost 50 million people, vanished.\n\nYou have been tasked with investigating the mass disappearance, and your ship is about to make landfall. Begin by establishing Habs in the abandoned colonies to get them up and running. From there you can begin to re-populate the planet, and try to figure out what happened.");	
		}
		else if( planetName == "Ragnarok" ) {
			return GNLocalization.stringForKey("Ragnarok is a huge world, over three times the size of Earth, incredibly rich with metals and minerals and in a perfect position around its star to harbor life.\n\nThe only catch: it's a hellish nightmare world blanketed with a crushing atmosphere full of smoke and poison gas, and the fractured surface is littered with glowing volcanic cracks created by its unstable core. Taming this world will be a true challenge.");
		}
		else if( planetName == "Boreas" ) {
			return GNLocalization.stringForKey("Lingering on the outer edge of its solar system, Boreas is the coldest world yet to be targeted for colonization, but you and your crew are ready to land and determined to make this world your home.\n\nMassive polar ice caps cover most of its surface, with only small amounts of exposed land around the equator. Start there, melting the ice as you go, but be careful of the resulting sea level increases!");
		}
		
		// All other scenes(?)
		return string.Empty;
	}

	// TERRESTRIAL PLANETS
	public string difficultyForPlanet( string planetName ) {
		// Each known world maps to EASY, MEDIUM or HARD, localized; an unknown name gives an empty
		// string.
		if( planetName == "Mercury" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Venus" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Earth" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Moon" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Mars" ) {
			return GNLocalization.stringForKey("EASY");
		}
		
		// MOONS OF JUPITER
		//############################################################################################
		else if( planetName == "Io" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Europa" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Ganymede" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Callisto" ) {
			return GNLocalization.stringForKey("EASY");
		}
		
		// MOONS OF SATURN
		//############################################################################################
		else if( planetName == "Tethys" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Dione" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Rhea" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Titan" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Iapetus" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		
		// MOONS OF URANUS
		//############################################################################################
		else if( planetName == "Miranda" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Ariel" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Umbriel" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Titania" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Oberon" ) {
			return GNLocalization.stringForKey("EASY");
		}
		
		// MOONS OF NEPTUNE
		//############################################################################################
		else if( planetName == "Triton" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		
		// DWARF PLANETS
		//############################################################################################
		else if( planetName == "Ceres" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Pluto" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Charon" ) {
			return GNLocalization.stringForKey("EASY");
		}		
		else if( planetName == "Makemake" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Eris" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Sedna" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		
		// TRAPPIST
		//############################################################################################
		else if( planetName == "Damu" ) {
			return GNLocalization.stringForKey("MEDIUM");
		} else if( planetName == "Aja" ) {
			return GNLocalization.stringForKey("MEDIUM");
		} else if( planetName == "Huanca" ) {
			return GNLocalization.stringForKey("EASY");
		} else if( planetName == "Ruaumoko" ) {
			return GNLocalization.stringForKey("MEDIUM");
		} else if( planetName == "Asintmah" ) {
			return GNLocalization.stringForKey("MEDIUM");
		} else if( planetName == "Ostara" ) {
			return GNLocalization.stringForKey("HARD");
		} else if( planetName == "Aranyani" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		
		// FICTIONAL
		//############################################################################################
		else if( planetName == "Bacchus" ) {
			return GNLocalization.stringForKey("EASY");
		}
		else if( planetName == "Pontus" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		else if( planetName == "Lethe" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Ragnarok" ) {
			return GNLocalization.stringForKey("HARD");
		}
		else if( planetName == "Boreas" ) {
			return GNLocalization.stringForKey("MEDIUM");
		}
		
		// All other scenes(?)
		return string.Empty;
	}
	
	//
	// COLLECTION VIEW
	//

	public void didSelectRowInCollectionViewAtIndexPath( CollectionView collectionView, IndexPath indexPath ) {
		// Obtain the game
		List<GNSavedGame> games = AppDelegate.Instance.savedGamesFromPlanet( planets[indexTapped] );
		// The row index is applied to savedGamesFromPlanet for the tapped planet, so the
		// collection's rows must follow that list's order.
		GNSavedGame game = games[indexPath.row];

		// Trigger tap to popup view controller
		// Ask if load or delete
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
        popup.init();
		popup.setTitle( game.planetName.ToUpper() );
		popup.setSummary( game.planetDesc );
		// The image is the faction sprite named after the numeric faction id, so faction 2 loads
		// "Faction_2".
		popup.setImage( Resources.Load<Sprite>("Faction_"+(int)game.factionID) );
		// Tap-outside dismissal is off, so the popup closes only through its buttons.
		popup.setTapToDismiss( false );
		popup.addCancelButton();
		popup.setYesTitle( GNLocalization.stringForKey("Load Game") );
		popup.setYesBlock( () => {
			// At this point we allow the user to transfer the saved games genesis points out
			int tGP = game.transferredGPs;
			// setCurrentGame must come first because the next two lines change
			// AppDelegate.Instance.currentGame; with 30 transferred points, both the point balance
			// and genesisPointsPurchased drop by 30.
			AppDelegate.Instance.setCurrentGame( game.game );
			AppDelegate.Instance.currentGame.changeGenesisPoints( -1*tGP );
			AppDelegate.Instance.currentGame.genesisPointsPurchased -= tGP;

			// Loading the game scene replaces this one, so the popup is not dismissed here.
			SceneManager.LoadScene( "GameViewController" );
		});
		popup.setNoTitle( GNLocalization.stringForKey("Delete") );
		popup.setNoBlock( () => {
			// Opens the delete confirmation for the same row, then closes this load popup.
			deleteGameTapped( indexPath.row );
			popup.dismissPopup();
		});
		popup.show();
	}

	/// <summary>
	/// Looks up the game by the same row index as the load popup, warns about purchased Genesis
	/// Points still inside it, and deletes only after Confirm.
	/// </summary>
	public void deleteGameTapped( int index ) {
		string planetName = planets[indexTapped];
		string summary = GNLocalization.stringForKey( "Are you sure you want to delete this game?" );
		List<GNSavedGame> games = AppDelegate.Instance.savedGamesFromPlanet( planetName );
		GNSavedGame game = games[index];
		// This reads transferrableGPs, a separate field from the transferredGPs used when loading.
		int tGP = game.transferrableGPs;
		// With 0 or fewer points the summary is just the question.
		if( tGP > 0 ) {
			// The count is formatted with "N0", so 1200 appears as "1,200" in locales that use
			// comma separators.
			string disclaimerString = GNLocalization.stringForKey( "NOTE: You have %d purchased Genesis Points in this game. If you delete it before transfering them, they will be lost. They can be transferred out by opening a new game, going to 'Get Genesis Points' from the Control Panel, and tapping 'Transfer.'", tGP.ToString("N0") );
			summary = summary + "\n\n" + disclaimerString;
		}

		// Show the ask popup saying are you sure
		GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
		GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
        popup.init();
		popup.setTitle( GNLocalization.stringForKey("Delete Game") );
		popup.setSummary( summary );
		popup.setImage( Resources.Load<Sprite>("Faction_"+(int)game.factionID) );
		popup.setTapToDismiss( false );
		popup.setYesTitle( GNLocalization.stringForKey("Confirm") );
		popup.setYesBlock( () => {
			// Deletes by gameID, then reloads the list so the removed row disappears.
			Archiver.DeleteGame( game.gameID );
			collectionView.GetComponent<SavedGamesCollectionViewController>().collectionView.ReloadData();

			popup.dismissPopup();
        });
        // Cancel has no handler attached.
        popup.setNoTitle( GNLocalization.stringForKey("Cancel") );
        popup.show();
	}

	// ANDROID BACK BUTTON
	void AndroidBackButton () {
		// check escape key
		if( Input.GetKeyUp(KeyCode.Escape) ) {
			goBack();
			return;
		}
	}
	
	// Back Button
	public void goBack() {
		// Opened new game
		if( hasZoomedIn ) {
			// Zoom back out
			hasZoomedIn = false;

			// Pull the planet back
			StartCoroutine( GraphicExtensions.animatePosition( Camera.main.gameObject,
															   new Vector3( 0f, 0f, -20 ),
															   1f ) );

			// Pull the camera back
			StartCoroutine( GraphicExtensions.animateCameraScale( Camera.main,
															   1f,
															   1f ) );

			// Move the background image too
			StartCoroutine( GraphicExtensions.animatePosition( GameObject.Find( "Background Image" ),
															   new Vector3( 0f, 0f, 20 ),
															   1f ) );

			// The backdrop returns to scale 1, undoing the 0.22 set in sceneTapped, while the
			// camera goes back to (0, 0, -20) and the sun to x -3.33.
			StartCoroutine( GraphicExtensions.animateScale( GameObject.Find( "Background Image" ),
															1f,
															1f ) );

			// Move the sun towards the back
			StartCoroutine( GraphicExtensions.animatePosition( GameObject.Find( "sunSphere" ),
															   new Vector3( -3.33f, 0, 0 ),
															   1f ) );

			// Fade in header
			StartCoroutine( UIKit.FadeIn( headerLabel.gameObject, 1.0f, 0 ) );
			// Fades back whichever completion label updateForPurchase built last.
			if( completionLabel ) {
				StartCoroutine( UIKit.FadeIn( completionLabel.gameObject, 1.0f, 0 ) );
			}

			// Hide the labels
			StartCoroutine( UIKit.FadeOut( planetNameLabel.gameObject, 1.0f, 0, true ) );
			// The detail widgets fade out with the last argument true, unlike the overview
			// widgets, which sceneTapped hid with false.
			StartCoroutine( UIKit.FadeOut( planetDifficultyLabel.gameObject, 1.0f, 0, true ) );
			StartCoroutine( UIKit.FadeOut( planetDesc, 1.0f, 0, true ) );
			StartCoroutine( UIKit.FadeOut( startGameButton.gameObject, 1.0f, 0, true ) );
			if( subtitleLabel != null ) {
				StartCoroutine( UIKit.FadeOut( subtitleLabel.gameObject, 1.0f, 0, true ) );
			}
			// Copied to a local so the delayed callbacks act on this zoom's list even if the field
			// is reassigned before they run.
			GameObject savedGamesView = collectionView;
			// Over one second the first callback fades the list out, and the second destroys both
			// the list's view and its host object.
			StartCoroutine( UIKit.animateWithDurationAnimationsCompletion( 1.0f,
																		   () => {
				StartCoroutine( UIKit.FadeOut( savedGamesView.GetComponent<SavedGamesCollectionViewController>().collectionView.gameObject, 1.0f, 0, false ) );
			},
			() => {
				Destroy( savedGamesView.GetComponent<SavedGamesCollectionViewController>().collectionView.gameObject );
				Destroy( savedGamesView );
			}));

			// Fade in planet names row
			StartCoroutine( UIKit.FadeIn( planetNamesRow.gameObject, 1.0f, 0 ) );

			// Fade in the purchase button if it's the purchase button OR animate it to it's LHS
			if( purchaseButton ) {
				// Already purchased the planet
				if( Archiver.LoadList("GNAvailablePlanets").Contains(AppDelegate.Instance.planetsInBundleAtIndex( selectedSection )[indexTapped]) ) {
					// The planet is looked up again through planetsInBundleAtIndex with
					// indexTapped; for an available world the bundle button faded out on zoom and
					// now fades back in.
					StartCoroutine( UIKit.FadeIn( purchaseButton.gameObject, 1.0f, 0 ) );
				}
				// Not yet purchased the planet
				else {
					// For an unavailable world the button had moved beside the start button, and
					// it slides back to its creation point ((width − 175) / 2, height − 35).
					StartCoroutine( UIKit.animateToCGPoint( (GNConstants.ScreenWidth() - 175)/2, 
															GNConstants.ScreenHeight() - 35,
															1f,
															purchaseButton.transform ) );
				}
			}
		} else {
			// With no world open, back leaves for the bundle list scene.
			SceneManager.LoadScene( "BundleListViewController" );
		}
	}

	//
	// SHARE
	//
	
	public void sharePlanet() {
		// In the main orbit selection scene, we need to hide a lot more things for the image
		if( Camera.main.orthographicSize < 1 ) {
			// sceneTapped animates the camera scale to 0.22 and goBack animates it back to 1, so a
			// size under 1 is taken as the zoomed view, where the start button and difficulty
			// label are also hidden for the capture.
			UIKit.setOpacity( startGameButton.gameObject, 0 );
			UIKit.setOpacity( planetDifficultyLabel.gameObject, 0 );
		}
		// A small caption in the lower-right corner appears only for the screenshot; the share
		// coroutine destroys it through the name "tag".
		Text tag = UIKit.addLabel( GNConstants.ScreenWidth() - 105, GNConstants.ScreenHeight() - 10, 100, 10, mainCanvas.transform );
		tag.text = GNLocalization.stringForKey( "Made with TerraGenesis" );
		UIKit.setLabelSize( tag, 10 );
		tag.alignment = TextAnchor.LowerRight;
		tag.name = "tag";
		
		// These three controls are made invisible only for the capture, and screenShotTextSetUp
		// sets the same three back to opacity 1.
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag("Button"), 0 );
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag("923"), 0 );
		// The section string matches the name given to the bundle purchase button and, for
		// TRAPPIST, to the start button.
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag( selectedSection.ToString() ), 0 );

		// Sections 0 to 7 each have a title; any other value keeps "SELECT WORLD".
		string title = "SELECT WORLD";
		if( selectedSection == 0 ) {
			title = "Terrestrial Planets";
		} else if( selectedSection == 1 ) {
			title = "Moons of Jupiter";
		} else if( selectedSection == 2 ) {
			title = "Moons of Saturn";
		} else if( selectedSection == 3 ) {
			title = "Moons of Uranus";
		} else if( selectedSection == 4 ) {
			title = "Moon of Neptune";
		} else if( selectedSection == 5 ) {
			title = "Dwarf Planets";
		} else if( selectedSection == 6 ) {
			title = "TRAPPIST-1";
		} else if( selectedSection == 7 ) {
			title = "Fictional Planets";
		}
		// The header shows the section title while the screenshot is taken.
		headerLabel.text = GNLocalization.stringForKey( title.ToUpper() );

		// Capture and restoring happen in the coroutine, and the share event below is logged right
		// away, before the capture runs.
		StartCoroutine( screenShotTextSetUp() );

		// The "(Single)" name is chosen by the same orthographic-size test as above.
		string viewName = "OrbitSelectionViewController (Full)";
		if( Camera.main.orthographicSize < 1 ) { // oversize in full scene
			viewName = "OrbitSelectionViewController (Single)";
		}
        // Logs the share through Answers with the section title, the view name and device,
        // install-age, version and language details; days since install is the time from
        // Archiver.firstInstalled() to now.
        Answers.LogShare(
            "Android",
            title,
            viewName,
            null,
            new Dictionary<string, object>() {
                { "Device Type",       SystemInfo.deviceType.ToString() },
                { "Days Since Install", DateTime.Now.Subtract(Archiver.firstInstalled()).TotalDays },
                { "App Version",       Application.version.ToString() },
                { "Language",          Application.systemLanguage.ToString() },
                { "Android OS Version", SystemInfo.operatingSystem.ToString() }
            }
        );
	}

	// Capture the screen and share it, then restore the hidden elements.
	IEnumerator screenShotTextSetUp() {
		// Take a screenshot of the background
		ScreenCapture.CaptureScreenshot( "ShareScreenshot.png" );
		// The capture is requested first, and the coroutine waits 0.1 s before handing the file on
		// and restoring the hidden controls.
		yield return new WaitForSeconds( 0.1f );

		// Share screenshot
		print("MISSING CODE - get play store app key");
		// On device, Unity saves a screenshot with a relative name under
		// Application.persistentDataPath, so the same file name is joined to that folder here.
		string destination = Path.Combine( Application.persistentDataPath, "ShareScreenshot.png" );
		// Passes the file to ShareImage, which returns at once in the editor.
		ShareImage( destination, "World Select", "Terra Genesis", "Terra Genesis" );

		// Restore the hidden elements
		if( Camera.main.orthographicSize < 1 ) {
			// Uses the same zoomed-view test as sharePlanet, so the controls hidden there are
			// shown again.
			UIKit.setOpacity( startGameButton.gameObject, 1 );
			UIKit.setOpacity( planetDifficultyLabel.gameObject, 1 );
		}
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag("Button"), 1 );
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag("923"), 1 );
		UIKit.setOpacity( mainCanvas.gameObject.GetChildWithTag( selectedSection.ToString() ), 1 );
		// Removes the caption added for the screenshot.
		GameObject.Destroy( mainCanvas.gameObject.GetChildWithTag("tag") );

		// Remove the header's hidden text
		headerLabel.text = GNLocalization.stringForKey("SELECT WORLD");
	}

	/// <summary>
	/// Builds an Android ACTION_SEND intent carrying a PNG file URI plus subject, title and text
	/// extras, and starts it through a chooser from Unity's current activity.
	/// </summary>
	public void ShareImage(string imageFileName, string subject, string title, string message)
	{
		// Dont run it in editor
		if (Application.isEditor) {
			// The editor has no Android activity, so the method stops here.
			return;
		}

		// Actual code
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+imageFileName);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        // The type image/png matches the PNG written by ScreenCapture.
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Unity's player class exposes the running activity, which is used to start the chooser.
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Wrapping the intent in a chooser lets the user pick the target app each time.
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "TerraShare");
		currentActivity.Call("startActivity", chooser);
	}
}
