/*
 * Builds and removes a full-screen culture overlay that shows the colony's independence progress
 * and four two-sided policy sliders, read from GNCurrentGame. activateCultureView makes a dimmed,
 * initially transparent container named "343" and fills it with five sections from
 * cultureSliderSection. It reaches each section's parts through their child names "1" to "6", then
 * writes labels, bar positions, colours, effect text and tap handlers. The map widgets fade out
 * first when the hex field is still interactive, and the overlay fades in afterwards.
 * deactivateCultureView finds the container by that same name "343" under mainCanvas, destroys it
 * and restores the map, so it relies on activateCultureView having run first.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
{  
  public void activateCultureView () {
    // One vertical spacing unit shared by all rows. With a screen height of 1334 and a header
    // bottom of 100 it is (1334 - 100 - 270) / 4 = 241.
    var middleHeight = (GNConstants.ScreenHeight() - headerLeftButtonObject.bottom() - 270f) / 4;

    // Sibling index 0 makes the overlay the first child of the canvas. Alpha 0 keeps it invisible
    // until the FadeIn inside block runs.
    var cultureContainer = UIKit.addImage (0f, 0f, GNConstants.ScreenWidth(), GNConstants.ScreenHeight(), UIKit.GetCanvas("Canvas").transform);
    // deactivateCultureView finds and destroys the overlay by this exact name, so both places must
    // keep the same string.
    cultureContainer.name = "343";
    cultureContainer.color = new Color (0f, 0f, 0f, 0.67f);
    cultureContainer.transform.SetSiblingIndex(0);
    var cultureContainerGroup = cultureContainer.gameObject.AddComponent<CanvasGroup>();
    cultureContainerGroup.alpha = 0f;

    var iconSize = 120f;

    var leftCircle = UIKit.addImage (30f, middleHeight/2 + 20f, 120f, 120f, cultureContainer.transform);
    leftCircle.sprite = GNCurrentGame.factionIconTinted();

    // The right icon's x is the container width minus a 30 margin minus its size, which mirrors
    // the left icon's 30 margin.
    var rightCircle = UIKit.addImage (cultureContainer.gameObject.width() - 30f - iconSize, middleHeight/2 + 20f, iconSize, iconSize, cultureContainer.transform);
    rightCircle.sprite = GNCurrentGame.factionIconTinted();



    //TOP SUMMARY BOX
    var topSection = cultureSliderSection();
    // SetParent keeps the world transform by default, which can change the local scale under a
    // scaled canvas. Resetting the scale to 1 afterwards keeps the section at its designed size.
    topSection.transform.SetParent(cultureContainer.transform);
    topSection.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    topSection.setTop(-1f * middleHeight/2);
    // The lower rows are positioned from topSection.bottom(), so these extra 25 units also push
    // every row below it down.
    topSection.setHeight(topSection.height() + 25f);
    // Centres the section horizontally. On a 750-wide screen the section is 750/2 - 20 = 355 wide,
    // so its left edge is (750 - 355) / 2 = 197.5.
    topSection.setLeft((GNConstants.ScreenWidth() - topSection.width())/2);

    topSection.GetChildWithTag("1").GetComponent<Text>().text = GNLocalization.stringForKey("VICTORY");
    topSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("COLONY");
    topSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("INDEPENDENT");
    // Clamps to at least 0.01 so that zero independence still draws a visible sliver of bar.
    topSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setProgress(Mathf.Max(0.01f, (float)GNCurrentGame.independence));
    topSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow);
    topSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
    // In this section the effects label becomes the headline culture-point count. It is moved up
    // 55 units and given bold, widely spaced, thin text.
    topSection.GetChildWithTag("5").setTop(topSection.GetChildWithTag("5").top() - 55f);
    topSection.GetChildWithTag("5").GetComponent<Text>().fontStyle = FontStyle.Bold;
    topSection.GetChildWithTag("5").GetComponent<LetterSpacing>().spacing = 20f;
    UIKit.setLabelFont(topSection.GetChildWithTag("5").GetComponent<Text>(), "Roboto-Thin");

    // A separate key for exactly one point gives singular wording. Any other count, including
    // zero, uses the %d plural key.
    if (GNCurrentGame.cultureRemaining() == 1)
      topSection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("1 CULTURE POINT AVAILABLE");
    else
      topSection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("%d CULTURE POINTS AVAILABLE", GNCurrentGame.cultureRemaining().ToString());

    // The label belongs to the container rather than the section, so the section's top is added to
    // convert the label's section-relative bottom into container coordinates.
    var topSection2 = UIKit.addLabel(topSection.left(), topSection.GetChildWithTag("5").bottom() + topSection.top(), topSection.width(), 20f, cultureContainer.transform);
    topSection2.text = GNLocalization.stringForKey("Next Point: %@ population", GNConstants.GNFormatPopulation(GNCurrentGame.cultureNextThreshold()));
    topSection2.GetComponent<LetterSpacing>().spacing = 20f;
    UIKit.setLabelFont(topSection2, "Roboto-Thin");
    UIKit.setLabelSize(topSection2, 12);






    //ECONOMY
    var economySection = cultureSliderSection();
    economySection.transform.SetParent(cultureContainer.transform);
    economySection.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    // The economy row keeps the default left of 10 from cultureSliderSection, so it sits in the
    // left column.
    economySection.setTop(topSection.bottom() - middleHeight);

    economySection.GetChildWithTag("1").GetComponent<Text>().text = GNLocalization.stringForKey("ECONOMY");
    economySection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("INDUSTRIAL");
    economySection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("ECOLOGICAL");
    // Maps a slider value running from -1 to 1 onto bar progress from 0 to 1. For example, economy
    // -0.4 gives (1 - 0.4) * 0.5 = 0.3, and 0 gives the midpoint 0.5.
    economySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setProgress((1f + (float)GNCurrentGame.economy) * 0.5f);

    // A positive value draws a bright bar on a dark track. Zero or below swaps the two colours, so
    // the bright part is the right-hand share.
    if (GNCurrentGame.economy > 0) {
      economySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow);
      economySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
    } else {
      economySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
      economySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow);
    }

    // Both effects are half the slider value, shown as a percentage with opposite signs. Economy
    // 0.4 gives 20 for construction speed and -20 for biomass growth. The %% in the key stands for
    // a literal percent sign.
    economySection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("%@%% construction speed, %@%% biomass growth"
      , GNConstants.GNAddPlusIfNecessary(1 * GNCurrentGame.economy * 0.5 * 100)
      , GNConstants.GNAddPlusIfNecessary(-1 * GNCurrentGame.economy * 0.5 * 100));










    //ECO-POLICY
    var ecopolicySection = cultureSliderSection();
    ecopolicySection.transform.SetParent(cultureContainer.transform);
    ecopolicySection.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    // Shares the economy row's height; the next line moves it into the right column at screen
    // width / 2 + 10.
    ecopolicySection.setTop(topSection.bottom() - middleHeight);
    ecopolicySection.setLeft(GNConstants.ScreenWidth()/2 + 10f);

    ecopolicySection.GetChildWithTag("1").GetComponent<Text>().text = GNLocalization.stringForKey("ECO-POLICY");
    ecopolicySection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("TRANSFORMATION");
    ecopolicySection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("CONSERVATION");
    // Uses the same -1 to 1 to 0 to 1 mapping as the economy bar.
    ecopolicySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setProgress((1f + (float)GNCurrentGame.environmentalism) * 0.5f);

    if (GNCurrentGame.environmentalism > 0) {
      ecopolicySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow);
      ecopolicySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
    } else {
      ecopolicySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
      ecopolicySection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow);
    }

    // Environmentalism 0.6 would give 30 for biomass growth and -30 for habitations.
    ecopolicySection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("%@%% biomass growth, %@%% habitations"
      , GNConstants.GNAddPlusIfNecessary(1 * GNCurrentGame.environmentalism * 0.5 * 100)
      , GNConstants.GNAddPlusIfNecessary(-1 * GNCurrentGame.environmentalism * 0.5 * 100));












    //GOVERNMENT
    var governmentSection = cultureSliderSection();
    governmentSection.transform.SetParent(cultureContainer.transform);
    governmentSection.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    // Placed one spacing unit below the economy row, in the left column.
    governmentSection.setTop(economySection.bottom() - middleHeight);
    
    governmentSection.GetChildWithTag("1").GetComponent<Text>().text = GNLocalization.stringForKey("GOVERNMENT");
    governmentSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("PLUTOCRACY");
    governmentSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("DEMOCRACY");
    // The same progress mapping is applied to politics.
    governmentSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setProgress((1f + (float)GNCurrentGame.politics) * 0.5f);

    if (GNCurrentGame.politics > 0) {
      governmentSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow);
      governmentSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
    } else {
      governmentSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
      governmentSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow);
    }

    // The first effect follows the sign of politics and the second uses its opposite, each at half
    // the value as a percentage.
    governmentSection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("%@%% financial growth, %@%% population growth"
      , GNConstants.GNAddPlusIfNecessary(1 * GNCurrentGame.politics * 0.5 * 100)
      , GNConstants.GNAddPlusIfNecessary(-1 * GNCurrentGame.politics * 0.5 * 100));






    //VALUES
    var valuesSection = cultureSliderSection();
    valuesSection.transform.SetParent(cultureContainer.transform);
    valuesSection.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    // Stacked below the eco-policy row and given the same right-column left edge.
    valuesSection.setTop(ecopolicySection.bottom() - middleHeight);
    valuesSection.setLeft(GNConstants.ScreenWidth()/2 + 10f);

    valuesSection.GetChildWithTag("1").GetComponent<Text>().text = GNLocalization.stringForKey("VALUES");
    valuesSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("KNOWLEDGE");
    valuesSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("WEALTH");
    // The same progress mapping is applied to values.
    valuesSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setProgress((1f + (float)GNCurrentGame.values) * 0.5f);

    if (GNCurrentGame.values > 0) {
      valuesSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow);
      valuesSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
    } else {
      valuesSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setBarColor(GNConstants.GNColorBlueGlow.darkerColor().darkerColor().darkerColor());
      valuesSection.GetChildWithTag("4").GetComponent<AWProgressBar>().setTrackColor(GNConstants.GNColorBlueGlow);
    }

    // Values 1 would give 50 for research speed and -50 for financial growth.
    valuesSection.GetChildWithTag("5").GetComponent<Text>().text = GNLocalization.stringForKey("%@%% research speed, %@%% financial growth"
      , GNConstants.GNAddPlusIfNecessary(1 * GNCurrentGame.values * 0.5 * 100)
      , GNConstants.GNAddPlusIfNecessary(-1 * GNCurrentGame.values * 0.5 * 100));














    // Independence only takes taps while points remain and the bar is not yet full. Otherwise its
    // full-section button stays present but has no listener.
    if (GNCurrentGame.cultureRemaining() > 0 && GNCurrentGame.independence < 1)
      topSection.GetChildWithTag("6").GetComponent<Button>().onClick.AddListener(() => { independenceTapped(); });

    // The four policy rows become tappable when either points remain or the academy is built, even
    // at zero remaining points.
    if (GNCurrentGame.cultureRemaining() > 0 || GNCurrentGame.orbit.hasBuiltAcademy) {
      economySection.GetChildWithTag("6").GetComponent<Button>().onClick.AddListener(() => { economyTapped(); });
      ecopolicySection.GetChildWithTag("6").GetComponent<Button>().onClick.AddListener(() => { ecopolicyTapped(); });
      governmentSection.GetChildWithTag("6").GetComponent<Button>().onClick.AddListener(() => { politicsTapped(); });
      valuesSection.GetChildWithTag("6").GetComponent<Button>().onClick.AddListener(() => { valuesTapped(); });
    }



    // These planet-specific overrides must run after the generic COLONY and INDEPENDENT labels
    // above, or those labels would overwrite them.
    if (GNCurrentGame.planetName == "Earth") {
      topSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("DIVIDED");
      topSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("UNITED");
    } else if (GNCurrentGame.planetName == "Lethe") {
      topSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("LANDFALL");

      // On Lethe the right label changes from INVESTIGATION to CURE once independence rises above
      // the breakthrough threshold. A value equal to the threshold still shows INVESTIGATION.
      if (GNCurrentGame.independence <= GNConstants.GNLetheInvestigationBreakthroughThreshold)
        topSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("INVESTIGATION");
      else
        topSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("CURE");
    } else if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(GNCurrentGame.planetName)) {
      topSection.GetChildWithTag("2").GetComponent<Text>().text = GNLocalization.stringForKey("LANDFALL");
      topSection.GetChildWithTag("3").GetComponent<Text>().text = GNLocalization.stringForKey("DECRYPTION");
    }


    // Deferred so that the overlay fade-in, the tutorial and the popup happen only after the map
    // widgets have faded out, when there are any to fade.
    Action block = () => {
      StartCoroutine(UIKit.FadeIn(cultureContainer.gameObject, 0.5f));



      // Tutorial step 11 highlights the top summary section using its frame.
      AppDelegate.Instance.tutorialStepWithTitleAndMessageAndHighlightFrame(11
        , GNLocalization.stringForKey("Culture")
        , GNLocalization.stringForKey("At first, your planet's culture will be determined entirely by the faction who first colonized it. But as the population grows and the planet develops a history of its own, your culture will begin to grow and change.\n\nAt certain population thresholds you will earn culture points, which can be spent here in one of five sections. Each gives its own benefits, and comes with its own penalties, so choose wisely.\n\nWhen you're done, return to the main menu and select the Statistics page, using the button in the top left corner.")
        , topSection.frame());


      // Nudges the player toward independence. For example, cultureSpent 10, independence 0.02 and
      // one point remaining shows the popup, while cultureSpent 7 or independence 0.05 does not.
      if (GNCurrentGame.cultureSpent > 0 && GNCurrentGame.cultureSpent % 5 == 0 && GNCurrentGame.independence < 0.03 && GNCurrentGame.cultureRemaining() > 0) {
        // The popup is built on a fresh GameObject, and init runs before any setter is called.
        var popup = new GameObject("GNPopup", typeof(GNPopup)).GetComponent<GNPopup>();
        popup.init();
        popup.setTitle(GNLocalization.stringForKey("INDEPENDENCE"));
        popup.setSummary(GNLocalization.stringForKey("As your population grows and you begin to develop your society, be sure to spend some of your culture points on Independence. Unlike the other four sliders Independence won't give you any bonuses as you advance, but it will bring you closer to victory with each point spent.\n\nBut watch out: there are groups who will oppose your efforts, and the closer you get to independence, the more they will try to undermine your efforts!"));
        popup.setImage(GNCurrentGame.factionIcon());
        popup.setTapToDismiss(true);
        popup.show();
      }
    };


    // The hex field's interactable flag tells whether the map is still showing. If it is, the map
    // widgets fade over 0.5 s and block runs as the completion; otherwise block runs at once.
    if (hexField.GetComponent<CanvasGroup>().interactable) {
      StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.5f
        , () => {
        StartCoroutine(UIKit.FadeOut(habitabilityTitle.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(habitabilityDesc.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(populationTitle.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(populationDesc.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(priorityTitle.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(priorityDesc.gameObject, 0.5f));
        StartCoroutine(UIKit.FadeOut(hexField.gameObject, 0.5f));
        // Turning off interaction and raycast blocking stops the faded hex field from catching
        // taps meant for the overlay.
        hexField.GetComponent<CanvasGroup>().interactable = false;
        hexField.GetComponent<CanvasGroup>().blocksRaycasts = false;
      }, block));
    } else {
      block();
    }
  }



  /// <summary>
  /// The overlay fades over 0.25 s inside a 0.5 s animation. The completion destroys it, fades the
  /// map widgets back in and restores the hex field's input flags that activateCultureView cleared.
  /// </summary>
  public void deactivateCultureView() {
    StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.5f
      , () => {
          StartCoroutine(UIKit.FadeOut(mainCanvas.gameObject.GetChildWithTag("343"), 0.25f));
          }, () => {
            // The destroy happens in the completion, so it runs only after the fade is done.
            Destroy(mainCanvas.gameObject.GetChildWithTag("343"));
            StartCoroutine(UIKit.FadeIn(habitabilityTitle.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(habitabilityDesc.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(populationTitle.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(populationDesc.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(priorityTitle.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(priorityDesc.gameObject, 0.5f));
            StartCoroutine(UIKit.FadeIn(hexField.gameObject, 0.5f));
            hexField.GetComponent<CanvasGroup>().interactable = true;
            hexField.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }));
  }











  //helper methods
  public GameObject cultureSliderSection() {
    // Builds one unattached section template 90 high and half the screen width minus 20 wide,
    // placed at 10,10. Callers reparent it, reposition it and overwrite every text; they find each
    // part by its child name, "1" to "6".
    var object2 = new GameObject("Culture Section", typeof(RectTransform));
    // The default left of 10 is the left-column position; right-column callers move it to screen
    // width / 2 + 10.
    UIKit.setToCGRect(new CGRect(10f, 10f, GNConstants.ScreenWidth()/2 - 20, 90), object2.transform);

    //top label
    var topLabel2 = UIKit.addLabel(0f, 0f, object2.width(), 25f, object2.transform);
    topLabel2.text = GNLocalization.stringForKey("SECTION");
    topLabel2.name = "1";
    topLabel2.GetComponent<LetterSpacing>().spacing = 5f;

    //left label
    var leftLabel2 = UIKit.addLabel(0f, 25f, object2.width()/2, 15, object2.transform);
    leftLabel2.text = GNLocalization.stringForKey("LEFT SIDE");
    leftLabel2.alignment = TextAnchor.MiddleLeft;
    leftLabel2.name = "2";
    leftLabel2.GetComponent<LetterSpacing>().spacing = 1f;

    //right label
    var rightLabel2 = UIKit.addLabel(object2.width()/2, 25f, object2.width()/2, 15, object2.transform);
    rightLabel2.text = GNLocalization.stringForKey("RIGHT SIDE");
    rightLabel2.alignment = TextAnchor.MiddleRight;
    rightLabel2.name = "3";
    rightLabel2.GetComponent<LetterSpacing>().spacing = 1f;

    //progress bar
    var progressBar2 = UIKit.addProgressBar(0f, 42f, object2.width(), 2f, object2.transform);
    // Starts at the midpoint, which matches a slider value of 0 under the callers' (1 + v) * 0.5
    // mapping.
    progressBar2.setProgress(0.5f);
    progressBar2.name = "4";

    //bottom label
    var bottomLabel2 = UIKit.addLabel(0f, 55f, object2.width(), 20f, object2.transform);
    bottomLabel2.text = GNLocalization.stringForKey("effects, effects");
    bottomLabel2.name = "5";
    bottomLabel2.GetComponent<LetterSpacing>().spacing = 10f;
    UIKit.setLabelSize(bottomLabel2, 14);

    //button
    var button2 = UIKit.addButton(0f, 0f, GNConstants.ScreenWidth()/2 - 20, 90, object2.transform);
    button2.name = "6";

    return object2;
  }
}
