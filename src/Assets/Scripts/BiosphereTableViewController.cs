/*
 * Fills a table for one terrain from the current game's biosphere. Section 0 is a header with the
 * terrain's icon and support figures, and sections 1–4 list microorganisms, plants or algae,
 * herbivores and carnivores. Each of those sections has a title row, one row per organism and a
 * final "Create New Organism" row, and the organism and create rows pass taps to
 * didSelectRowInTableViewAtIndexPath and CellTapped. Cells are reused across row kinds, so the
 * branches reset the opacity, outline and listeners left by earlier uses, and the game is read
 * only in Start.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;
using System;
using System.Collections.Generic;

public class BiosphereTableViewController : GNBaseTableViewController
{
	public GNGame GNCurrentGame;
	public GNOrganismTerrainType terrainType;

	void Start()
	{
		GNCurrentGame = AppDelegate.Instance.currentGame;
	}

	#region - TableView Delegate

	public override int GetNumberOfSectionsForTableView(TableView tableView)
	{
		return 5;
	}

	public override int GetNumberOfRowsForTableViewInSection(TableView tableView, int section )
	{
		// Example: three herbivores give 1 + 3 + 1 = 5 rows, which are the title, three organisms
		// and the create row.
		int numberOfRows = 1;
		if (section == 0) {
			return 1;
		} else if (section == 1) {
			List<GNOrganism> organisms = GNCurrentGame.biosphere.microsForTerrain (terrainType);
			numberOfRows += organisms.Count + 1;
		} else if (section == 2) {
			List<GNOrganism> organisms = GNCurrentGame.biosphere.plantsForTerrain (terrainType);
			numberOfRows += organisms.Count + 1;
		} else if (section == 3) {
			List<GNOrganism> organisms = GNCurrentGame.biosphere.herbivoresForTerrain (terrainType);
			numberOfRows += organisms.Count + 1;
		} else {
			List<GNOrganism> organisms = GNCurrentGame.biosphere.carnivoresForTerrain (terrainType);
			numberOfRows += organisms.Count + 1;
		}

		return numberOfRows;
	}

	public override float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Takes a flat row index, not an index path: the first row, the header, is 100 tall and
		// every other row is 44.
		if (row == 0) {
			return 100f;
		} else {
			return 44f;
		}
	}

	public override TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath)
	{
		// Groups are indexed from 0, one below the section number, so section 1 maps to group 0.
		List<GNOrganism> sectionRows = GNCurrentGame.biosphere.arrayForTerrainAtIndex (terrainType, indexPath.section - 1);

		// Header Cell
		if (indexPath.section == 0) {
			// The icon, title and support trio are built only when a new cell is made, and a
			// reused cell keeps what it was built with.
			GNBaseTableViewHeaderCell cell = tableView.GetReusableCell (this.cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;

			if (cell == null) {
				cell = Instantiate (this.headerCellPrefab);
				cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;

				float iconSize = 40f;
				// Centres the icon in a half-screen-wide area: on a screen 375 wide, (187.5 - 40)
				// / 2 = 73.75.
				Image icon = UIKit.addImage ((GNConstants.ScreenWidth () / 2f - iconSize) / 2f, 0f, iconSize, iconSize, cell.transform);

				Text titleLabel = UIKit.addLabel (0f, iconSize, GNConstants.ScreenWidth () / 2f, 25f, cell.transform);
				titleLabel.name = "titleLabel";
				UIKit.setLabelSize (titleLabel, 20);

				// Aquatic
				if (this.terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea) {
					titleLabel.text = GNLocalization.stringForKey ("AQUATIC");
					icon.sprite = Resources.Load<Sprite> ("Bio_Fish");
				} else {
					titleLabel.text = GNLocalization.stringForKey ("TERRESTRIAL");
					icon.sprite = Resources.Load<Sprite> ("Bio_Wolf");
				}

				// Places the trio just under the title, overlapping it by 5, showing the micro,
				// plant and animal support used on this terrain.
				GNBiosphere.addSupportTrio (0f, titleLabel.gameObject.bottom()-5f, (GNConstants.ScreenWidth ()/2f), 20f, GNCurrentGame.biosphere.microSupportUsedForTerrain (this.terrainType), GNCurrentGame.biosphere.plantSupportUsedForTerrain (this.terrainType), GNCurrentGame.biosphere.animalSupportUsedForTerrain (this.terrainType), cell.transform);
			}

			cell.gameObject.removeOutline ();

			return cell;
		}
		// Section Title Cell
		else if (indexPath.row == 0) {
			GNBaseTableViewCell cell = tableView.GetReusableCell (this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate (this.cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;
				resizeCell(cell);
			}

			// The opacity, title height and offset are reset because a reused cell may come from
			// the create row, which changes them.
			UIKit.setOpacity(cell.gameObject, 1.0f);
			cell.title.gameObject.setHeight(20);
			cell.title.gameObject.setTop(-5f);
			cell.gameObject.removeOutline ();

			GNBiosphere biosphere = GNCurrentGame.biosphere;
			if (this.terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea) {
				// The three arguments fill, in order, the organisms in this group, all organisms
				// on the terrain and the free slots.
				cell.subtitle.text = GNLocalization.stringForKey ("%d of %d aquatic species (%d available)", new string[] {
					biosphere.arrayForTerrainAtIndex (terrainType, indexPath.section - 1).Count.ToString ("N0"),
					biosphere.allOrganismsForTerrain (terrainType).Count.ToString ("N0"),
					biosphere.slotsAvailableForTerrain (terrainType).ToString ("N0")
				});
				if (indexPath.section == 1) {
					cell.title.text = GNLocalization.stringForKey ("Microorganisms");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Archaea"));
				} else if (indexPath.section == 2) {
					cell.title.text = GNLocalization.stringForKey ("Algae");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Seaweed"));
				} else if (indexPath.section == 3) {
					cell.title.text = GNLocalization.stringForKey ("Herbivores");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Fish"));
				} else if (indexPath.section == 4) {
					cell.title.text = GNLocalization.stringForKey ("Carnivores");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Dolphin"));
				}
			} else {
				cell.subtitle.text = GNLocalization.stringForKey ("%d of %d terrestrial species (%d available)", new string[] {
					biosphere.arrayForTerrainAtIndex (terrainType, indexPath.section - 1).Count.ToString ("N0"),
					biosphere.allOrganismsForTerrain (terrainType).Count.ToString ("N0"),
					biosphere.slotsAvailableForTerrain (terrainType).ToString ("N0")
				});
				if (indexPath.section == 1) {
					cell.title.text = GNLocalization.stringForKey ("Microorganisms");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Protozoa"));
				} else if (indexPath.section == 2) {
					cell.title.text = GNLocalization.stringForKey ("Plants");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Leaf"));
				} else if (indexPath.section == 3) {
					cell.title.text = GNLocalization.stringForKey ("Herbivores");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Frog"));
				} else if (indexPath.section == 4) {
					cell.title.text = GNLocalization.stringForKey ("Carnivores");
					cell.SetIcon (Resources.Load<Sprite> ("Bio_Wolf"));
				}
			}

			// Clears any listeners left by a reused organism or create cell, so tapping a title
			// does nothing.
			cell.gameObject.GetComponent<Button> ().onClick.RemoveAllListeners ();

			return cell;
		}
		// Organism Cell
		else if (indexPath.row > 0 && indexPath.row < sectionRows.Count + 1) {
			GNBaseTableViewCell cell = tableView.GetReusableCell (this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate (this.cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;
				resizeCell(cell);
			}

			// Only organism rows get an outline, and the other branches remove it because cells
			// move between row kinds.
			addOutline(cell, indexPath, 1);

			UIKit.setOpacity(cell.gameObject, 1.0f);
			cell.title.gameObject.setHeight(20);
			cell.title.gameObject.setTop(-5f);

			GNOrganism organism = sectionRows [indexPath.row - 1];
			cell.title.text = organism.name;
			cell.subtitle.text = organism.currentHealthString () + " (" + organism.currentHealth.ToString ("N0") + ") " + organism.healthChangeString ();
			cell.SetIcon(organism.icon());
			// Clearing first keeps one listener per cell however often it is reused.
			cell.gameObject.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// The lambda captures this call's indexPath and cell, so a reused cell reports its
			// current position.
			cell.gameObject.GetComponent<Button> ().onClick.AddListener (() => {
				this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped (cell);
			});

			return cell;
		}
		// New Organism Cell
		else {
			GNBaseTableViewCell cell = tableView.GetReusableCell (this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate (this.cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;
				resizeCell(cell);
			}

			UIKit.setOpacity(cell.gameObject, 1.0f);
			cell.SetIcon (null);
			cell.gameObject.removeOutline ();
			cell.title.text = GNLocalization.stringForKey ("+ Create New Organism");
			cell.subtitle.text = string.Empty;
			// The title takes the full row height from the top so it is centred without a
			// subtitle, and the flat row index is needed because the height method takes one.
			cell.title.gameObject.setHeight (this.GetHeightForRowInTableView (tableView, GetRowInTableViewForIndexPath(tableView, indexPath)));
			cell.title.gameObject.setTop (0.0f);
			cell.gameObject.GetComponent<Button> ().onClick.RemoveAllListeners ();
			cell.gameObject.GetComponent<Button> ().onClick.AddListener (() => {
				this.didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped (cell);
			});

			return cell;
		}
	}

	#endregion
}
