/*
 * Feeds a Tacticsoft table view, in one section of fixed-height rows, with either the facilities
 * of a city or the mines of an outpost held in site. Each list gets one extra last row that offers
 * building something new. Row indices below the list count map to an item, and the final index
 * maps to that action. Cells come from the table's reuse pool or are instantiated from cellPrefab.
 * Every branch resets opacity, icon, outlines, label layout and tap listeners, because a recycled
 * cell still carries whatever its previous row set. A tap calls didSelectRowInTableViewAtIndexPath
 * and then CellTapped with the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Timers;


public class FacilitiesListTableViewController: GNBaseTableViewController {

	/// <summary>
	/// This must be a GNCity or a GNOutpost. Anything that is not a GNCity is cast to GNOutpost,
	/// and that cast throws InvalidCastException for any other type.
	/// </summary>
	public  GNSite site;


	void Start()
	{

	}

	//--------------------------------------

	public override int GetNumberOfSectionsForTableView(Tacticsoft.TableView tableView)
	{
		return 1;
	}

	//--------------------------------------

	public override int GetNumberOfRowsForTableViewInSection(Tacticsoft.TableView tableView, int section)
	{
		if(this.site is GNCity)
		{
			// The +1 is the trailing build row. A city with 3 facilities gives 4 rows, with row 3
			// as the build row, and a city with no facilities still shows that one row.
			return ((GNCity)this.site).facilities.Count + 1;
		}

		return ((GNOutpost)this.site).modules.Count + 1;

	}

	//--------------------------------------
	public override float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		// Item rows and build rows share this height, and the build rows size their single-line
		// title to it.
		return 44.0f;
	}

	//--------------------------------------

	// The order the table shows a city's facilities in, and the order a tap picks from: by type, then highest level, then id.
	public static int compareFacilities(GNFacility a, GNFacility b)
	{
		int result = a.type.CompareTo(b.type);
		if (result == 0) {
			result = b.level.CompareTo(a.level);
		}
		if (result == 0) {
			result = a.facilityID.CompareTo(b.facilityID);
		}
		return result;
	}

	//--------------------------------------

	public override Tacticsoft.TableViewCell GetCellForTableViewAtIndexPath(Tacticsoft.TableView tableView, IndexPath indexPath)
	{

        if(this.site is GNCity)
        {
            GNCity city = (GNCity)this.site;
            // Any row at or past the facility count is the build row.
            if(indexPath.row >= city.facilities.Count)
            {
                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    // The counter gives each new instance a distinct name; reused cells keep the
                    // name they were created with.
                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Reset
                cell.gameObject.setOpacity(1f);
                cell.SetIcon(null);
                // Build rows show no divider, so outline children left by a facility row that used
                // this cell are removed. The presence of Outline-Top is taken to mean all four
                // sides exist.
                if(cell.gameObject.HasChildWithTag("Outline-Top"))
                {
                    GameObject.Destroy(cell.gameObject.GetChildGameObject("Outline-Top"));
                    GameObject.Destroy(cell.gameObject.GetChildGameObject("Outline-Bottom"));
                    GameObject.Destroy(cell.gameObject.GetChildGameObject("Outline-Left"));
                    GameObject.Destroy(cell.gameObject.GetChildGameObject("Outline-Right"));
                }

                if(city.facilitiesRemaining() > 0)
                {
                    string spaceLeftString = string.Empty;
                    // One free space reads "1 space". Three read "3 spaces", with the count
                    // formatted by N0 and then placed into the build title.
                    if(city.facilitiesRemaining() == 1)
                    {
                        spaceLeftString = GNLocalization.stringForKey("1 space");
                    }
                    else
                    {
                        spaceLeftString = GNLocalization.stringForKey("%d spaces", city.facilitiesRemaining().ToString("N0"));
                    }

                    cell.title.text = GNLocalization.stringForKey("+ Build New Facility (%@ available)", spaceLeftString);
                }
                else if (this.site is GNMoon)
                {
                    cell.title.text = GNLocalization.stringForKey("(All Spaces Filled)");
                }
                else
                {
                    cell.title.text = GNLocalization.stringForKey("Next Facility at pop. %@", GNConstants.GNFormatPopulation(city.facilityNextThreshold()));
                }

                cell.subtitle.text = string.Empty;

                // The title takes the full row height from the top so the single line fills the
                // row. Item rows later shrink it again.
                cell.title.gameObject.setHeight(GetHeightForRowInTableView(tableView, GetRowInTableViewForIndexPath(tableView, indexPath)));
                cell.title.gameObject.setTop(0);

                // Clearing first matters because a reused cell keeps its old listener. Without it,
                // one tap would fire once per earlier binding, with stale index paths.
                cell.GetComponent<Button>().onClick.RemoveAllListeners();
                cell.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
                        CellTapped(cell);
                    }
                );

                return cell;
            }
            else
            {
                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Add bottom-level "divider"
                addOutline(cell, indexPath);
                // The outline is added before the opacity reset, so the divider also ends up at
                // full opacity.
                cell.gameObject.setOpacity(1f);

                // Reset
                cell.SetIcon(null);
                // This is the two-line layout: the title is 20 high and raised by 5 so the
                // subtitle fits below it.
                cell.title.gameObject.setHeight(20f);
                cell.title.gameObject.setTop(-5f);
                // This sorts the site's own list in place on every cell request, so the row index
                // always reads from the sorted order.
                city.facilities.Sort(compareFacilities);

                GNFacility facility = city.facilities[indexPath.row];

                // The title is the name, then the level passed through stringWithRomanNumeral,
                // then a trailing "+" while isUpgrading() is true.
                cell.title.text = facility.name() + " " + AWConstants.stringWithRomanNumeral(facility.level) + (facility.isUpgrading() ? "+" : string.Empty);
                // The localized "/min" text is stripped from the effect string to keep the
                // subtitle short.
                cell.subtitle.text = facility.effectString().Replace(GNLocalization.stringForKey("/min"),string.Empty);

                // Extra, dynamic thing for zones
                if (facility.type == default(GNFacilityType))
                {
                    cell.SetIcon(null);

                    cell.title.gameObject.setHeight(GetHeightForRowInTableView(tableView, GetRowInTableViewForIndexPath(tableView, indexPath)));
                    cell.title.gameObject.setTop(0);
                }
                else
                {
                    // The sprite name is built from the integer value of typeZone(). A zone value
                    // of 2 loads "Zone_2" from Resources.
                    cell.SetIcon(Resources.Load<Sprite>("Zone_" + (int)facility.typeZone()));
                }

                // Disabled?
                if(facility.isDisabled)
                {
                    // Disabled facilities are dimmed to half opacity. The earlier reset to 1 keeps
                    // this dimming from carrying over to the next row that reuses the cell.
                    cell.gameObject.setOpacity(0.5f);

                }

                if (this.site is GNMoon)
                {
                    // Moon sites keep only the text before the first comma of the effect string,
                    // again without "/min".
                    cell.subtitle.text = facility.effectString().Split(new char[]{','})[0].Replace(GNLocalization.stringForKey("/min"),string.Empty);
                }

                cell.GetComponent<Button>().onClick.RemoveAllListeners();
                cell.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
                        CellTapped(cell);
                    }
                );

                return cell;
            }
        }
        else
        {
            GNOutpost outpost = (GNOutpost)this.site;
            // As with cities, the row at the module count is the build row.
            if(indexPath.row >= outpost.modules.Count)
            {
                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Reset
                cell.gameObject.setOpacity(1f);
                cell.SetIcon(null);

                // This clears what a mine row may have left on the cell: its outline and the
                // resource symbol label, which is blanked rather than destroyed.
                cell.gameObject.removeOutline();
                GameObject symbolObject = cell.gameObject.GetChildWithTag("7685");
                if(symbolObject != null)
                {
                    symbolObject.GetComponent<Text>().text = string.Empty;
                }

               
                cell.title.text = GNLocalization.stringForKey("+ Build New Mine");
                cell.subtitle.text = string.Empty;

                // The single build title fills the full row, as in the city build row.
                cell.title.gameObject.setHeight(GetHeightForRowInTableView(tableView, GetRowInTableViewForIndexPath(tableView, indexPath)));
                cell.title.gameObject.setTop(0);


                cell.GetComponent<Button>().onClick.RemoveAllListeners();
                cell.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
                        CellTapped(cell);
                    }
                );

                return cell;
            }
            else
            {

                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Add bottom-level "divider"
                addOutline(cell, indexPath);
                cell.gameObject.setOpacity(1f);

                // Reset
                cell.SetIcon(null);

                cell.title.gameObject.setHeight(20f);
                cell.title.gameObject.setTop(-5f);

                // Modules are read in list order with no sorting.
                GNMine mine = outpost.modules[indexPath.row];

                // The kg/min figure and the currency return in the subtitle are both computed for
                // an iteration count of 30. The amount is shown with two decimals.
                double harvestAmount = mine.standardHarvestAmountForIterationCount(30);

                cell.title.text = mine.name() + " " + AWConstants.stringWithRomanNumeral(mine.level);
                cell.subtitle.text = GNLocalization.stringForKey("%@ kg/min (+%@)", harvestAmount.ToString("N2"), GNConstants.GNFormatCurrency(mine.harvestReturnWithCount(30)));

                // Extra, dynamic thing for mines
                cell.SetIcon(Sprite.Create(new Texture2D(10,10), new Rect(0f,0f,10f,10f), Vector2.zero));
                cell.icon.color = Color.clear;

                // The symbol label is created once per cell, at 44x44 in the corner, and later
                // rows reuse it.
                GameObject symbolObject = cell.gameObject.GetChildWithTag("7685");
                if(symbolObject == null)
                {
                    symbolObject = UIKit.addLabel(0f, 0f, 44f, 44f, cell.transform).gameObject;
                    symbolObject.name = "7685";
                }

                symbolObject.GetComponent<Text>().text = GNMine.symbolForResource(mine.resourceID);
                symbolObject.GetComponent<LetterSpacing>().spacing = 0f;
                // The symbol is drawn at size 32 with no letter spacing.
                UIKit.setLabelSize(symbolObject.GetComponent<Text>(), 32);

                // Depleted mines are dimmed to half opacity.
                if(mine.isDepleted)
                {
                    cell.gameObject.setOpacity(0.5f);
                }

                cell.GetComponent<Button>().onClick.RemoveAllListeners();
                cell.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
                        CellTapped(cell);
                    }
                );

                return cell;
            }

        }

	}


}
