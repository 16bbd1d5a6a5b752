/*
 * Shows the victory screen for the current game and records the win. Start marks the game won,
 * logs an analytics event and saves. It then builds a header, a scrolling story from
 * generateVictoryText, a share button and two navigation buttons, all invisible at first, moves
 * the planet into view and fades the controls in after a delay. Last, it adds the planet to the
 * stored victory lists and reports achievements. The share button runs sharePlanet, which overlays
 * a summary from WinInfoPanel, hides the normal controls and starts screenShotTextSetUp; that
 * coroutine captures the screen, hands the file to ShareImage, then restores the controls and
 * removes the overlay. Update checks the Escape key so the back action returns to the game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene controller for the victory screen. mainCanvas must be set before Start runs, because every
/// label and button built here is parented to it and found again under it by name.
/// </summary>
public class VictoryViewController : MonoBehaviour {

	public Canvas mainCanvas;

	/// <summary>
	/// Cached reference to the app-wide current game, set in Start. Every other method reads it,
	/// and the buttons that call them are also created in Start.
	/// </summary>
	public GNGame GNCurrentGame;
	
	// Use this for initialization
	void Start () {
		// Taken from the app delegate singleton, so a current game must exist when this scene
		// starts.
		GNCurrentGame = AppDelegate.Instance.currentGame;

		// The flag is set before saveGame below, so the saved game already records the win.
		GNCurrentGame.hasBeenVictorious = true;

        // Analytics event for finishing the level. Research Percentage divides the research log
        // size by 36: 9 entries gives 9 / 36 * 100 = 25. Difficulty indexes a four-item list by
        // the enum's integer value, so 0 gives "Unknown" and 3 gives "Expert"; the value must lie
        // in 0 to 3 or the index throws. Days Played and Days Installed are fractional day counts
        // up to now.
        Fabric.Answers.Answers.LogLevelEnd(GNCurrentGame.planetName, GNCurrentGame.population(), true, new Dictionary<string, object>(){
                {"Habitability", GNCurrentGame.habitabilityDesc()},
                {"Population", GNCurrentGame.population()},
                {"Independence", GNCurrentGame.independence},
                {"Faction", GNCurrentGame.factionAdjective()},
                {"Research Percentage", GNCurrentGame.researchLog.Count / 36f * 100f},
                {"Difficulty", new List<string>(){"Unknown", "Beginner", "Normal", "Expert"}[(int)GNCurrentGame.difficulty]},
                {"Days Played", (DateTime.Now.Subtract(GNCurrentGame.createdDate)).TotalDays},
                {"Days Installed", (DateTime.Now.Subtract(Archiver.firstInstalled())).TotalDays},
                {"Device Type", SystemInfo.deviceType.ToString()},
                {"App Version", Application.version.ToString()},
                {"Language", Application.systemLanguage.ToString()},
                {"Android OS Version", SystemInfo.operatingSystem.ToString()}
                    });

		// Saving here, before any UI work, keeps the victory flag even if the scene is left during
		// the long delay before the fade-in.
		GNCurrentGame.saveGame ();
		
		// Full-width header at the top. Like every control built here, it starts at opacity 0 and
		// appears only through the delayed fade-in below.
		Text headerLabel = UIKit.addLabel (0f, 10f, GNConstants.ScreenWidth(), 40f, mainCanvas.transform);
		headerLabel.text = GNLocalization.stringForKey ("VICTORY");
		headerLabel.GetComponent<LetterSpacing> ().spacing = 10f;
		UIKit.setLabelFont (headerLabel, "Roboto-Thin");
		UIKit.setLabelSize (headerLabel, 100);
		UIKit.setOpacity(headerLabel.gameObject, 0f);

		// The scroll view comes from a prefab and gets a name, so sharePlanet and
		// screenShotTextSetUp can hide and restore it by that name.
		GameObject effectsView = Instantiate (Resources.Load("ScrollTextViewPrefab")) as GameObject;
		effectsView.name = "ScrollTextView";
		effectsView.transform.SetParent (mainCanvas.transform);
		// Fills the space between the header and the button row: x is 10, width is screen width
		// minus 20, the top sits 10 above the header's bottom, and the height leaves 54 for the
		// buttons. With a screen 1920 high and a header bottom of 50, the view starts at 40 and is
		// 1920 - 50 - 54 = 1816 tall.
		UIKit.setToCGRect (new CGRect (10,
			(headerLabel.gameObject.bottom () - 10),
			(GNConstants.ScreenWidth () - 20),
			(GNConstants.ScreenHeight () - headerLabel.gameObject.bottom() - 54)),effectsView.transform);
		// The first grandchild is sized to the whole view before its text is set, so the story
		// lays out across the full area.
		effectsView.transform.GetChild(0).transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2 (effectsView.width(), effectsView.height());
		// generateVictoryText is called only once, here; the story is not rebuilt later in this
		// scene.
		effectsView.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<UnityEngine.UI.Text> ().text = generateVictoryText ();
		effectsView.transform.GetChild (0).transform.GetChild (0).GetComponentInChildren<UnityEngine.UI.Text> ().fontSize = 15;
		UIKit.setOpacity(effectsView, 0f);

		// Square 44-point share button, 10 from the top and from the right edge (x = width - 54).
		GameObject shareButton = UIKit.addIconButton (GNConstants.ScreenWidth () - 54f, 10f, 44f, 44f, mainCanvas.transform);
		shareButton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Button_Share");
		// Tapping it overlays the victory summary and shares a screenshot.
		shareButton.GetComponent<AWButton> ().onClick.AddListener(delegate { sharePlanet(); });
		UIKit.setOpacity (shareButton, 0f);

		// Each bottom button is half of the width minus 30, which leaves room for a left margin, a
		// gap and a right margin of 10 each. With a width of 1080 each button is 525 wide: this
		// one spans 10 to 535 and the menu button spans 545 to 1070.
		GameObject playButton = UIKit.addGNButton (10f, (GNConstants.ScreenHeight() - 44f), (GNConstants.ScreenWidth() - 30f) / 2, 34f, mainCanvas.transform);
		playButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Wait, Let Me Play a Bit Longer...");
		// goBack loads the game scene again. The game was already saved with hasBeenVictorious
		// set, so play continues on a game that is marked as won.
		playButton.GetComponent<AWButton> ().onClick.AddListener(delegate { goBack(); });
		UIKit.setOpacity (playButton, 0f);

		GameObject mainMenuButton = UIKit.addGNButton (((GNConstants.ScreenWidth () - 30f) / 2) + 20f, (GNConstants.ScreenHeight() - 44f), (GNConstants.ScreenWidth() - 30f) / 2, 34f, mainCanvas.transform);
		mainMenuButton.GetComponentInChildren<Text> ().text = GNLocalization.stringForKey ("Return to Main Menu");
		mainMenuButton.GetComponent<AWButton> ().onClick.AddListener (delegate {
			AppDelegate.Instance.returnToMainMenu();
		});
		// Named "Menu" so sharePlanet can hide it and screenShotTextSetUp can show it again by
		// that name.
		mainMenuButton.gameObject.name = "Menu";
		UIKit.setOpacity (mainMenuButton, 0f);

		// The planet node already in the scene is moved with an x offset of 2.5, spun faster, then
		// animated toward x 0.86 with a timing argument of 5, as the backdrop for the text.
		WorldSphere planetNode = GNCurrentGame.planetNodeInScene ();
		planetNode.Move (new Vector3 (2.5f, 0, 0));
		planetNode.RotationSpeed = 2f;
		StartCoroutine (planetNode.animatePosition (new Vector3(.86f,0,0),5f));

		// All five controls were created at opacity 0. This delayed block fades them in together;
		// the completion is empty.
		StartCoroutine(UIKit.animateWithDurationAndDelayAnimationsCompletion(1f, 7f, () => {
			StartCoroutine(UIKit.FadeIn (shareButton, 1f, 0f));
			StartCoroutine(UIKit.FadeIn (playButton, 1f, 0f));
			StartCoroutine(UIKit.FadeIn (mainMenuButton, 1f, 0f));
			StartCoroutine(UIKit.FadeIn (headerLabel.gameObject, 1f, 0f));
			StartCoroutine(UIKit.FadeIn (effectsView, 1f, 0f));
			
		}, () => {}));

		// Record the win now, so that leaving before the fade-in still counts it
		{
			// Each history list is loaded, extended and written back in full. A null planet name
			// is not added, but the list is still saved unchanged.
			var victoriesArray = Archiver.LoadList("GNVictoryHistoryUDKey");
			if (GNCurrentGame.planetName != null)
				victoriesArray.Add(GNCurrentGame.planetName);
			
			Archiver.Save(victoriesArray, "GNVictoryHistoryUDKey");
			
			// The win goes into at most one difficulty list. Any other difficulty value, such as
			// Unknown, adds to none of them.
			if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner) {
				var victoriesBeginnerArray = Archiver.LoadList("GNVictoryHistoryBeginnerUDKey");
				if (GNCurrentGame.planetName != null)
					victoriesBeginnerArray.Add(GNCurrentGame.planetName);
				Archiver.Save(victoriesBeginnerArray, "GNVictoryHistoryBeginnerUDKey");
			} else if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyNormal) {
				var victoriesNormalArray = Archiver.LoadList("GNVictoryHistoryNormalUDKey");
				if (GNCurrentGame.planetName != null)
					victoriesNormalArray.Add(GNCurrentGame.planetName);
				Archiver.Save(victoriesNormalArray, "GNVictoryHistoryNormalUDKey");
			} else if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
				var victoriesExpertArray = Archiver.LoadList("GNVictoryHistoryExpertUDKey");
				if (GNCurrentGame.planetName != null)
					victoriesExpertArray.Add(GNCurrentGame.planetName);
				Archiver.Save(victoriesExpertArray, "GNVictoryHistoryExpertUDKey");
			}
			
			// Biosphere wins have their own list, separate from difficulty, so one win can appear
			// in three lists.
			if (GNCurrentGame.isUsingBiospheres) {
				var victoriesBiospheresArray = Archiver.LoadList("GNVictoryHistoryBiosphereUDKey");
				if (GNCurrentGame.planetName != null)
					victoriesBiospheresArray.Add(GNCurrentGame.planetName);
				Archiver.Save(victoriesBiospheresArray, "GNVictoryHistoryBiosphereUDKey");
			}
			
			// Winning on Mars unlocks Venus, and winning on Venus unlocks Earth. No other planet
			// unlocks anything here.
			if (GNCurrentGame.planetName == "Mars") {
				AppDelegate.Instance.addPlanet("Venus");
			} else if (GNCurrentGame.planetName == "Venus") {
				AppDelegate.Instance.addPlanet("Earth");
			}

        // The first achievement is reported at full progress on every victory; the success
        // callback is ignored.
        Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100f, (success) => {});
        // Ostara reports its own achievement. For other planets, a planet in bundle 0 reports the
        // first achievement again only when victories on all five named worlds are recorded. These
        // checks run after the history lists above were saved.
        if (GNCurrentGame.planetName == "Ostara")
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100f, (success) => {});
        else if ((AppDelegate.Instance.planetsInBundleAtIndex(0)).Contains(GNCurrentGame.planetName) &&
				AppDelegate.Instance.hasAchievedVictoryOnWorld("Mercury") &&
				AppDelegate.Instance.hasAchievedVictoryOnWorld("Venus") &&
				AppDelegate.Instance.hasAchievedVictoryOnWorld("Earth") &&
				AppDelegate.Instance.hasAchievedVictoryOnWorld("Moon") &&
				AppDelegate.Instance.hasAchievedVictoryOnWorld("Mars")) {
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100f, (success) => {});
            }
        print("MISSING CODE - Adjust tracking");
            }
	}
	
	/// <summary>
	/// Builds the story as four paragraphs separated by blank lines: an opening chosen by planet, a
	/// paragraph on the state of the world, an outlook paragraph and a shared closing question. The
	/// string arrays passed with the templates supply their %@ values.
	/// </summary>
	public string generateVictoryText() {
		string text = string.Empty;
		
		// Population is read once and formatted for every template that uses it.
		double population = GNCurrentGame.population();
		
		// Named planets are tested first, then membership in bundle 6; any other planet falls
		// through to the general independence opening.
		if (GNCurrentGame.planetName == "Earth") {
			text += GNLocalization.stringForKey ("Unity.\n\nFor thousands of years, that single word has been the goal of conquerors and politicians, scientists and poets, maniacs and saints. But now, finally, the nations of the world and all %@ people within them are united and focused toward a common goal: the advancement of humanity, and our exploration of the universe.", new string[] {GNConstants.GNFormatPopulation (population)});
		} else if (GNCurrentGame.planetName == "Lethe") {
			text += GNLocalization.stringForKey ("Salvation.\n\nWhat we thought would be a garden world turned out to be a nightmare in disguise. The Lethe Plague, as it came to be known, turned out to be the greatest public health threat in the history of humanity. New protocols have been written for the colonization of alien worlds, and your experience on Lethe has altered humanity's outlook on the galaxy forever. But at last a cure has been found, and Lethe is finally safe for its %@ inhabitants. The quarantine has been lifted, and while it will take time for Lethe's ominous reputation to fade entirely, the public perception is already beginning to shift.", new string[] {GNConstants.GNFormatPopulation (population)});
		} else if (GNCurrentGame.planetName == "Huanca") {
			text += GNLocalization.stringForKey ("Aliens.\n\nFor centuries we have wondered if we were alone in the universe, the only species capable of exploring the stars. Well now we have our answer. After generations of work in the most momentous colonization effort in the history of humanity, Huanca is now home to %@ people. It is a hub of culture, learning, and innovation, a shining jewel in humanity's burgeoning interstellar community.", new string[] {GNConstants.GNFormatPopulation (population)});
		} else if (GNCurrentGame.planetName == "Ostara") {
			text += GNLocalization.stringForKey ("Home.\n\n%@ people now call this world home. It was hard-fought, the culmination of everything we've learned from the alien artifacts and from TRAPPIST-1 itself, but we've done it. The final piece of alien technology has been decrypted and tamed, and a second, fully operational Tresuunak-class ship has been launched, complete with all the upgrades we worked so hard to gain for the original.", new string[] {GNConstants.GNFormatPopulation (population)});
		} else if ((AppDelegate.Instance.planetsInBundleAtIndex(6)).Contains(GNCurrentGame.planetName)) {
			text += GNLocalization.stringForKey ("Victory.\n\nThrough the focused efforts of your scientists and engineers, this world has been made safe for you and the %@ colonists under your care. It has been a hard road, but the alien device has been decrypted and reprogrammed under our control. It will no longer harm our people, and indeed, it may prove incredibly useful in the years to come.", new string[]{GNConstants.GNFormatPopulation(population)});
		} else {
			// Five placeholders, filled in order: planet name, formatted population, then the
			// planet name three more times.
			text += GNLocalization.stringForKey ("Independence.\n\nIt's been a long road, but you have transformed the people of %@ from a handful of colonists into a thriving civilization. Some %@ people now call %@ home, and more are arriving every day. With new forms of art and music and science and philosophy all unique to %@, this former colony has finally taken its place as a primary world in our growing interplanetary society, and a major player in the ever-evolving story of human history. You have shed the control of off-world powers, and at last the people of %@ are free to determine their own fate as a new, self-declared people.", new string[] { GNCurrentGame.localizedPlanetName () , GNConstants.GNFormatPopulation (population), GNCurrentGame.localizedPlanetName (), GNCurrentGame.localizedPlanetName (), GNCurrentGame.localizedPlanetName () });
		}
		
		text += ("\n\n");
		
		// Earth and Lethe each have two endings, chosen by whether the planet can support fauna.
		if (GNCurrentGame.planetName == "Earth") {
			
			if (GNCurrentGame.canSupportFauna ()) {
				text += GNLocalization.stringForKey ("Looking back on your life, you can remember dark times. Famine and drought, disasters of ever-increasing devastation. Climate change threatened to ruin the cradle of humanity, as if the very ground on which we stood was rebelling against us. But through focused effort, great expense, and the help of scientists from across the world, you were able to calm the beast, and the Earth was saved.");
			} else {
				text += GNLocalization.stringForKey ("The cradle of humanity, the only known home of life in the universe, can no longer support us. In our youth and arrogance we ruined the garden in which we were born, and nothing can change that now. But with focused effort, great expense, and the help of scientists from across the world, perhaps we can one day walk freely on the surface of Earth again.");
			}
		} else if (GNCurrentGame.planetName == "Lethe") {
			if (GNCurrentGame.canSupportFauna ()) {
				text += GNLocalization.stringForKey ("With the crisis over, people have once again begun traveling to Lethe to experience its heavenly climate and breathtaking landscapes. Known to some as Eden of the Stars, your world is widely considered to rival Earth in its beauty and majesty. The unique pink soil has become iconic in the public imagination, a fact that is paying off in tourism and immigration.");
			} else {
				text += GNLocalization.stringForKey ("No one blames you for the collapse of the terraforming efforts. You saved billions of lives on dozens of worlds by containing the outbreak. Still, it will be a challenge to return Lethe to the garden world it once was. The original colonists were masters of planetary engineering, and no one who has followed has quite been able to match their skill. So for now you'll continue to live in the Habs, watching the beautiful pink landscapes through plastic and glass and dreaming of the day when humans can breathe the free air once again.");
			}
		} else if (GNCurrentGame.planetName == "Huanca") {
			text += GNLocalization.stringForKey ("And most breathtaking of all: the ship. After centuries of study, our scientists have finally learned enough about the alien structure to deduce its true purpose. It is a ship, massive in scale, designed for interplanetary and interstellar transport. Preliminary translations seem to refer to it as the Tresuunak, a name derived from the mythology of the long-forgotten alien race. The tale speaks of a great adventurer who built a ship to explore the heavens, but before she could conquer them she would need to recruit help from 'the sea, the sky, the past, and the future.' Our scientists don't know what this refers to, if anything, but studies are ongoing.");
		} else if (GNCurrentGame.planetName == "Ostara") {
			text += GNLocalization.stringForKey ("To the disappointment of our scholars, the final piece of the myth of the Tresuunak seems to have been lost. Several databanks were destroyed by either time or the struggle during our colonization, and could not be recovered. We will never know how these beings thought the tale of Dvintek, Qelsetk, Kivuunal, Metuurein, and Vuuresal ended. But in our own way, we have repeated the process, defeating a great monster to forge our own home among the stars. Perhaps that is as good an end to the story as any.");
		} else if ((AppDelegate.Instance.planetsInBundleAtIndex(6)).Contains(GNCurrentGame.planetName)) {
			
			// Maps each bundle-6 planet to the module type used for its summary. A bundle-6 planet
			// not named here keeps 0 and gets the summary for module value 0.
			int module = 0;
			if (GNCurrentGame.planetName == "Aja")
				module = (int)GNModuleType.GNModuleTypeChemist;
			if (GNCurrentGame.planetName == "Ruaumoko")
				module = (int)GNModuleType.GNModuleTypeSailor;
			if (GNCurrentGame.planetName == "Asintmah")
				module = (int)GNModuleType.GNModuleTypeHealer;
			if (GNCurrentGame.planetName == "Aranyani")
				module = (int)GNModuleType.GNModuleTypeTeacher;

			// The summary is appended exactly as infoForModuleType returns it, without going
			// through stringForKey.
			Dictionary<string, string> info = GNGame.infoForModuleType((GNModuleType)module);
			text += info ["summary"];
		} else if (GNCurrentGame.canSupportFauna ()) {
			text += GNLocalization.stringForKey ("What was once a desolate world, hostile to any life, has become a garden for humanity to call home. Children play in the open air, taking for granted the alien landscapes all around them. This is their home, as real and natural as any on Earth.");
		} else {
			text += GNLocalization.stringForKey ("Human life is still not possible on the surface, and the discussion of this planet's future will likely continue for generations. ");
			// The flora and barren variants both name the planet twice, so each gets two copies of
			// the localized name.
			if (GNCurrentGame.canSupportFlora ()) {
				text += GNLocalization.stringForKey ("The introduction of plantlife has been proceeding smoothly, and the biosphere continues to evolve and thrive. Who knows, perhaps one day humans will walk unaided along the beaches and through the forests of %@. For now, strolling through the alien grasslands in your pressure suit, you can't help but marvel at how far %@ has already come.", new string[] { GNCurrentGame.localizedPlanetName (), GNCurrentGame.localizedPlanetName () });
			} else {
				text += GNLocalization.stringForKey ("Without even the ability to support plantlife, %@ has a long way to go before your citizens will be able to breathe freely in the open air. Perhaps they never will: many of your people now support the idea of rejecting terraforming altogether. They say that %@ has its own beauty, separate from that of Earth, more alien and thus more precious.", new string[] { GNCurrentGame.localizedPlanetName (), GNCurrentGame.localizedPlanetName () });
			}
		}

		text += ("\n\n");

		// Outlook paragraph: Huanca and Ostara have fixed texts, bundle-6 planets describe
		// installing the device, and every other planet describes the faction's model of
		// colonization.
		if (GNCurrentGame.planetName == "Huanca") {
			text += GNLocalization.stringForKey ("In the meantime, the Tresuunak is ready for launch. It could prove to be a huge help in our continuing colonization of the TRAPPIST-1 system, for not only will we be facing the usual dangers of colonization and terraforming, but there will no doubt be other alien devices on these worlds as well. Even more intruiging, the Tresuunak seems to have several empty slots where other components could be installed. Who knows what the ship will be capable of, when fully upgraded?");
		} else if (GNCurrentGame.planetName == "Ostara") {
			text += GNLocalization.stringForKey ("But, of course, the story never really ends. Humanity has built a new home here, on seven thriving new worlds. And with the aid of our two Tresuunak ships, some people are already discussing moving beyond TRAPPIST-1, further out into the galaxy in pursuit of other adventures and the fate of those who built these miraculous machines.");

			print("MISSING CODE - Fabric log Trappist victory");

		} else if ((AppDelegate.Instance.planetsInBundleAtIndex(6)).Contains(GNCurrentGame.planetName)) {
			text += GNLocalization.stringForKey ("Our engineers are working hard to raise the device from the surface of the planet, and install it in one of the Tresuunak's empty slots. We expect that by the time you are ready to begin colonizing the next world, we will have it fully operational. It does require recharging after each use, but even so, it could prove to be a potent advantage in our colonization efforts.");
		} else {
			
			// Each adjective depends on the sign of a policy value, and zero is handled
			// differently per value. Politics 0 gives democratic, economy 0 gives ecological,
			// values 0 gives scientific and environmentalism 0 gives encouraging. For example,
			// politics 0, economy 2, values 0 and environmentalism -1 give democratic, industrial,
			// scientific and discouraging.
			text = text + GNLocalization.stringForKey ("Under your leadership, the %@ has become the foremost authority on interplanetary colonization. New colonies are springing up on world after world, each modeled on your %@ system of government and %@ economy, focused on %@ growth. You've effectively settled the terraforming debate as well, %@ terraforming efforts on other planets by your own example. ", new string[] {GNCurrentGame.localizedFactionName(), (GNCurrentGame.politics <= 0 ? GNLocalization.stringForKey("democratic") : GNLocalization.stringForKey("plutocratic")), (GNCurrentGame.economy <= 0 ? GNLocalization.stringForKey("ecological") : GNLocalization.stringForKey("industrial")), (GNCurrentGame.values < 0 ? GNLocalization.stringForKey("economic") : GNLocalization.stringForKey("scientific")), (GNCurrentGame.environmentalism<0 ? GNLocalization.stringForKey("discouraging") : GNLocalization.stringForKey("encouraging"))});
			
		}
		
		// The closing paragraph is the same for every planet apart from the planet name.
		text += "\n\n";
		text += GNLocalization.stringForKey ("A new chapter in the story of humanity is unfolding on %@. Will you stay to continue it, or move on to new worlds out among the stars?", new string[] {GNCurrentGame.localizedPlanetName ()});
		
		return text;
	}
	   
	/// <summary>
	/// Prepares the share image. It adds the summary overlay and a small tag line at the lower
	/// right, hides the normal controls, and leaves the capture, restore and cleanup to the
	/// coroutine.
	/// </summary>
	public void sharePlanet(){
		WinInfoPanel();

		// The tag line is 100 wide by 10 high, 5 from the right edge and 10 above the bottom.
		Text tagLabel = UIKit.addLabel(GNConstants.ScreenWidth()- 105f, GNConstants.ScreenHeight() - 10f, 100f, 10f, mainCanvas.transform);
		tagLabel.text = GNLocalization.stringForKey("Made with TerraGenesis");
		UIKit.setLabelSize(tagLabel, 10);
		tagLabel.alignment = TextAnchor.LowerRight;
		// Named so screenShotTextSetUp can destroy it after the capture.
		tagLabel.name = "tag";

		// Opacity 0 hides the normal controls only for the screenshot. screenShotTextSetUp sets
		// the same five names back to 1.
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("Label"), 0f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("ScrollTextView"), 0f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("IconButton"), 0f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("GNButton"), 0f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("Menu"), 0f);
		
		StartCoroutine (screenShotTextSetUp ());
	}
	
	/// <summary>
	/// Builds the two share labels: the planet name in capitals, and a rich-text block with a
	/// heading, the date, the faction, its policies, population, status and game mode.
	/// </summary>
	void WinInfoPanel() {
		
		// The uppercased localized name goes through the "%@" template and gets a trailing
		// newline.
		string planetNameString = GNLocalization.stringForKey ("%@", new string[]{
			GNCurrentGame.localizedPlanetName ().ToUpper ()
		}) + "\n";
		// Rich-text size tags: the heading and date use 30 and the rest use 20. Each tag is closed
		// before the next one opens.
		string winInfo = "<size=30>";
		
		// Unlike Start and generateVictoryText, this compares the planet name with the localized
		// keys "Earth" and "Lethe", so these branches depend on how those keys are localized.
		if (GNCurrentGame.planetName == GNLocalization.stringForKey("Earth", null))
		{
			winInfo = winInfo + GNLocalization.stringForKey ("Unification Achieved:", null);
		}
		else if (GNCurrentGame.planetName == GNLocalization.stringForKey("Lethe", null))
		{
			winInfo = winInfo + GNLocalization.stringForKey ("Plague Cured:", null);
		}
		else if ((AppDelegate.Instance.planetsInBundleAtIndex(6)).Contains(GNCurrentGame.planetName)) {
			winInfo = winInfo + GNLocalization.stringForKey ("Victory Achieved:", null);
		}
		else
		{
			winInfo = winInfo + GNLocalization.stringForKey ("Independence Achieved:", null);
		}
		
		// The date line shows the month name and two-digit day from the device clock, followed by
		// the game's current year. The policy line uses strict greater-than tests, so 0 on any
		// value picks the second word: economy 0 gives Ecological and values 0 gives Wealth.
		// Population uses plain ToString here, not the formatted value used in the story.
		winInfo = winInfo + "\n" + GNLocalization.stringForKey("%@, %d", new string[] {DateTime.Now.ToString("MMMM dd"), GNCurrentGame.currentYear().ToString()}) + "\n\n</size>\n<size=20>" + GNLocalization.stringForKey (GNCurrentGame.localizedFactionName(), null) + "\n" + GNLocalization.stringForKey ("%@ - %@ - %@ - %@",new string[] {(GNCurrentGame.economy>0 ? GNLocalization.stringForKey ("Industrial") : GNLocalization.stringForKey ("Ecological")), (GNCurrentGame.environmentalism>0 ? GNLocalization.stringForKey ("Transformation") : GNLocalization.stringForKey ("Conservation")), (GNCurrentGame.politics>0 ? GNLocalization.stringForKey ("Plutocracy") : GNLocalization.stringForKey ("Democracy")), (GNCurrentGame.values>0 ? GNLocalization.stringForKey ("Knowledge"): GNLocalization.stringForKey ("Wealth"))}) + "\n" + GNLocalization.stringForKey ("Population: %@", new string[]{(GNCurrentGame.population()).ToString()}) + "\n" + GNLocalization.stringForKey ("Status: %@", new string[]{(GNCurrentGame.habitabilityDesc().ToString())}) + "\n";
		
		// The mode line reads "Expert", "Biospheres", both joined by " - ", or nothing. The
		// separator is added only when both apply.
		if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
			
			winInfo = winInfo + GNLocalization.stringForKey ("Expert", null);
			
			if (GNCurrentGame.isUsingBiospheres) {
				winInfo = winInfo + GNLocalization.stringForKey (" - ", null);
			}
		}
		
		if (GNCurrentGame.isUsingBiospheres) {
			winInfo = winInfo + GNLocalization.stringForKey ("Biospheres", null);
		}
		winInfo = winInfo + "</size>\n";
		
		// The name label sits at one third of the screen height, and the info label starts 110
		// below it, inside the name label's 120-point height. On a screen 1920 high they start at
		// 640 and 750.
		Text planetNameLabel = UIKit.addLabel (0, GNConstants.ScreenHeight () * 1f/3f, GNConstants.ScreenWidth (), 120f, mainCanvas.transform);
		planetNameLabel.text = planetNameString;
		UIKit.setLabelFont (planetNameLabel, "Roboto-Thin");
		planetNameLabel.GetComponent<LetterSpacing> ().spacing = 50f;
		UIKit.setLabelSize (planetNameLabel, 100);
		planetNameLabel.alignment = UnityEngine.TextAnchor.UpperCenter;
		// This name, and "winInfo" below, are the names screenShotTextSetUp destroys.
		planetNameLabel.name = "planetNameDisplay";
		planetNameLabel.resizeTextForBestFit = false;

		Text winInfoLabel = UIKit.addLabel (0, GNConstants.ScreenHeight () * 1f/3f + 110f, GNConstants.ScreenWidth (), GNConstants.ScreenHeight (), mainCanvas.transform);
		winInfoLabel.text = winInfo;
		UIKit.setLabelFont (winInfoLabel, "Roboto-Thin");
		UIKit.setLabelSize (winInfoLabel, 0);
		winInfoLabel.alignment = UnityEngine.TextAnchor.UpperCenter;
		winInfoLabel.name = "winInfo";
		winInfoLabel.resizeTextForBestFit = false;
	}

	/// <summary>
	/// Runs as a coroutine so the overlay frame can render and the capture can be written before
	/// the file is shared. It then undoes the changes sharePlanet made.
	/// </summary>
	IEnumerator screenShotTextSetUp() {

		// Unity writes the screenshot at the end of the frame, not during this call, so the file
		// is not ready until after the yield.
		ScreenCapture.CaptureScreenshot ("ShareScreenshot.png");

		yield return new WaitForSeconds (0.1f);

		// The path is rebuilt from persistentDataPath with the same file name, which is where
		// Unity writes a relative capture name on a device.
		string destination = Path.Combine(Application.persistentDataPath, "ShareScreenshot.png");

			// The localized planet name serves as subject, title and message.
			ShareImage(destination, GNCurrentGame.localizedPlanetName(), GNCurrentGame.localizedPlanetName(), GNCurrentGame.localizedPlanetName());

		// Restores the five controls hidden in sharePlanet.
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("Label"), 1f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("ScrollTextView"), 1f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("IconButton"), 1f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("GNButton"), 1f);
		UIKit.setOpacity(mainCanvas.gameObject.GetChildWithTag("Menu"), 1f);

		// Removes the three share-only objects. WinInfoPanel creates new labels on each share, so
		// without this a second share would stack copies.
		Destroy (mainCanvas.gameObject.GetChildWithTag ("tag"));
		Destroy (mainCanvas.gameObject.GetChildWithTag ("winInfo"));
		Destroy (mainCanvas.gameObject.GetChildWithTag ("planetNameDisplay"));
	}

	/// <summary>
	/// Sends the image through the Android share sheet using Java interop. In the editor it returns
	/// before any Java call, because those classes exist only on the device.
	/// </summary>
	public void ShareImage(string imageFileName, string subject, string title, string message){
		if (Application.isEditor)
			return;
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// These intent methods return the intent itself, so the call is typed as AndroidJavaObject
		// and the result is discarded.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imageFileName);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		// createChooser wraps the intent so the user picks the target app under the given chooser
		// title.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "TerraShare");
		currentActivity.Call("startActivity", jChooser);

		// The share is logged right after the chooser starts, whether or not the user completes
		// it. The fields match the level-end event except for the research percentage.
		Fabric.Answers.Answers.LogShare("Android",GNCurrentGame.planetName, "VictoryViewController", null, new Dictionary<string, object>(){
			{"Habitability", GNCurrentGame.habitabilityDesc()},
			{"Population", GNCurrentGame.population()},
			{"Independence", GNCurrentGame.independence},
			{"Faction", GNCurrentGame.factionAdjective()},
			{"Difficulty", new List<string>(){"Unknown", "Beginner", "Normal", "Expert"}[(int)GNCurrentGame.difficulty]},
			{"Days Played", (DateTime.Now.Subtract(GNCurrentGame.createdDate)).TotalDays},
			{"Device Type", SystemInfo.deviceType.ToString()},
			{"Days Since Install", (DateTime.Now.Subtract(Archiver.firstInstalled())).TotalDays},
			{"App Version", Application.version.ToString()},
			{"Language", Application.systemLanguage.ToString()},
			{"Android OS Version", SystemInfo.operatingSystem.ToString()}
		});
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, because this key input comes from polling.
		AndroidBackButton ();	
	}
	
	void AndroidBackButton() {
		// On Android, Unity reports the system back button as Escape. GetKeyUp fires once on
		// release, so holding the button does not reload the scene again and again.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			goBack ();
		}
	}
	
	public void goBack() {
		// Loading by name replaces this victory scene. Nothing is saved again on the way out, so
		// the save made in Start is this controller's last.
		SceneManager.LoadScene ("GameViewController");
	}
}
