/*
 * Renders a scrolling detail sheet for one organism on a Tacticsoft TableView, split into ten
 * fixed sections whose row 0 is a header, except section 0, which is a single 165-pixel summary
 * cell. The data-source overrides report row counts and heights. GetCellForTableViewAtIndexPath
 * takes a reusable cell, removes its old children and rebuilds its labels, bars, icons or slider
 * from the organism's current values. Every cell's button routes taps to
 * didSelectRowInTableViewAtIndexPath, which shows a one-button explanatory popup. The conservation
 * slider writes organism.conservation through sliderChanged, which redraws the label and bar
 * references stored by the conservation rows.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Organism table view controller.
/// </summary>
public class OrganismTableViewController : GNBaseTableViewController, GNTableViewDelegate {
	/// <summary>
	/// The current game.
	/// </summary>
	public GNGame GNCurrentGame;

	/// <summary>
	/// The organism.
	/// </summary>
	public GNOrganism organism;

	/// <summary>
	/// Assigned each time section 5 row 1 is built and rewritten by sliderChanged. It points at the
	/// label in the most recently built conservation row, so the slider handler relies on that row
	/// having been built already.
	/// </summary>
	public Text conserveTitle;
	/// <summary>
	/// Companion to conserveTitle that shows the per-minute conservation cost. It is rebuilt
	/// together with conserveTitle in section 5 row 1 and updated by sliderChanged.
	/// </summary>
	public Text conserveSubtitle;
	/// <summary>
	/// The glow-colored bar drawn from the slider's center toward the current value, created in
	/// section 5 row 2. sliderChanged resizes and re-anchors whichever bar was built last.
	/// </summary>
	public Image sliderBar;

	// Use this for initialization
	void Start () {
		// Caches the game from the AppDelegate singleton. didSelectRowInTableViewAtIndexPath reads
		// it for the popup's faction icon and, in the predation popup, for the biosphere's support
		// totals per terrain.
		GNCurrentGame = AppDelegate.Instance.currentGame;
	}

	// section 0: name + icon + genes + health + support summary
	// section 1: environment
	// section 2: support received
	// section 3: predation
	// section 4: modifiers
	// section 5: conservation
	// section 6: health
	// section 7: support offered
	// section 8: effects
	// section 9: each gene used

	#region GNTableViewDataSource

	/// <summary>
	/// Gets the number of sections for table view.
	/// </summary>
	/// <returns>The number of sections for table view.</returns>
	/// <param name="tableView">Table view.</param>
	public override int GetNumberOfSectionsForTableView(TableView tableView){
		// Fixed count matching the section map above. Adding a section means extending the
		// row-count, row-height, header-title, cell-building and popup chains together, since each
		// one tests section numbers on its own.
		return 10;
	}

	/// <summary>
	/// Gets the number of rows for table view in section.
	/// </summary>
	/// <returns>The number of rows for table view in section.</returns>
	/// <param name="tableView">Table view.</param>
	/// <param name="section">Section.</param>
	public override int GetNumberOfRowsForTableViewInSection(TableView tableView, int section){
		// Each branch returns the row count including the header at row 0. For example, section 1
		// has a header, four tolerance bars (rows 1 to 4) and the tolerance score (row 5), for 6
		// in all.
		if (section == 0) {
			return 1;
		} else if (section == 1) {
			return 6;
		} else if (section == 2) {
			return 3;
		} else if (section == 3) {
			// Section 3 reports zero rows, so neither a predation header nor content appears under
			// it. The predation penalty is shown instead as a content row of section 4 when there
			// are no effects.
			return 0;
		} else if (section == 4) {
			// One header plus one row per effect, with a floor of two so the section always has a
			// content row. With 0 effects this gives 2 rows, and row 1 shows the predation penalty
			// or "(none)". With 3 effects it gives 4 rows, all three content rows being effects.
			// This reads organism.effects, so the organism field must be assigned before the table
			// asks for row counts.
			return Mathf.Max(2, organism.effects.countOfEffects() + 1);
		} else if (section == 5) {
			return 3;
		} else if (section == 6) {
			return 7;
		} else if (section == 7) {
			return 3;
		} else if (section == 9) {
			// Header plus five gene rows, captioned Kingdom, Phylum and Attribute 1 to 3. The cell
			// builder fetches each one with geneAtIndex(row - 1).
			return 6;
		} else if (section == 8) {
			// Header plus the heat, oxygen, population and money effect rows.
			return 5;
		}

		// Any section index outside 0 to 9 yields no rows.
		return 0;
	}

	/// <summary>
	/// Gets the height for row in table view.
	/// </summary>
	/// <returns>The height for row in table view.</returns>
	/// <param name="tableView">Table view.</param>
	/// <param name="row">Row.</param>
	public override float GetHeightForRowInTableView(TableView tableView, int row){
		// The TableView asks by flat row index, so the base class converts it back to a
		// section/row pair. Cell builders do the reverse with GetRowInTableViewForIndexPath when
		// they need their own height.
		IndexPath indexPath = GetIndexPathInTableViewForRow(tableView, row);
		if (indexPath.section == 0) {
			// The summary cell stacks the icon, name, gene names, gene string and the three-column
			// received/health/offered block, which needs far more than a standard row.
			return 165.0f;
		} else if (indexPath.section == 6 && indexPath.row == 3) {
			// Section 6 row 3, the projected-health row, is the only content row given extra
			// height.
			return 60.0f;
		}

		// Default row height. Header rows draw their underline at this height minus one (43), and
		// section 6 row 4 places its projected mark at a hard-coded y of 41 within it.
		return 44.0f;
	}

	/// <summary>
	/// Gets the cell for table view at index path.
	/// </summary>
	/// <returns>The cell for table view at index path.</returns>
	/// <param name="tableView">Table view.</param>
	/// <param name="indexPath">Index path.</param>
	public override TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath){
		// Branches are tested in order, so this summary branch and the row-0 header branch must
		// stay ahead of the section-specific ones. Every branch repeats the same get-or-create,
		// clear, build and rewire-tap sequence.
		if (indexPath.section == 0) {
			// Reuses a pooled cell when the TableView has one. Otherwise a new prefab instance is
			// created, given a numbered name from the shared instance counter, and sized once by
			// resizeCell, a step that reused cells skip.
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			// A reused cell still holds the views built for whatever index path it last showed, so
			// its children are removed before rebuilding. Skipping this would stack old labels
			// under the new ones.
			cell.gameObject.RemoveAllChildren();

			float buffer = 30.0f;
			// Centers a 30-pixel icon horizontally. On a 320-pixel-wide table, x = (320 − 30) / 2
			// = 145.
			Image icon = UIKit.addImage((tableView.gameObject.width() - buffer)/2, 10.0f, buffer, buffer, cell.transform);
			icon.sprite = Resources.Load<Sprite>("Icon_Genetics");

			Text nameLabel = UIKit.addLabel(0, icon.gameObject.bottom() - 5.0f, tableView.gameObject.width(), 25.0f, cell.transform);
			// A null name is shown as an empty string instead of throwing on ToUpper.
			nameLabel.text = (organism.name ?? string.Empty).ToUpper();
			nameLabel.setLabelSize(20);

			Text geneLabel = UIKit.addLabel(0, nameLabel.gameObject.bottom(), tableView.gameObject.width(), 15.0f, cell.transform);
			// Lists only the names of the three attribute genes, separated by dashes. Kingdom and
			// phylum appear in section 9.
			geneLabel.text = GNOrganism.infoForGeneType(organism.attribute1)["name"] + " - " + GNOrganism.infoForGeneType(organism.attribute2)["name"] + " - " + GNOrganism.infoForGeneType(organism.attribute3)["name"];
			geneLabel.setLabelSize(12);

			Text gnLabel = UIKit.addLabel(0, geneLabel.gameObject.bottom(), tableView.gameObject.width(), 15.0f, cell.transform);
			gnLabel.text = organism.fullGeneString();
			gnLabel.setLabelSize(12);

			// The lower block splits the width into thirds: received support on the left, current
			// health in the middle and offered support on the right. Each column caption is placed
			// at the gene string's bottom minus 10.
			Text receivedLabel = UIKit.addLabel(0, gnLabel.gameObject.bottom() - 10.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			receivedLabel.text = GNLocalization.stringForKey("RECEIVED");
			receivedLabel.setLabelSize(12);

			// Shows the microbe, plant and animal support this organism currently has met, in the
			// left third.
			GNBiosphere.addSupportTrio(0, receivedLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width()/3, 20.0f, organism.microSupportMet(), organism.plantSupportMet(), organism.animalSupportMet(), cell.transform);

			Text healthLabel = UIKit.addLabel(tableView.gameObject.width()/3, gnLabel.gameObject.bottom() - 10.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			healthLabel.text = GNLocalization.stringForKey("CURRENT HEALTH");
			healthLabel.setLabelSize(12);

			Text healthValue = UIKit.addLabel(tableView.gameObject.width()/3, healthLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width()/3, 24.0f, cell.transform);
			// currentHealth is formatted with no decimals and a literal percent sign, so 73.6
			// becomes "74%".
			healthValue.text = organism.currentHealth.ToString("N0") + "%";
			healthValue.setLabelSize(24);

			Text offeredLabel = UIKit.addLabel(tableView.gameObject.width()/3*2, gnLabel.gameObject.bottom() - 10.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			offeredLabel.text = GNLocalization.stringForKey("OFFERED");
			offeredLabel.setLabelSize(12);

			GNBiosphere.addSupportTrio(tableView.gameObject.width()/3*2, offeredLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width()/3, 20.0f, organism.microSupportOffered(), organism.plantSupportOffered(), organism.animalSupportOffered(), cell.transform);


			// Listeners are cleared before adding. Without this, a reused cell would keep the
			// handler from its previous index path and fire several popups per tap.
			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			// The closure captures this call's indexPath and cell, so the tap reports the row the
			// cell currently shows and then passes that cell to CellTapped.
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		// first row in every section is a header
		} else if (indexPath.row == 0) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			Image icon = UIKit.addImage(5.0f, 5.0f, 34.0f, 34.0f, cell.transform);
			icon.sprite = Resources.Load<Sprite>("Icon_Genetics");

			// The title width is derived from Screen.width, not from the table width used
			// elsewhere in this method.
			Text titleLabel = UIKit.addLabel(50.0f, 0.0f, Screen.width/2-60, 44.0f, cell.transform);
			titleLabel.name = "titleLabel";
			titleLabel.alignment = TextAnchor.MiddleLeft;
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(20);

			// Section 3 has a title here, but it reports zero rows, so its header is not requested
			// through the normal row counts.
			if (indexPath.section == 1) {
				titleLabel.text = GNLocalization.stringForKey("ENVIRONMENT");
			} else if (indexPath.section == 2) {
				titleLabel.text = GNLocalization.stringForKey("SUPPORT RECEIVED");
			} else if (indexPath.section == 3) {
				titleLabel.text = GNLocalization.stringForKey("PREDATION");
			} else if (indexPath.section == 4) {
				titleLabel.text = GNLocalization.stringForKey("MODIFIERS");
			} else if (indexPath.section == 5) {
				titleLabel.text = GNLocalization.stringForKey("CONSERVATION");
			} else if (indexPath.section == 6) {
				titleLabel.text = GNLocalization.stringForKey("HEALTH");
			} else if (indexPath.section == 7) {
				titleLabel.text = GNLocalization.stringForKey("SUPPORT OFFERED");
			} else if (indexPath.section == 9) {
				titleLabel.text = GNLocalization.stringForKey("GENES");
			} else if (indexPath.section == 8) {
				titleLabel.text = GNLocalization.stringForKey("EFFECTS");
			}

			// The underline sits one pixel above the row's bottom. The row height is looked up by
			// converting the index path back to a flat row, giving y = 44 − 1 = 43 for a header.
			Image bottomLine = UIKit.addImage(10.0f, GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)) - 1.0f, tableView.gameObject.width() - 20.0f, 1.0f, cell.transform);
			bottomLine.color = GNConstants.GNColorBlueGlow;

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 1 && indexPath.row == 5) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("TOLERANCE SCORE");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width(), 24.0f, cell.transform);
			// Formatted to two decimals, so 0.8333 shows as "0.83". The same score reappears as
			// the TOLERANCE column in section 6 row 1.
			valueLabel.text = organism.totalToleranceScore().ToString("N2");
			valueLabel.setLabelSize(24);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 1) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			CGPoint tol;
			if (indexPath.row == 1) {
				tol = organism.heatTolerance();
			} else if (indexPath.row == 2) {
				tol = organism.pressureTolerance();
			} else if (indexPath.row == 3) {
				tol = organism.oxygenTolerance();
			} else {
				tol = organism.waterTolerance();
			}

			// The GameObject is created with the GNToleranceView component already attached, then
			// parented to the cell so that RemoveAllChildren clears it on reuse.
			GameObject toleranceView = new GameObject ("ToleranceView", typeof(GNToleranceView));
			toleranceView.transform.SetParent (cell.transform);

			GNToleranceView view = toleranceView.GetComponent<GNToleranceView>();
			// The view fills the whole row (table width × 44). It receives the tolerance pair plus
			// a zone index of row − 1, so heat is zone 0 and water is zone 3.
			view.initWithFrameAndToleranceAndZone(new CGRect(0.0f, 0.0f, tableView.gameObject.width(), GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath))), tol, indexPath.row-1);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 2 && indexPath.row == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();


			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("SUPPORT SCORE");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width(), 24.0f, cell.transform);
			// Same two-decimal format as the tolerance score. The value reappears as the SUPPORT
			// column in section 6 row 1.
			valueLabel.text = organism.totalSupportScore().ToString("N2");
			valueLabel.setLabelSize(24);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();


			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("AVAILABLE");

			// Uses the same met-support figures as the summary cell's received column, so both
			// views agree.
			GNBiosphere.addSupportTrio(0, titleLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width()/2, 20.0f, organism.microSupportMet(), organism.plantSupportMet(), organism.animalSupportMet(), cell.transform);

			Text MSlabel = UIKit.addLabel(0, 0.0f, tableView.gameObject.width(), GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel.setLabelSize(20);
			MSlabel.text = "/";

			Text titleLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel2.setLabelFont("Roboto-Light");
			titleLabel2.setLabelSize(11);
			titleLabel2.text = GNLocalization.stringForKey("REQUIRED");

			GNBiosphere.addSupportTrio(tableView.gameObject.width()/2, titleLabel2.gameObject.bottom() - 5.0f, tableView.gameObject.width()/2, 20.0f, organism.microSupportRequired(), organism.plantSupportRequired(), organism.animalSupportRequired(), cell.transform);


			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 4) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			double penalty = organism.predationPenalty();

			// Row r shows effect r − 1 while r is within the effect count; with 2 effects, rows 1
			// and 2 are effects. Given the row count of max(2, count + 1), the penalty and
			// placeholder branches are reached only when the count is 0, leaving row 1 as the only
			// content row.
			if (organism.effects.countOfEffects() >= indexPath.row) {
				GNDictionary effect = organism.effects.effects[indexPath.row-1];

				Text labelText = UIKit.addLabel(30.0f, 5.0f, tableView.gameObject.width()-40, 17.0f, cell.transform);
				labelText.setLabelSize(14);
				labelText.alignment = TextAnchor.MiddleLeft;
				labelText.text = effect.ValueForKey("name");

				// Positive or zero values get a "+" prefix. Negative values already carry their
				// minus sign from ToString, so the prefix is left empty; for health −0.25 the
				// arguments are "" and "-25".
				string character = "+";
				if (effect.ValueForKey("health").doubleValue() < 0) {
					character = string.Empty;
				}
				Text detailText = UIKit.addLabel(30.0f, 23.0f, tableView.gameObject.width()-40, 17.0f, cell.transform);
				detailText.alignment = TextAnchor.MiddleLeft;
				detailText.setLabelSize(12);
				// The health fraction is scaled to a whole percent, so 0.15 becomes "15". It is
				// passed with the sign prefix to the localized format key.
				detailText.text = GNLocalization.stringForKey("%@%.0f%% health", character, (effect.ValueForKey("health").doubleValue() * 100).ToString("N0"));
				detailText.gameObject.setOpacity(0.7f);

			} else if (penalty != 0) {
				Text labelText = UIKit.addLabel(30.0f, 5.0f, tableView.gameObject.width()-40, 17.0f, cell.transform);
				labelText.setLabelSize(14);
				labelText.alignment = TextAnchor.MiddleLeft;
				// A positive penalty is labelled Underpredation and a negative one Overpredation.
				// A zero penalty falls through to the placeholder instead.
				if (penalty > 0) {
					labelText.text = GNLocalization.stringForKey("Underpredation");
				} else {
					labelText.text = GNLocalization.stringForKey("Overpredation");
				}

				string character = "+";
				if (penalty < 0) {
					character = string.Empty;
				}

				Text detailText = UIKit.addLabel(30.0f, 23.0f, tableView.gameObject.width()-40, 17.0f, cell.transform);
				detailText.alignment = TextAnchor.MiddleLeft;
				detailText.setLabelSize(12);
				detailText.text = GNLocalization.stringForKey("%@%.0f%% health", character, (penalty * 100).ToString("N0"));
				detailText.gameObject.setOpacity(0.7f);


			} else {
				// The placeholder label is 34 pixels tall, filling the space of both the name and
				// detail lines used by the other branches.
				Text labelText = UIKit.addLabel(30.0f, 5.0f, tableView.gameObject.width()-40, 34.0f, cell.transform);
				labelText.alignment = TextAnchor.MiddleLeft;
				labelText.text = GNLocalization.stringForKey("(none)");
				labelText.setLabelSize(14);
				labelText.gameObject.setOpacity(0.7f);

			}




			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 5 && indexPath.row == 1) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			conserveTitle = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 18.0f, cell.transform);
			conserveTitle.setLabelSize(14);

			conserveSubtitle = UIKit.addLabel(0, conserveTitle.gameObject.bottom(), tableView.gameObject.width(), 18.0f, cell.transform);
			conserveSubtitle.setLabelFont("Roboto-Light");
			conserveSubtitle.setLabelSize(14);

			// Zero shows NO CONSERVATION, positive values a conservation percentage and negative
			// values a culling percentage. For example, 0.4 gives "40" and −0.3 gives "-30".
			if (organism.conservation == 0) {
				conserveTitle.text = GNLocalization.stringForKey("NO CONSERVATION");
			} else if (organism.conservation > 0) {
				conserveTitle.text = GNLocalization.stringForKey("Conservation: +%.0f%% Health", (organism.conservation * 100).ToString("N0"));
			} else if (organism.conservation < 0) {
				conserveTitle.text = GNLocalization.stringForKey("Culling: %.0f%% Health", (organism.conservation * 100).ToString("N0"));
			}

			// Shows the cost per minute of the current conservation level, formatted as currency.
			conserveSubtitle.text = GNLocalization.stringForKey("%@/min", GNConstants.GNFormatCurrency(organism.conservationCost()));

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});


			return cell;

		} else if ( indexPath.section == 5 && indexPath.row == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			GameObject sliderWrapper = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("SolettaSliderPrefab"));
			sliderWrapper.name = "Slider";
			sliderWrapper.transform.SetParent(cell.transform);

			// The slider is inset 30 pixels on each side and is 20 pixels tall.
			UIKit.setToCGRect(new CGRect(30.0f, 12.0f, tableView.gameObject.width()-60, 20.0f), sliderWrapper.transform);

			Slider focusSlider = sliderWrapper.GetComponent<Slider>();

			// the minimum and maximum values are different here

			focusSlider.minValue = -1.0f;
			// The range is −1 to +1 with 0 in the middle of the track. Negative values are culling
			// and positive values conservation, matching the sign tests on organism.conservation.
			focusSlider.maxValue = 1.0f;


			// proceed with setup

			GameObject fillArea = focusSlider.fillRect.gameObject;

			// Zeroing the offsets makes the fill rectangle and its parent area stretch exactly to
			// their anchors, dropping the prefab's insets.
			RectTransform fillRectTrans = fillArea.GetComponent<RectTransform>();
			fillRectTrans.offsetMin = Vector2.zero;
			fillRectTrans.offsetMax = Vector2.zero;

			RectTransform fillParentRect = fillArea.transform.parent.GetComponent<RectTransform>();
			fillParentRect.name = "bean hut";
			fillParentRect.offsetMin = Vector2.zero;
			fillParentRect.offsetMax = Vector2.zero;

			// The value is set before the listener is attached, so restoring the stored
			// conservation does not call sliderChanged.
			focusSlider.value = (float)organism.conservation;

			focusSlider.onValueChanged.AddListener((float val)=> {
				sliderChanged(focusSlider);
			});

			// The prefab's own images are cleared so that only the custom track and bar drawn
			// below are visible. This takes the first Image found on the wrapper or its children,
			// and the first one under "Fill Area".
			sliderWrapper.GetComponentInChildren<Image>().color = Color.clear;
			sliderWrapper.GetChildGameObject("Fill Area").GetComponentInChildren<Image>().color = Color.clear;


			// bottom lines

			sliderBar = UIKit.addImage(sliderWrapper.center().x, sliderWrapper.center().y-1.0f, 0, 2.0f, cell.transform);
			// The bar starts at zero width at the slider's center and is moved to first sibling so
			// the slider's handle draws over it. Its width and side are set next.
			sliderBar.transform.SetAsFirstSibling();
			sliderBar.color = GNConstants.GNColorBlueGlow;

			// Half the slider width covers a full ±1 swing, so a 260-pixel slider at conservation
			// 0.5 gives a 65-pixel bar. Non-negative values grow right from the center and
			// negative values grow left.
			sliderBar.gameObject.setWidth(Mathf.Abs((float)organism.conservation*sliderWrapper.width()/2));
			if (organism.conservation >= 0) {
				sliderBar.gameObject.setLeft(sliderWrapper.center().x);
			} else {
				sliderBar.gameObject.setRight(sliderWrapper.center().x);
			}

			// A faint full-width track. It is moved to first sibling after the bar, so it ends up
			// behind the bar.
			Image bottomLine = UIKit.addImage(sliderWrapper.left(), sliderWrapper.center().y-1.0f, sliderWrapper.width(), 2.0f, cell.transform);
			bottomLine.transform.SetAsFirstSibling();
			bottomLine.color = GNConstants.GNColorBlueGlow.colorWithAlpha(0.3f);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;

		} else if (indexPath.section == 6 && indexPath.row == 1) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("TOLERANCE");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width()/3, 24.0f, cell.transform);
			valueLabel.text = organism.totalToleranceScore().ToString("N2");
			valueLabel.setLabelSize(24);

			// The "x" separators each span two thirds of the width starting at a column edge, so
			// their midpoints fall on the column boundaries at one third and two thirds of the
			// width.
			Text MSlabel = UIKit.addLabel(0, 0.0f, tableView.gameObject.width()/3*2, GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel.setLabelSize(20);
			MSlabel.text = "x";


			Text titleLabel2 = UIKit.addLabel(tableView.gameObject.width()/3, 4.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			titleLabel2.setLabelFont("Roboto-Light");
			titleLabel2.setLabelSize(11);
			titleLabel2.text = GNLocalization.stringForKey("SUPPORT");

			Text valueLabel2 = UIKit.addLabel(tableView.gameObject.width()/3, titleLabel2.gameObject.bottom() - 4.0f, tableView.gameObject.width()/3, 24.0f, cell.transform);
			valueLabel2.text = organism.totalSupportScore().ToString("N2");
			valueLabel2.setLabelSize(24);

			Text MSlabel2 = UIKit.addLabel(tableView.gameObject.width()/3, 0.0f, tableView.gameObject.width()/3*2, GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel2.setLabelSize(20);
			MSlabel2.text = "x";


			Text titleLabel3 = UIKit.addLabel(tableView.gameObject.width()/3*2, 4.0f, tableView.gameObject.width()/3, 13.0f, cell.transform);
			titleLabel3.setLabelFont("Roboto-Light");
			titleLabel3.setLabelSize(11);
			titleLabel3.text = GNLocalization.stringForKey("MODIFIERS");

			Text valueLabel3 = UIKit.addLabel(tableView.gameObject.width()/3*2, titleLabel3.gameObject.bottom() - 4.0f, tableView.gameObject.width()/3, 24.0f, cell.transform);
			// Shows the modifier effects to two decimals. Row 2 carries the chain on from natural
			// health.
			valueLabel3.text = organism.modifierEffects().ToString("N2");
			valueLabel3.setLabelSize(24);




			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 6 && indexPath.row == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("NATURAL HEALTH");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width()/2, 24.0f, cell.transform);
			// Shows natural health as a whole-number percent.
			valueLabel.text = GNLocalization.stringForKey("%.0f%%", organism.baseProjectedHealth().ToString("N0"));
			valueLabel.setLabelSize(24);

			Text MSlabel = UIKit.addLabel(0, 0.0f, tableView.gameObject.width(), GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel.setLabelSize(20);
			MSlabel.text = "x";


			Text titleLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel2.setLabelFont("Roboto-Light");
			titleLabel2.setLabelSize(11);

			Text valueLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, titleLabel2.gameObject.bottom() - 4.0f, tableView.gameObject.width()/2, 24.0f, cell.transform);
			// Only the magnitude is shown, so −0.3 gives "30". The sign is carried by the middle
			// label and by the column title chosen below.
			valueLabel2.text = GNLocalization.stringForKey("%.0f%%", Mathf.Abs((float)organism.conservation * 100f).ToString("N0"));
			valueLabel2.setLabelSize(24);

			// Zero conservation is shown as "+" with the CONSERVATION title and 0%.
			if (organism.conservation >= 0) {
				titleLabel2.text = GNLocalization.stringForKey("CONSERVATION");
				MSlabel.text = "+";
			} else {
				titleLabel2.text = GNLocalization.stringForKey("CULLING");
				MSlabel.text = "-";
			}

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 6 && indexPath.row == 3) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();


			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("PROJECTED HEALTH");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width(), 24.0f, cell.transform);
			valueLabel.text = GNLocalization.stringForKey("%.0f%%", organism.totalProjectedHealth().ToString("N0"));
			valueLabel.setLabelSize(24);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 6 && indexPath.row == 4) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			// The bar starts at x 100, leaving room for the 90-pixel CURRENT and PROJECTED
			// captions, and ends 10 pixels before the right edge. It is then vertically centered
			// at half the row height, which is 22.
			Image bar = UIKit.addImage(100, 0.0f, tableView.gameObject.width()-100.0f-10.0f, 3.0f, cell.transform);
			bar.sprite = Resources.Load<Sprite>("toleranceBar");
			bar.gameObject.setCenter(new Vector2(bar.gameObject.center().x, GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath))/2));


			// Health is divided by 100 and then halved, so 100% sits at the middle of the bar and
			// 200% at its right end. The result is passed through AWMinMax with bounds 0 and 1.
			// For example, health 80 gives 0.4, and with a 210-pixel bar the mark sits 84 pixels
			// from the bar's left end.
			double currentPercentage = AWConstants.AWMinMax(0, organism.currentHealth/100/2, 1);
			double projectedPercentage = AWConstants.AWMinMax(0, organism.totalProjectedHealth()/100/2, 1);

			Text indicator1 = UIKit.addLabel(0, bar.gameObject.top()+13, 90, 12, cell.transform);
			indicator1.text = GNLocalization.stringForKey("CURRENT");
			indicator1.alignment = TextAnchor.MiddleRight;
			indicator1.setLabelSize(12);

			Text indicator2 = UIKit.addLabel(0, bar.gameObject.bottom(), 90, 12, cell.transform);
			indicator2.text = GNLocalization.stringForKey("PROJECTED");
			indicator2.alignment = TextAnchor.MiddleRight;
			indicator2.setLabelSize(12);

			Image mark1 = UIKit.addImage(0, bar.gameObject.top()+12, 12, 12, cell.transform);
			mark1.sprite = Resources.Load<Sprite>("Bio_Indicator");
			mark1.color = GNConstants.GNColorBlueGlow;
			// The current-health mark is centered horizontally on its position along the bar,
			// keeping its own vertical center.
			mark1.gameObject.setCenter(new Vector2(bar.gameObject.left() + (float)currentPercentage*bar.gameObject.width(), mark1.gameObject.center().y));

			Image mark2 = UIKit.addImage(0, bar.gameObject.top()+12, 12, 12, cell.transform);
			mark2.sprite = Resources.Load<Sprite>("Bio_Indicator");
			mark2.color = GNConstants.GNColorBlueGlow;
			// The projected mark is offset 12 pixels to the right, pinned at y 41, then turned 180
			// degrees so it points the other way.
			mark2.gameObject.setCenter(new Vector2(bar.gameObject.left() + (float)projectedPercentage*bar.gameObject.width() + 12, 41.0f));
			mark2.rectTransform.Rotate(new Vector3(0,0,180));

			Text marker1 = UIKit.addLabel(0, 0, 50, 10, cell.transform);
			marker1.text = organism.currentHealthString();
			marker1.setLabelSize(12);
			// The current value label sits 3 pixels above its mark and is centered over it
			// horizontally.
			marker1.gameObject.setBottom(mark1.gameObject.top()-3);
			marker1.gameObject.setCenter(new Vector2(mark1.gameObject.center().x, marker1.gameObject.center().y));

			Text marker2 = UIKit.addLabel(0, 0, 50, 10, cell.transform);
			marker2.text = organism.projectedHealthString();
			marker2.setLabelSize(12);
			marker2.gameObject.setTop(mark2.gameObject.bottom()+3+12);	// +12 because of rotation
			marker2.gameObject.setCenter(new Vector2(mark2.gameObject.center().x, marker2.gameObject.center().y));





			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 6 && indexPath.row == 5) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("BIRTH RATE");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width()/2, 24.0f, cell.transform);
			valueLabel.text = GNLocalization.stringForKey("%.2f%%/min", organism.naturalBirthrate().ToString("N2"));
			valueLabel.setLabelSize(24);

			Text MSlabel = UIKit.addLabel(0, 0.0f, tableView.gameObject.width(), GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel.setLabelSize(20);
			MSlabel.text = "x";


			Text titleLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel2.setLabelFont("Roboto-Light");
			titleLabel2.setLabelSize(11);
			titleLabel2.text = GNLocalization.stringForKey("CULTURE EFFECTS");

			Text valueLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, titleLabel2.gameObject.bottom() - 4.0f, tableView.gameObject.width()/2, 24.0f, cell.transform);
			// Culture effects are derived, not stored: the growth rate divided by the natural
			// birth rate, as a percent. For example, 0.6 / 0.5 × 100 = 120%.
			valueLabel2.text = GNLocalization.stringForKey("%.0f%%", (organism.growthRate() / organism.naturalBirthrate() * 100).ToString("N0"));
			valueLabel2.setLabelSize(24);



			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 6 && indexPath.row == 6) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("TOTAL GROWTH RATE");

			Text valueLabel = UIKit.addLabel(0, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width(), 24.0f, cell.transform);
			// Shows the total growth rate per minute to two decimals.
			valueLabel.text = GNLocalization.stringForKey("%.2f%%/min", organism.growthRate().ToString("N2"));
			valueLabel.setLabelSize(24);

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 7 && indexPath.row == 2) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width(), 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("TOTAL SUPPORT OFFERED");

			// Shows offered support at the organism's current level across the full width. The
			// same values feed the summary cell's right column.
			GNBiosphere.addSupportTrio(0, titleLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width(), 20.0f, organism.microSupportOffered(), organism.plantSupportOffered(), organism.animalSupportOffered(), cell.transform);


			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 7) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();



			Text titleLabel = UIKit.addLabel(0, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel.setLabelFont("Roboto-Light");
			titleLabel.setLabelSize(11);
			titleLabel.text = GNLocalization.stringForKey("SUPPORT OFFERED");

			GNBiosphere.addSupportTrio(0, titleLabel.gameObject.bottom() - 5.0f, tableView.gameObject.width()/2, 20.0f, organism.microSupportOfferedBase(), organism.plantSupportOfferedBase(), organism.animalSupportOfferedBase(), cell.transform);

			Text MSlabel = UIKit.addLabel(0, 0.0f, tableView.gameObject.width(), GetHeightForRowInTableView(tableView, this.GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
			MSlabel.setLabelSize(20);
			MSlabel.text = "x";


			Text titleLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, 4.0f, tableView.gameObject.width()/2, 13.0f, cell.transform);
			titleLabel2.setLabelFont("Roboto-Light");
			titleLabel2.setLabelSize(11);
			titleLabel2.text = GNLocalization.stringForKey("CURRENT HEALTH");

			// Positioned from the left column's title, which has the same y and height as
			// titleLabel2, so both value lines align.
			Text valueLabel2 = UIKit.addLabel(tableView.gameObject.width()/2, titleLabel.gameObject.bottom() - 4.0f, tableView.gameObject.width()/2, 24.0f, cell.transform);
			valueLabel2.text = GNLocalization.stringForKey("%.0f%%", organism.currentHealth.ToString("N0"));
			valueLabel2.setLabelSize(24);



			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 9) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			GNOrganismGeneType gene = organism.geneAtIndex(indexPath.row-1);
			Dictionary<string, string> info = GNOrganism.infoForGeneType(gene);

			Image icon = UIKit.addImage(30.0f, 5.0f, 34.0f, 34.0f, cell.transform);

			Text label = UIKit.addLabel(icon.gameObject.right()+10.0f, 5.0f, tableView.gameObject.width()-icon.gameObject.right()-10.0f, 20.0f, cell.transform);
			label.setLabelSize(14);
			label.alignment = TextAnchor.MiddleLeft;
			label.text = info["name"];

			Text tiertext = UIKit.addLabel(icon.gameObject.right()+10.0f, 25.0f, tableView.gameObject.width()-icon.gameObject.right()-10.0f, 12.0f, cell.transform);
			tiertext.gameObject.setOpacity(0.7f);
			tiertext.alignment = TextAnchor.MiddleLeft;
			tiertext.setLabelSize(12);


			// Row 1 is captioned Kingdom, row 2 Phylum, and rows 3 to 5 Attribute 1 to 3 (row −
			// 2).
			if (indexPath.row == 1) {
				tiertext.text = GNLocalization.stringForKey("Kingdom");
			} else if (indexPath.row == 2) {
				tiertext.text = GNLocalization.stringForKey("Phylum");
			} else {
				tiertext.text = GNLocalization.stringForKey("Attribute %d", (indexPath.row-2).ToString("N0"));
			}

			icon.sprite = GNOrganism.iconForGene(gene);


			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else if (indexPath.section == 8) {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			Image icon = UIKit.addImage(30.0f, 5.0f, 34.0f, 34.0f, cell.transform);

			Text label = UIKit.addLabel(icon.gameObject.right()+10.0f, 5.0f, tableView.gameObject.width()-icon.gameObject.right()-10.0f, 34.0f, cell.transform);
			label.setLabelSize(14);
			label.alignment = TextAnchor.MiddleLeft;

			double effect = 0.0f;
			if (indexPath.row == 1) {
				effect = organism.heatEffect();
				icon.sprite = Resources.Load<Sprite>("Zone_0");
				label.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(effect));
			} else if (indexPath.row == 2) {
				effect = organism.oxygenEffect();
				icon.sprite = Resources.Load<Sprite>("Zone_2");
				label.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(effect));
			} else if (indexPath.row == 3) {
				effect = organism.populationEffect();
				icon.sprite = Resources.Load<Sprite>("Zone_5");
				label.text = GNLocalization.stringForKey("%@/min", GNConstants.GNAddPlusIfNecessary(effect));
			} else {
				effect = organism.moneyEffect();
				icon.sprite = Resources.Load<Sprite>("Icon_Outpost");
				label.text = GNLocalization.stringForKey("%@/min", GNConstants.GNFormatCurrencyWithPlus(effect));
			}

			// An effect of exactly zero dims both the icon and the label to half opacity.
			if (effect == 0) {
				icon.gameObject.setOpacity(0.5f);
				label.gameObject.setOpacity(0.5f);
			}

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		} else {
			GNBaseTableViewCell cell = tableView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = Instantiate(cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated).ToString();
				resizeCell(cell);
			}

			cell.gameObject.RemoveAllChildren();

			cell.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
			cell.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(()=> {
				didSelectRowInTableViewAtIndexPath(tableView, indexPath);
				CellTapped(cell);
			});

			return cell;
		}


	}

	#endregion

	#region GNTableViewDelegate
	/// <summary>
	/// Raises the GNTable view cell selected event.
	/// </summary>
	/// <param name="tableView">Table view.</param>
	/// <param name="indexPath">Index path.</param>
	public override void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath){
		// The summary cell in section 0 opens no popup.
		if (indexPath.section > 0) {
			// Builds a popup component on a new GameObject. It is 200 pixels tall, and its width
			// is 60 pixels less than the screen, capped at 600.
			GameObject infoObj = new GameObject ("GNPermissionPopup", typeof(GNPermissionPopup));
			GNPermissionPopup info = infoObj.GetComponent<GNPermissionPopup>();
			info.initWithSize(new CGSize(Mathf.Min(GNConstants.ScreenWidth()-60.0f, 600.0f), 200.0f));
			info.setImage(GNCurrentGame.factionIcon());
			info.setYesTitle(GNLocalization.stringForKey("Ok"));

			// The yes button is moved to the no button's left edge and widened to the popup width
			// minus 20. The no button is then destroyed, leaving a single Ok button.
			info.yesButton.gameObject.setLeft(info.noButton.gameObject.left());
			info.yesButton.gameObject.setWidth(info.popupView.gameObject.width()-20);

			Destroy(info.noButton.gameObject);

			// Each section sets its own title and summary. Section 3 sets neither, and section 0
			// never reaches this point.
			if (indexPath.section == 1) {
				info.setTitle( GNLocalization.stringForKey("ENVIRONMENT"));
				info.setSummary( GNLocalization.stringForKey("A species's relationship to its environment is the first step in introducing it into the biosphere. The species must be able to at least tolerate the environment, and once that is achieved, the specific conditions will determine how well the organism thrives going forward.\n\nEach of the four terraforming factors is represented here as a tolerance bar, with 1.0 representing the ideal for that species and 0.0 being unsurvivable. These four values are then averaged to define the overall Tolerance Score."));

			} else if (indexPath.section == 2) {
				info.setTitle( GNLocalization.stringForKey("SUPPORT RECEIVED"));
				info.setSummary( GNLocalization.stringForKey("Every organism depends on other organisms to exist, whether for food (such as wolves eating sheep), or shelter (such as monkeys living in trees), or just to create the proper conditions for life (such as plants relying on soil bacteria).\n\nIn TerraGenesis, these relationships are represented as one of three types of Support: Microbe (Blue), Plant (Green), and Animal (Red). This section shows the Support requirements for the species, and derives a score from what proportion is available. Only microorganisms require no Support at all, so they will form the base of your ecosystem."));


			} else if (indexPath.section == 3) {

			} else if (indexPath.section == 4) {

				// Matches the cell builder's split: a row past the effect count with a nonzero
				// penalty is the predation row and gets a computed explanation. Any other row gets
				// the general modifiers text.
				double penalty = organism.predationPenalty();
				if (organism.effects.countOfEffects() < indexPath.row && penalty != 0) {
					// get name info and source counts
					string growthType = "microbes";
					// The defaults cover a microbe: microbes supplying support that plants
					// require, using the microbe totals for the organism's terrain.
					string predatorType = "plants";
					double supportOffered = GNCurrentGame.biosphere.microSupportOfferedForTerrain(organism.terrainType());
					double supportRequired = GNCurrentGame.biosphere.microSupportRequiredForTerrain(organism.terrainType());
					// Plants pair with herbivores and use plant totals. Every other non-microbe
					// tier uses animal totals, pairing herbivores with carnivores and anything
					// else with other carnivores. For a plant, the text reads "your plants are
					// providing X Support while your herbivores require Y".
					if (organism.tier == GNOrganismTier.GNOrganismTierPlant) {
						growthType = "plants";
						predatorType = "herbivores";
						supportOffered = GNCurrentGame.biosphere.plantSupportOfferedForTerrain(organism.terrainType());
						supportRequired = GNCurrentGame.biosphere.plantSupportRequiredForTerrain(organism.terrainType());
					} else if (organism.tier != GNOrganismTier.GNOrganismTierMicro) {
						supportOffered = GNCurrentGame.biosphere.animalSupportOfferedForTerrain(organism.terrainType());
						supportRequired = GNCurrentGame.biosphere.animalSupportRequiredForTerrain(organism.terrainType());
						if (organism.tier == GNOrganismTier.GNOrganismTierHerbivore) {
							growthType = "herbivores";
							predatorType = "carnivores";
						} else {
							growthType = "carnivores";
							predatorType = "other carnivores";
						}
					}

					// Uses the same sign-prefix rule as the cell: "+" unless the penalty is
					// negative.
					string character = "+";
					if (penalty < 0) {
						character = string.Empty;
					}

					info.setTitle(GNLocalization.stringForKey("PREDATION"));
					// Offered and required support are shown to one decimal, and the penalty as a
					// whole percent.
					info.setSummary( GNLocalization.stringForKey("A species's health has to factor in its relationship not only with its prey, but also with its predators. Too many wolves will devastate a herd of sheep, while too few will allow them to breed out of control and overpopulate.\n\nIn this specific case, your %@ are providing %.1f Support while your %@ require %.1f Support, resulting in a Predation Bonus for your %@ of %@%.0f%%.", growthType, supportOffered.ToString("N1"), predatorType, supportRequired.ToString("N1"), growthType, character, (penalty*100).ToString("N0")));
				} else {
					info.setTitle( GNLocalization.stringForKey("MODIFIERS"));
					info.setSummary( GNLocalization.stringForKey("Modifiers are factors that can influence a species's health, as a result of things that happen in its environment. For example, a species might experience a +15% health boost from becoming a popular pet, or a -25% health penalty from poaching.\n\nThese modifiers cannot be created or removed by the player except through the occurrence of random events. Instead, you must react to them when necessary by taking action through conservation, culling, or the creation of new organisms in the biosphere."));
				}
			} else if (indexPath.section == 5) {
				info.setTitle( GNLocalization.stringForKey("CONSERVATION"));
				info.setSummary( GNLocalization.stringForKey("When a species becomes endangered or threatens to become overpopulated, sometimes human intervention is necessary. Through the spending of credits, you can influence a species's health either positively or negatively, whatever is necessary to maintain the health of your ecosystem.\n\nThese changes will not be immediate, but they will alter the projected health of your species and will continue to do so until you cease your efforts."));

			} else if (indexPath.section == 6) {
				info.setTitle( GNLocalization.stringForKey("HEALTH"));
				info.setSummary( GNLocalization.stringForKey("The health of your species is determined by multiplying the Tolerance Score, Support Score, and any Modifiers currently in place. This is then influenced by any conservation efforts you've established, to determine the Projected Health of your species. Your species's birthrate is then multiplied by any cultural bonuses for biomass growth to determine its Total Growth Rate, which is the rate at which it will move toward that Projected Health.\n\nNote: An imperfect health score is not necessarily a problem. On Earth, ants are thriving much more successfully than penguins due to Earth's warm climate, but that doesn't mean penguins are necessarily in trouble. This is just a measure of your species's health relative to how it could be under conditions more specifically favorable for it."));

			} else if (indexPath.section == 7) {
				info.setTitle( GNLocalization.stringForKey("SUPPORT OFFERED"));
				info.setSummary( GNLocalization.stringForKey("Just as every organism requires support from the previous tier of the ecosystem, every organism also offers support to the next. For example, a gazelle receives Plant Support from savannah grasses, but also offers Animal Support to lions.\n\nThis is influenced by the species's current health, so a species that would normally offer 2 Support will offer 1 Support at 50% health."));


			} else if (indexPath.section == 8) {
				info.setTitle( GNLocalization.stringForKey("EFFECTS"));
				info.setSummary( GNLocalization.stringForKey("This section allows you to see what effects your organism has on the temperature, oxygenation, population, and economy of your world. Many species will have no effect at all, only certain genes enable these effects.\n\nNote: These effects are influenced by an organism's current health. For example, an organism producing +1 heat/min at 50% health will only produce +0.5 heat/min. If the icon is lit up but the effect reads as 0, it is likely having an effect but is too small to list, due to the species's health."));


			} else if (indexPath.section == 9) {
				// Rows 0 and 1 show the general genes text, so the kingdom row (1) gets no
				// gene-specific description. Row 2 is phylum and rows 3 to 5 are attributes 1 to
				// 3.
				if (indexPath.row == 0 || indexPath.row == 1) {
					info.setTitle( GNLocalization.stringForKey("GENES"));
					info.setSummary( GNLocalization.stringForKey("This final section is simply reference, a way for you to see which genes were used to create this organism in case you want to make something similar in the future."));
				} else {
					GNOrganismGeneType gene;
					if (indexPath.row == 2) {
						gene = organism.phylum;
					} else if (indexPath.row == 3) {
						gene = organism.attribute1;
					} else if (indexPath.row == 4) {
						gene = organism.attribute2;
					} else if (indexPath.row == 5) {
						gene = organism.attribute3;
					} else {
						gene = organism.kingdom;
					}
					// Gene popups take both their title and their summary from the gene's info
					// dictionary.
					Dictionary<string, string> info2 = GNOrganism.infoForGeneType(gene);
					info.setTitle(info2["name"]);
					info.setSummary(info2["summary"]);

				}

			}

			// Shown only after the title and summary are set. Section 3 reaches this point with
			// neither set.
			info.show();
		}
	}
	#endregion
	/// <summary>
	/// Handles every slider change. It snaps small values to zero, stores the value on the
	/// organism, then refreshes the conservation labels and bar built by section 5 rows 1 and 2.
	/// </summary>
	public void sliderChanged(Slider sender) {
		float conserve = sender.value;
		// A dead zone of ±0.05 snaps the value to exactly 0, so NO CONSERVATION can be reached by
		// dragging. Setting sender.value raises onValueChanged again; the nested call sees 0,
		// stays in the dead zone, and stops because the value no longer changes.
		if (conserve < 0.05f && conserve > -0.05f) {
			conserve = 0;
			sender.value = 0.0f;
		}
		organism.conservation = conserve;
		organism.totalProjectedHealth();

		// Uses the same text rules as section 5 row 1, so 0.4 shows "40" under the conservation
		// key.
		if (organism.conservation == 0) {
			conserveTitle.text = GNLocalization.stringForKey("NO CONSERVATION");
		} else if (organism.conservation > 0) {
			conserveTitle.text = GNLocalization.stringForKey("Conservation: +%.0f%% Health", (organism.conservation * 100).ToString("N0"));
		} else if (organism.conservation < 0) {
			conserveTitle.text = GNLocalization.stringForKey("Culling: %.0f%% Health", (organism.conservation * 100).ToString("N0"));
		}

		conserveSubtitle.text = GNLocalization.stringForKey("%@/min", GNConstants.GNFormatCurrency(organism.conservationCost()));

		// sender is the Slider on the wrapper GameObject, so this uses the same half-width scaling
		// as when the bar was built. A 260-pixel slider at −0.5 gives 65 pixels extending left of
		// center.
		sliderBar.gameObject.setWidth(Mathf.Abs((float)organism.conservation*sender.gameObject.width()/2));
		if (organism.conservation >= 0) {
			sliderBar.gameObject.setLeft(sender.gameObject.center().x);
		} else {
			sliderBar.gameObject.setRight(sender.gameObject.center().x);
		}
	}

}
