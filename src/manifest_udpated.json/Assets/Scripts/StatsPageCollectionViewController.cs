/*
 * Builds an eight-page statistics view of the current game inside a Tacticsoft CollectionView,
 * with one screen-wide cell per topic. GetCellForCollectionViewAtIndexPath builds a cell's fixed
 * frame only once: a window, an icon, a title, and three header and value columns. On every call
 * it then removes and rebuilds the per-topic content: a description label, two scrolling lists of
 * decreasing and increasing contributors, and, for some pages, tolerance gauges or a dimming
 * overlay. While a branch fills the lists it adds each contribution into a running rateChange,
 * which becomes the page's per-minute figure. The helper methods at the end stack two-column text
 * rows into a list, placing each row at the lowest existing text bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Tacticsoft;

/// <summary>
/// Answers the collection view's data questions. The row count and the if/else chain on
/// indexPath.row have to stay in step, because each of rows 0 to 7 has its own branch that fills
/// the page.
/// </summary>
public class StatsPageCollectionViewController : GNBaseCollectionViewController
{
    /// <summary>
    /// Game snapshot that every page reads. It is assigned only in Awake, so if
    /// AppDelegate.Instance.currentGame is later replaced, this controller keeps showing the old
    /// object until the field is set again.
    /// </summary>
    public GNGame GNCurrentGame;
    
    //----------------------
    // Monobehaviour Methods
    //----------------------

    // Use this for initialization
    void Awake() {
        GNCurrentGame = AppDelegate.Instance.currentGame;
    }

    //---------------------------------
    // CollectionView Delegate Methods
    //---------------------------------

    public override int GetNumberOfSectionsForCollectionView(Tacticsoft.CollectionView collectionView)
    {
        // There is only one section, so indexPath.row alone chooses which page a cell shows.
        return 1;
    }
    
    public override int GetNumberOfRowsForCollectionViewInSection(Tacticsoft.CollectionView collectionView, int section)
    {
        // One row per branch in the cell method: 0 is summary, then temperature, pressure, oxygen,
        // water, biomass, population and money. A row without a branch would show only the shared
        // frame, the default current, growth and goal headers, and empty lists.
        return 8;
    }
    
    public override float GetWidthForRowInCollectionView(Tacticsoft.CollectionView collectionView, int row){
        // Each cell is as wide as the screen. This matches the window rectangle built below, which
        // is also sized from the screen width.
        return GNConstants.ScreenWidth();
    }
    
    // This function gets called by a CollectionView when a cell comes into view and needs to be populated. 
    public override CollectionViewCell GetCellForCollectionViewAtIndexPath(Tacticsoft.CollectionView collectionView, IndexPath indexPath)
    {
        // Tries to reuse an off-screen cell first. A reused cell already has its cellWindow frame,
        // so the construction block below runs only for cells that had to be instantiated from the
        // prefab.
        GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;
        if (cell == null) {
            cell = Instantiate(cellPrefab);
            // The counter is used only to give each new instance a distinct object name. Reused
            // cells keep their old names.
            cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
            resizeCell(cell);

            // The prefab's own title and subtitle objects are removed. This page draws all of its
            // text inside its own cellWindow child instead.
            Destroy(cell.title.gameObject);
            Destroy(cell.subtitle.gameObject);
            // A fresh instance may already carry a cellWindow child from the prefab. It is removed
            // with DestroyImmediate rather than Destroy because Unity defers Destroy to the end of
            // the frame, and a lingering old child with the same name could be returned by the
            // name lookups further down.
            GameObject windowObject = cell.gameObject.GetChildGameObject("cellWindow");
            if (windowObject != null) {
                DestroyImmediate(windowObject);
            }
            // The new window is created with a RectTransform and an Image already attached, so it
            // can be positioned as UI and tinted right away.
            windowObject = new GameObject("cellWindow", typeof(RectTransform), typeof(Image));
            windowObject.transform.SetParent(cell.transform);
            // Leaves a 5% margin on each side of the screen-sized cell. For example, a 1000 by 600
            // screen gives the rectangle (50, 30, 900, 540).
            UIKit.setToCGRect(new CGRect(GNConstants.ScreenWidth()*0.05f,GNConstants.ScreenHeight()*0.05f,GNConstants.ScreenWidth()*0.9f,GNConstants.ScreenHeight()*0.9f), windowObject.transform);
            // A translucent blue fill at 0.2 alpha, plus an outline, forms the visible panel
            // behind all page content.
            windowObject.GetComponent<Image>().color = GNConstants.GNColorBlueGlow.colorWithAlpha(0.2f);
            windowObject.addOutline(false);

            // The icon sits at a fixed 13,8 offset and is 37 units square. The title starts at x
            // 60, just right of the icon, and is 70 narrower than the window so it stops short of
            // the right edge.
            Image iconView_ = UIKit.addImage(13, 8, 37, 37, windowObject.transform);
            iconView_.name = "iconView";

            Text title = UIKit.addLabel(60, 8, windowObject.width() - 70, 37, windowObject.transform);
            title.name = "titleLabel";
            title.color = Color.white;
            title.alignment = TextAnchor.MiddleLeft;
            // The title's letter spacing is set through a LetterSpacing component. That component
            // is assumed to be attached by UIKit.addLabel, because every label here calls
            // GetComponent on it without a null check.
            title.GetComponent<LetterSpacing>().spacing = 10f;
            UIKit.setLabelSize(title, 26);

            // The bottom strip is split into three equal columns. Headers sit 50 above the
            // reference edge at size 14, and values sit 30 above it at size 32. For example, a
            // 900-wide window gives columns starting at 0, 300 and 600, each 300 wide.
            Text leftHeader_ = UIKit.addLabel(0, windowObject.height() - 50, windowObject.width()/3, 21, windowObject.transform);
            leftHeader_.name = "leftHeader";
            leftHeader_.color = Color.white;
            leftHeader_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(leftHeader_, 14);

            Text leftLabel_ = UIKit.addLabel(0, windowObject.height() - 30, windowObject.width()/3, 21, windowObject.transform);
            leftLabel_.name = "leftLabel";
            leftLabel_.color = Color.white;
            leftLabel_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(leftLabel_, 32);

            Text centerHeader_ = UIKit.addLabel(windowObject.width()/3, windowObject.height() - 50, windowObject.width()/3, 21, windowObject.transform);
            centerHeader_.name = "centerHeader";
            centerHeader_.color = Color.white;
            centerHeader_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(centerHeader_, 14);

            Text centerLabel_ = UIKit.addLabel(windowObject.width()/3, windowObject.height() - 30, windowObject.width()/3, 21, windowObject.transform);
            centerLabel_.name = "centerLabel";
            centerLabel_.color = Color.white;
            centerLabel_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(centerLabel_, 32);

            // width()/3*2 is evaluated left to right, so a 900-wide window gives 300 * 2 = 600 for
            // the right column's x.
            Text rightHeader_ = UIKit.addLabel(windowObject.width()/3*2, windowObject.height() - 50, windowObject.width()/3, 21, windowObject.transform);
            rightHeader_.name = "rightHeader";
            rightHeader_.color = Color.white;
            rightHeader_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(rightHeader_, 14);

            Text rightLabel_ = UIKit.addLabel(windowObject.width()/3*2, windowObject.height() - 30, windowObject.width()/3, 21, windowObject.transform);
            rightLabel_.name = "rightLabel";
            rightLabel_.color = Color.white;
            rightLabel_.GetComponent<LetterSpacing>().spacing = 0f;
            UIKit.setLabelSize(rightLabel_, 32);
        }

        // From here on, the code runs for both new and reused cells. These lookups depend on the
        // exact child names assigned when the frame was built, so renaming any of those objects
        // means changing both places.
        GameObject windowGameObject = cell.gameObject.GetChildGameObject("cellWindow");
        Text titleLabel = windowGameObject.GetChildGameObject("titleLabel").GetComponent<Text>();
        Image iconView = windowGameObject.GetChildGameObject("iconView").GetComponent<Image>();
        Text leftHeader = windowGameObject.GetChildGameObject("leftHeader").GetComponent<Text>();
        Text centerHeader = windowGameObject.GetChildGameObject("centerHeader").GetComponent<Text>();
        Text rightHeader = windowGameObject.GetChildGameObject("rightHeader").GetComponent<Text>();
        Text leftLabel = windowGameObject.GetChildGameObject("leftLabel").GetComponent<Text>();
        Text centerLabel = windowGameObject.GetChildGameObject("centerLabel").GetComponent<Text>();
        Text rightLabel = windowGameObject.GetChildGameObject("rightLabel").GetComponent<Text>();
        // The default headers are reset on every call, so a reused cell never keeps another page's
        // headers. The summary, biomass and population branches then overwrite some of them.
        leftHeader.text = GNLocalization.stringForKey("current");
        centerHeader.text = GNLocalization.stringForKey("growth");
        rightHeader.text = GNLocalization.stringForKey("goal");

        // Every object built per call is named "128". This sweep removes the previous call's
        // copies, including inactive ones because includeInactive is true. It has to run before
        // any new "128" objects are created below, or those would be destroyed as well.
        var children = windowGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (var child in children) {
            if (child.gameObject.name == "128") {
                Destroy(child.gameObject);
            }
        }

        // The description label is placed 10 in from the left and 60 down, then forced to a fixed
        // width of 680 whatever the window width is. Its text starts empty, and every page except
        // the summary fills it.
        Text statsLabel = UIKit.addLabel(10, 60, windowGameObject.width()-20, 70, windowGameObject.transform);
        statsLabel.gameObject.setWidth(680);
        statsLabel.color = Color.white;
        statsLabel.alignment = TextAnchor.UpperLeft;
        statsLabel.text = string.Empty;
        statsLabel.name = "128";
        UIKit.setLabelSize(statsLabel, 12);
        
        // The decrease and increase headers each take half the window width. Their top is the
        // description label's bottom, which places the two lists directly under the description.
        Text decreaseHeader = UIKit.addLabel(0, statsLabel.gameObject.bottom(), windowGameObject.width()/2, 20, windowGameObject.transform);
        decreaseHeader.color = Color.white;
        decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
        decreaseHeader.name = "128";
        decreaseHeader.GetComponent<LetterSpacing>().spacing = 1f;

        Text increaseHeader = UIKit.addLabel(windowGameObject.width()/2, statsLabel.gameObject.bottom(), windowGameObject.width()/2, 20, windowGameObject.transform);
        increaseHeader.color = Color.white;
        increaseHeader.text = GNLocalization.stringForKey("INCREASE");
        increaseHeader.name = "128";
        increaseHeader.GetComponent<LetterSpacing>().spacing = 1f;

        // The window height is read once here. Both list heights and the summary's gauge heights
        // are derived from it.
        double remainingHeight = windowGameObject.height();

        // Each list is a new ScrollTextViewPrefab instance. The code relies on a fixed hierarchy.
        // Child 0 is the viewport, which gets a RectMask2D so rows are clipped. Its child 0 holds
        // a VerticalLayoutGroup, whose childControlHeight is turned off so heights set by code are
        // not overridden, along with a template Text. That object's child 0 is the content
        // container the helper methods add rows to.
        GameObject decreaseList = Instantiate(Resources.Load("ScrollTextViewPrefab")) as GameObject;
        decreaseList.transform.GetChild(0).gameObject.AddComponent<RectMask2D>();
        decreaseList.transform.GetChild(0).GetChild(0).GetComponent<VerticalLayoutGroup>().childControlHeight = false;
        decreaseList.name = "128";
        decreaseList.transform.SetParent (windowGameObject.transform);
        // The list height is remainingHeight - 50 + headerBottom - 5. For example, if the window
        // height is 540 and decreaseHeader.gameObject.bottom() returns -150, the height is 540 -
        // 50 - 150 - 5 = 335.
        UIKit.setToCGRect(new CGRect(10, decreaseHeader.gameObject.bottom(), windowGameObject.width()/2-20, (float)remainingHeight - 50 + decreaseHeader.gameObject.bottom() - 5), decreaseList.transform);
        // The template Text inside the scroll view is made white and emptied, so only rows added
        // by the helpers show text.
        decreaseList.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().color = Color.white;
        decreaseList.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().text = string.Empty;
        // The inner container is widened to the list's own width. The helpers size each row from
        // the list width, not from this container.
        decreaseList.transform.GetChild(0).GetChild(0).gameObject.setWidth(decreaseList.width());

        GameObject increaseList = Instantiate(Resources.Load("ScrollTextViewPrefab")) as GameObject;
        increaseList.transform.GetChild(0).gameObject.AddComponent<RectMask2D>();
        increaseList.transform.GetChild(0).GetChild(0).GetComponent<VerticalLayoutGroup>().childControlHeight = false;
        increaseList.name = "128";
        increaseList.transform.SetParent (windowGameObject.transform);
        // The increase list mirrors the decrease list in the right half, starting 10 past the
        // midpoint. It uses the decrease header's bottom for its top, which equals the increase
        // header's bottom because both headers are created at the same top.
        UIKit.setToCGRect(new CGRect(windowGameObject.width()/2+10, decreaseHeader.gameObject.bottom(), windowGameObject.width()/2-20, (float)remainingHeight - 50 + decreaseHeader.gameObject.bottom() - 5), increaseList.transform);
        increaseList.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().color = Color.white;
        increaseList.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().text = string.Empty;
        increaseList.transform.GetChild(0).GetChild(0).gameObject.setWidth(increaseList.width());

        // The summary page adds no list rows. It reuses the two header slots as column titles for
        // stacked tolerance gauges and fills the three bottom columns with overall figures.
        if (indexPath.row == 0) {
            titleLabel.text = GNLocalization.stringForKey("Summary");
            iconView.sprite = Resources.Load<Sprite>("Icon_Stats");
            // Both headers are moved to 10 below the description label's top. Since the summary
            // leaves the description empty, this pulls the gauges up into the space the
            // description would use.
            decreaseHeader.gameObject.setTop(statsLabel.gameObject.top() + 10);
            increaseHeader.gameObject.setTop(statsLabel.gameObject.top() + 10);
            decreaseHeader.text = GNLocalization.stringForKey("PLANTS/MICROBES");
            increaseHeader.text = GNLocalization.stringForKey("ANIMALS/HUMANS");

            // The gauge height is derived from the same expression as the list height. It is
            // divided by 4 for the four plant gauges, and by 5 further down for the five animal
            // gauges, the fifth being biomass. For example, 335 gives 83.75 per plant gauge and 67
            // per animal gauge.
            float zoneHeight = (float)remainingHeight - 50 + decreaseHeader.gameObject.bottom() - 5;
            zoneHeight /= 4;

            // Each gauge gets its own object named "128", so the next call's sweep removes it.
            // Each gauge is framed at the previous gauge's bottom, which stacks the four plant
            // gauges down the left half. The first reads its top from the moved decrease header.
            GameObject heatToleranceFloraView = new GameObject("128");
            heatToleranceFloraView.transform.SetParent (windowGameObject.transform);
            GNToleranceView heatToleranceFlora = heatToleranceFloraView.AddComponent<GNToleranceView>();
            heatToleranceFlora.initWithFrameAndToleranceAndZone(new CGRect(0, decreaseHeader.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFloraHeatMinimum, GNConstants.GNToleranceFloraHeatMaximum), 0);
            // adjustForStatsPage is called after initWithFrameAndToleranceAndZone on every gauge.
            // This order is kept for all ten gauges.
            heatToleranceFlora.adjustForStatsPage();

            GameObject pressureToleranceFloraView = new GameObject("128");
            pressureToleranceFloraView.transform.SetParent (windowGameObject.transform);
            GNToleranceView pressureToleranceFlora = pressureToleranceFloraView.AddComponent<GNToleranceView>();
            pressureToleranceFlora.initWithFrameAndToleranceAndZone(new CGRect(0, heatToleranceFlora.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFloraPressureMinimum, GNConstants.GNToleranceFloraPressureMaximum), 1);
            pressureToleranceFlora.adjustForStatsPage();

            GameObject oxygenToleranceFloraView = new GameObject("128");
            oxygenToleranceFloraView.transform.SetParent (windowGameObject.transform);
            GNToleranceView oxygenToleranceFlora = oxygenToleranceFloraView.AddComponent<GNToleranceView>();
            oxygenToleranceFlora.initWithFrameAndToleranceAndZone(new CGRect(0, pressureToleranceFlora.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFloraOxygenMinimum, GNConstants.GNToleranceFloraOxygenMaximum), 2);
            oxygenToleranceFlora.adjustForStatsPage();

            GameObject waterToleranceFloraView = new GameObject("128");
            waterToleranceFloraView.transform.SetParent (windowGameObject.transform);
            GNToleranceView waterToleranceFlora = waterToleranceFloraView.AddComponent<GNToleranceView>();
            // The water limits come from methods returning double, unlike the other limits, so
            // they are cast to float for the CGPoint.
            waterToleranceFlora.initWithFrameAndToleranceAndZone(new CGRect(0, oxygenToleranceFlora.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint((float)GNConstants.GNToleranceFloraWaterMinimum(), (float)GNConstants.GNToleranceFloraWaterMaximum()), 3);
            waterToleranceFlora.adjustForStatsPage();

            zoneHeight = (float)remainingHeight - 50 + decreaseHeader.gameObject.bottom() - 5;
            zoneHeight /= 5;

            // The animal gauges repeat the same stacking down the right half, starting at the
            // increase header's bottom, with the smaller one-fifth height.
            GameObject heatToleranceFaunaView = new GameObject("128");
            heatToleranceFaunaView.transform.SetParent (windowGameObject.transform);
            GNToleranceView heatToleranceFauna = heatToleranceFaunaView.AddComponent<GNToleranceView>();
            heatToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, increaseHeader.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFaunaHeatMinimum, GNConstants.GNToleranceFaunaHeatMaximum), 0);
            heatToleranceFauna.adjustForStatsPage();

            GameObject pressureToleranceFaunaView = new GameObject("128");
            pressureToleranceFaunaView.transform.SetParent (windowGameObject.transform);
            GNToleranceView pressureToleranceFauna = pressureToleranceFaunaView.AddComponent<GNToleranceView>();
            pressureToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, heatToleranceFauna.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFaunaPressureMinimum, GNConstants.GNToleranceFaunaPressureMaximum), 1);
            pressureToleranceFauna.adjustForStatsPage();

            GameObject oxygenToleranceFaunaView = new GameObject("128");
            oxygenToleranceFaunaView.transform.SetParent (windowGameObject.transform);
            GNToleranceView oxygenToleranceFauna = oxygenToleranceFaunaView.AddComponent<GNToleranceView>();
            oxygenToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, pressureToleranceFauna.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(GNConstants.GNToleranceFaunaOxygenMinimum, GNConstants.GNToleranceFaunaOxygenMaximum), 2);
            oxygenToleranceFauna.adjustForStatsPage();

            GameObject waterToleranceFaunaView = new GameObject("128");
            waterToleranceFaunaView.transform.SetParent (windowGameObject.transform);
            GNToleranceView waterToleranceFauna = waterToleranceFaunaView.AddComponent<GNToleranceView>();
            waterToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, oxygenToleranceFauna.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint((float)GNConstants.GNToleranceFaunaWaterMinimum(), (float)GNConstants.GNToleranceFaunaWaterMaximum()), 3);
            waterToleranceFauna.adjustForStatsPage();

            // In biosphere mode, the biomass gauge's range is scaled down. The maximum is
            // GNGameMaximumBiomass divided by GNGameBiosphereRatioDivisor, and the minimum is 30%
            // of that maximum. For example, a maximum of 1000 gives a range of 300 to 1000, and
            // the last argument is 5 instead of 4.
            if (GNCurrentGame.isUsingBiospheres) {
                float biomassMaximum = (float)(GNConstants.GNGameMaximumBiomass / GNConstants.GNGameBiosphereRatioDivisor);
                float biomassMinimum = biomassMaximum * 0.3f;
                
                GameObject biomassToleranceFaunaView = new GameObject("128");
                biomassToleranceFaunaView.transform.SetParent (windowGameObject.transform);
                GNSingleToleranceView biomassToleranceFauna = biomassToleranceFaunaView.AddComponent<GNSingleToleranceView>();
                biomassToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, waterToleranceFauna.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint(biomassMinimum, biomassMaximum), 5);
                biomassToleranceFauna.adjustForStatsPage();
            } else {
                GameObject biomassToleranceFaunaView = new GameObject("128");
                biomassToleranceFaunaView.transform.SetParent (windowGameObject.transform);
                GNSingleToleranceView biomassToleranceFauna = biomassToleranceFaunaView.AddComponent<GNSingleToleranceView>();
                // Without biospheres, the range runs from the animal biomass minimum up to the
                // full game maximum biomass.
                biomassToleranceFauna.initWithFrameAndToleranceAndZone(new CGRect(windowGameObject.width()/2, waterToleranceFauna.gameObject.bottom(), windowGameObject.width()/2, zoneHeight), new CGPoint((float)GNConstants.GNToleranceFaunaBiomassMinimum(), (float)GNConstants.GNGameMaximumBiomass), 4);
                biomassToleranceFauna.adjustForStatsPage();
            }
            
            leftHeader.text = GNLocalization.stringForKey("habitability");
            // The habitability description is upper-cased first and then used as the localization
            // key, so its translation entries have to be keyed in capitals.
            leftLabel.text = GNLocalization.stringForKey(GNCurrentGame.habitabilityDesc().ToUpper());
            centerHeader.text = GNLocalization.stringForKey("victory");
            // Independence is treated as a fraction and shown as a whole percent. For example,
            // 0.456 becomes 45.6, and N0 rounds it to "46%".
            centerLabel.text = (GNCurrentGame.independence*100).ToString("N0")+"%";
            rightHeader.text = GNLocalization.stringForKey("population");
            rightLabel.text = GNConstants.GNFormatPopulation(GNCurrentGame.population());

        } else if (indexPath.row == 1) { 
            // The temperature page lists heat contributors. Its per-minute figure is the sum of
            // the atmosphere trend, soletta, facilities, populated-city effects, organisms and
            // game-wide effects.
            titleLabel.text = GNLocalization.stringForKey("Temperature");
            statsLabel.text = GNLocalization.stringForKey("Space is a harsh place, and humans are delicate creatures. The first step toward habitability is achieving a stable, survivable temperature. This is measured in millikelvins, or 1/1000 of a degree kelvin. By this scale 273,000 mK is freezing and 373,000 mK is boiling, and Earth has an average temperature of 287,000 mK.");
            iconView.sprite = Resources.Load<Sprite>("Zone_0");

            // The heat retained by the atmosphere is shown in parentheses only when it rounds to a
            // non-zero value. It is informational and is not added to rateChange.
            if (Mathf.RoundToInt((float)GNCurrentGame.naturalHeatFromPressure()) != 0) {
                addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Retained by Atmosphere"), "(" + GNCurrentGame.naturalHeatFromPressure().ToString("N0") + ")");
            }
            
            // rateChange collects each contribution the branch visits. Some values are added even
            // when no row is drawn for them, so the list and the total can differ.
            double rateChange = 0;
            double heatChange = GNCurrentGame.heatChangeFromPressureChange();
            rateChange += heatChange;
            // The cast binds before the multiply, so this is (float)heatChange * 3600, rounded. A
            // row appears only if that product rounds to non-zero. For example, 0.0001 gives 0.36,
            // which rounds to 0, so no row is drawn, yet the 0.0001 has already been added to
            // rateChange.
            if (Mathf.RoundToInt((float)heatChange*3600) < 0) {
                addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Atmosphere Thinning"), GNConstants.GNAddPlusIfNecessary(heatChange));
            } else if (Mathf.RoundToInt((float)heatChange*3600) > 0) {
                addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Atmosphere Thickening"), GNConstants.GNAddPlusIfNecessary(heatChange));
            }

            // The soletta counts only once built. An output of exactly zero falls to the else
            // branch and is listed on the increase side.
            if (GNCurrentGame.orbit.hasBuiltSoletta) {
                double solettaChange = GNCurrentGame.orbit.solettaOutput();
                rateChange += solettaChange;
                if (solettaChange < 0) {
                    addSpacersToScrollView(decreaseList);
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("SOLETTA"), GNConstants.GNAddPlusIfNecessary(solettaChange));
                } else {
                    addSpacersToScrollView(increaseList);
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("SOLETTA"), GNConstants.GNAddPlusIfNecessary(solettaChange));
                }
            }

            // This per-city pattern repeats on every rate page. The list side comes from the sign
            // of the IgnoreDisabling(true) value, while the shown and summed value comes from the
            // plain accessor. The two flags ensure a city's name header, preceded by a spacer, is
            // added at most once per side. A facility whose ignore-disabling value is zero is
            // listed on neither side, but its plain value is still summed.
            foreach (GNCity city in GNCurrentGame.cities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.heat();
                    if (facility.heatIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNAddPlusIfNecessary(facility.heat()));
                        // Disabled facilities stay in the list but are drawn light gray. The
                        // helper's returned pair of labels exists so both cells of the row can be
                        // recoloured.
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.heatIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.heat()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                // A city's effect total is summed only when its population rounds to more than 0.
                // For example, 0.4 rounds to 0 and is left out. The same test gates the effect
                // rows below, so totals and rows match on this point.
                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("heat");
                }

                // Negative heat effects go under the city's decrease header, and positive ones
                // under its increase header. Each side reuses the header flag, so a city that also
                // has facility rows gets no second header.
                if (city.effects.entriesForZoneAndIsPositive("heat", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("heat", false), "heat");
                }

                if (city.effects.entriesForZoneAndIsPositive("heat", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("heat", true), "heat");
                }
            }

            // Each organism's heat effect is summed. Only non-zero effects are listed, and the
            // BIOSPHERE header is added once per side, the first time that side gets an organism.
            bool biosphereAddedDecrease = false;
            bool biosphereAddedIncrease = false;
            foreach (GNOrganism organism in GNCurrentGame.biosphere.allOrganisms()) {
                rateChange += organism.heatEffect();
                if (organism.heatEffect() < 0) {
                    if (!biosphereAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.heatEffect()));
                } else if (organism.heatEffect() > 0) {
                    if (!biosphereAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedIncrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.heatEffect()));
                }
            }

            // Game-wide effects come last on each side after a spacer. Their total is added to
            // rateChange once, after all city and organism terms.
            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("heat", false), "heat");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("heat", true), "heat");
            rateChange += GNCurrentGame.effects.totalEffectForZone("heat");

            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            // The left column shows the current heat, the centre the summed rate per minute, and
            // the right a fixed target of 287,000 mK, which is formatted but not read from the
            // game.
            leftLabel.text = GNCurrentGame.heat().ToString("N0") + GNLocalization.stringForKey(" mK");
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            rightLabel.text = (287000).ToString("N0") + GNLocalization.stringForKey(" mK");
        } else if (indexPath.row == 2) {
            // The pressure page uses only facilities, populated-city effects and game-wide
            // effects. It has no natural term and no biosphere section.
            titleLabel.text = GNLocalization.stringForKey("Pressure");
            statsLabel.text = GNLocalization.stringForKey("The most important factor of a planet's atmosphere is simply having one. Specifically, having air pressure similar to Earth's 100,000 pascals at sea level. From orbit, your planet's atmospheric pressure will affect the visibility of the air above the surface: too thin and it will be invisible, too thick and it will be opaque.");
            iconView.sprite = Resources.Load<Sprite>("Zone_1");

            double rateChange = 0;

            foreach (GNCity city in GNCurrentGame.cities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.airPressure();
                    if (facility.airPressureIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNAddPlusIfNecessary(facility.airPressure()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.airPressureIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.airPressure()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("pressure");
                }
                   
                if (city.effects.entriesForZoneAndIsPositive("pressure", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("pressure", false), "pressure");
                }
                
                if (city.effects.entriesForZoneAndIsPositive("pressure", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("pressure", true), "pressure");
                }
            }

            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("pressure", false), "pressure");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("pressure", true), "pressure");
            rateChange += GNCurrentGame.effects.totalEffectForZone("pressure");

            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            // The target on the right is a fixed 100,000 Pa. Unlike heat, the current pressure is
            // read as a field, not a method call.
            leftLabel.text = GNCurrentGame.airPressure.ToString("N0") + GNLocalization.stringForKey(" Pa");
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            rightLabel.text = (100000).ToString("N0") + GNLocalization.stringForKey(" Pa");
        } else if (indexPath.row == 3) {
            titleLabel.text = GNLocalization.stringForKey("Oxygen");
            statsLabel.text = GNLocalization.stringForKey("For human life to survive you need 18-24% of the air to be breathable O2 (Earth's atmosphere has about 21%, or 210,000 parts-per-million). Any less and you'll suffocate, any more and you'll get oxygen toxicity. From orbit, too little oxygen will make the atmosphere look red, too much will be yellow, and blue will be just right.");
            iconView.sprite = Resources.Load<Sprite>("Zone_2");

            // The ecosystem's natural oxygen growth is always summed, but it is listed only when
            // it rounds to non-zero. It is always placed on the increase side, even if negative.
            double rateChange = 0;
            rateChange += GNCurrentGame.naturalOxygenGrowthRate();
            if (Mathf.RoundToInt((float)GNCurrentGame.naturalOxygenGrowthRate()) != 0) {
                addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Ecosystem"), GNConstants.GNAddPlusIfNecessary(GNCurrentGame.naturalOxygenGrowthRate()));
            }

            foreach (GNCity city in GNCurrentGame.cities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.oxygenContent();
                    if (facility.oxygenContentIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNAddPlusIfNecessary(facility.oxygenContent()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.oxygenContentIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.oxygenContent()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("oxygen");
                }

                if (city.effects.entriesForZoneAndIsPositive("oxygen", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("oxygen", false), "oxygen");
                }
                
                if (city.effects.entriesForZoneAndIsPositive("oxygen", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("oxygen", true), "oxygen");
                }
            }

            bool biosphereAddedDecrease = false;
            bool biosphereAddedIncrease = false;
            foreach (GNOrganism organism in GNCurrentGame.biosphere.allOrganisms()) {
                rateChange += organism.oxygenEffect();
                if (organism.oxygenEffect() < 0) {
                    if (!biosphereAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.oxygenEffect()));
                } else if (organism.oxygenEffect() > 0) {
                    if (!biosphereAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedIncrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.oxygenEffect()));
                }
            }

            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("oxygen", false), "oxygen");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("oxygen", true), "oxygen");
            rateChange += GNCurrentGame.effects.totalEffectForZone("oxygen");

            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            leftLabel.text = GNCurrentGame.oxygenContent.ToString("N0") + GNLocalization.stringForKey(" ppm");
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            rightLabel.text = (210000).ToString("N0") + GNLocalization.stringForKey(" ppm");
            
            // When the air pressure rounds to 0 or less, an 80% black image and a message are laid
            // over the whole window. Both are added after the lists, so under UGUI's sibling order
            // they draw on top of them. Both are named "128", so the next call's sweep removes
            // them.
            if (Mathf.RoundToInt((float)GNCurrentGame.airPressure) <= 0) {
                Image fader = UIKit.addImage(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                fader.name = "128";
                fader.color = Color.black.colorWithAlpha(0.8f);
                Text warningText = UIKit.addLabel(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                warningText.name = "128";
                warningText.text = GNLocalization.stringForKey("(insufficient pressure)");
                UIKit.setLabelSize(warningText, 20);
            }
        } else if (indexPath.row == 4) {
            titleLabel.text = GNLocalization.stringForKey("Water");
            statsLabel.text = GNLocalization.stringForKey("One of the most famous keys to life as we know it is water. Not only is it necessary for the functioning of all life, it also allows for thriving undersea ecosystems. Your planet's sea level is measured in centimeters above the planet's lowest point: as it rises, you'll see it gradually filling in the lower-elevation regions across the world.");
            iconView.sprite = Resources.Load<Sprite>("Zone_3");

            // Heat is compared with 300,000 after rounding. Below that threshold the missing water
            // is shown as frozen, above it as vapour, and at exactly 300,000 neither row appears.
            // The value shown is baseSeaLevel minus the current sea level, in parentheses, and it
            // is not summed.
            if (Mathf.RoundToInt((float)GNCurrentGame.heat()) < 300000) {
                addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Frozen in Ice"), "(" + (GNCurrentGame.baseSeaLevel - GNCurrentGame.seaLevel()).ToString("N0") + ")");
            } else if (Mathf.RoundToInt((float)GNCurrentGame.heat()) > 300000) {
                addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Vapor in Atmosphere"), "(" + (GNCurrentGame.baseSeaLevel - GNCurrentGame.seaLevel()).ToString("N0") + ")");
            }

            // The int cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2. This
            // truncated value is both shown and summed, and it is added to rateChange even when
            // neither row below is drawn.
            int seaLevelChangeFromHeat = (int)GNCurrentGame.seaLevelChangeFromHeatChange();
            // The heat trend is scaled by 3600 and rounded, as on the temperature page. Above
            // 300,000 heat, cooling is listed under increase and warming under decrease. At or
            // below it, the sides are swapped.
            if (Mathf.RoundToInt((float)GNCurrentGame.heatGrowthStatus()*3600) < 0) {
                if (GNCurrentGame.heat() > 300000) {
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Global Cooling"), GNConstants.GNAddPlusIfNecessary(seaLevelChangeFromHeat));
                } else {
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Global Cooling"), GNConstants.GNAddPlusIfNecessary(seaLevelChangeFromHeat));
                }
            } else if (Mathf.RoundToInt((float)GNCurrentGame.heatGrowthStatus()*3600) > 0) {
                if (GNCurrentGame.heat() > 300000) {
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Global Warming"), GNConstants.GNAddPlusIfNecessary(seaLevelChangeFromHeat));
                } else {
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Global Warming"), GNConstants.GNAddPlusIfNecessary(seaLevelChangeFromHeat));
                }
            }

            double rateChange = 0;
            rateChange += seaLevelChangeFromHeat;
            foreach (GNCity city in GNCurrentGame.cities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.seaLevel();
                    if (facility.seaLevelIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNAddPlusIfNecessary(facility.seaLevel()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.seaLevelIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.seaLevel()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("water");
                }

                if (city.effects.entriesForZoneAndIsPositive("water", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("water", false), "water");
                }
                
                if (city.effects.entriesForZoneAndIsPositive("water", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("water", true), "water");
                }
            }

            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("water", false), "water");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("water", true), "water");
            rateChange += GNCurrentGame.effects.totalEffectForZone("water");

            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            leftLabel.text = GNCurrentGame.seaLevel().ToString("N0") + GNLocalization.stringForKey(" cm");
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            // The water target is the game's own idealSeaLevel, not a fixed number like the other
            // environment pages use.
            rightLabel.text = GNCurrentGame.idealSeaLevel.ToString("N0") + GNLocalization.stringForKey(" cm");
            
            // This is the same low-pressure overlay as the oxygen page, with a surface-water
            // message instead.
            if (Mathf.RoundToInt((float)GNCurrentGame.airPressure) <= 0) {
                Image fader = UIKit.addImage(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                fader.name = "128";
                fader.color = Color.black.colorWithAlpha(0.8f);
                Text warningText = UIKit.addLabel(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                warningText.name = "128";
                warningText.text = GNLocalization.stringForKey("(surface water requires at least\n600 pascals of pressure)");
                UIKit.setLabelSize(warningText, 20);
            }
        } else if (indexPath.row == 5) {
            // The biomass page also charges each city's human consumption. It ends with one of two
            // overlays when biospheres are in use or plant life is unsupported.
            titleLabel.text = GNLocalization.stringForKey("Biomass");
            statsLabel.text = GNLocalization.stringForKey("Before your planet is ready to support a human population, you'll need to start seeding plant life and building a global ecosystem.  Earth currently supports about 600,000 megatonnes of total biomass. As the biomass of your planet increases, you'll start to see more and more of the planet covered in lush green.");
            iconView.sprite = Resources.Load<Sprite>("Zone_4");

            double rateChange = 0;

            rateChange += GNCurrentGame.naturalBiomassGrowthRate();
            // Natural growth is always listed on the increase side, even when it is zero or
            // negative.
            addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Natural Growth"), GNConstants.GNAddPlusIfNecessary(GNCurrentGame.naturalBiomassGrowthRate()));

            foreach (GNCity city in GNCurrentGame.cities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.biomass();
                    if (facility.biomassIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNAddPlusIfNecessary(facility.biomass()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.biomassIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.biomass()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("biomass");
                }
                   
                if (city.effects.entriesForZoneAndIsPositive("biomass", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("biomass", false), "biomass");
                }

                if (city.effects.entriesForZoneAndIsPositive("biomass", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("biomass", true), "biomass");
                }

                // Every city gets a decrease header here if it has none yet, so each city always
                // shows a Human Consumption row, even when nothing else was listed for it.
                if (!cityAddedDecrease) {
                    addSpacersToScrollView(decreaseList);
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                    cityAddedDecrease = true;
                }
                // The sum adds the consumption rate with the sign it is returned with, while the
                // row shows it multiplied by -1 and formatted as a population figure.
                double consumption = city.naturalPopulationConsumptionRate();
                rateChange += consumption;
                addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Human Consumption"), GNConstants.GNFormatPopulation(consumption*-1));
            }

            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("biomass", false), "biomass");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("biomass", true), "biomass");
            rateChange += GNCurrentGame.effects.totalEffectForZone("biomass");


            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            leftLabel.text = GNCurrentGame.biomass.ToString("N0") + GNLocalization.stringForKey(" Mt");
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            // Only this page relabels the right header as maximum. The reset at the top of the
            // method restores goal for other pages when the cell is reused.
            rightHeader.text = GNLocalization.stringForKey("maximum");
            rightLabel.text = GNConstants.GNGameMaximumBiomass.ToString("N0") + GNLocalization.stringForKey(" Mt");

            // Only one overlay is drawn. Biosphere mode takes precedence. Otherwise, when flora is
            // unsupported, the message names the first failed check in this order: heat low, heat
            // high, pressure low, pressure high, oxygen low, oxygen high. If none of those failed,
            // the message gives the sea-level requirement.
            if (GNCurrentGame.isUsingBiospheres) {
                Image fader = UIKit.addImage(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                fader.name = "128";
                fader.color = Color.black.colorWithAlpha(0.8f);
                Text warningText = UIKit.addLabel(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                warningText.name = "128";
                warningText.text = GNLocalization.stringForKey("BIOSPHERES ENABLED\n(visit the Biospheres section\nfrom the main screen)");
                UIKit.setLabelSize(warningText, 20);
            } else if (!GNCurrentGame.canSupportFlora()) {
                Image fader = UIKit.addImage(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                fader.name = "128";
                fader.color = Color.black.colorWithAlpha(0.8f);
                Text warningText = UIKit.addLabel(0, 0, windowGameObject.width(), windowGameObject.height(), windowGameObject.transform);
                warningText.name = "128";
                UIKit.setLabelSize(warningText, 20);
                if (GNCurrentGame.heat() < GNConstants.GNToleranceFloraHeatMinimum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires at least\n200,000 mK of heat)");
                } else if (GNCurrentGame.heat() > GNConstants.GNToleranceFloraHeatMaximum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires no more than\n374,000 mK of heat)");
                } else if (GNCurrentGame.airPressure < GNConstants.GNToleranceFloraPressureMinimum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires at least\n10,000 pascals of pressure)");
                } else if (GNCurrentGame.airPressure > GNConstants.GNToleranceFloraPressureMaximum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires no more than\n190,000 pascals of pressure)");
                } else if (GNCurrentGame.oxygenContent < GNConstants.GNToleranceFloraOxygenMinimum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires at least\n100,000 ppm of oxygen)");
                } else if (GNCurrentGame.oxygenContent > GNConstants.GNToleranceFloraOxygenMaximum) {
                    warningText.text = GNLocalization.stringForKey("(plantlife requires no more than\n320,000 ppm of oxygen)");
                } else {
                    // The required sea level is computed rather than written into the text. It is
                    // idealSeaLevel times GNMinSeaLevelPercentForFlora, formatted with N0. For
                    // example, 1000 times 0.5 would show "500".
                    warningText.text = GNLocalization.stringForKey("(plantlife requires a sea level\nof at least %@ cm)",(GNCurrentGame.idealSeaLevel*GNConstants.GNMinSeaLevelPercentForFlora).ToString("N0"));
                }
            }
        } else if (indexPath.row == 6) {
            titleLabel.text = GNLocalization.stringForKey("Population");
            statsLabel.text = GNLocalization.stringForKey("The ultimate goal of terraforming is to create viable worlds for human beings. At first your people will be forced to live in habitations and your growth will be primarily from immigration, but eventually native births will start to pick up and, once the planet can support fauna, your people will live freely on the surface.");
            iconView.sprite = Resources.Load<Sprite>("Zone_5");

            // The population page walks the cities and then the orbit's moons. The moons can share
            // one list because GNMoon is used as a GNCity.
            List<GNCity> populationCities = new List<GNCity>();
            populationCities.AddRange(GNCurrentGame.cities);
            foreach (GNMoon moon in GNCurrentGame.orbit.moons) {
                populationCities.Add(moon);
            }

            double rateChange = 0;

            foreach (GNCity city in populationCities) {
                // Moons with no facilities are skipped entirely. Cities are always listed, even
                // without facilities.
                if (city is GNMoon && city.facilities.Count() == 0) {
                    continue;
                }
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                // The flag was set to false on the line above, so this header is always added.
                // Every listed city therefore gets an increase-side name row, even when nothing
                // else follows it.
                if (!cityAddedIncrease) {
                    addSpacersToScrollView(increaseList);
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                    cityAddedIncrease = true;
                }
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.population();
                    // A facility with any non-zero habitation capacity goes to the left list, now
                    // titled HABITATIONS, with its capacity in parentheses. Only facilities
                    // without capacity are checked for a population rate for the right list.
                    // Either way, population() is summed for every facility.
                    if (facility.habitationsIgnoreDisabling(true) != 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , "(" + GNConstants.GNFormatPopulation(facility.habitations()) + ")");
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.populationIgnoreDisabling(true) != 0) {
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNAddPlusIfNecessary(facility.population()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                // The space elevator bonus applies only to non-moon sites. The city whose siteID
                // matches the elevator base gets the socket bonus, and every other city gets the
                // smaller general bonus. Both are summed and listed.
                if (GNCurrentGame.orbit.hasBuiltSpaceElevator && !(city is GNMoon)) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    if (city.siteID == GNCurrentGame.orbit.elevatorBase) {
                        rateChange += GNConstants.GNOrbitSpaceElevatorBasePopulationBonus;
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Space Elevator Socket"), GNConstants.GNAddPlusIfNecessary(GNConstants.GNOrbitSpaceElevatorBasePopulationBonus));
                    } else {
                        rateChange += GNConstants.GNOrbitSpaceElevatorOtherPopulationBonus;
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Space Elevator"), GNConstants.GNAddPlusIfNecessary(GNConstants.GNOrbitSpaceElevatorOtherPopulationBonus));
                    }
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("population");
                }

                // This gate checks for negative habitations entries, but the rows added are all of
                // the city's habitations entries. The population gate below likewise checks
                // positive entries and lists all of them.
                if (city.effects.entriesForZoneAndIsPositive("habitations", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZone("habitations"), "habitations");
                }
                
                if (city.effects.entriesForZoneAndIsPositive("population", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZone("population") , "population");
                }

                // Each city's natural growth is always listed on the increase side and summed. A
                // negative value is labelled STARVATION, and zero or positive is labelled Native
                // Birthrate.
                rateChange += city.naturalPopulationGrowthRate();
                if (city.naturalPopulationGrowthRate() < 0) {
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("STARVATION"), GNConstants.GNAddPlusIfNecessary(city.naturalPopulationGrowthRate()));
                } else {
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Native Birthrate"), GNConstants.GNAddPlusIfNecessary(city.naturalPopulationGrowthRate()));
                }

                // An evacuating city shows the group size as a negative row. That value is not
                // added to rateChange.
                if (city.isEvacuating()) {
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("EVACUATING"), GNConstants.GNAddPlusIfNecessary(-1*city.evacuationGroupSize()));
                }
            }

            bool biosphereAddedDecrease = false;
            bool biosphereAddedIncrease = false;
            foreach (GNOrganism organism in GNCurrentGame.biosphere.allOrganisms()) {
                rateChange += organism.populationEffect();
                if (organism.populationEffect() < 0) {
                    if (!biosphereAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.populationEffect()));
                } else if (organism.populationEffect() > 0) {
                    if (!biosphereAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedIncrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, organism.name, GNConstants.GNAddPlusIfNecessary(organism.populationEffect()));
                }
            }

            // All game-wide habitations and population entries are listed, but only the population
            // total goes into rateChange.
            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZone("habitations"), "habitations");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZone("population"), "population");
            rateChange += GNCurrentGame.effects.totalEffectForZone("population");

            // This page repurposes both columns. The left side shows habitation capacity, and the
            // right side the total population.
            decreaseHeader.text = GNLocalization.stringForKey("HABITATIONS");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");

            leftHeader.text = GNLocalization.stringForKey("habitations");
            leftLabel.text = GNConstants.GNFormatPopulation(GNCurrentGame.habitations());
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(rateChange));
            rightHeader.text = GNLocalization.stringForKey("population");
            rightLabel.text = GNConstants.GNFormatPopulation(GNCurrentGame.population());
        } else if (indexPath.row == 7) {
            titleLabel.text = GNLocalization.stringForKey("Money");
            statsLabel.text = GNLocalization.stringForKey("No matter what planet you're on, building things costs money. Colonizing a planet is a very expensive operation, so be sure to keep one eye on your credits. A healthy income stream will allow you to keep building and upgrading your facilities, and keep the colonization process moving forward.");
            iconView.sprite = Resources.Load<Sprite>("icon_Outpost");

            // Moons are included as on the population page, but no moon is skipped here. The
            // maintenance block below still requires at least one facility.
            List<GNCity> moneyCities = new List<GNCity>();
            moneyCities.AddRange(GNCurrentGame.cities);
            foreach (GNMoon moon in GNCurrentGame.orbit.moons) {
                moneyCities.Add(moon);
            }

            // A revenue boost row appears while the interval to its end date is positive. It shows
            // the remaining time in abbreviated form and the factor as a percent, so 1.5 shows
            // "150%". Boost rows are not summed.
            if (GraphicExtensions.timeIntervalSinceNow(GNCurrentGame.cultureBoostEndDate) > 0) {
                addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Culture Revenue Boost (%@)",AWConstants.stringWithDurationAndStyle((int)GraphicExtensions.timeIntervalSinceNow(GNCurrentGame.cultureBoostEndDate), AWDurationStringStyle.AWDurationStringStyleAbbreviated)), (GNCurrentGame.cultureBoostFactor*100).ToString("N0")+"%");
            }
            if (GraphicExtensions.timeIntervalSinceNow(GNCurrentGame.mineBoostEndDate) > 0) {
                addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Mining Revenue Boost (%@)",AWConstants.stringWithDurationAndStyle((int)GraphicExtensions.timeIntervalSinceNow(GNCurrentGame.mineBoostEndDate), AWDurationStringStyle.AWDurationStringStyleAbbreviated)), (GNCurrentGame.mineBoostFactor*100).ToString("N0")+"%");
            }
            addSpacersToScrollView(decreaseList);

            double rateChange = 0;

            foreach (GNCity city in moneyCities) {
                bool cityAddedDecrease = false;
                bool cityAddedIncrease = false;
                foreach (GNFacility facility in city.facilities) {
                    rateChange += facility.money();
                    if (facility.moneyIgnoreDisabling(true) < 0) {
                        if (!cityAddedDecrease) {
                            addSpacersToScrollView(decreaseList);
                            addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                            cityAddedDecrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty) , GNConstants.GNFormatCurrencyWithPlus(facility.money()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    } else if (facility.moneyIgnoreDisabling(true) > 0) {
                        if (!cityAddedIncrease) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                            cityAddedIncrease = true;
                        }
                        List<Text> row = addRowToScrollViewWithLeftsideAndRightside(increaseList, facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.upgradeTimer.isActive() ? "+" : string.Empty), GNConstants.GNFormatCurrencyWithPlus(facility.money()));
                        if (facility.isDisabled) {
                            row[0].color = Color.white.lightGray();
                            row[1].color = Color.white.lightGray();
                        }
                    }
                }

                // Each city with facilities gets a Facility Maintenance sub-header on the decrease
                // side. Only facilities whose type cast to int is above 0 get a cost row and have
                // their cost summed. Type 0 facilities add neither.
                if (city.facilities.Count() > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Facility Maintenance"), string.Empty);
                    cityAddedDecrease = true;
                    foreach (GNFacility facility in city.facilities) {
                        if ((int)facility.type > 0) {
                            rateChange += facility.maintenanceCost();
                            List<Text> row = addRowToScrollViewWithLeftsideAndRightside(decreaseList, "- " + facility.name(), GNConstants.GNFormatCurrencyWithPlus(facility.maintenanceCost()));
                            if (facility.isDisabled) {
                                row[0].color = Color.white.lightGray();
                                row[1].color = Color.white.lightGray();
                            }
                        }
                    }
                }

                // The money bonus applies only to the non-moon city sitting at the elevator base.
                // Other cities get nothing here, unlike on the population page.
                if (GNCurrentGame.orbit.hasBuiltSpaceElevator && !(city is GNMoon) && city.siteID == GNCurrentGame.orbit.elevatorBase) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    rateChange += GNConstants.GNOrbitSpaceElevatorBaseMoneyBonus;
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("Space Elevator Socket"), GNConstants.GNFormatCurrencyWithPlus(GNConstants.GNOrbitSpaceElevatorBaseMoneyBonus));
                }

                if (Mathf.RoundToInt((float)city.population) > 0) {
                    rateChange += city.effects.totalEffectForZone("money");
                }

                if (city.effects.entriesForZoneAndIsPositive("money", false).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(decreaseList, city.effects.entriesForZoneAndIsPositive("money", false), "money");
                }
                
                if (city.effects.entriesForZoneAndIsPositive("money", true).Count() > 0 && Mathf.RoundToInt((float)city.population) > 0) {
                    if (!cityAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, city.name.ToUpper(), string.Empty);
                        cityAddedIncrease = true;
                    }
                    addEffectsToScrollViewFromArrayForZone(increaseList, city.effects.entriesForZoneAndIsPositive("money", true) , "money");
                }

                // Population maintenance is scaled by 1000 before rounding to decide whether it
                // counts. For example, 0.0004 gives 0.4, which rounds to 0, so it is neither
                // listed nor summed, while 0.0006 rounds to 1 and is both listed and summed.
                double maintenance = city.populationMaintenanceCost();
                if (Mathf.RoundToInt((float)maintenance*1000) != 0) {
                    rateChange += maintenance;
                    if (!cityAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, city.name.ToUpper(), string.Empty);
                        cityAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("Population Maintenance"), GNConstants.GNFormatCurrency(maintenance));
                }
            }

            // Each outpost module is treated as a GNMine by the foreach. Every mine's return for a
            // count of 30 is summed, but only positive returns are listed, under the outpost's
            // name header, which is added once.
            foreach (GNOutpost outpost in GNCurrentGame.outposts) {
                bool outpostAdded = false;
                foreach (GNMine mine in outpost.modules) {
                    double mineProduction = mine.harvestReturnWithCount(30);
                    rateChange += mineProduction;
                    if (mineProduction > 0) {
                        if (!outpostAdded) {
                            addSpacersToScrollView(increaseList);
                            addRowToScrollViewWithLeftsideAndRightside(increaseList, outpost.name.ToUpper(), string.Empty);
                            outpostAdded = true;
                        }
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, mine.name() + " " + AWConstants.stringWithRomanNumeral(mine.level) + " (" + GNMine.nameForResource(mine.resourceID) + ")", GNConstants.GNFormatCurrencyWithPlus(mineProduction));
                    }
                }
            }

            bool biosphereAddedDecrease = false;
            bool biosphereAddedIncrease = false;
            // Organism money effects follow the same pattern as the other pages, using currency
            // formatting instead of a plus sign.
            foreach (GNOrganism organism in GNCurrentGame.biosphere.allOrganisms()) {
                rateChange += organism.moneyEffect();
                if (organism.moneyEffect() < 0) {
                    if (!biosphereAddedDecrease) {
                        addSpacersToScrollView(decreaseList);
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedDecrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, organism.name, GNConstants.GNFormatCurrencyWithPlus(organism.moneyEffect()));
                } else if (organism.moneyEffect() > 0) {
                    if (!biosphereAddedIncrease) {
                        addSpacersToScrollView(increaseList);
                        addRowToScrollViewWithLeftsideAndRightside(increaseList, GNLocalization.stringForKey("BIOSPHERE"), string.Empty);
                        biosphereAddedIncrease = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(increaseList, organism.name, GNConstants.GNFormatCurrencyWithPlus(organism.moneyEffect()));
                }
            }

            addSpacersToScrollView(decreaseList);
            bool activeOrganismsAdded = false;
            // Organisms with a non-zero conservation cost are listed under a single CONSERVATION
            // header, added on the first match, and their cost is summed. Organisms with no cost
            // add nothing.
            foreach (GNOrganism organism in GNCurrentGame.biosphere.allOrganisms()) {
                if (organism.conservationCost() != 0) {
                    if (!activeOrganismsAdded) {
                        addRowToScrollViewWithLeftsideAndRightside(decreaseList, GNLocalization.stringForKey("CONSERVATION"), string.Empty);
                        activeOrganismsAdded = true;
                    }
                    addRowToScrollViewWithLeftsideAndRightside(decreaseList, organism.name, GNConstants.GNFormatCurrency(organism.conservationCost()));
                    rateChange += organism.conservationCost();
                }
            }
            addSpacersToScrollView(decreaseList);
            addEffectsToScrollViewFromArrayForZone(decreaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("money", false), "money");
            addSpacersToScrollView(increaseList);
            addEffectsToScrollViewFromArrayForZone(increaseList, GNCurrentGame.effects.entriesForZoneAndIsPositive("money", true), "money");
            rateChange += GNCurrentGame.effects.totalEffectForZone("money");

            decreaseHeader.text = GNLocalization.stringForKey("DECREASE");
            increaseHeader.text = GNLocalization.stringForKey("INCREASE");
            
            // The left column shows the current balance, and the right column is cleared because
            // this page has no goal value.
            leftLabel.text = GNConstants.GNFormatCurrency(GNCurrentGame.money);
            centerLabel.text = GNLocalization.stringForKey("%@/min", GNConstants.GNFormatCurrencyWithPlus(rateChange));
            rightHeader.text = string.Empty;
            rightLabel.text = string.Empty;
        }
        // This check runs after every branch, so on any page a paused game replaces the per-minute
        // figure with a paused note.
        if (GNCurrentGame.isPaused) {
            centerLabel.text = GNLocalization.stringForKey("(paused)");
        }
        // Listeners are cleared on every call so a reused cell carries no click handlers from an
        // earlier use.
        cell.GetComponent<Button>().onClick.RemoveAllListeners();
        return cell;
    }

    /// <summary>
    /// Scans only the direct children of the list's content container. It keeps the smallest
    /// bottom() among objects that have a Text component, starting from 0. It therefore returns 0
    /// for empty content, or when no Text child's bottom is below 0, and non-Text children are
    /// ignored.
    /// </summary>
    public float getCurrentBottomForScrollView(GameObject scrollView) {
        float found = 0;
        foreach (Transform child in scrollView.transform.GetChild(0).GetChild(0).GetChild(0)) {
            if (child.gameObject.bottom() < found && child.gameObject.GetComponent<Text>() != null) {
                found = child.gameObject.bottom();
            }
        }
        return found;
    }

    /// <summary>
    /// Row labels are sized from the list's width minus 30. The left label takes two thirds and the
    /// right one third, so a 330-wide list gives 300, with the left label at 0 to 200 and the right
    /// at 200 to 300. Each label is 14 tall with size 12 text. The top is set again after creation
    /// so it is exactly the requested value.
    /// </summary>
    public Text newLabelInScrollViewWithTextAtYPosIsLeftside(GameObject scrollView, string text, float top, bool isLeftside) {
        float width = scrollView.gameObject.width()-30;
        Text item;
        if (isLeftside) {
            item = UIKit.addLabel(0, top, width/3*2, 14, scrollView.transform.GetChild(0).GetChild(0).GetChild(0));
            item.alignment = TextAnchor.MiddleLeft;
        } else {
            item = UIKit.addLabel(width/3*2, top, width/3, 14, scrollView.transform.GetChild(0).GetChild(0).GetChild(0));
            item.alignment = TextAnchor.MiddleRight;
        }
        item.gameObject.setTop(top);
        item.text = text;
        item.color = Color.white;
        UIKit.setLabelSize(item, 12);
        item.GetComponent<LetterSpacing>().spacing = 0f;

        // The content container's height is set to the newest label's bottom, so the scrollable
        // extent follows the last row added. Rows therefore have to be appended in display order.
        scrollView.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.setHeight(item.gameObject.bottom());

        return item;
    }

    /// <summary>
    /// Both halves are placed at the same top, read once before either is added, so they form one
    /// row. The pair is returned, left then right, so callers can recolour disabled entries.
    /// </summary>
    public List<Text> addRowToScrollViewWithLeftsideAndRightside(GameObject scrollView, string leftside, string rightside) {
        float top = getCurrentBottomForScrollView(scrollView);
        Text left = newLabelInScrollViewWithTextAtYPosIsLeftside(scrollView, leftside, top, true);
        Text right = newLabelInScrollViewWithTextAtYPosIsLeftside(scrollView, rightside, top, false);
        return new List<Text>(){left, right};
    }

    /// <summary>
    /// A spacer is a row of two empty labels, taking up a row's height. It is skipped when the
    /// content has no children yet, so a list never starts with a blank line.
    /// </summary>
    public void addSpacersToScrollView(GameObject scrollView) {
        float top = getCurrentBottomForScrollView(scrollView);
        if (scrollView.transform.GetChild(0).GetChild(0).GetChild(0).childCount > 0) {
            newLabelInScrollViewWithTextAtYPosIsLeftside(scrollView, string.Empty, top, true);
            newLabelInScrollViewWithTextAtYPosIsLeftside(scrollView, string.Empty, top, false);
        }
    }

    /// <summary>
    /// Each effect entry supplies a name and a value stored under the zone key, so the zone passed
    /// in has to be the same key the entries hold, such as "heat" or "money". The zone also chooses
    /// the formatting: currency with a sign for money, population in parentheses for habitations,
    /// and a plus sign otherwise.
    /// </summary>
    public void addEffectsToScrollViewFromArrayForZone(GameObject scrollView, List<GNDictionary> effectsArray, string zone) {
        foreach (GNDictionary effect in effectsArray) {
            string name = effect.ValueForKey("name");
            double effectValue = effect.ValueForKey(zone).doubleValue();
            if(zone == "money") {
                addRowToScrollViewWithLeftsideAndRightside(scrollView, name, GNConstants.GNFormatCurrencyWithPlus(effectValue));
            }else if (zone=="habitations"){
                addRowToScrollViewWithLeftsideAndRightside(scrollView, name, "(" + GNConstants.GNFormatPopulation(effectValue) + ")");
            }else{
                addRowToScrollViewWithLeftsideAndRightside(scrollView, name, GNConstants.GNAddPlusIfNecessary(effectValue));
            }
        }
    }
}
