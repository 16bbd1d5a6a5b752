/*
 * Builds and runs the main game screen. Start lays out a header strip, the stat labels and the two
 * icon buttons, sets up the camera and issues the tutorial steps. updateMenuStats then runs every
 * two seconds. It copies the game's money, genesis points, year, habitability, population and
 * priority into those labels and reloads any open table views, which it finds by child tag.
 * refreshPlanetNode places the planet sphere and picks its spin speed. rightButtonTapped either
 * closes whichever sub-view is open or hides the overlay and enters a full-planet view. The alpha
 * of the CanvasGroups on priorityDesc and headerBar acts as shared state telling those methods
 * which mode the screen is in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
{

    //  ## Field Declaration
    //  ----
    //  `[private]`

    private float rotationRate = 0.5f;

    //  ## Field Declaration
    // ----
    //  `[public]`
    public Canvas mainCanvas;
    public GameObject pointLight;

    /// <summary>
    /// Assigned from AppDelegate in Start. Every other method reads it, so none of them may run
    /// before Start.
    /// </summary>
    public GNGame GNCurrentGame;

    /// <summary>
    /// Filled by refreshPlanetNode. A null value makes updatePlanetNode rebuild it.
    /// </summary>
    public WorldSphere planetSphere;

    /// <summary>
    /// Created in Start, replacing any value set in the Inspector. refreshPlanetNode reads the
    /// alpha of its CanvasGroup to tell whether the overlay has been faded out.
    /// </summary>
    public Image headerBar;

    public Text headerLabel;

    public GameObject headerLeftButtonObject;
    /// <summary>
    /// Animated credits counter. updateMenuStats restarts its count on every call.
    /// </summary>
    public AWCountingLabel headerLeftLabel;

    public GameObject headerRightButtonObject;
    public Text headerRightLabel;

    public GameObject headerButtonObject;

    /// <summary>
    /// All six labels are created in Start. The CanvasGroup alpha of priorityDesc is what
    /// rightButtonTapped tests to decide between closing a sub-view and entering planet view.
    /// </summary>
    public Text habitabilityTitle, habitabilityDesc, populationTitle, populationDesc, priorityTitle, priorityDesc;

    /// <summary>
    /// Not created here. Start reads its children "centerButton" and "leftButton" for tutorial
    /// highlight frames, and rightButtonTapped fades the whole field out.
    /// </summary>
    public GameObject hexField;

    public bool isRotatingWorld = false;

    /// <summary>
    /// When set, refreshPlanetNode turns the sphere toward this site, passing false to
    /// rotateToCityAnimated.
    /// </summary>
    public GNSite selectedCity;
    public bool newSiteIsColony;

    public GNSatelliteType selectedSatellite;

    public GNOrganism selectedOrganism;

    public GameObject rewardButton;


    // ## Method Declaration
    // ----
    //  `[Unity-Private]`
    private void Awake()
    {


    }

    // ## Method Declaration
    // ----
    //  `[Unity-Private]`
    private void Start()
    {

        // Input.multiTouchEnabled is a global Unity setting, so this affects every later scene
        // too, not only this screen.
        Input.multiTouchEnabled = false;

        // Overwrites the public field, so the game shown is always AppDelegate's current game.
        GNCurrentGame = AppDelegate.Instance.currentGame;


        // First off, let's put our header bar image on screen
        headerBar = UIKit.addImage(0, 0, GNConstants.ScreenWidth(), 20, mainCanvas.transform);

        // Black at half alpha, so the planet stays visible behind the header strip.
        headerBar.color = new Color(0f, 0f, 0f, .5f);
        // We'll probably want to add a text label as a child of the header
        headerLabel = UIKit.addLabel(GNConstants.ScreenWidth() / 6 * 2, 0, GNConstants.ScreenWidth() / 3, 20, headerBar.transform);

        // Placeholder only; the first updateMenuStats call replaces it with the planet name and
        // year.
        headerLabel.text = "MARS 2017";

        headerLabel.GetComponent<LetterSpacing>().spacing = 50f;

        UIKit.setLabelSize(headerLabel, 16);
        UIKit.setLabelFont(headerLabel, "Roboto-Light");

        // Starts at x 44 to leave room for the 44-wide left icon button, and is a third of the
        // screen wide minus those 44.
        headerLeftLabel = UIKit.addCountingLabel(44, 0, GNConstants.ScreenWidth() / 3 - 44, 20, headerBar.transform);

        headerLeftLabel.text = "10,000,000c";

        headerLeftLabel.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(headerLeftLabel, 12);
        UIKit.setLabelFont(headerLeftLabel, "Roboto-Light");

        // Begins at four sixths of the width, the right third, and is 44 narrower so it ends
        // before the right icon button at width minus 44.
        headerRightLabel = UIKit.addLabel(GNConstants.ScreenWidth() / 6 * 4, 0, GNConstants.ScreenWidth() / 3 - 44, 20, headerBar.transform);

        headerRightLabel.text = "20 GP";



        headerRightLabel.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(headerRightLabel, 12);
        UIKit.setLabelFont(headerRightLabel, "Roboto-Light");

        // A 30-high button across the full width, forwarding taps to AppDelegate.headerTapped with
        // itself as sender. It is added after headerBar, so it draws above it and receives the
        // raycast first.
        headerButtonObject = UIKit.addButton(0, 0, GNConstants.ScreenWidth(), 30, mainCanvas.transform);

        headerButtonObject.GetComponent<AWButton>().onClick.AddListener(delegate { AppDelegate.Instance.headerTapped(headerButtonObject.GetComponent<AWButton>()); } );


        // Added after the header button, so this 44x44 button sits on top of the header button's
        // left end and takes taps there.
        headerLeftButtonObject = UIKit.addButton(0, 0, 44, 44, mainCanvas.transform);

        // A GameObject can hold only one Graphic. The Text must be gone before an Image can be
        // added, and DestroyImmediate is used because Destroy would wait until the end of the
        // frame, after AddComponent<Image> had already run.
        DestroyImmediate(headerLeftButtonObject.GetComponent<Text>());
        DestroyImmediate(headerLeftButtonObject.GetComponent<LetterSpacing>());


        var headerLeftButton = headerLeftButtonObject.AddComponent<Image>();

        headerLeftButton.sprite = Resources.Load<Sprite>("Button_Progress");

        // With SpriteSwap, the Button swaps sprites on its targetGraphic. Pointing it at the new
        // Image is what makes the pressed sprite show.
        headerLeftButtonObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
        headerLeftButtonObject.GetComponent<Button>().targetGraphic = headerLeftButton;

        // Only the pressed state gets its own sprite. All other states keep the Image's base
        // sprite.
        SpriteState leftButtonSS = new SpriteState();

        leftButtonSS.pressedSprite = Resources.Load<Sprite>("Button_Progress_Highlighted");

        headerLeftButtonObject.GetComponent<Button>().spriteState = leftButtonSS;
        
        // Leaves this scene for the stats page through leftButtonTapped.
        headerLeftButtonObject.GetComponent<AWButton>().onClick.AddListener(delegate { this.leftButtonTapped(); } );

        // Mirror of the left button, placed at the right edge (x = width - 44).
        headerRightButtonObject = UIKit.addButton(GNConstants.ScreenWidth() - 44, 0, 44, 44, mainCanvas.transform);

        DestroyImmediate(headerRightButtonObject.GetComponent<Text>());
        DestroyImmediate(headerRightButtonObject.GetComponent<LetterSpacing>());

        var headerRightButton = headerRightButtonObject.AddComponent<Image>();

        headerRightButton.sprite = Resources.Load<Sprite>("Button_World");

        headerRightButtonObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
        headerRightButtonObject.GetComponent<Button>().targetGraphic = headerRightButton;

        SpriteState rightButtonSS = new SpriteState();

        rightButtonSS.pressedSprite = Resources.Load<Sprite>("Button_World_Highlighted");

        headerRightButtonObject.GetComponent<Button>().spriteState = rightButtonSS;

        // rightButtonTapped toggles between closing sub-views and entering planet view.
        headerRightButtonObject.GetComponent<AWButton>().onClick.AddListener(delegate { this.rightButtonTapped(); });

        // Left quarter, first of two stat columns. Each title is positioned first, then its
        // description is stacked under it.
        habitabilityTitle = UIKit.addLabel( 0, 55, GNConstants.ScreenWidth() / 4, 20, mainCanvas.transform);

        habitabilityTitle.text = GNLocalization.stringForKey("habitability");

        habitabilityTitle.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(habitabilityTitle, 14);
        UIKit.setLabelFont(habitabilityTitle, "Roboto-Light");

        // Overrides the y given to addLabel by placing the title's bottom at minus a fifth of the
        // screen height. For height 1000 that gives -200.
        habitabilityTitle.gameObject.setBottom( (GNConstants.ScreenHeight() / 5) * (-1) );
        // The CanvasGroup lets the label be faded as a unit. With interactable and blocksRaycasts
        // off, the label never swallows taps meant for what lies beneath it.
        habitabilityTitle.gameObject.AddComponent<CanvasGroup>();
        habitabilityTitle.GetComponent<CanvasGroup>().interactable = false;
        habitabilityTitle.GetComponent<CanvasGroup>().blocksRaycasts = false;

        habitabilityDesc = UIKit.addLabel(0, 75, GNConstants.ScreenWidth() / 4, 25, mainCanvas.transform);

        habitabilityDesc.text = GNLocalization.stringForKey("BARREN");

        habitabilityDesc.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(habitabilityDesc, 18);
        UIKit.setLabelFont(habitabilityDesc, "Roboto-Light");

        // Reads the title's bottom at this moment, so it must follow the title's setBottom call or
        // the two would not stack.
        habitabilityDesc.gameObject.setTop(habitabilityTitle.gameObject.bottom());
        habitabilityDesc.gameObject.AddComponent<CanvasGroup>();
        habitabilityDesc.GetComponent<CanvasGroup>().interactable = false;
        habitabilityDesc.GetComponent<CanvasGroup>().blocksRaycasts = false;

        //  ----

        populationTitle = UIKit.addLabel(GNConstants.ScreenWidth() / 4, 55, GNConstants.ScreenWidth() / 4, 20, mainCanvas.transform);

        populationTitle.text = GNLocalization.stringForKey("population");

        populationTitle.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(populationTitle, 14);
        UIKit.setLabelFont(populationTitle, "Roboto-Light");

        populationTitle.gameObject.setBottom( (GNConstants.ScreenHeight() / 5) * (-1) );
        populationTitle.gameObject.AddComponent<CanvasGroup>();
        populationTitle.GetComponent<CanvasGroup>().interactable = false;
        populationTitle.GetComponent<CanvasGroup>().blocksRaycasts = false;

        populationDesc = UIKit.addLabel(GNConstants.ScreenWidth() / 4, 75, GNConstants.ScreenWidth() / 4, 25, mainCanvas.transform);

        // Placeholder until the first stats update fills in the formatted population.
        populationDesc.text = "0";

        populationDesc.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(populationDesc, 18);
        UIKit.setLabelFont(populationDesc, "Roboto-Light");

        populationDesc.gameObject.setTop(populationTitle.gameObject.bottom());
        populationDesc.gameObject.AddComponent<CanvasGroup>();
        populationDesc.GetComponent<CanvasGroup>().interactable = false;
        populationDesc.GetComponent<CanvasGroup>().blocksRaycasts = false;


        /*
         * PRIORITY ROWS
         */

        priorityTitle = UIKit.addLabel(0 + 10, 120, GNConstants.ScreenWidth()/2 - 20, 20, mainCanvas.transform);
        
        priorityTitle.text = GNLocalization.stringForKey("priority");

        priorityTitle.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(priorityTitle, 14);
        UIKit.setLabelFont(priorityTitle, "Roboto-Light");

        // Bottom at -(0.45 × height) + 25. For height 1000 that is -450 + 25 = -425.
        priorityTitle.gameObject.setBottom((GNConstants.ScreenHeight() * 0.45f) * (-1) + 25);
        priorityTitle.gameObject.AddComponent<CanvasGroup>();
        priorityTitle.GetComponent<CanvasGroup>().interactable = false;
        priorityTitle.GetComponent<CanvasGroup>().blocksRaycasts = false;

        //  ----

        priorityDesc = UIKit.addLabel(0, 140, GNConstants.ScreenWidth() / 2, 25, mainCanvas.transform);

        // Placeholder; updateMenuStats replaces it with the game's current priority, uppercased.
        priorityDesc.text = "INCREASE PRESSURE";

        priorityDesc.GetComponent<LetterSpacing>().spacing = 30f;

        UIKit.setLabelSize(priorityDesc, 18);
        UIKit.setLabelFont(priorityDesc, "Roboto-Light");

        priorityDesc.gameObject.setTop(priorityTitle.gameObject.bottom());
        // rightButtonTapped calls GetComponent<CanvasGroup>() on priorityDesc and reads its alpha,
        // so this component must exist before that button can be tapped.
        priorityDesc.gameObject.AddComponent<CanvasGroup>();
        priorityDesc.GetComponent<CanvasGroup>().interactable = false;
        priorityDesc.GetComponent<CanvasGroup>().blocksRaycasts = false;
        
        setupDefaultButtons();

        // Invoked by method name, so renaming updateMenuStats would silently stop the refresh. The
        // zero delay plus the direct call below means the stats are filled twice at startup.
        InvokeRepeating("updateMenuStats", 0f, 2f);

        // Perspective camera at z = -2.5 with a 40° field of view. The planet view later moves the
        // sphere to the origin, in front of this camera.
        Camera.main.orthographic = false;
        Camera.main.transform.position = new Vector3(0f, 0f, -2.5f);
        Camera.main.allowHDR = true;
        Camera.main.fieldOfView = 40f;

        updateMenuStats();
        updatePlanetNode();

        // Saves as soon as the screen opens, after stats and planet are set up.
        GNCurrentGame.saveGame();

        // All the tutorial calls below run on every Start, each with its step number; AppDelegate
        // decides which of them actually appears.
        AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(0, GNLocalization.stringForKey("Welcome to TerraGenesis"), GNLocalization.stringForKey("Welcome! You have embarked upon an awe-inspiring journey: the quest to colonize an entire planet, transforming it into a stable, habitable home for humanity. The dreams and hopes of our entire species follow you into the stars.\n\nThis is the main game screen. From here you'll be able to track your planet's progress, and guide its evolution. To begin, tap the 'Colonies' button to establish your first settlement on this world."), hexField.GetChildGameObject("centerButton").frame());

        // The landfall step is only issued once at least one city exists.
        if (GNCurrentGame.cities.Count > 0)
        {

            AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(3, GNLocalization.stringForKey("Landfall"), GNLocalization.stringForKey("Well done! Your colonists have landed and are beginning to make a home for themselves. Transforming this small landing site into a fully-fledged colony, however, will take a lot more than a few colonists.\n\nLet's get some details about your new colony. Return to the Colonies section, select the new settlement, and tap the 'Examine' button."), hexField.GetChildGameObject("centerButton").frame());
        }

        AppDelegate.Instance.tutorialStepWithTitleAndMessage(6, GNLocalization.stringForKey("Outposts"), GNLocalization.stringForKey("In addition to managing your Colonies, this screen also lets you build and manage your Outposts.\n\nOutposts are your primary source of income: from there, you'll be able to scan and mine for resources which will help fund your colonization.\n\nPlacing an Outpost works just like placing a Colony. Tap 'Found New Outpost', and find a suitable location. When you're done, examine the new Outpost to place your first mine."));

        AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(7, GNLocalization.stringForKey("Outposts"), GNLocalization.stringForKey("Very good. Before long this colony will be a thriving city. As your terraforming efforts progress, you'll add more facilities like that to move you toward your goals.\n\nBut for now, our first requirement is income: we won't be able to get far without a few credits to spend!"), hexField.GetChildGameObject("centerButton").frame());

        // Step 8 gets only a highlight on the centre hex button, and only once an outpost exists.
        if (AppDelegate.Instance.tutorialCurrentStep() == 8 && GNCurrentGame.outposts.Count > 0)
        {
            StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(hexField.GetChildGameObject("centerButton").frame()));
        }

        AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(9, GNLocalization.stringForKey("Research & Culture"), GNLocalization.stringForKey("Welcome back! We're almost done, but there are three more sections you need to learn about before you'll be ready to take over the colonization of this planet.\n\nLet's start with the Research view: tap the leftmost hex button to open the 'Research' section."), hexField.GetChildGameObject("leftButton").frame());

        // The %@ in the message is paired with the planet name passed as the extra argument.
        AppDelegate.Instance.tutorialStepWithTitleAndMessage(13, GNLocalization.stringForKey("New Beginnings"), GNLocalization.stringForKey("Congratulations! You now have all the tools and knowledge you'll need to colonize and transform %@ into the next step of humanity's journey into the universe.\n\nYou have an entire world at your command. Govern it wisely, manage it delicately, and bring your vision of humanity's future to life.\n\nGood luck!", GNCurrentGame.localizedPlanetName()));

    }

    /// <summary>
    /// Pulls current game values into every label. It runs from Start and then every two seconds.
    /// </summary>
    public void updateMenuStats()
    {
        headerRightLabel.text = GNConstants.GNFormatGenesisPoints(GNCurrentGame.genesisPoints);

        // Planet name, localized and uppercased, then the year in plain decimal. A year of 2017
        // gives "2017".
        headerLabel.text = GNLocalization.stringForKey(GNCurrentGame.localizedPlanetName()).ToUpper() + " " + GNCurrentGame.currentYear().ToString("D");

        // The previous target becomes both start and current value, so each count begins where the
        // last one ended. If the last target was 5000 and money is now 6, the label counts from
        // 5000 to 6000 over 0.5 s.
        headerLeftLabel.startingValue = headerLeftLabel.finalValue;
        headerLeftLabel.currentValue = headerLeftLabel.finalValue;
        // Money is shown multiplied by 1000.
        headerLeftLabel.finalValue = GNCurrentGame.money * 1000d;
        headerLeftLabel.duration = 0.5d;
        headerLeftLabel.baseText = "@valuec";
        headerLeftLabel.spacing = 30d;

        headerLeftLabel.beginCounting();

        habitabilityDesc.text = GNLocalization.stringForKey(GNCurrentGame.habitabilityDesc()).ToUpper();
        populationDesc.text = GNConstants.GNFormatPopulation(GNCurrentGame.population());

        priorityDesc.text = GNCurrentGame.currentPriority().ToUpper();


        // Default buttons are rebuilt on every refresh, not only at Start.
        setupDefaultButtons();

        // Are we managing outposts or cities? Reload the data if so.
        if (mainCanvas.gameObject.HasChildWithTag("1337") && mainCanvas.gameObject.HasChildWithTag("1337"))
        {
            // The cities/outposts list is reloaded each tick so its rows show fresh values.
            mainCanvas.gameObject.GetChildWithTag("1337").GetComponent<Tacticsoft.TableView>().ReloadData();
        }
        if (mainCanvas.gameObject.HasChildWithTag("8765") || mainCanvas.gameObject.HasChildWithTag("8766"))
        { 
            // The bool cast uses Unity's object truth test, so a missing or destroyed TableView
            // skips the reload instead of throwing.
            if (mainCanvas.gameObject.HasChildWithTag("8765") && (bool)mainCanvas.gameObject.GetChildWithTag("8765").GetComponent<Tacticsoft.TableView>())
            {
                mainCanvas.gameObject.GetChildWithTag("8765").GetComponent<Tacticsoft.TableView>().ReloadData();
            }
            if (mainCanvas.gameObject.HasChildWithTag("8766") && (bool)mainCanvas.gameObject.GetChildWithTag("8766").GetComponent<Tacticsoft.TableView>())
            {
                mainCanvas.gameObject.GetChildWithTag("8766").GetComponent<Tacticsoft.TableView>().ReloadData();
            }
        }

        // Victory triggers once independence exceeds 0.99 on a game that has not already won.
        // Loading the scene replaces this one.
        if (!GNCurrentGame.hasBeenVictorious && GNCurrentGame.independence > 0.99d)
        {
            SceneManager.LoadScene("VictoryViewController");
        }

        // Reward button?
        if (GNCurrentGame.isRewardReady == true)
        {
            // Shown on every refresh while isRewardReady stays true.
            showRewardButton();
        }
    }

    public void updatePlanetNode()
    {

        // Rebuilds the sphere when the view tagged 1337 is not open, or when no sphere exists yet.
        if (!mainCanvas.gameObject.HasChildWithTag("1337") || planetSphere == null)
        {
            refreshPlanetNode();
        }
    }

    public void refreshPlanetNode()
    {


        // Looked up before the sphere is built, but only used at the end to skip the speed choice.
        var mainView = mainCanvas.gameObject.GetChildWithTag("1337");

        // The game supplies the sphere, which is then moved by (1.5, 0, 0) with a slow spin of 1.
        planetSphere = GNCurrentGame.planetNodeInScene();
        planetSphere.Move(new Vector3(1.5f, 0f, 0f));
        planetSphere.RotationSpeed = 1f;

        if (selectedCity != null)
        {
            rotateToCityAnimated(selectedCity, false);
        }

        // Ensures the CanvasGroup exists, so the alpha check below never dereferences null.
        if (headerBar.gameObject.GetComponent<CanvasGroup>() == null)
        {
            headerBar.gameObject.AddComponent<CanvasGroup>();
        }

        // With the 1337 view open the spin stays at 1. Otherwise an alpha of 0 means planet view
        // is active, and the spin of 10 matches what rightButtonTapped sets.
        if (mainView != null)
        {
            return;
        }
        else if (headerBar.GetComponent<CanvasGroup>().alpha == 0f)
        {
            planetSphere.RotationSpeed = 10f;
        }
        else
        {
            planetSphere.RotationSpeed = 1f;
        }
    }

    /// <summary>
    /// Loads the stats scene directly; nothing is saved here.
    /// </summary>
    public void leftButtonTapped()
    {
        SceneManager.LoadScene("StatsPageViewController");
    }

    /// <summary>
    /// Saves first, then branches on the overlay's visibility.
    /// </summary>
    public void rightButtonTapped()
    {
        GNCurrentGame.saveGame();

        // An alpha of 0 means the overlay is hidden by an open sub-view. The tags are checked in
        // order 5225, 1337, 343, 1969, 333, and only the first match is closed.
        if (priorityDesc.GetComponent<CanvasGroup>().alpha == 0f)
        {

            // Which view are we in?
            //  ----

            if (mainCanvas.gameObject.HasChildWithTag("5225"))
            {
                setupDefaultButtons();
                deactivateResearchList();

                // After the research list closes at tutorial step 11, the right hex button is
                // highlighted.
                if (AppDelegate.Instance.tutorialCurrentStep() == 11)
                {
                    StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(hexField.GetChildGameObject("rightButton").frame()));
                }
            }
            else if (mainCanvas.gameObject.HasChildWithTag("1337"))
            {
                deactivateCitiesView();
            }
            else if (mainCanvas.gameObject.HasChildWithTag("343"))
            {
                setupDefaultButtons();
                deactivateCultureView();

                // After the culture view closes at step 12, the left header button is highlighted.
                if (AppDelegate.Instance.tutorialCurrentStep() == 12)
                {
                    StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(headerLeftButtonObject.frame()));
                }
            }
            else if (mainCanvas.gameObject.HasChildWithTag("1969"))
            {
                deactivateSatelliteView();
            }
            else if (mainCanvas.gameObject.HasChildWithTag("333"))
            {
                // An info panel (tag 910) inside either biosphere table is closed first. Only when
                // neither table has one is the whole biosphere view closed.
                if (mainCanvas.gameObject.GetChildWithTag("8765").HasChildWithTag("910"))
                {
                    hideRightOrganismInfoPanel();
                }
                else if (mainCanvas.gameObject.GetChildWithTag("8766").HasChildWithTag("910"))
                {
                    hideLeftOrganismInfoPanel();
                }
                else
                {
                    deactivateBiosphereView();
                }
            }

        }
        else
        {
            // The header strip button is disabled, so taps on that strip no longer reach
            // headerTapped while in planet view.
            headerButtonObject.GetComponent<AWButton>().setEnabled(false);

            // The return button sits exactly where the right header button is. That button is only
            // faded, not removed.
            var returnButton = UIKit.addButton(GNConstants.ScreenWidth() - 44, 0, 44, 44, mainCanvas.transform);
            returnButton.GetComponent<Text>().text = "X";
            returnButton.GetComponent<Text>().resizeTextMaxSize = 20;

            returnButton.GetComponent<AWButton>().onClick.AddListener( delegate { returnFromPlanetView(returnButton.GetComponent<AWButton>()); } );

            // Each new button gets a numeric name and starts fully transparent, so it can fade in
            // with the others.
            returnButton.name = "922";
            UIKit.setOpacity(returnButton, 0f);

            var shareButton = UIKit.addIconButton(0, 0, 44, 44, mainCanvas.transform);
            shareButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button_Share");

            shareButton.GetComponent<AWButton>().onClick.AddListener( delegate { sharePlanet(); } );

            shareButton.name = "923";
            UIKit.setOpacity(shareButton, 0f);

            var mapButton = UIKit.addIconButton(0, 0, 44, 44, mainCanvas.transform);
            mapButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Map");

            mapButton.GetComponent<AWButton>().onClick.AddListener( delegate { mapPopup(); } );

            mapButton.name = "924";
            UIKit.setOpacity(mapButton, 0f);

            var touchButton = UIKit.addIconButton(0, 0, 44, 44, mainCanvas.transform);
            touchButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Button_Touch_Off");

            touchButton.GetComponent<AWButton>().onClick.AddListener( delegate { toggleTouchRotation(touchButton.GetComponent<AWButton>()); } );

            touchButton.name = "925";
            UIKit.setOpacity(touchButton, 0f);

            var settingsButton = UIKit.addIconButton(0, 0, 44, 44, mainCanvas.transform);
            settingsButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon_Gear");

            settingsButton.GetComponent<AWButton>().onClick.AddListener( delegate { AppDelegate.Instance.headerTapped(settingsButton.GetComponent<AWButton>()); } );

            settingsButton.name = "926";
            UIKit.setOpacity(settingsButton, 0f);

            // The touch button is centred under the return button, 24 up from the bottom edge. Map
            // and share follow 44 apart to its left, so with return centred at W-22 the centres
            // fall at W-22, W-66 and W-110.
            touchButton.setCenter(new Vector2(returnButton.center().x, GNConstants.ScreenHeight() - 24));
            mapButton.setCenter(new Vector2(touchButton.center().x - 44, touchButton.center().y));
            shareButton.setCenter(new Vector2(mapButton.center().x - 44, mapButton.center().y));

            // Tops are realigned after centring, so the three bottom buttons line up exactly.
            mapButton.setTop(touchButton.top());
            shareButton.setTop(touchButton.top());

            // All fades take one second. The completion block then moves and enlarges the sphere
            // to fill the view.
            StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(1f, () =>
            {
                StartCoroutine(headerBar.gameObject.FadeOut(1f, 0f, false));
                StartCoroutine(headerLeftButtonObject.FadeOut(1f, 0f, false));
                StartCoroutine(headerRightButtonObject.FadeOut(1f, 0f, false));

                StartCoroutine(habitabilityTitle.gameObject.FadeOut(1f, 0f, false));
                StartCoroutine(habitabilityDesc.gameObject.FadeOut(1f, 0f, false));
                StartCoroutine(populationTitle.gameObject.FadeOut(1f, 0f, false));
                StartCoroutine(populationDesc.gameObject.FadeOut(1f, 0f, false));

                // Let's make this stuff invisible, too

                StartCoroutine(priorityTitle.gameObject.FadeOut(1f, 0f, false));
                StartCoroutine(priorityDesc.gameObject.FadeOut(1f, 0f, false));

                StartCoroutine(hexField.gameObject.FadeOut(1f, 0f, false));

                StartCoroutine(returnButton.FadeIn(1f, 0f));
                StartCoroutine(shareButton.FadeIn(1f, 0f));
                StartCoroutine(mapButton.FadeIn(1f, 0f));
                StartCoroutine(touchButton.FadeIn(1f, 0f));
                StartCoroutine(settingsButton.FadeIn(1f, 0f));
            }, () =>
            {
                // The sphere is scaled to 1.5 and moved to the origin, directly in front of the
                // camera placed in Start.
                StartCoroutine(planetSphere.animateScale(1.5f, 1f));
                StartCoroutine(planetSphere.animatePosition(new Vector3(0f, 0f, 0f), 1f));

                // Animate the light, too.

                StartCoroutine(pointLight.animatePosition(new Vector3(-1.25f, 1f, -2f), 1f));

                // Matches refreshPlanetNode's choice when the header alpha is 0, so a later
                // refresh keeps the fast spin.
                planetSphere.RotationSpeed = 10f;
            }));
        }
    }

}
