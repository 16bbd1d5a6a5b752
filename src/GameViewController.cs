/*
 * Builds and runs the popups behind the culture screen's buttons, and switches the game view into
 * and out of the satellite (orbit) mode. Each culture handler first refuses to act while the game
 * is paused. It then builds a GNPermissionPopup whose yes and no callbacks change one culture
 * value on GNCurrentGame and call refreshCultureView, which fades out the culture view and
 * rebuilds it. The satellite code finds views it created earlier by name strings:
 * activateSatelliteView names the backdrop and the table, and deactivateSatelliteView and
 * addInfoPanelForMoon look them up again by the same strings.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;
using Tacticsoft;
using UnityEngine.Events;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate {
  public void independenceTapped() {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
    // timeIntervalSinceNow is negative for a past time, so this is true when the last point was
    // spent less than 7200 seconds (two hours) ago. The cooldown applies only on Expert
    // difficulty, and the popup replaces the spend dialog entirely.
    if (GNCurrentGame.lastIndependenceSpent.timeIntervalSinceNow() > -(60 * 60 * 2) && GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert) {
      
      // Minutes left come from 120 minus the minutes elapsed, with a floor of 1. For example, a
      // point spent 1800 s ago gives |−1800|/60 = 30, and 120 − 30 = 90 minutes. A point spent
      // 119.7 minutes ago gives 0.3, which is raised to 1 and picks the singular word below.
      int minutesLeft = Mathf.RoundToInt(Mathf.Max(1f, 120f - (Mathf.Abs((float)GNCurrentGame.lastIndependenceSpent.timeIntervalSinceNow()) / 60f)));
      string minutesString = GNLocalization.stringForKey("minutes");
      if (minutesLeft == 1) {
        minutesString = GNLocalization.stringForKey("minute");
      }
      
      GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
      GNPopup popup = popupObject.GetComponent<GNPopup>();
      popup.init();
      popup.setTitle(GNLocalization.stringForKey("Independence Point Spent"));
      // The count and the unit word are passed as arguments alongside the key that holds the %d
      // and %@ placeholders.
      popup.setSummary(GNLocalization.stringForKey("In Expert mode, only 1 Culture Point may be spent toward victory every two hours.\n\nYour next point will be available in %d %@.", minutesLeft.ToString(), minutesString));
      popup.setImage(GNCurrentGame.factionIcon());
      popup.show();
      
      return;
    }
    
    // The default independence wording set here is replaced below for specific planets. Any planet
    // not matched keeps this default text.
    GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
    GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
    permission.init();
    
    permission.setImage(GNCurrentGame.factionIcon());
    permission.setTitle(GNLocalization.stringForKey("The Road to Independence"));
    permission.setSummary(GNLocalization.stringForKey("No society can exist forever in the shadow of another. As the colonization of this world continues, and as the local culture develops and flourishes and begins to distinguish itself from what came before, the people will begin to yearn for the freedom to determine their own fate. This is the true, inevitable conclusion of any colonization: the permanent establishment of a free, independent government for the newly matured society.\n\n-Independence: At 100%, victory is achieved"));
    permission.setYesTitle(GNLocalization.stringForKey("+5% Independence"));
    permission.setNoTitle(GNLocalization.stringForKey("Cancel"));
    
    if (GNCurrentGame.planetName == "Earth") {
      permission.setTitle(GNLocalization.stringForKey("The Road to Unification"));
      permission.setSummary(GNLocalization.stringForKey("Since the dawn of history, world leaders have shared a common dream: to unite the entire world under a single banner. Some have sought to do so through force, others through faith, still others through a hundred other means, but the dream has remained the same. Now, under your leadership, that goal is finally achievable. Guide the nations of Earth, lead them, and establish a utopia where all of humanity can reside.\n\n-Unity: At 100%, victory is achieved"));
      permission.setYesTitle(GNLocalization.stringForKey("+5% Unity"));
    }
    else if (GNCurrentGame.planetName == "Lethe") {
      // On Lethe, the same independence value is shown as Investigation up to the breakthrough
      // threshold and as Cure above it. The same threshold is checked again in the yes callback.
      if (GNCurrentGame.independence <= GNConstants.GNLetheInvestigationBreakthroughThreshold) {
        permission.setTitle(GNLocalization.stringForKey("The Lost Colony of Lethe"));
        permission.setSummary(GNLocalization.stringForKey("All across the surface of this planet, colonies lie empty and abandoned. Homes left open, vehicles in the streets. There's no sign of struggle or disaster, and there are no bodies to be found. Still, something must have happened to the nearly 50 million people who once called Lethe home. It's your task to investigate the issue, and try to figure out what happened here.\n\nInvestigation: Each step brings you closer to the answer"));
        permission.setYesTitle(GNLocalization.stringForKey("+5% Investigation"));
      }
      else {
        permission.setTitle(GNLocalization.stringForKey("The Race for a Cure"));
        permission.setSummary(GNLocalization.stringForKey("Your scientists have found the answer, and it is horrifying: an infection, alien in origin, that slowly but inexorably eats away at higher brain function. Sometimes it takes months, sometimes years, but ultimately it results in complete memory loss, followed by dementia, followed by death. You've placed a quarantine around the planet, but that won't hold forever: you need a cure, and you need it now.\n\nCure: At 100%, victory is achieved"));
        permission.setYesTitle(GNLocalization.stringForKey("+5% Cure"));
      }
    }
    else if (GNCurrentGame.planetName == "Huanca") {
      // Huanca switches wording at a fixed 0.33 rather than at a named constant. Only the text
      // changes here; the value being raised is still independence.
      if (GNCurrentGame.independence <= 0.33) {
        permission.setTitle(GNLocalization.stringForKey("Exploring a New World"));
        permission.setSummary(GNLocalization.stringForKey("Upon landing on Huanca, our scientists began picking up strange signals coming from beneath the surface. The signals are weak and intermittent, but each time they cycle we become more convinced of the impossible: that we are detecting an ancient alien device, long left abandoned by its creators. If we can find this device, who knows what we could learn from it?\n\n-Investigation: Each step brings you closer to the device"));
        permission.setYesTitle(GNLocalization.stringForKey("+5% Investigation"));
      }
      else {
        permission.setTitle(GNLocalization.stringForKey("Decrypting the Device"));
        permission.setSummary(GNLocalization.stringForKey("Your scientists have found the device, but cannot understand it. It seems willing to interface with our systems, but it is simply too alien to be intelligable. Our best linguists are working on it, though, and we hope to have an answer soon.\n\n-Decryption: At 100%, victory is achieved"));
        permission.setYesTitle(GNLocalization.stringForKey("+5% Decryption"));
      }
    }
    else if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(GNCurrentGame.planetName)) {
      permission.setTitle(GNLocalization.stringForKey("Emergency Decryption"));
      permission.setSummary(GNLocalization.stringForKey("Another ancient device has been found on the surface of this world. Unlike the Tresuunak this device seems to be active and functioning, but it has been calibrated for the needs of its creators. As such, it poses a very real threat to our colonization efforts, and the lives of our colonists. Only by decrypting the system can we learn to control it, and ultimately recalibrate it for our needs.\n\n-Decryption: At 100%, victory is achieved"));
      permission.setYesTitle(GNLocalization.stringForKey("+5% Decryption"));
    }
    
    // No no-callback is set, so the Cancel button only closes the popup and leaves the game state
    // as it is.
    permission.setYesBlock(delegate {
      // This detects the step that crosses the Lethe threshold: the value is at or below it now
      // and would be above it after adding 0.05. The check must run before
      // changeCultureIndependence; afterwards, independence would already be above the threshold
      // and the story popup would never appear.
      if (GNCurrentGame.planetName == "Lethe" && GNCurrentGame.independence <= GNConstants.GNLetheInvestigationBreakthroughThreshold && (GNCurrentGame.independence + 0.05) > GNConstants.GNLetheInvestigationBreakthroughThreshold) {
        GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
        GNPopup popup = popupObject.GetComponent<GNPopup>();
        // The story popup is sized for its long text: 250 high, and 20 narrower than the screen
        // but never wider than 600. On a 1024-wide screen this gives min(1004, 600) = 600.
        popup.initWithSize(new CGSize(Mathf.Min(GNConstants.ScreenWidth() - 20, 600), 250));
        popup.setImage(GNCurrentGame.factionIcon());
        popup.setTitle(GNLocalization.stringForKey("The Fate of Lethe"));
        popup.setSummary(GNLocalization.stringForKey("While digging through a mountainside village on the outskirts of Neo Tokyo, your scientists have made a major discovery: the frozen body of one of the original colonists, preserved in the ice. They rush it to a lab for tests, and what they discover is absolutely horrifying.\n\nA form of infection, apparently native to Lethe, which slowly but inexorably eats away at higher brain function. Similar in symptoms to Alzheimer's but with a much shorter timeframe, the infection seems to have utterly destroyed the original Lethe colony, as colonists simply wandered away from their homes and died of exposure, their bodies consumed in the wilds of the local biosphere.\n\nYou've placed a quarantine around the planet, but that won't hold forever: you need a cure, and you need it now."));
        popup.show();
      }
      
      // The +0.05 here matches the "+5%" yes titles set above. The story popup is only shown; it
      // does not stop this change.
      GNCurrentGame.changeCultureIndependence(0.05);
      refreshCultureView();
    });
    permission.show();
  }
 
  /// <summary>
  /// The yes button moves economy toward −1 (Ecological) and the no button moves it toward +1
  /// (Industrial). A separate cancel button lets the player close the popup without changing
  /// anything.
  /// </summary>
  public void economyTapped() {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
    GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
    GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
    permission.init();
    
    permission.setTitle(GNLocalization.stringForKey("Adjust Economy"));
    permission.setSummary(GNLocalization.stringForKey("Even on an alien world, everything is economics. New colonies require massive investments in credits, and terraforming an entire planet will call for even more. That being said, it is important not to repeat the mistakes of our ancestors, and allow the economy to run roughshod over the environment. Striking this balance is of the utmost importance on this world.\n\n-Industrial: Faster construction/upgrade times\n-Ecological: Bonus to biomass growth"));
    permission.setImage(GNCurrentGame.factionIcon());
    
    permission.setYesTitle(GNLocalization.stringForKey("+5% Ecological"));
    permission.setNoTitle(GNLocalization.stringForKey("+5% Industrial"));
    permission.addCancelButton();
    permission.setYesBlock(delegate {
      // The value is capped by the checks below at −1 and 1, a span of 2. A step of 0.10 is
      // therefore five percent of that span, which matches the "+5%" titles.
      GNCurrentGame.changeCultureEconomy(-0.10f);
      refreshCultureView();
    });
    permission.setNoBlock(delegate {
      GNCurrentGame.changeCultureEconomy(0.10f);
      refreshCultureView();
    });
    
    // At a limit, the button that would push further past it is removed. At −1 the yes
    // (Ecological) button goes, and at 1 the no button goes. A value strictly between the limits
    // keeps both buttons.
    if (GNCurrentGame.economy <= -1) {
      Destroy(permission.yesButton.gameObject);
    }
    else if (GNCurrentGame.economy >= 1) {
      Destroy(permission.noButton.gameObject);
    }
    
    permission.show();
  }
 
  /// <summary>
  /// This uses the same pattern as economyTapped, applied to environmentalism. Yes moves the value
  /// toward −1 (Conservation) and no moves it toward +1 (Transformation), in steps of 0.10.
  /// </summary>
  public void ecopolicyTapped() {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
    GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
    GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
    permission.init();
    
    permission.setTitle(GNLocalization.stringForKey("Adjust Eco-Policy"));
    permission.setSummary(GNLocalization.stringForKey("Terraforming is a grand endeavor, but not everyone will support it. Some prefer to colonize new worlds as they currently exist, minimizing humanity's impact by living forever in habitations and never altering the planet's surface. The extent to which you advocate the transformation of this world, as opposed to the conservation of its current state, will have repercussions that last for millennia.\n\n-Transformation: Bonus to biomass growth\n-Conservation: Bonus to habitation spaces"));
    permission.setImage(GNCurrentGame.factionIcon());
    
    permission.setYesTitle(GNLocalization.stringForKey("+5% Conservation"));
    permission.setNoTitle(GNLocalization.stringForKey("+5% Transformation"));
    permission.addCancelButton();
    permission.setYesBlock(delegate {
      GNCurrentGame.changeCultureEnvironmentalism(-0.10f);
      refreshCultureView();
    });
    permission.setNoBlock(delegate {
      GNCurrentGame.changeCultureEnvironmentalism(0.10f);
      refreshCultureView();
    });
    
    // The button that would move environmentalism further past ±1 is removed before the popup is
    // shown.
    if (GNCurrentGame.environmentalism <= -1) {
      Destroy(permission.yesButton.gameObject);
    }
    else if (GNCurrentGame.environmentalism >= 1) {
      Destroy(permission.noButton.gameObject);
    }
    
    permission.show();
  }
 
  /// <summary>
  /// This uses the same pattern applied to politics. Yes moves the value toward −1 (Democracy) and
  /// no moves it toward +1 (Plutocracy).
  /// </summary>
  public void politicsTapped() {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
    GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
    GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
    permission.init();
    
    permission.setTitle(GNLocalization.stringForKey("Adjust Government"));
    permission.setSummary(GNLocalization.stringForKey("The 20th century saw two powerful, oftentimes contradictory trends in Earth politics: the widespread adoption of democratic styles of government, and the rise of incredibly powerful multi-national corporations. Striking a balance between the will of the people and the power of the rich on your new world will play a large role in the development of your future culture.\n\n-Plutocracy: Bonus to financial growth\n-Democracy: Bonus to population growth"));
    permission.setImage(GNCurrentGame.factionIcon());
    
    permission.setYesTitle(GNLocalization.stringForKey("+5% Democracy"));
    permission.setNoTitle(GNLocalization.stringForKey("+5% Plutocracy"));
    permission.addCancelButton();
    permission.setYesBlock(delegate {
      GNCurrentGame.changeCulturePolitics(-0.10f);
      refreshCultureView();
    });
    permission.setNoBlock(delegate {
      GNCurrentGame.changeCulturePolitics(0.10f);
      refreshCultureView();
    });
    
    // At −1 the Democracy button is removed and at 1 the Plutocracy button is removed, so the
    // value cannot be pushed further past a limit from this popup.
    if (GNCurrentGame.politics <= -1) {
      Destroy(permission.yesButton.gameObject);
    }
    else if (GNCurrentGame.politics >= 1) {
      Destroy(permission.noButton.gameObject);
    }
    
    permission.show();
  }
 
  /// <summary>
  /// This uses the same pattern applied to values. Yes moves the value toward −1 (Wealth) and no
  /// moves it toward +1 (Knowledge).
  /// </summary>
  public void valuesTapped() {
    if (GNCurrentGame.isPaused) {
      AppDelegate.Instance.showPausedPopup();
      return;
    }
    
    GameObject permissionObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
    GNPermissionPopup permission = permissionObject.GetComponent<GNPermissionPopup>();
    permission.init();
    
    permission.setTitle(GNLocalization.stringForKey("Adjust Values"));
    permission.setSummary(GNLocalization.stringForKey("At the core of any society, beneath all the trappings of culture and current events, are the core values of its people. Many see the colonization of a new world as an opportunity to remake humanity, to shape it into something new and, hopefully, better. Guiding the things that are most deeply valued by the people will go a long way toward ensuring that your new society will continue to thrive.\n\n-Knowledge: Faster research times\n-Wealth: Bonus to financial growth"));
    permission.setImage(GNCurrentGame.factionIcon());
    
    permission.setYesTitle(GNLocalization.stringForKey("+5% Wealth"));
    permission.setNoTitle(GNLocalization.stringForKey("+5% Knowledge"));
    permission.addCancelButton();
    permission.setYesBlock(delegate {
      GNCurrentGame.changeCultureValues(-0.10f);
      refreshCultureView();
    });
    permission.setNoBlock(delegate {
      GNCurrentGame.changeCultureValues(0.10f);
      refreshCultureView();
    });
    
    // The same limit rule as the other culture popups applies, checked against
    // GNCurrentGame.values.
    if (GNCurrentGame.values <= -1) {
      Destroy(permission.yesButton.gameObject);
    }
    else if (GNCurrentGame.values >= 1) {
      Destroy(permission.noButton.gameObject);
    }
    
    permission.show();
  }
  
  /// <summary>
  /// The culture view is rebuilt rather than updated in place. The child found by the string "343"
  /// fades out over 0.25 s inside a 0.5 s animation. When that finishes, the child is destroyed and
  /// activateCultureView builds the view again from the current game state.
  /// </summary>
  public void refreshCultureView() {
    StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(
      0.5f,
      delegate {
        StartCoroutine(UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("343"), 0.25f, 0f));
      },
      delegate {
        // DestroyImmediate removes the old view at once, so it is gone before activateCultureView
        // runs in the next line.
        DestroyImmediate(mainCanvas.gameObject.GetChildWithTag("343"));
        activateCultureView();
      }
    ));
  }

  //pragma mark - Satellite
  public void activateSatelliteView() {
    // Beginner difficulty blocks orbit access completely, before any spaceport check.
    if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyBeginner) {
      GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
      GNPopup popup = popupObject.GetComponent<GNPopup>();
      popup.init();
      popup.setTitle(GNLocalization.stringForKey("Beginner Mode"));
      popup.setSummary(GNLocalization.stringForKey("Accessing your planet's orbit is not available in Beginner mode."));
      popup.setImage(GNCurrentGame.factionIcon());
      popup.setTapToDismiss(true);
      popup.show();
      
      return;
    }
    
    bool foundSpaceport = false;
    // The break only leaves the inner facility loop. The outer loop keeps going over the remaining
    // cities, but the flag cannot go back to false.
    foreach (GNCity city in GNCurrentGame.cities) {
      foreach (GNFacility facility in city.facilities) {
        // Only a spaceport that is not disabled counts.
        if (facility.type == GNFacilityType.GNFacilityTypePopulationIncreaseSpaceport && !facility.isDisabled) {
          foundSpaceport = true;
          break;
        }
      }
    }
    // For planets in bundle index 6, a victory on Huanca grants orbit access without a spaceport.
    if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(GNCurrentGame.planetName) && AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca")) {
      foundSpaceport = true;
    }
    
    // Access is also allowed with no working spaceport once any satellite has been built. This
    // means losing a spaceport later does not lock the player out of existing satellites.
    if (!foundSpaceport && !GNCurrentGame.orbit.hasBuiltAnySatellites()) {
      GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
      GNPopup popup = popupObject.GetComponent<GNPopup>();
      popup.init();
      popup.setTitle(GNLocalization.stringForKey("Spaceport Required"));
      popup.setSummary(GNLocalization.stringForKey("Accessing your planet's orbit requires an active Spaceport in at least one of your colonies."));
      popup.setImage(GNCurrentGame.factionIcon());
      popup.setTapToDismiss(true);
      
      popup.show();
      return;
    }
    
    // There are two phases. First the planet info labels and the hex field fade out over 0.25 s.
    // Then the completion callback builds the satellite UI and moves the scene.
    StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(
      0.25f,
      delegate {
        StartCoroutine(UIKit.FadeOut(habitabilityTitle.gameObject, 0.25f, 0f));
        StartCoroutine(UIKit.FadeOut(habitabilityDesc.gameObject, 0.25f, 0f));
        
        StartCoroutine(UIKit.FadeOut(populationTitle.gameObject, 0.25f, 0f));
        StartCoroutine(UIKit.FadeOut(populationDesc.gameObject, 0.25f, 0f));
        
        StartCoroutine(UIKit.FadeOut(priorityTitle.gameObject, 0.25f, 0f));
        StartCoroutine(UIKit.FadeOut(priorityDesc.gameObject, 0.25f, 0f));
        
        StartCoroutine(UIKit.FadeOut(hexField.gameObject, 0.25f, 0f));
        // Turning off interactable and blocksRaycasts stops taps from reaching the hidden hex
        // field while satellite mode is active. deactivateSatelliteView turns both back on.
        hexField.GetComponent<CanvasGroup>().interactable = false;
        hexField.GetComponent<CanvasGroup>().blocksRaycasts = false;
      },
      delegate {
        ///Init
        Image satelliteBackdrop = UIKit.addImage(0f, 0f, GNConstants.ScreenWidth(), GNConstants.ScreenHeight(), UIKit.GetCanvas("Canvas").transform);
        // deactivateSatelliteView later looks up this string to fade the backdrop out.
        satelliteBackdrop.name = "1970";
        satelliteBackdrop.color = new Color(0f, 0f, 0f, 0.33f);
        // Sibling index 0 draws the backdrop behind every other child of the canvas, so the
        // dimming sits under the rest of the UI.
        satelliteBackdrop.transform.SetSiblingIndex(0);
        // The alpha starts at 0 so the FadeIn below begins from invisible instead of flashing at
        // full opacity.
        satelliteBackdrop.gameObject.AddComponent<UnityEngine.CanvasGroup>().alpha = 0f;
        
        GameObject satellitesTable = new GameObject("SatellitesTable", typeof(SatellitesListTableViewController));
        // The table fills the left half of the screen, from just below the header button down to
        // the bottom edge.
        satellitesTable.GetComponent<SatellitesListTableViewController>().SetupTableView(
          0f,
          headerLeftButtonObject.gameObject.height(),
          GNConstants.ScreenWidth() / 2f,
          GNConstants.ScreenHeight() - headerLeftButtonObject.gameObject.height()
        );
        // This controller receives the table's callbacks through the GNTableViewDelegate interface
        // declared on the class.
        satellitesTable.GetComponent<SatellitesListTableViewController>().tableViewDelegate = this;
        // Both deactivateSatelliteView and addInfoPanelForMoon find the table again by this
        // string.
        satellitesTable.GetComponent<SatellitesListTableViewController>().tableView.name = "1969";
        
        ///Animate
        StartCoroutine(planetSphere.animatePosition(new Vector3(0.86f, 0f, 0f), 1f));
        // The planet, light, camera and background move together over 1 s. deactivateSatelliteView
        // animates them back to planet x 1.5, light (−2, 1, −0.5) and zero rotation; changing one
        // side without the other leaves the scene out of place after leaving orbit.
        StartCoroutine(pointLight.animatePosition(new Vector3(-2.5f, 0f, 0f), 1f));
        // Rotating the camera and the background image by the same 90° about z keeps the backdrop
        // lined up with the turned view.
        StartCoroutine(Camera.main.gameObject.animateRotation(new Vector3(0f, 0f, 90f), 1f));
        StartCoroutine(GameObject.Find("Background Image").animateRotation(new Vector3(0f, 0f, 90f), 1f));
        
        StartCoroutine(UIKit.animateWithDurationAnimations(0.25f, 
          delegate {
            StartCoroutine(UIKit.FadeIn(satelliteBackdrop.gameObject, 0.25f, 0f));
            StartCoroutine(UIKit.FadeIn(satellitesTable.GetComponent<SatellitesListTableViewController>().tableView.gameObject, 0.25f, 0f));
          }
        ));
      }
    ));
  }
  
  public void deactivateSatelliteView() {
    // The moon info panel is hidden first, so it does not stay on screen over the restored planet
    // view.
    hideRightInfoPanel();
    
    StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(
      0.25f,
      delegate {
        // These are the same name strings assigned in activateSatelliteView. The extra true
        // argument is passed only on these exits, not on the fades in activateSatelliteView.
        StartCoroutine(UIKit.FadeOut(this.mainCanvas.gameObject.GetChildWithTag("1970"), 0.25f, 0f, true));
        StartCoroutine(UIKit.FadeOut(this.mainCanvas.gameObject.GetChildWithTag("1969"), 0.25f, 0f, true));
      },
      delegate {
        ///Animate
        StartCoroutine(planetSphere.animatePosition(new Vector3(1.5f, 0f, 0f), 1f));
        StartCoroutine(pointLight.animatePosition(new Vector3(-2f, 1f, -0.5f), 1f));
        StartCoroutine(Camera.main.gameObject.animateRotation(new Vector3(0f, 0f, 0f), 1f));
        StartCoroutine(GameObject.Find("Background Image").animateRotation(new Vector3(0f, 0f, 0f), 1f));
        
        // The restore fades run at 0.5 s, slower than the 0.25 s fade-out used when entering
        // satellite mode.
        StartCoroutine(UIKit.FadeIn(habitabilityTitle.gameObject, 0.5f, 0f));
        StartCoroutine(UIKit.FadeIn(habitabilityDesc.gameObject, 0.5f, 0f));
        
        StartCoroutine(UIKit.FadeIn(populationTitle.gameObject, 0.5f, 0f));
        StartCoroutine(UIKit.FadeIn(populationDesc.gameObject, 0.5f, 0f));
        
        StartCoroutine(UIKit.FadeIn(priorityTitle.gameObject, 0.5f, 0f));
        StartCoroutine(UIKit.FadeIn(priorityDesc.gameObject, 0.5f, 0f));

        StartCoroutine(UIKit.FadeIn(hexField.gameObject, 0.5f, 0f));
        // This re-enables the input that activateSatelliteView switched off, so the hex field
        // responds to taps again.
        hexField.GetComponent<CanvasGroup>().interactable = true;
        hexField.GetComponent<CanvasGroup>().blocksRaycasts = true;
      }
    ));
  }
  
  /// <summary>
  /// Only one info panel is kept: an existing panel with the same name is hidden before a new one
  /// is built.
  /// </summary>
  public void addInfoPanelForMoon(GNMoon moon) {
    if (mainCanvas.gameObject.HasChildWithTag("8765")) {
      hideRightInfoPanel();
    }
    
    //Create panel
    Image newPanel = UIKit.addImage(GNConstants.ScreenWidth(), 0f, GNConstants.ScreenWidth() / 2f, GNConstants.ScreenHeight(), UIKit.GetCanvas("Canvas").transform);
    newPanel.name = "8765";
    newPanel.color = new Color(0f, 0f, 0f, 0.6f);
    // Index 1 places the panel right after the satellite backdrop, which activateSatelliteView put
    // at index 0.
    newPanel.transform.SetSiblingIndex(1);
    
    //Add title
    Text titleLabel = UIKit.addLabel(
      10f,
      45f,
      newPanel.gameObject.width() - 20f,
      30,
      newPanel.gameObject.transform
    );
    
    // The title is inset by 10 on each side and sits 45 below the panel top.
    titleLabel.text = moon.name.ToUpper();
    titleLabel.GetComponent<LetterSpacing>().spacing = 2f;
    
    //Add main button
    GameObject mainButton = UIKit.addGNButton(
      10f,
      newPanel.gameObject.height() - 44f,
      newPanel.gameObject.width() - 20f,
      34f,
      newPanel.gameObject.transform
    );
    
    mainButton.name = "1338";
    mainButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Examine %@", moon.name);
    // The moon is stored on the button so examineCity can read it back from the AWButton it
    // receives.
    mainButton.GetComponent<AWButton>().buttonObject = moon;
    mainButton.GetComponent<AWButton>().onClick.AddListener(delegate {
      examineCity(mainButton.GetComponent<AWButton>());
    });
    
    //Add image
    Image imageContainer = UIKit.addImage(
      25f,
      titleLabel.gameObject.bottom() + 25f,
      newPanel.gameObject.width() - 50f,
      mainButton.top() - titleLabel.gameObject.bottom() - 50f,
      newPanel.gameObject.transform
    );

    imageContainer.name = "1339";
    imageContainer.sprite = Resources.Load<Sprite>("Icon_Moon");
    
    // After the 0.3 s slide finishes, the satellite table is reloaded if it still exists. The
    // check skips the reload when the table has already been removed.
    StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(
      0.3f, 
      delegate {
        //Animate
        StartCoroutine(UIKit.animateLeft(GNConstants.ScreenWidth() - newPanel.gameObject.width(), 0.3f, newPanel.gameObject.transform));
      },
      delegate {
        if (mainCanvas.gameObject.HasChildWithTag("1969")) {
          mainCanvas.gameObject.GetChildWithTag("1969").GetComponent<TableView>().ReloadData();
        }
      }
    ));
  }  
}
