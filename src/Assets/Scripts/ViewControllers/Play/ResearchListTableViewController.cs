/*
 * Builds the research screen as a table of seven sections: six facility groups and one group of
 * mining resources, each opened by a header row with an icon and a localized title. Row 0 of every
 * section is the header. The other rows are item cells filled from the facility or mine tables and
 * styled by what the current game's research log or resource log holds. Researched items are
 * highlighted, items whose predecessor is not yet researched are dimmed, and the rest show their
 * research price. Every item cell reports taps to didSelectRowInTableViewAtIndexPath, and all but
 * researched ones also call CellTapped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Timers;
using Tacticsoft;

public class ResearchListTableViewController : GNBaseTableViewController {
	private void Start () {
	}

	public override int GetNumberOfSectionsForTableView (TableView tableView) {
		// Sections 0 to 5 are facility groups and section 6 holds mining resources;
		// GetCellForTableViewAtIndexPath branches on the same split.
		return 7;
	}
	
	public override int GetNumberOfRowsForTableViewInSection (TableView tableView, int section) {
		// Counts include the header row: the mining section has a header plus five resources, and
		// every other section has a header plus six facilities.
		if (section == 6) {
			return 6;
		}
		return 7;
	}
	
	public override float GetHeightForRowInTableView (TableView tableView, int row) {
		return 44;
	}
	
	public override TableViewCell GetCellForTableViewAtIndexPath (TableView tableView, IndexPath indexPath) {
	  //Header
		if (indexPath.row == 0) {
			// Icon, title and sprite are built only when a new header instance is created; the
			// section checks below pick the localized title and sprite.
			GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
			if (cell == null) {
				cell = Instantiate(headerCellPrefab) as GNBaseTableViewHeaderCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				
				// In a 44-unit row, a 34-unit icon placed at y 5 leaves 5 units above and 5 below.
				Image image = UIKit.addImage(5,5,34,34,cell.transform);
				Text title = UIKit.addLabel(50,0,Screen.width/2-60,44,cell.transform);
				title.name = "titleLabel";
				// Placeholder text, replaced just below by a localized name for each of sections 0
				// to 6.
				title.text = "Header "+indexPath.section;
				title.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelFont(title,"Roboto-Light");
				UIKit.setLabelSize(title,20);
				
				if (indexPath.section == 0) {
					title.text = GNLocalization.stringForKey("Temperature");
					image.sprite = Resources.Load<Sprite>("Zone_0");
				} else if (indexPath.section == 1) {
					title.text = GNLocalization.stringForKey("Pressure");
					image.sprite = Resources.Load<Sprite>("Zone_1");
				} else if (indexPath.section == 2) {
					title.text = GNLocalization.stringForKey("Oxygen");
					image.sprite = Resources.Load<Sprite>("Zone_2");
				} else if (indexPath.section == 3) {
					title.text = GNLocalization.stringForKey("Water");
					image.sprite = Resources.Load<Sprite>("Zone_3");
				} else if (indexPath.section == 4) {
					title.text = GNLocalization.stringForKey("Biomass");
					image.sprite = Resources.Load<Sprite>("Zone_4");
				} else if (indexPath.section == 5) {
					title.text = GNLocalization.stringForKey("Population");
					image.sprite = Resources.Load<Sprite>("Zone_5");
				} else if (indexPath.section == 6) {
					title.text = GNLocalization.stringForKey("Mining Resources");
					image.sprite = Resources.Load<Sprite>("Icon_Outpost");
				}
			}
			return cell;
		}
		else if (indexPath.section < 6) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab) as GNBaseTableViewCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell(cell);
				addOutline(cell,indexPath);
			}
			//Cell
			cell.gameObject.setOpacity(1);
			// Together with the opacity reset above, these lines return a reused cell to the plain
			// unresearched look before the research checks choose its style.
			cell.title.color = GNConstants.GNColorBlueGlow;
			cell.subtitle.color = GNConstants.GNColorBlueGlow;
			cell.background.color = Color.clear;
			// Looks up the child by the same string that names the price label added below, so a
			// reused cell does not keep a price from the row it showed before.
			if (cell.gameObject.HasChildWithTag("678")) GameObject.DestroyImmediate(cell.gameObject.GetChildWithTag("678"));
			
			// Row 1 is the first item under the header, so section 2 row 3 gives type 2*6+3 = 15,
			// and section 0 rows 1 to 6 give types 1 to 6.
			GNFacilityType type = (GNFacilityType)(indexPath.section * 6 + indexPath.row);
			Dictionary<string,string> info = GNFacility.infoForType(type);
			// Effects are described at level modifier 1 and species modifier 1, without the
			// minimum values.
			string effects = GNFacility.effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(type,1,1,false);
			
			cell.title.text = info["name"].ToUpper();
			cell.subtitle.text = effects;
			
			if (AppDelegate.Instance.currentGame.researchLog.Contains(type)) {
				//Highlighted Background - Researched
				cell.title.color = Color.black;
				cell.subtitle.color = Color.black;
				cell.background.color = GNConstants.GNColorBlueGlow;
				cell.title.GetComponent<LetterSpacing>().spacing = 10;
				// Listeners are cleared first because the cell may be reused; otherwise handlers
				// bound to an older indexPath would also fire. Researched items only report
				// selection and skip CellTapped.
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
				});
				
			} else if (indexPath.row != 1 && indexPath.row != 4 && !AppDelegate.Instance.currentGame.researchLog.Contains((GNFacilityType)((int)type - 1))) {
				//Dimmed - Unavailable (no previous research)
				cell.gameObject.setOpacity(0.5f);
				// Reached when the item is not researched, is not row 1 or 4, and type - 1 is
				// missing from the research log. For example, section 2 row 3 (type 15) stays
				// dimmed until type 14 is researched. Rows 1 and 4 never need a predecessor.
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
					CellTapped(cell);
				});
				
			} else {
				// Items that are open to research get a right-aligned price label at x
				// ScreenWidth/2 - 65. It is named "678" so the reset step above can remove it when
				// this cell is reused.
				Text label = UIKit.addLabel(GNConstants.ScreenWidth()/2-65,7,60,15,cell.transform);
				label.text = GNConstants.GNFormatCurrency(GraphicExtensions.intValue(info["researchPrice"]));
				label.alignment = TextAnchor.MiddleRight;
				label.name = "678";
				label.GetComponent<LetterSpacing>().spacing = .5f;
				
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
					CellTapped(cell);
				});
			}
			
			return cell;
		}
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
			cell.title.color = GNConstants.GNColorBlueGlow;
			cell.subtitle.color = GNConstants.GNColorBlueGlow;
			cell.background.color = Color.clear;
			if (cell.gameObject.HasChildWithTag("678")) GameObject.DestroyImmediate(cell.gameObject.GetChildWithTag("678"));

			// Row 1 maps to resource 0, so rows 1 to 5 cover resources 0 to 4.
			GNMineResource resource = (GNMineResource)(indexPath.row-1);
			cell.title.text = GNMine.nameForResource(resource);
			// Line breaks in the resource tag become comma separators so the subtitle stays on one
			// line.
			cell.subtitle.text = GNMine.tagForResource(resource).Replace("\n",", ");
			
			if (AppDelegate.Instance.currentGame.resourceLog.Contains(resource)) {
				//Highlighted Background - Researched
				cell.title.color = Color.black;
				cell.subtitle.color = Color.black;
				cell.background.color = GNConstants.GNColorBlueGlow;
				cell.title.GetComponent<LetterSpacing>().spacing = 10;
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
				});
				
			} else if (!AppDelegate.Instance.currentGame.resourceLog.Contains((GNMineResource)((int)resource - 1))) {
				//Dimmed - Unavailable (no previous research)
				cell.gameObject.setOpacity(0.5f);
				// Dimmed when the resource just before this one is missing from the resource log;
				// for row 1 (resource 0), the value looked up is -1.
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
					CellTapped(cell);
				});
				
			} else {
				Text label = UIKit.addLabel(GNConstants.ScreenWidth()/2-65,7,60,15,cell.transform);
				// Unlike facilities, the price comes from GNMine rather than from an info
				// dictionary.
				label.text = GNConstants.GNFormatCurrency(GNMine.researchPriceforResource(resource));
				label.alignment = TextAnchor.MiddleRight;
				label.name = "678";
				label.GetComponent<LetterSpacing>().spacing = .5f;
				
				cell.GetComponent<Button>().onClick.RemoveAllListeners();
				cell.GetComponent<Button>().onClick.AddListener(() => {
					didSelectRowInTableViewAtIndexPath(tableView,indexPath);
					CellTapped(cell);
				});
			}
			return cell;
		}
	}
}
