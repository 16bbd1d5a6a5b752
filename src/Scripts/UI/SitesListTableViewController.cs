/*
 * Drives a two-section table of the current game's sites: cities in section 0 and outposts in
 * section 1. Each section has a header at row 0, one row per site at rows 1 to Count, and a "found
 * new" action row at Count+1. Cells are reused from the table when possible, otherwise
 * instantiated from prefabs. Button listeners are rebound to the current index path on every
 * request. On start, a tutorial highlight is drawn when there are no saved games.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class SitesListTableViewController : GNBaseTableViewController  {

	public SitesListTableViewController() {

	}

	private void Start() {
	
		if (AppDelegate.Instance.savedGamesList().Count == 0) {
			// With the fixed 44 row height, the highlight rect sits at x 0, y 44, spans the
			// table's width and is 44 high, which is one row just below the first header.
			StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(new CGRect(0, GetHeightForRowInTableView(tableView, 0), tableView.GetComponent<RectTransform>().sizeDelta.x, GetHeightForRowInTableView(tableView, 1))));
		}

	}

	public override int GetNumberOfSectionsForTableView(TableView tableView) {
		return 2;
	}

	public override int GetNumberOfRowsForTableViewInSection(TableView tableView, int section) {

		if (section == 0) {
			// Header plus action row add 2, so 3 cities give 5 rows: header 0, cities 1 to 3 and
			// the action row 4.
			return AppDelegate.Instance.currentGame.cities.Count + 2;
		} else {
			return AppDelegate.Instance.currentGame.outposts.Count + 2;
		}
	}

	public override float GetHeightForRowInTableView(TableView tableView, int row) {
		// Every row has the same height whatever its index, which Start and the action-row layout
		// rely on.
		return 44f;
	}

	public override TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath) {

		if (indexPath.row == 0) {

			var cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
			// Header content is built only for new instances, so a reused header keeps whatever
			// labels and sprite it already has.
			if (cell == null) {

				cell = UnityEngine.Object.Instantiate<GNBaseTableViewHeaderCell>(headerCellPrefab);

				// The counter rises once per created cell, across all three branches, so instance
				// names stay unique.
				cell.name = "VisibleCounterCellInstance_" + (++this.m_numInstancesCreated);

				//Add Image
				Image img = UIKit.addImage(5, 5, 34, 34, cell.transform);

				//Add Title Label
				Text titleLabel = UIKit.addLabel(50, 3, Screen.width / 2 - 60, 20, cell.transform);
				titleLabel.name = "titleLabel";
				titleLabel.text = "Header " + indexPath.section;
				titleLabel.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelFont(titleLabel, "Roboto-Light");
				UIKit.setLabelSize(titleLabel, 20);

				//Add Subtitle Label
				Text subtitleLabel = UIKit.addLabel(50, 20, Screen.width / 2 - 60, 21, cell.transform);
				subtitleLabel.name = "subtitleLabel";
				subtitleLabel.text = "Header " + indexPath.section;
				subtitleLabel.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelFont(subtitleLabel, "Roboto-Light");
				UIKit.setLabelSize(subtitleLabel, 11);


				// These replace the "Header n" placeholder texts set just above.
				if (indexPath.section == 0) {
					titleLabel.text = GNLocalization.stringForKey("Colonies");
					subtitleLabel.text = GNLocalization.stringForKey("Recruit colonists and build your society.");

					img.sprite = Resources.Load<Sprite>("Zone_5");
				} else {
					titleLabel.text = GNLocalization.stringForKey("Outposts");
					subtitleLabel.text = GNLocalization.stringForKey("Scan for resources and gain credits.");

					img.sprite = Resources.Load<Sprite>("Icon_Outpost");
				}


			}

			return cell;


		} else if ((indexPath.row >= AppDelegate.Instance.currentGame.cities.Count + 1 && indexPath.section == 0) || (indexPath.section == 1 && indexPath.row >= AppDelegate.Instance.currentGame.outposts.Count + 1)) {

			// Reached for the action row, at index Count+1; with 3 cities that is row 4.
			var cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {

				cell = UnityEngine.Object.Instantiate<GNBaseTableViewCell>(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++this.m_numInstancesCreated);

				this.resizeCell(cell);

			}


			// A reused cell may still carry outline children from a site row, and they are removed
			// here so the action row shows none. Only the top tag is checked, and then all four
			// are destroyed.
			if (cell.gameObject.HasChildWithTag("Outline-Top")) {
				UnityEngine.Object.Destroy(cell.gameObject.GetChildGameObject("Outline-Top"));
				UnityEngine.Object.Destroy(cell.gameObject.GetChildGameObject("Outline-Bottom"));
				UnityEngine.Object.Destroy(cell.gameObject.GetChildGameObject("Outline-Left"));
				UnityEngine.Object.Destroy(cell.gameObject.GetChildGameObject("Outline-Right"));
			}

			if (indexPath.section == 0) {
				cell.title.text = GNLocalization.stringForKey("+ Found New Colony");
			} else {
				cell.title.text = GNLocalization.stringForKey("+ Found New Outpost");
			}
			cell.subtitle.text = string.Empty;
			// With an empty subtitle, the title fills the whole 44-high row from the top.
			cell.title.gameObject.setHeight(GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)));
			cell.title.gameObject.setTop(0);

			// Clearing first keeps a reused cell from also firing handlers bound to an earlier
			// index path.
			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => {
				this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else {

			var cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {

				cell = UnityEngine.Object.Instantiate<GNBaseTableViewCell>(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++this.m_numInstancesCreated);

				this.resizeCell(cell);

			}

			this.addOutline(cell, indexPath, 1);

			// This restores the site-row title layout, which a cell reused from the action row
			// would have lost.
			cell.title.gameObject.setHeight(20);
			cell.title.gameObject.setTop(-5);

			GNSite site;

			if (indexPath.section == 0) {

				// The offset of 1 skips the header, so row 1 maps to cities[0].
				site = AppDelegate.Instance.currentGame.cities[indexPath.row - 1];
				cell.subtitle.text = GNLocalization.stringForKey("pop. %@", GNConstants.GNFormatPopulation(((GNCity)site).population));

			} else  {

				site = AppDelegate.Instance.currentGame.outposts[indexPath.row - 1];
				cell.subtitle.text = GNLocalization.stringForKey("%@ per min", GNConstants.GNFormatCurrencyWithPlus(((GNOutpost)site).outpostRevenue()));
			
			}
			cell.title.text = site.name;

			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => {
				this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		}
	}
}
