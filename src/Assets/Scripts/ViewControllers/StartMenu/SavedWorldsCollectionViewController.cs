/*
 * Lists every generated planet as its own section, each starting with a "New Game" cell followed
 * by one cell per saved game on that planet. Both kinds share cellPrefab, so each path first
 * strips what the other may have left on a reused cell: the outline, and the children named "123"
 * and "124" that the New Game cell adds as its planet label and button. Load cells show pause
 * state, independence, save time and faction icon. Every cell reports taps to
 * didSelectRowInCollectionViewAtIndexPath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using Tacticsoft;

public class SavedWorldsCollectionViewController : GNBaseCollectionViewController {
	public GNGame GNCurrentGame;
	private void Awake() {
		GNCurrentGame = AppDelegate.Instance.currentGame;
	}
	
	public override int GetNumberOfSectionsForCollectionView (CollectionView collectionView) {
		int numSections = AppDelegate.Instance.generatedPlanets().Count;
		print ("MISSING CODE - Change collectionView background color based on count in iOS");
		return numSections;
	}

	public override int GetNumberOfRowsForCollectionViewInSection (CollectionView collectionView, int section) {
		// The +1 is for the New Game cell at row 0, so a planet with 2 saves gives 3 rows.
		return AppDelegate.Instance.savedGamesFromPlanet(AppDelegate.Instance.generatedPlanets()[section].planetName).Count+1;
	}
	
	public override float GetWidthForRowInCollectionView (CollectionView collectionView, int row) {
		return 220.0f;
	}
	
	public override CollectionViewCell GetCellForCollectionViewAtIndexPath (CollectionView collectionView, IndexPath indexPath) {
		if (indexPath.row == 0) {
			//Cell - Create New Game
			GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab) as GNBaseCollectionViewCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell(cell);
			}
			// The New Game cell is drawn without the outline that load cells add.
			cell.gameObject.removeOutline();
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// the new ones are added below.
			if (cell.gameObject.HasChildWithTag("123")) Destroy(cell.gameObject.GetChildWithTag("123"));
			if (cell.gameObject.HasChildWithTag("124")) Destroy(cell.gameObject.GetChildWithTag("124"));

			string planetName = AppDelegate.Instance.generatedPlanets()[indexPath.section].planetName;
			// Title, subtitle and icon left from a load-game use are cleared, so only the planet
			// label and the button show.
			cell.title.text = string.Empty;
			cell.subtitle.text = string.Empty;
			cell.SetIcon(null);

			// The planet name spans the full width of the cell at y 7.
			Text planet = UIKit.addLabel(0,7,cell.gameObject.width(),20,cell.transform);
			planet.name = "123";
			planet.text = planetName.ToUpper();
			planet.GetComponent<LetterSpacing>().spacing = 3;
			
			// The button sits directly under the planet label, 14 tall, inset 50 on each side (x
			// 50, width equal to cell width minus 100).
			GameObject button = UIKit.addButton(50,planet.gameObject.bottom(),cell.gameObject.width()-100,14,cell.transform);
			button.addOutline(false);
			button.name = "124";
			// With its AWButton component removed, this object serves as an outlined frame for the
			// label, and taps go through the cell's own Button listener.
			Destroy(button.GetComponent<AWButton>());
			Text buttonLabel = UIKit.addLabel(0,0,button.width(),button.height(),button.transform);
			buttonLabel.text = GNLocalization.stringForKey("New Game");
			buttonLabel.GetComponent<LetterSpacing>().spacing = 0;
			
			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => { didSelectRowInCollectionViewAtIndexPath(collectionView,indexPath); });
			return cell;
		}
		else {
			//Cell - Load Game
			GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab) as GNBaseCollectionViewCell;
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell(cell);
			}
			// The outline is re-added because this cell may have been a New Game cell, which
			// removes it.
			cell.gameObject.addOutline(false);
			if (cell.gameObject.HasChildWithTag("123")) Destroy(cell.gameObject.GetChildWithTag("123"));
			if (cell.gameObject.HasChildWithTag("124")) Destroy(cell.gameObject.GetChildWithTag("124"));
			cell.SetIcon(null);
			
			string planetName = AppDelegate.Instance.generatedPlanets()[indexPath.section].planetName;
			List<GNSavedGame> allSavedGames = AppDelegate.Instance.savedGamesFromPlanet(planetName);
			// Row - 1 skips the New Game cell, so row 1 shows the first saved game.
			GNSavedGame game = allSavedGames[indexPath.row-1];
			if (game.isPaused) {
				// Independence is shown as a whole percent, the same way as in the single-planet
				// list.
				cell.title.text = GNLocalization.stringForKey("Game Paused (%.0f%%)",new string[]{(game.independence * 100).ToString("N0")});
			} else {
				cell.title.text = GNLocalization.stringForKey("In Progress (%.0f%%)",new string[]{(game.independence * 100).ToString("N0")});
			}
			cell.subtitle.text = game.savedDate.ToString("MMM d, HH:mm");
			cell.SetIcon(Resources.Load<Sprite>("Faction_"+(long)game.factionID));
			
			cell.GetComponent<Button>().onClick.RemoveAllListeners();
			cell.GetComponent<Button>().onClick.AddListener(() => { didSelectRowInCollectionViewAtIndexPath(collectionView,indexPath); });
			return cell;
		}
	}
}
