/*
 * Runs the organism creation screen: it takes the organism passed in through the app delegate's
 * segue values, has the player pick a phylum and then three attributes, and finally names the
 * organism and adds it to the current game's biosphere. geneIndex is the shared step counter.
 * navigateToGeneAtIndexAnimated clears later genes, recolors the five strand pieces and refills
 * availableGenes, and the gene table reads that same list instance. Row taps reach
 * didSelectRowInTableViewAtIndexPath, which opens a gene popup whose confirm advances the step or,
 * at step 5, checks and names the organism. Start must run first, because it builds the strand
 * slots and both tables that every other method uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Acts as the gene table's delegate only; the organism table is set as its own delegate, so taps
/// on its rows never reach this class.
/// </summary>
public class OrganismCreationViewController : MonoBehaviour, GNTableViewDelegate {

	public Canvas mainCanvas;

	public GNGame GNCurrentGame;

	/// <summary>
	/// The organism being built, edited in place gene by gene and handed to the biosphere only
	/// after it is named.
	/// </summary>
	public GNOrganism organism;

	public OrganismTableViewController organismTableViewController;
	public GeneSelectionTableViewController geneSelectionTableViewController;

	/// <summary>
	/// Current step: 0 kingdom, 1 phylum, 2 to 4 attributes one to three, 5 all genes chosen. The
	/// yes block in didSelectRowInTableViewAtIndexPath writes the chosen gene to the field for this
	/// step.
	/// </summary>
	public int geneIndex;

	/// <summary>
	/// Created once in Start and then cleared and refilled in place; the gene table holds a
	/// reference to this same list.
	/// </summary>
	public List<GNOrganismGeneType> availableGenes;

	/// <summary>
	/// Parent of the five gene slots; Update spins it so the whole strand rotates as one.
	/// </summary>
	public GameObject strandNode;

	/// <summary>
	/// Slots 1 to 5 show kingdom, phylum and attributes one to three, in that order, as recolored
	/// in navigateToGeneAtIndexAnimated.
	/// </summary>
	public GameObject geneSlot1;
	public GameObject geneSlot2;
	public GameObject geneSlot3;
	public GameObject geneSlot4;
	public GameObject geneSlot5;

	/// <summary>
	/// Remembered so the confirm step can tell whether the player kept the generated name.
	/// </summary>
	public string suggestedName;

	// Use this for initialization
	public void Start () {

		GNCurrentGame = AppDelegate.Instance.currentGame;

		// The cast throws if the segue value under this key is not a GNOrganism.
		organism = (GNOrganism) AppDelegate.Instance.segueObjectValues["OrganismCreationViewController.organism"];

		geneIndex = 0;

		availableGenes = new List<GNOrganismGeneType>();

		// Only the iterations for 2, 1, 0, -1 and -2 build anything, so the loop yields exactly
		// five slots, each built for an empty gene; the index passed to geneStrandForGeneAtIndex
		// runs from 2 for slot 1 down to -2 for slot 5.
		for (int i = 30; i > -30; i--) {
			if (i == 2) {
				geneSlot1 = GNBiosphere.geneStrandForGeneAtIndex(GNOrganism.geneStringForType(GNOrganismGeneType.GNOrganismGeneTypeEmpty), i);
			} else if (i == 1) {
				geneSlot2 = GNBiosphere.geneStrandForGeneAtIndex(GNOrganism.geneStringForType(GNOrganismGeneType.GNOrganismGeneTypeEmpty), i);
			} else if (i == 0) {
				geneSlot3 = GNBiosphere.geneStrandForGeneAtIndex(GNOrganism.geneStringForType(GNOrganismGeneType.GNOrganismGeneTypeEmpty), i);
			} else if (i == -1) {
				geneSlot4 = GNBiosphere.geneStrandForGeneAtIndex(GNOrganism.geneStringForType(GNOrganismGeneType.GNOrganismGeneTypeEmpty), i);
			} else if (i == -2) {
				geneSlot5 = GNBiosphere.geneStrandForGeneAtIndex(GNOrganism.geneStringForType(GNOrganismGeneType.GNOrganismGeneTypeEmpty), i);
			} else {
			}
		}

		strandNode = new GameObject("strandNode");

		// Parenting happens after all five slots exist; Update's rotation of strandNode then
		// carries every slot along.
		geneSlot1.transform.SetParent(strandNode.transform);
		geneSlot2.transform.SetParent(strandNode.transform);
		geneSlot3.transform.SetParent(strandNode.transform);
		geneSlot4.transform.SetParent(strandNode.transform);
		geneSlot5.transform.SetParent(strandNode.transform);

		// Width of the central gap between the two tables; each table gets half the screen minus
		// 40. Example: on an 800-wide screen the gene table spans 0 to 360 and the organism table
		// spans 440 to 800.
		float organismTableWidth = 80;

		GameObject geneTableObject = new GameObject("GeneTable", typeof (GeneSelectionTableViewController));

		geneSelectionTableViewController = geneTableObject.GetComponent<GeneSelectionTableViewController>();

		geneSelectionTableViewController.geneIndex = geneIndex;

		// A placeholder empty list; navigateToGeneAtIndexAnimated below swaps in availableGenes
		// before the table is used for a choice.
		geneSelectionTableViewController.availableGenes = new List<GNOrganismGeneType>();

		geneSelectionTableViewController.SetupTableView(0, 0, GNConstants.ScreenWidth() / 2 - organismTableWidth / 2, GNConstants.ScreenHeight());

		geneSelectionTableViewController.tableViewDelegate = this;

		GameObject organismTableObject = new GameObject("OrganismTable", typeof (OrganismTableViewController));

		organismTableViewController = organismTableObject.GetComponent<OrganismTableViewController>();

		organismTableViewController.organism = organism;

		organismTableViewController.SetupTableView(GNConstants.ScreenWidth() / 2 + organismTableWidth / 2, 0, GNConstants.ScreenWidth() / 2 - organismTableWidth / 2, GNConstants.ScreenHeight());

		organismTableViewController.tableViewDelegate = organismTableViewController;

		GameObject backButton = UIKit.addButton(GNConstants.ScreenWidth() - 44, 0, 44, 44, this.mainCanvas.transform);
		backButton.GetComponent<Text>().text = "X";
		backButton.GetComponent<Text>().resizeTextMaxSize = 20;
		
		backButton.GetComponent<Button>().onClick.AddListener(() => {
			this.goBack();
		});

		// Starts at the phylum step, since the kingdom arrives already set on the incoming
		// organism and step 0 is never entered here.
		navigateToGeneAtIndexAnimated(1, false);

		// Shows the explanation popup only on the first visit; later visits go through the
		// tutorial step instead.
		if (!Archiver.LoadBool("GNHasSeenOrganismCreatorPopupUDKey")) {
			GameObject gnPermissionPopup = new GameObject("GNPermissionPopup", typeof (GNPermissionPopup));
			GNPermissionPopup popup = gnPermissionPopup.GetComponent<GNPermissionPopup>();
			popup.initWithSize(new CGSize(Mathf.Min(GNConstants.ScreenWidth() - 60, 600), 200));
			popup.setTitle(GNLocalization.stringForKey("Organism Creation").ToUpper());
			popup.setSummary(GNLocalization.stringForKey("Every organism in TerraGenesis is made up of five genes: a kingdom, a phylum, and three attributes. The kingdom you've already selected when you chose the section of the Biosphere that brought you here. Next, pick a phylum, or the type of organism you want to make. After that, you can customize it with three attributes to make a unique, viable species.\n\nTo the right is the Organism screen, which gives you a detailed look at the species you're working on. Tap any row for an explanation of that section. It's a lot to take in, but in the right hands it can be a very powerful tool!"));
			popup.setImage(GNCurrentGame.factionIcon());
			popup.setYesTitle(GNLocalization.stringForKey("Ok"));
			popup.show();
			// Stretches the yes button from the no button's left edge across the popup width minus
			// 20, then removes the no button, leaving a single OK button.
			popup.yesButton.gameObject.setLeft(popup.noButton.gameObject.left());
			popup.yesButton.gameObject.setWidth(popup.popupView.gameObject.width() - 20);
			
			Destroy(popup.noButton.gameObject);
			
			Archiver.Save(true, "GNHasSeenOrganismCreatorPopupUDKey");
		} else {
			AppDelegate.Instance.tutorialStepWithTitleAndMessage(
				15,
				GNLocalization.stringForKey("Organism Creation"), 
				GNLocalization.stringForKey("Every organism in TerraGenesis is made up of five genes: a kingdom, a phylum, and three attributes. The kingdom you've already selected when you chose the section of the Biosphere that brought you here. Next, pick a phylum, or the type of organism you want to make. After that, you can customize it with three attributes to make a unique, viable species.\n\nTo the right is the Organism screen, which gives you a detailed look at the species you're working on. Tap any row for an explanation of that section. It's a lot to take in, but in the right hands it can be a very powerful tool!"));
		}
	}

	void Update () {
		if (strandNode != null) {
			// Turns the strand at 50 degrees per second about the world up axis, scaled by frame
			// time so the speed does not depend on frame rate.
			strandNode.transform.Rotate (Vector3.up, -50 * Time.deltaTime);
		}

		AndroidBackButton();
	}

	public void navigateToGeneAtIndexAnimated(int index, bool animated) {
		// An index of 0 is ignored, so this method can never return to kingdom selection.
		if (index == 0) {
			return;
		}

		// The index goes through AWMinMax with bounds 0 and 5 and is then rounded to an int before
		// use.
		geneIndex = Mathf.RoundToInt((float) AWConstants.AWMinMax(0, index, 5));

		// Clears every gene after the step being entered, so stepping back to phylum throws away
		// the phylum and all attributes. At step 5 nothing is cleared.
		if (geneIndex == 0) {
			organism.phylum = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute1 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute2 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
		} else if (geneIndex == 1) {
			organism.phylum = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute1 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute2 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
		} else if (geneIndex == 2) {
			organism.attribute1 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute2 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
		} else if (geneIndex == 3) {
			organism.attribute2 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
			organism.attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
		} else if (geneIndex == 4) {
			organism.attribute3 = GNOrganismGeneType.GNOrganismGeneTypeEmpty;
		} else {
		}
		
		GNBiosphere.recolorGeneStrandForGene(geneSlot1, GNOrganism.geneStringForType(organism.kingdom));
		GNBiosphere.recolorGeneStrandForGene(geneSlot2, GNOrganism.geneStringForType(organism.phylum));
		GNBiosphere.recolorGeneStrandForGene(geneSlot3, GNOrganism.geneStringForType(organism.attribute1));
		GNBiosphere.recolorGeneStrandForGene(geneSlot4, GNOrganism.geneStringForType(organism.attribute2));
		GNBiosphere.recolorGeneStrandForGene(geneSlot5, GNOrganism.geneStringForType(organism.attribute3));
		
		// Empties the shared list in place rather than replacing it, so the gene table's reference
		// stays valid.
		availableGenes.RemoveRange(0, availableGenes.Count);

		// Phylum choices depend on terrain and kingdom. Example: a sea organism with the sea
		// micros kingdom gets gene values 6 to 9, giving four rows. These ranges depend on the
		// numeric order of GNOrganismGeneType, so inserting enum members shifts them.
		if (geneIndex == 1) {
			if (organism.terrainType() == GNOrganismTerrainType.GNOrganismTerrainTypeSea) {
				if (organism.kingdom == GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaMicros) {
					for (int i = 6; i <= 9; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				} else if (organism.kingdom == GNOrganismGeneType.GNOrganismGeneTypeKingdomSeaPlants) {
					for (int i = 10; i <= 13; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				} else {
					for (int i = 14; i <= 18; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				}
			} else {
				if (organism.kingdom == GNOrganismGeneType.GNOrganismGeneTypeKingdomLandMicros) {
					for (int i = 19; i <= 22; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				} else if (organism.kingdom == GNOrganismGeneType.GNOrganismGeneTypeKingdomLandPlants) {
					for (int i = 23; i <= 26; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				} else {
					for (int i = 27; i <= 31; i++) {
						availableGenes.Add((GNOrganismGeneType) i);
					}
				}
			}
		} else if (geneIndex >= 2) {
			for (int i = 32; i <= 51; i++) {
				availableGenes.Add((GNOrganismGeneType) i);
			}

			if (organism.tier == GNOrganismTier.GNOrganismTierMicro) {
				for (int i = 52; i <= 54; i++) {
					availableGenes.Add((GNOrganismGeneType) i);
				}
			} else if (organism.tier == GNOrganismTier.GNOrganismTierPlant) {
				for (int i = 55; i <= 59; i++) {
					availableGenes.Add((GNOrganismGeneType) i);
				}
			} else if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore || organism.tier == GNOrganismTier.GNOrganismTierCarnivore) {
				for (int i = 60; i <= 63; i++) {
					availableGenes.Add((GNOrganismGeneType) i);
				}
			}
		}

		geneSelectionTableViewController.geneIndex = geneIndex;
		geneSelectionTableViewController.availableGenes = availableGenes;
		geneSelectionTableViewController.tableView.ReloadData();

		print("MISSING CODE - Scroll to top of gene table (necessary?)");
	}

	public void didSelectRowInTableViewAtIndexPath(Tacticsoft.TableView tableView, IndexPath indexPath) {
		// At step 5 the rows no longer pick genes: row 0 confirms the organism and any other row
		// restarts at the phylum step.
		if (this.geneIndex == 5) {
			if (indexPath.row == 0) {
				// The checks run in order: a duplicate genetic code, then a projected health of
				// zero or less. Only if both pass does the naming popup open.
				if (GNCurrentGame.biosphere.organismExists(organism)) {
					GameObject popupObject = new GameObject("GNPopup", typeof (GNPopup));
					GNPopup popup = popupObject.GetComponent<GNPopup> ();
					popup.init ();
					popup.setTitle(GNLocalization.stringForKey("Organism Already Exists"));
					popup.setSummary(GNLocalization.stringForKey("An organism with this genetic code already exists on your planet."));
					popup.setImage(GNCurrentGame.factionIcon());
					popup.setTapToDismiss(true);
					popup.show();
				} else if (organism.totalProjectedHealth() <= 0) {
					GameObject popupObject = new GameObject("GNPopup", typeof (GNPopup));
					GNPopup popup = popupObject.GetComponent<GNPopup> ();
					popup.init ();
					popup.setTitle(GNLocalization.stringForKey("Organism Cannot Survive"));
					popup.setSummary(GNLocalization.stringForKey("This organism cannot survive on your world under its current conditions (Projected Health 0%)."));
					popup.setImage(GNCurrentGame.factionIcon());
					popup.setTapToDismiss(true);
					popup.show();
				} else {
					// Removes any permission popup still present, such as the first-visit one,
					// before creating a new one under the same name. The immediate destroy means a
					// later lookup by that name cannot find the old one.
					DestroyImmediate(GameObject.Find("GNPermissionPopup"));
					GameObject popupObject = new GameObject("GNPermissionPopup", typeof (GNPermissionPopup));
					GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup> ();
					popup.init ();
					popup.setTitle(GNLocalization.stringForKey("Organism Name"));
					popup.setYesTitle (GNLocalization.stringForKey ("Confirm"));
					popup.setNoTitle (GNLocalization.stringForKey ("Cancel"));

					// The summary and image are dropped so the label and input field can take
					// their place in the popup.
					Destroy (popup.summaryLabel.gameObject);
					Destroy (popup.imageView.gameObject);

					Text nameLabel = UIKit.addLabel(10, popup.popupView.height() / 4, popup.popupView.width() - 20, 30, popup.popupView.transform);
					nameLabel.color = Color.white;
					nameLabel.text = GNLocalization.stringForKey("Input Organism Name:");
					UIKit.setLabelSize(nameLabel, 17);
					nameLabel.GetComponent<LetterSpacing>().spacing = 0;

					GameObject inputFieldObject = Object.Instantiate(Resources.Load("InputField")) as GameObject;
					inputFieldObject.transform.SetParent(popup.popupView.transform);

					UIKit.setToCGRect(new CGRect(50, nameLabel.gameObject.bottom() - 10, popup.popupView.width() - 100, 30), inputFieldObject.transform);

					InputField inputField = inputFieldObject.GetComponent<InputField> ();

					inputField.gameObject.GetChildGameObject ("Text").GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;

					NameGenerator nameGenerator = new NameGenerator("species");

					// Two generated words; only the first is capitalized, for example "Word
					// other".
					suggestedName = GraphicExtensions.capitalizedString(nameGenerator.name()) + " " + nameGenerator.name();
				  
					inputField.text = suggestedName;

					// Removes any listeners already attached to the yes button, so they do not
					// fire alongside the name check in the block below.
					popup.yesButton.onClick.RemoveAllListeners();
					popup.setYesBlock(delegate {
						// An empty name and a name already used in the biosphere each show an
						// error popup and leave the naming popup open so the player can retry.
						if (inputField.text.Length == 0) {
							GameObject highlightPopupObject = new GameObject("GNPopup", typeof (GNPopup));
							GNPopup highlightPopup = highlightPopupObject.GetComponent<GNPopup> ();
							highlightPopup.init ();
							highlightPopup.setTitle(GNLocalization.stringForKey("Name Required"));
							highlightPopup.setSummary(GNLocalization.stringForKey("Please provide a name for the new organism."));
							highlightPopup.setImage(GNCurrentGame.factionIcon());
							highlightPopup.setTapToDismiss(true);
							highlightPopup.show();
						} else if (GNCurrentGame.biosphere.organismExistsWithName(inputField.text)) {
							GameObject highlightPopupObject = new GameObject("GNPopup", typeof (GNPopup));
							GNPopup highlightPopup = highlightPopupObject.GetComponent<GNPopup> ();
							highlightPopup.init ();
							highlightPopup.setTitle(GNLocalization.stringForKey("Name Already Taken"));
							highlightPopup.setSummary(GNLocalization.stringForKey("One of your organisms already has that name."));
							highlightPopup.setImage(GNCurrentGame.factionIcon());
							highlightPopup.setTapToDismiss(true);
							highlightPopup.show();
						} else {
							string name = inputField.text;
							string useSuggestedName = "YES";
							if (name != suggestedName) {
								useSuggestedName = "NO";
							}
														
							print("MISSING CODE - Fabric tracking");

							organism.name = name;
							// The organism joins the biosphere only here, after naming succeeds;
							// leaving the screen earlier discards it.
							GNCurrentGame.biosphere.addOrganism(organism);
							
							Social.ReportProgress("NEW_SPECIES_ACHIEVEMENT_ID", 100.0, delegate(bool success) { 
							});
							
							popup.dismissPopup();

							// Loading the game scene ends this screen, so nothing after the popup
							// is dismissed depends on this object.
							this.goBack();
						}
					});
					
					popup.show();
				}
			} else {
				navigateToGeneAtIndexAnimated(1, true);
			}
		} else {
			// The row index maps directly into availableGenes, which is why the gene table must
			// show this list in the same order.
			GNOrganismGeneType gene = availableGenes[indexPath.row];

			Dictionary<string, string> infoForGeneType = GNOrganism.infoForGeneType(gene);
			
			GameObject popupObject = new GameObject("GNPermissionPopup", typeof (GNPermissionPopup));
			GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup> ();
			popup.init ();
			popup.setTitle(infoForGeneType["name"]);
			popup.setSummary(infoForGeneType["summary"]);
			popup.setImage(GNCurrentGame.factionIcon());
			popup.setYesTitle (GNLocalization.stringForKey("Add Gene"));
			// The closure reads geneIndex when the player confirms, then moves one step forward.
			// Example: confirming a gene at step 2 sets attribute1 and enters step 3, which clears
			// attribute2 and attribute3.
			popup.setYesBlock(delegate {
				if (this.geneIndex == 0) {
					organism.kingdom = gene;
				} else if (geneIndex == 1) {
					organism.phylum = gene;
				} else if (geneIndex == 2) {
					organism.attribute1 = gene;
				} else if (geneIndex == 3) {
					organism.attribute2 = gene;
				} else if (geneIndex == 4) {
					organism.attribute3 = gene;
				}
				
				navigateToGeneAtIndexAnimated(geneIndex + 1, true);
				organismTableViewController.tableView.ReloadData();
				geneSelectionTableViewController.geneIndex = geneIndex;
				geneSelectionTableViewController.availableGenes = availableGenes;
				geneSelectionTableViewController.tableView.ReloadData();
								
				print("MISSING CODE - Fabric tracking");

				popup.dismissPopup();
			});
			popup.setNoTitle (GNLocalization.stringForKey("Cancel"));
			popup.show();
		}

		// Runs right after the tap, before any popup is confirmed; the yes block reloads the
		// tables again once the gene is actually written.
		organismTableViewController.tableView.ReloadData();
		geneSelectionTableViewController.tableView.ReloadData();
	}

	private void AndroidBackButton() {
		// Unity reports the Android back button as the Escape key, so this gives the hardware back
		// button the same effect as the X button.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			goBack();
		}
	}

	public void goBack() {
		// A single-mode scene load unloads this screen, so an organism not yet added to the
		// biosphere is left behind.
		SceneManager.LoadScene("GameViewController");
	}
}
