/*
 * Lists what orbits the current planet in up to three sections: its moons, the artificial
 * satellite types and, once unlocked, the Tresuunak modules. Row 0 of each section is a header
 * with an icon, a title and a tagline. Item rows are filled from the orbit and module tables and
 * dimmed when they are empty, unbuilt or locked. Every item row forwards taps to both
 * didSelectRowInTableViewAtIndexPath and CellTapped. When there are no saved games, Start asks
 * AppDelegate to highlight the first item row as a tutorial hint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tacticsoft;

public class SatellitesListTableViewController : GNBaseTableViewController {
	private void Start () {
		if (AppDelegate.Instance.savedGamesList().Count == 0) {
			// The frame starts just below the header (y is the 44-unit height of row 0), spans the
			// table's width and is one 44-unit row tall, so it covers the first moon row.
			AppDelegate.Instance.tutorialHighlightAtFrame(new CGRect(0,GetHeightForRowInTableView(tableView,0),tableView.GetComponent<RectTransform>().sizeDelta.x,GetHeightForRowInTableView(tableView,1)));
		}
	}

	public override int GetNumberOfSectionsForTableView (TableView tableView) {
		// The third section appears only when the current planet is in bundle 6 and victory on
		// Huanca has been achieved.
		if (AppDelegate.Instance.planetsInBundleAtIndex(6).Contains(AppDelegate.Instance.currentGame.planetName) && AppDelegate.Instance.hasAchievedVictoryOnWorld("Huanca")) return 3;
		return 2;
	}
	
	public override int GetNumberOfRowsForTableViewInSection (TableView tableView, int section) {
		// One header plus one row per moon, with a minimum of two rows so the "(No Moons)" row can
		// show: 0 moons gives 2 rows, and 3 moons gives 4.
		if (section == 0) return Mathf.Max(2,AppDelegate.Instance.currentGame.orbit.moons.Count+1);
		// Header plus five rows; rows 1 to 5 map to type values 0 to 4 in this section and in the
		// satellite section.
		if (section == 2) return 6; //Module Types
		return 6; //Satellite Types
	}
	
	public override float GetHeightForRowInTableView (TableView tableView, int row) {
		return 44;
	}
	
	public override TableViewCell GetCellForTableViewAtIndexPath (TableView tableView, IndexPath indexPath) {
	  //Header
		if (indexPath.row == 0) {
			GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
			if (cell == null) {
				cell = Instantiate(headerCellPrefab) as GNBaseTableViewHeaderCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				
				Image image = UIKit.addImage(5,5,34,34,cell.transform);
				Text title = UIKit.addLabel(50,3,Screen.width/2-60,20,cell.transform);
				title.name = "titleLabel";
				title.text = "Header "+indexPath.section;
				title.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelFont(title,"Roboto-Light");
				UIKit.setLabelSize(title,20);
				Text subtitle = UIKit.addLabel(50,20,Screen.width/2-60,21,cell.transform);
				subtitle.name = "subtitleLabel";
				subtitle.text = "Header "+indexPath.section;
				subtitle.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelFont(subtitle,"Roboto-Light");
				UIKit.setLabelSize(subtitle,11);
				
				if (indexPath.section == 0) {
					title.text = GNLocalization.stringForKey("Natural Satellites");
					subtitle.text = GNLocalization.stringForKey("Establish lunar colonies for your citizens.");
					image.sprite = Resources.Load<Sprite>("Icon_Moon");
				} else if (indexPath.section == 1) {
					title.text = GNLocalization.stringForKey("Artificial Satellites");
					subtitle.text = GNLocalization.stringForKey("Massive projects with enormous benefits.");
					image.sprite = Resources.Load<Sprite>("Icon_Satellites");
				} else if (indexPath.section == 2) {
					title.text = GNLocalization.stringForKey("Tresuunak");
					subtitle.text = GNLocalization.stringForKey("An alien mothership with incredible abilities.");
					image.sprite = Resources.Load<Sprite>("Icon_Tresuunak");
				}
			}
			return cell;
		}
	  //Module Cell
		else if (indexPath.section == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab) as GNBaseTableViewCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell(cell);
				addOutline(cell,indexPath);
			}
			//Cell
			cell.gameObject.setOpacity(1);
			// Title top and height are reset on every call because the empty-slot branch moves the
			// title, and that layout would otherwise stay on a reused cell.
			cell.title.gameObject.setTop(-5);
			cell.title.gameObject.setHeight(20);
			// Each module row is unlocked by victory on its own world; row 1 maps to module type 0
			// and row 5 to type 4.
			if ((indexPath.row == 1 && AppDelegate.Instance.hasAchievedVictoryOnWorld("Damu")) ||
				(indexPath.row == 2 && AppDelegate.Instance.hasAchievedVictoryOnWorld("Aja")) ||
				(indexPath.row == 3 && AppDelegate.Instance.hasAchievedVictoryOnWorld("Ruaumoko")) ||
				(indexPath.row == 4 && AppDelegate.Instance.hasAchievedVictoryOnWorld("Asintmah")) ||
				(indexPath.row == 5 && AppDelegate.Instance.hasAchievedVictoryOnWorld("Aranyani"))) {
				Dictionary<string,string> info = GNGame.infoForModuleType((GNModuleType)(indexPath.row-1));
				cell.title.text = info["name"];
				cell.subtitle.text = info["tagline"];
			} else {
				cell.title.text = GNLocalization.stringForKey("(empty slot)");
				cell.subtitle.text = string.Empty;
				// With no subtitle, the title is stretched to the full 44-unit row and moved to
				// top 0 so the single line sits in the middle of the row.
				cell.title.gameObject.setHeight(GetHeightForRowInTableView(tableView,GetRowInTableViewForIndexPath(tableView,indexPath)));
				cell.title.gameObject.setTop(0);
				cell.gameObject.setOpacity(.5f);
			}
			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => {
				didSelectRowInTableViewAtIndexPath(tableView,indexPath);
				CellTapped(cell);
			});
			return cell;
		}
	  //Satellite/Moon Cell
		else {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab) as GNBaseTableViewCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell(cell);
				addOutline(cell,indexPath);
			}
			//Cell
			cell.gameObject.setOpacity(1);
			cell.title.gameObject.setTop(-5);
			cell.title.gameObject.setHeight(20);
			if (indexPath.section == 0) {
				// When there are moons, the row count is moons+1, so row - 1 always indexes inside
				// the list; with no moons, the single item row shows the placeholder.
				if (AppDelegate.Instance.currentGame.orbit.moons.Count > 0) {
					GNMoon moon = AppDelegate.Instance.currentGame.orbit.moons[indexPath.row-1];
					cell.title.text = moon.name;
					cell.subtitle.text = GNLocalization.stringForKey("pop. %@",new string[]{GNConstants.GNFormatPopulation(moon.population)});
				} else {
					cell.title.text = GNLocalization.stringForKey("(No Moons)");
					cell.gameObject.setOpacity(.5f);
				}
				
			} else {
				GNSatelliteType type = (GNSatelliteType)(indexPath.row-1);
				Dictionary<string,string> info = GNOrbit.infoForSatelliteType(type);
				cell.title.text = info["name"];
				cell.subtitle.text = info["tagline"];

				// A satellite type stays dimmed until the current orbit has one of that type
				// built.
				if (!AppDelegate.Instance.currentGame.orbit.hasBuiltSatelliteOfType(type)) {
					cell.gameObject.setOpacity(.5f);
				}
			}

			// Cleared before adding because reused cells would otherwise keep handlers bound to an
			// older indexPath.
			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => {
				didSelectRowInTableViewAtIndexPath(tableView,indexPath);
				CellTapped(cell);
			});
			return cell;
		}
	}
}
