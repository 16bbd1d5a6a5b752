/*
 * Shows the saved games of one planet, named by planetName, as a single-section collection with
 * one 240-unit-wide cell per game. Each cell shows whether the game is paused or in progress, its
 * independence as a percentage, the save time and its faction icon, and reports taps to
 * didSelectRowInCollectionViewAtIndexPath.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using Tacticsoft;

public class SavedGamesCollectionViewController : GNBaseCollectionViewController {
	public GNGame GNCurrentGame;
	
	public string planetName;
	private void Awake() {
		// Holds the game reference that is current when this component wakes.
		GNCurrentGame = AppDelegate.Instance.currentGame;
	}

	public override int GetNumberOfSectionsForCollectionView (CollectionView collectionView) {
		return 1;
	}
	
	public override int GetNumberOfRowsForCollectionViewInSection (CollectionView collectionView, int section) {
		// GetCellForCollectionViewAtIndexPath indexes the same planet's list by row, so both rely
		// on planetName staying unchanged between the two calls.
		return AppDelegate.Instance.savedGamesFromPlanet(planetName).Count;
	}

	public override float GetWidthForRowInCollectionView (CollectionView collectionView, int row) {
		return 240.0f;
	}
	
	public override CollectionViewCell GetCellForCollectionViewAtIndexPath (CollectionView collectionView, IndexPath indexPath) {
		GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;
		if (cell == null) {
			cell = Instantiate(cellPrefab) as GNBaseCollectionViewCell;
			cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
			resizeCell(cell);
			addOutline(cell,indexPath);
		}
		//Cell
		List<GNSavedGame> allSavedGames = AppDelegate.Instance.savedGamesFromPlanet(planetName);
		GNSavedGame game = allSavedGames[indexPath.row];
		if (game.isPaused) {
			// Independence is a fraction shown as a whole percent: 0.42 becomes "42".
			cell.title.text = GNLocalization.stringForKey("Game Paused (%.0f%%)",new string[]{(game.independence * 100).ToString("N0")});
		} else {
			cell.title.text = GNLocalization.stringForKey("In Progress (%.0f%%)",new string[]{(game.independence * 100).ToString("N0")});
		}
		// Abbreviated month, day of month and 24-hour time.
		cell.subtitle.text = game.savedDate.ToString("MMM d, HH:mm");
		// The sprite name is built from the faction ID as an integer; ID 3 loads "Faction_3".
		cell.SetIcon(Resources.Load<Sprite>("Faction_"+(long)game.factionID));

		// Listeners are reset because a reused cell would otherwise also fire handlers holding an
		// older indexPath.
		cell.GetComponent<Button>().onClick.RemoveAllListeners();
		cell.GetComponent<Button>().onClick.AddListener(() => { didSelectRowInCollectionViewAtIndexPath(collectionView,indexPath); });
		return cell;
	}
}
