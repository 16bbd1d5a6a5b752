/*
 * Handles a row tap in several table views by checking the table's name, then the tapped section
 * and row. In the named tables, row 0 of each section does nothing, so list entries are found at
 * row minus one. Table "1337" either offers to found a new colony or outpost, or centres on an
 * existing site and adds an examine button. Table "1969" opens moon, Tresuunak or satellite
 * panels, and table "610" opens an organism or starts creating one. Any other table is treated as
 * research, with results passed to later scenes through AppDelegate segue dictionaries and the
 * shared fields newSiteIsColony and selectedOrganism.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameViewController : MonoBehaviour, GNTableViewDelegate
{
	/// <summary>
	/// Every branch returns after handling its table, so one tap produces one action. The pause
	/// check guards only the new-site rows and the research table; selecting a site or opening an
	/// info panel still works while paused.
	/// </summary>
	public void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath)
	{
		if (tableView.name == "1337")
		{
			// Row 0 triggers nothing, and data rows start at 1, which is why every list below is
			// indexed with row - 1.
			if (indexPath.row == 0)
			{
				return;
			}
			// A row past the end of the city list (section 0) or the outpost list (section 1) is
			// the add-new row. For example, with 3 cities, rows 1 to 3 select cities and row 4
			// offers a new colony.
			if (((indexPath.row >= GNCurrentGame.cities.Count + 1) && (indexPath.section == 0)) || ((indexPath.section == 1) && (indexPath.row >= GNCurrentGame.outposts.Count + 1)))
			{
				if (GNCurrentGame.isPaused)
				{
					AppDelegate.Instance.showPausedPopup();
					return;
				}
				double price;
				if (indexPath.section == 0)
				{
					price = GNCurrentGame.newCityPrice();
					// The choice is kept in the shared field newSiteIsColony, and the confirm
					// callback reads that field when it is pressed, not when the popup is built.
					newSiteIsColony = true;
				}
				else
				{
					price = GNCurrentGame.newOutpostPrice();
					newSiteIsColony = false;
				}
				// Money equal to the price is enough; only a shortfall leads to the
				// insufficient-money popup.
				if (GNCurrentGame.money >= price)
				{
					GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
					GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
					popup.init();
					if (indexPath.section == 0)
					{
						popup.setTitle(GNLocalization.stringForKey("Found a New Colony"));
						popup.setSummary(GNLocalization.stringForKey("Adding a new colony will cost %@. Would you like to begin construction now?", GNConstants.GNFormatCurrency(price)));
					}
					else
					{
						popup.setTitle(GNLocalization.stringForKey("Found a New Outpost"));
						popup.setSummary(GNLocalization.stringForKey("Adding a new outpost will cost %@. Would you like to begin construction now?", GNConstants.GNFormatCurrency(price)));
					}
					popup.setImage(GNCurrentGame.factionIcon());
					popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
					popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
					popup.setYesBlock(delegate
					{
						// The next scene gets the colony flag from this AppDelegate segue key, so
						// it has to be stored before LoadScene runs.
						AppDelegate.Instance.segueBoolValues["NewCityPlacementViewController.isColony"] = newSiteIsColony;
						SceneManager.LoadScene("NewCityPlacementViewController");
					});
					popup.show();
				}
				else
				{
					string msg;
					if (indexPath.section == 0)
					{
						msg = GNLocalization.stringForKey("Constructing an entirely new colony would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(price), GNConstants.GNFormatCurrency(GNCurrentGame.money));
					}
					else
					{
						msg = GNLocalization.stringForKey("Constructing an entirely new outpost would cost %@, while you currently only have %@.", GNConstants.GNFormatCurrency(price), GNConstants.GNFormatCurrency(GNCurrentGame.money));
					}
					AppDelegate.Instance.insufficientMoneyPopupWithSummaryAndIcon(msg, GNCurrentGame.factionIcon());
				}
				return;
			}
			GNSite site;
			if (indexPath.section == 0)
			{
				// The add-new check above has already handled rows past the end, so row - 1 is a
				// valid index into the chosen list.
				site = GNCurrentGame.cities[indexPath.row - 1];
			}
			else
			{
				site = GNCurrentGame.outposts[indexPath.row - 1];
			}
			rotateToCityAnimated(site, true);
			// Removes the earlier examine button, found by tag "1338", so repeated selections
			// replace the button instead of adding more.
			UnityEngine.Object.DestroyImmediate(mainCanvas.gameObject.GetChildWithTag("1338"));
			// Places the button in the right half of the screen, 54 units above the bottom and 34
			// tall. For a width of 800, x is 420 and width is 360, which leaves a 20-unit margin
			// on each side.
			GameObject mainButton = UIKit.addGNButton(GNConstants.ScreenWidth() / 2f + 20f, GNConstants.ScreenHeight() - 54f, GNConstants.ScreenWidth() / 2f - 40f, 34f, mainCanvas.transform);
			mainButton.name = "1338";
			mainButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Examine %@", site.name);
			// The site travels on the button itself, and the listener passes the button so
			// examineCity can read the site from it.
			mainButton.GetComponent<AWButton>().buttonObject = site;
			mainButton.GetComponent<AWButton>().onClick.AddListener(delegate
			{
				examineCity(mainButton.GetComponent<AWButton>());
			});
			// At either tutorial step the new button is highlighted. Each check calls
			// tutorialCurrentStep separately.
			if (AppDelegate.Instance.tutorialCurrentStep() == 4)
			{
				StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(mainButton.frame()));
			}
			if (AppDelegate.Instance.tutorialCurrentStep() == (int)AppDelegate.TutorialSteps.TutorialStepMines)
			{
				StartCoroutine(AppDelegate.Instance.tutorialHighlightAtFrame(mainButton.frame()));
			}
			return;
		}
		if (tableView.name == "1969")
		{
			if (indexPath.row == 0)
			{
				return;
			}
			if (indexPath.section == 0)
			{
				// Rows past the moon list are ignored. With 2 moons, rows 1 and 2 open panels and
				// row 3 returns.
				if (GNCurrentGame.orbit.moons.Count <= indexPath.row - 1)
				{
					return;
				}
				GNMoon moon = GNCurrentGame.orbit.moons[indexPath.row - 1];
				addInfoPanelForMoon(moon);
				return;
			}
			if (indexPath.section == 2)
			{
				// Section 2 passes the zero-based row index straight to addInfoPanelForTresuunak.
				addInfoPanelForTresuunak(indexPath.row - 1);
				return;
			}
			// The remaining sections list satellites, with row - 1 cast to GNSatelliteType. On
			// Expert difficulty only row 1, which is satellite value 0, opens a panel; every other
			// row shows the Expert Mode popup.
			if (GNCurrentGame.difficulty == GNGameDifficulty.GNGameDifficultyExpert && indexPath.row != 1)
			{
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Expert Mode"));
				popup.setSummary(GNLocalization.stringForKey("Only the Space Elevator is accessble in Expert mode."));
				popup.setImage(GNCurrentGame.factionIcon());
				popup.show();
			}
			else
			{
				addInfoPanelForSatellite((GNSatelliteType)(indexPath.row - 1));
			}
			return;
		}
		if (tableView.name == "610")
		{
			if (indexPath.row == 0)
			{
				return;
			}
			// The tier is section - 1 for the table controller's terrain. Rows inside that tier's
			// organism list open the organism, and rows past it are add-species rows.
			if (indexPath.row <= GNCurrentGame.biosphere.arrayForTerrainAtIndex(((BiosphereTableViewController)tableView.controller).terrainType, indexPath.section - 1).Count)
			{
				selectedOrganism = GNCurrentGame.biosphere.arrayForTerrainAtIndex(((BiosphereTableViewController)tableView.controller).terrainType, indexPath.section - 1)[indexPath.row - 1];
				addInfoPanelForOrganism(selectedOrganism);
				return;
			}
			// A new species needs a free slot for this terrain. Its tier comes from section - 1,
			// and its kingdom from terrain plus section: section 1 gives micros, section 2 plants,
			// and any other section animals, for both sea and land.
			if (GNCurrentGame.biosphere.slotsAvailableForTerrain(((BiosphereTableViewController)tableView.controller).terrainType) > 0)
			{
				selectedOrganism = new GNOrganism();
				selectedOrganism.tier = (GNOrganismTier)(indexPath.section - 1);
				if (((BiosphereTableViewController)tableView.controller).terrainType == GNOrganismTerrainType.GNOrganismTerrainTypeSea)
				{
					if (indexPath.section == 1)
					{
						selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros;
					}
					else if (indexPath.section == 2)
					{
						selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants;
					}
					else
					{
						selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaAnimals;
					}
				}
				else if (indexPath.section == 1)
				{
					selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros;
				}
				else if (indexPath.section == 2)
				{
					selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants;
				}
				else
				{
					selectedOrganism.kingdom = GNOrganismGeneType.GNOrganismGeneTypeKingdomLandAnimals;
				}
				// The organism reaches the creation scene through this segue key, so it is stored
				// before the scene loads.
				AppDelegate.Instance.segueObjectValues["OrganismCreationViewController.organism"] = selectedOrganism;
				SceneManager.LoadScene("OrganismCreationViewController");
			}
			else
			{
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup popup = popupObject.GetComponent<GNPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("No Slots Available"));
				popup.setSummary(GNLocalization.stringForKey("You do not have enough slots to add a new species to this biosphere. Build more Biomass facilities to open up more species slots."));
				popup.setImage(Resources.Load<Sprite>("Icon_Genetics"));
				popup.show();
			}
			return;
		}
		// A table not matched above falls through to the research handling, which is blocked while
		// the game is paused.
		if (GNCurrentGame.isPaused)
		{
			AppDelegate.Instance.showPausedPopup();
			return;
		}
		if (indexPath.section == 6)
		{
			// Section 6 lists mine resources, and row - 1 gives the GNMineResource value, so row 1
			// is value 0.
			GNMineResource type = (GNMineResource)(indexPath.row - 1);
			string resourceName = GNMine.nameForResource(type);
			double researchPrice = GNMine.researchPriceforResource(type);
			if (GNCurrentGame.resourceLog.Contains(type))
			{
				GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
				GNPopup completePopup = popupObject.GetComponent<GNPopup>();
				completePopup.init();
				completePopup.setTitle(GNLocalization.stringForKey("Research Complete"));
				completePopup.setSummary(GNLocalization.stringForKey("You've already researched %@ mining.\n\nTo create a new mine, go to one of your outposts and tap \"Build New Mine\", then select the resource type at the top left of the screen.", resourceName));
				completePopup.setImage(Resources.Load<Sprite>("Icon_Science"));
				completePopup.show();
			}
			else if (!GNCurrentGame.resourceLog.Contains((GNMineResource)(type - 1)))
			{
				GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
				GNPermissionPopup lockedPopup = popupObject.GetComponent<GNPermissionPopup>();
				lockedPopup.init();
				lockedPopup.setTitle(GNLocalization.stringForKey("Research %@", resourceName));
				lockedPopup.setSummary(GNLocalization.stringForKey("Availability: %@\nRevenue: %@ per kg\n\nCost: %@\nTime: Instantaneous", GNMine.tagForResource(type).Replace("\n", "\nValue: "), GNConstants.GNFormatCurrency(GNMine.priceForResource(type)), GNConstants.GNFormatCurrency(researchPrice)));
				lockedPopup.setImage(Resources.Load<Sprite>("Icon_Science"));
				lockedPopup.setNoTitle(GNLocalization.stringForKey("Cancel"));
				lockedPopup.setYesTitle(GNLocalization.stringForKey("Requires %@", GNMine.nameForResource((GNMineResource)(type - 1))));
				// Disabling the confirm button makes the locked popup informational only; its
				// title names the required resource.
				lockedPopup.yesButton.setEnabled(false);
				lockedPopup.show();
			}
			else
			{
				GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
				GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Research %@", resourceName));
				popup.setSummary(GNLocalization.stringForKey("Availability: %@\nRevenue: %@ per kg\n\nCost: %@\nTime: Instantaneous", GNMine.tagForResource(type).Replace("\n", "\nValue: "), GNConstants.GNFormatCurrency(GNMine.priceForResource(type)), GNConstants.GNFormatCurrency(researchPrice)));
				popup.setImage(Resources.Load<Sprite>("Icon_Science"));
				popup.setYesTitle(GNLocalization.stringForKey("Research"));
				popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
				// The confirm button has three outcomes. Short of money, it opens the money store
				// and closes the popup. While any research is running (researchType not Empty), it
				// is disabled. Otherwise it researches the resource at once.
				if (GNCurrentGame.money < researchPrice)
				{
					popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
					popup.setYesBlock(delegate
					{
						AppDelegate.Instance.showMoneyStore();
						popup.dismissPopup();
					});
				}
				else if (GNCurrentGame.researchType != GNFacilityType.GNFacilityTypeEmpty)
				{
					popup.setYesTitle(GNLocalization.stringForKey("Labs Already Engaged"));
					popup.yesButton.setEnabled(false);
				}
				else
				{
					popup.setYesBlock(delegate
					{
						GNCurrentGame.researchResourceType(type);
						// Reloads the table so the row shows the newly researched resource.
						tableView.ReloadData();
					});
				}
				popup.show();
			}
			return;
		}
		// Other sections map to facility types at six per section. For example, section 2 row 3
		// gives 2*6+3 = 15.
		GNFacilityType facilityType = (GNFacilityType)(indexPath.section * 6 + indexPath.row);
		Dictionary<string, string> info = GNFacility.infoForType(facilityType);
		if (GNCurrentGame.researchLog.Contains(facilityType))
		{
			GameObject popupObject = new GameObject("GNPopup", typeof(GNPopup));
			GNPopup completePopup = popupObject.GetComponent<GNPopup>();
			completePopup.init();
			completePopup.setTitle(GNLocalization.stringForKey("Research Complete"));
			completePopup.setSummary(GNLocalization.stringForKey("You've already researched %@.\n\nTo begin construction, go to one of your colonies and select \"Build New Facility\".", info["name"]));
			completePopup.setImage(Resources.Load<Sprite>("Icon_Science"));
			completePopup.show();
		}
		else if (indexPath.row != 1 && indexPath.row != 4 && !GNCurrentGame.researchLog.Contains((GNFacilityType)(facilityType - 1)))
		{
			Dictionary<string, string> requiredInfo = GNFacility.infoForType((GNFacilityType)(facilityType - 1));
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup lockedPopup = popupObject.GetComponent<GNPermissionPopup>();
			lockedPopup.init();
			lockedPopup.setTitle(GNLocalization.stringForKey("Research %@", info["name"]));
			// The summary combines description, effects at modifier 1.0, price and research time.
			// The time is rounded to whole seconds before being formatted.
			lockedPopup.setSummary(GNLocalization.stringForKey("%@\n\n%@\n\nCost: %@\nTime: %@", info["summary"], GNFacility.effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(facilityType, 1.0, 1.0, false), GNConstants.GNFormatCurrency(info["researchPrice"].doubleValue()), AWConstants.stringWithDurationAndStyle(Mathf.RoundToInt((float)GNCurrentGame.researchTimeForType(facilityType)), AWDurationStringStyle.AWDurationStringStyleAbbreviated)));
			lockedPopup.setImage(Resources.Load<Sprite>("Icon_Science"));
			lockedPopup.setNoTitle(GNLocalization.stringForKey("Cancel"));
			lockedPopup.setYesTitle(GNLocalization.stringForKey("Requires %@", requiredInfo["name"]));
			lockedPopup.yesButton.setEnabled(false);
			lockedPopup.show();
		}
		else
		{
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
			popup.init();
			popup.setTitle(GNLocalization.stringForKey("Research %@", info["name"]));
			popup.setSummary(GNLocalization.stringForKey("%@\n\n%@\n\nCost: %@\nTime: %@", info["summary"], GNFacility.effectsForTypeWithLevelModifierAndLevelSpeciesModifierIncludeMin(facilityType, 1.0, 1.0, false), GNConstants.GNFormatCurrency(info["researchPrice"].doubleValue()), AWConstants.stringWithDurationAndStyle(Mathf.RoundToInt((float)GNCurrentGame.researchTimeForType(facilityType)), AWDurationStringStyle.AWDurationStringStyleAbbreviated)));
			popup.setImage(Resources.Load<Sprite>("Icon_Science"));
			popup.setYesTitle(GNLocalization.stringForKey("Research"));
			popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
			// The price is stored as a string in the info dictionary and converted with
			// doubleValue for the comparison.
			if (GNCurrentGame.money < info["researchPrice"].doubleValue())
			{
				popup.setYesTitle(GNLocalization.stringForKey("Not Enough Credits"));
				popup.setYesBlock(delegate
				{
					AppDelegate.Instance.showMoneyStore();
					popup.dismissPopup();
				});
			}
			else if (GNCurrentGame.researchType != GNFacilityType.GNFacilityTypeEmpty)
			{
				popup.setYesTitle(GNLocalization.stringForKey("Labs Already Engaged"));
				popup.yesButton.setEnabled(false);
			}
			else
			{
				// Research starts before the progress view is activated and the game is saved, so
				// both already see the new researchType.
				popup.setYesBlock(delegate
				{
					GNCurrentGame.beginResearchOfType(facilityType);
					activateResearchProgressView();
					GNCurrentGame.saveGame();
				});
			}
			popup.show();
		}
	}
}
