/*
 * Builds the world-selection screen as a table of 19 one-row sections. Section 0 is a header with
 * a title and a back button. When the header is created and not every planet has been bought, it
 * also gets buy-all and restore-purchase buttons. Odd sections are bundle rows, and the even
 * sections between them are thin spacers. The TableView asks the overrides below for counts,
 * heights and cells. Each bundle cell is refilled with its text, icon, badge and completion
 * percentage every time it is handed out. Tapping a bundle goes to the base-class selection
 * handlers, while the back button and the Escape key both load the main menu scene.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DravaRio;
using System;

/// <summary>
/// Uses cellPrefab, headerCellPrefab, m_numInstancesCreated and the selection callbacks from the
/// base class. Content is keyed purely on section order, so adding a bundle means raising the
/// section count and adding an adjIndex branch.
/// </summary>
public class BundleListTableViewController : GNBaseTableViewController {
    #region UITableViewDataSource

    // Initialize

       
    void Start() {

    }

    // Update
    void Update() {
        // GetKeyUp fires once on release, so holding the key loads the menu only once; Unity also
        // reports the Android back button as Escape.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            goBack();
        }
    }

    // TableView

    public override int GetNumberOfSectionsForTableView(TableView tableView) {
        // 19 sections: the header at 0, nine bundle rows at odd sections 1 to 17, and nine spacers
        // at even sections 2 to 18.
        return (2*7) + 5;
    }

    public override int GetNumberOfRowsForTableViewInSection(TableView tableView, int section) {
        // One row per section, so the section index alone decides what a cell shows.
        return 1;
    }

    public override float GetHeightForIndexPathInTableView(TableView tableView, IndexPath indexPath) {
        // The header is 100 tall when the saved "GNTotalPlanets" list has more entries than
        // "GNAvailablePlanets", otherwise 80.
        if (indexPath.section == 0) {

            // this is the header cell
            if (Archiver.LoadList("GNTotalPlanets").Count > Archiver.LoadList("GNAvailablePlanets").Count) {
                return 100f;
            }
            return 80f;
        };

        // Sections 2, 4, ... 18 are 20-unit gaps between bundle rows.
        if (indexPath.section % 2 == 0) {
            
            // return the header of each cell
            return 20f;

        } else {
            
            // return the main cell content
            return 80f;
        }
    }

    public override TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath) {

        // this is the header cell
        if (indexPath.section == 0) {

            // Re-use old cells if able
            GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;

            // The title and buttons are built only on a freshly instantiated header. A reused
            // header keeps whatever it was built with, including purchase buttons added before
            // everything was bought.
            if (cell == null) {
                cell = (GameObject.Instantiate(headerCellPrefab) as GNBaseTableViewHeaderCell);
                // The counter is shared by every cell kind and pre-incremented, so the first
                // instance is named with suffix 1.
                cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;

                Text title = UIKit.addLabel(0f, 10f, GNConstants.ScreenWidth(), 40f, cell.transform);
                title.text = GNLocalization.stringForKey("SELECT WORLD");
                title.GetComponent<LetterSpacing>().spacing = 18f;
                UIKit.setLabelFont(title, "Roboto-Thin");
                UIKit.setLabelSize(title, 100);

                GameObject backButton = UIKit.addButton(0f, 0f, 44f, 44f, cell.transform);
                backButton.GetComponent<Text>().text = "<";
                backButton.GetComponent<Text>().resizeTextMaxSize = 20;
                // The lambda has the same effect as pressing Escape.
                backButton.GetComponent<Button>().onClick.AddListener(() => {
                    goBack();
                });

                // buy all button
                if (!AppDelegate.Instance.hasBoughtAllPlanets()) {

                    // build the buy all button
                    GameObject buyAllButton = UIKit.addButton(GNConstants.ScreenWidth()/2f - 145f, title.gameObject.bottom() - 10f, 140f, 30f, cell.transform);
                    buyAllButton.GetComponent<LetterSpacing>().spacing = 5;
                    UIKit.setLabelSize(buyAllButton.GetComponent<Text>(), 13);
                    buyAllButton.GetComponent<Text>().text = GNLocalization.stringForKey("Get All (50% Off)");

                    buyAllButton.addOutline(false);
                    buyAllButton.GetComponent<Button>().onClick.AddListener(() => {
                        // The purchase itself is handled by AppDelegate; this cell only forwards
                        // the tap.
                        AppDelegate.Instance.buyAllPlanetsTapped();
                    });

                    //alresdy bought all?
                    GameObject restoreButton = UIKit.addButton(GNConstants.ScreenWidth()/2f + 5f, title.gameObject.bottom() - 10f, 140f, 30f, cell.transform);
                    restoreButton.GetComponent<LetterSpacing>().spacing = 5;
                    UIKit.setLabelSize(restoreButton.GetComponent<Text>(), 13);
                    restoreButton.GetComponent<Text>().text = GNLocalization.stringForKey("Restore Purchases");

                    restoreButton.addOutline(false);
                    restoreButton.GetComponent<Button>().onClick.AddListener(() => {
                        restoreTapped();
                    });
                }
            }
            return cell;
        }

        // Spacer sections get a bare header cell with nothing added to it.
        if (indexPath.section%2 == 0) {

            // Re-use old cells if able
            GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
            
            if (cell == null) {
                cell = (GameObject.Instantiate(headerCellPrefab) as GNBaseTableViewHeaderCell);
                cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;
            }

            
            return cell;
        }
        else {

            // Re-use old cells if able
            GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;

            // Resizing and outlining happen once, when the cell is created; a recycled cell
            // already has them.
            if (cell == null) {
                cell = (GameObject.Instantiate(cellPrefab) as GNBaseTableViewCell);
                cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;

                resizeCell(cell);
                addOutline(cell, indexPath, 2);
            }

            // Destroy most popular
            if (cell.gameObject.HasChildWithTag("982364")) {
                // A recycled cell can carry a badge from the row it showed before, so the child
                // with this tag is destroyed before this row decides whether it needs one.
                Destroy(cell.gameObject.GetChildWithTag("982364"));
            }

            // Maps odd sections to bundle indices: section 1 gives 0, 13 gives 6 (TRAPPIST-1) and
            // 17 gives 8 (random planet).
            int adjIndex = (indexPath.section-1) / 2;

            // Texts go through localization, and icons are loaded by resource name, so each bundle
            // needs a matching sprite under Resources.
            if (adjIndex == 0) {
                cell.title.text = GNLocalization.stringForKey("TERRESTRIAL PLANETS");
                cell.subtitle.text = GNLocalization.stringForKey("the first four planets of our solar system, plus the moon");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Terrestrial") as UnityEngine.Sprite);

            } else if (adjIndex == 1) {
                cell.title.text = GNLocalization.stringForKey("MOONS OF JUPITER");
                cell.subtitle.text = GNLocalization.stringForKey("discovered by galileo and named for the mythological lovers of zeus");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Jupiter") as UnityEngine.Sprite);

            } else if (adjIndex == 2) {
                cell.title.text = GNLocalization.stringForKey("MOONS OF SATURN");
                cell.subtitle.text = GNLocalization.stringForKey("five moons named for the titans of greek mythology");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Saturn") as UnityEngine.Sprite);

            } else if (adjIndex == 3) {
                cell.title.text = GNLocalization.stringForKey("MOONS OF URANUS");
                cell.subtitle.text = GNLocalization.stringForKey("five moons named for characters of classical english literature");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Uranus") as UnityEngine.Sprite);

            } else if (adjIndex == 4) {
                cell.title.text = GNLocalization.stringForKey("MOON OF NEPTUNE");
                cell.subtitle.text = GNLocalization.stringForKey("the main moon of neptune named for the titan of the sea");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Neptune") as UnityEngine.Sprite);

            } else if (adjIndex == 5) {
                cell.title.text = GNLocalization.stringForKey("DWARF PLANETS");
                cell.subtitle.text = GNLocalization.stringForKey("six dwarf planets from throughout the solar system");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Dwarf") as UnityEngine.Sprite);
            } else if (adjIndex == 6) {
                cell.title.text = GNLocalization.stringForKey("TRAPPIST-1");
                cell.subtitle.text = GNLocalization.stringForKey("a seven-world story campaign based on the real TRAPPIST-1 system");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Trappist") as UnityEngine.Sprite);

                // The badge appears only while bundle 6 is unpurchased. It is 120 wide and ends 20
                // units from the screen's right edge.
                if (!AppDelegate.Instance.hasPurchasedBundleAtIndex(6)) {
                    Image mostPopular = UIKit.addImage(GNConstants.ScreenWidth() - 120f - 20f, 0, 120f, 20, cell.transform);
                    mostPopular.color = GNConstants.GNColorBlueGlow;
                    mostPopular.name = "982364";
                    Text label = UIKit.addLabel(0, 0, 120, 20, mostPopular.transform);
                    label.color = Color.black;
                    label.text = GNLocalization.stringForKey("Most Popular!");
                    UIKit.setLabelSize(label, 14);
                }
                
            } else if (adjIndex == 7) {
                cell.title.text = GNLocalization.stringForKey("FICTIONAL PLANETS");
                cell.subtitle.text = GNLocalization.stringForKey("five worlds designed to show off various aspects of gameplay");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Fictional") as UnityEngine.Sprite);

            } else {
                // The else branch catches adjIndex 8 and any higher index.
                cell.title.text = GNLocalization.stringForKey("RANDOM PLANET");
                cell.subtitle.text = GNLocalization.stringForKey("generate a completely random world to colonize and transform");
                cell.SetIcon(UnityEngine.Resources.Load("Bundle_Random") as UnityEngine.Sprite);

                // Same badge placement as the TRAPPIST-1 row, shown while bundle 8 is unpurchased.
                if (!AppDelegate.Instance.hasPurchasedBundleAtIndex(8)) {
                    Image mostPopular = UIKit.addImage(GNConstants.ScreenWidth() - 120f - 20f, 0, 120f, 20, cell.transform);
                    mostPopular.color = GNConstants.GNColorBlueGlow;
                    mostPopular.name = "982364";
                    Text label = UIKit.addLabel(0, 0, 120, 20, mostPopular.transform);
                    label.color = Color.black;
                    label.text = GNLocalization.stringForKey("Best Value!");
                    UIKit.setLabelSize(label, 14);
                }
            }

            // Positions and fonts are reapplied on every call, after the content is set. The icon
            // is a 70-unit square, the title starts at x 100 with 200 units kept free on the
            // right, and the subtitle keeps 250 free.
            UIKit.setToCGRect(new CGRect(20, 5, 70, 70), cell.icon.transform);
            UIKit.setToCGRect(new CGRect(100, 15, GNConstants.ScreenWidth()-200, 30), cell.title.transform);
            UIKit.setToCGRect(new CGRect(100, 45, GNConstants.ScreenWidth()-250, 20), cell.subtitle.transform);
            UIKit.setLabelSize(cell.title, 25);
            UIKit.setLabelFont(cell.title, "Roboto-Light");
            cell.title.GetComponent<LetterSpacing>().spacing = 12f;
            UIKit.setLabelSize(cell.subtitle, 17);
            UIKit.setLabelFont(cell.subtitle, "Roboto-Thin");

            // show completion percentages
            if (adjIndex == 8) {
                // The random planet never shows a percentage; a label left from another bundle's
                // use of this cell is removed.
                if (cell.gameObject.GetChildGameObject("CompletionLabel")) 
                {
                    Destroy(cell.gameObject.GetChildGameObject("CompletionLabel"));
                }
            } else {
                
                // Completion comes from AppDelegate using the same bundle index as the content
                // branches above.
                double percent = AppDelegate.Instance.percentCompleteForBundle(adjIndex);
                
                // Only positive values are shown, rounded to a whole number (42.6 is shown as
                // "43%"). A zero or negative value removes any label left from earlier.
                if (percent > 0) {

                    // add completion label
                    GameObject completionLabel = cell.gameObject.GetChildGameObject("CompletionLabel");
                    // The label is created once per cell and found again by its name on reuse, so
                    // its text is replaced rather than stacked.
                    if (!completionLabel) {
                        Text label = UIKit.addLabel(GNConstants.ScreenWidth()-150, 10, 140, 60, cell.transform);
                        label.gameObject.name = "CompletionLabel";
                        label.alignment = TextAnchor.UpperRight;
                        UIKit.setLabelFont(label, "Roboto-Thin");
                        UIKit.setLabelSize(label, 40);
                        label.GetComponent<LetterSpacing>().spacing = 5f;
                    }

                    // set text
                    cell.gameObject.GetChildGameObject("CompletionLabel").GetComponent<Text>().text = Mathf.Round((float)percent) + "%";

                } else if (cell.gameObject.GetChildGameObject("CompletionLabel")) {
                    Destroy(cell.gameObject.GetChildGameObject("CompletionLabel"));
                }
                

            }


            // add the listener
            cell.GetComponent<Button>().onClick.RemoveAllListeners();
            // Listeners are cleared first so a reused cell does not also fire for the row it
            // showed before. The closure captures this call's indexPath and cell.
            cell.GetComponent<Button>().onClick.AddListener(() => {
                didSelectRowInTableViewAtIndexPath(tableView, indexPath);
                CellTapped(cell);
            });

            return cell;
        }

        
        

    }

    public void restoreTapped()
    {
        // Restoration runs in the SDK and reports back through didRestorePurchases.
        DravaRioSDK.Instance.RestorePurchases(didRestorePurchases);
    }

    public void didRestorePurchases(bool success)
    {

        // The callback only logs the outcome and does not refresh the table.
        print("DID RESTORE PURCHASES: " + success);

    }

    #endregion

    public void goBack() {
        // Loads by scene name, so "MainMenu" must be in the build's scene list.
        SceneManager.LoadScene("MainMenu");
    }
}
