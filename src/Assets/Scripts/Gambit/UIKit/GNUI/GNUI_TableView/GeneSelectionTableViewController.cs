/*
 * Drives a two-section table for choosing genes, with geneIndex marking the current step. Section
 * 0 is a single header row showing the step. Section 1 lists availableGenes, or at step 5 shows
 * two rows for confirming or resetting the organism. The confirmation rows add a "confirmTitle"
 * label that gene rows destroy again, so one reused cell can serve either kind of row. Taps go to
 * didSelectRowInTableViewAtIndexPath and then CellTapped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Timers;


public class GeneSelectionTableViewController: GNBaseTableViewController {

    public  GNGame GNCurrentGame;

    /// <summary>
    /// Selects the step: 1 picks the phylum, 5 is confirmation, and other values select an
    /// attribute.
    /// </summary>
    public int geneIndex;

    /// <summary>
    /// Section 1 has one row per entry, and each row indexes this list directly by its position.
    /// </summary>
    public List<GNOrganismGeneType> availableGenes;

	void Start()
	{
        // The current game is read from the app delegate once, when the component starts.
        this.GNCurrentGame = AppDelegate.Instance.currentGame;
	}

	//--------------------------------------

	public override int GetNumberOfSectionsForTableView(Tacticsoft.TableView tableView)
	{
        return 2;
	}

    public override int GetNumberOfRowsForTableViewInSection(Tacticsoft.TableView tableView, int section)
    {

        if(section == 0)
        {
            return 1;
        }
        else
        {
            if(this.geneIndex == 5)
            {
                return 2;
            }
            else
            {
                return this.availableGenes.Count;
            }
        }
    }

	//--------------------------------------
	public override float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
        // Row 0 is the single header row of section 0, which is taller to fit its icon and two
        // labels.
        if(row == 0)
        {
    		return 100.0f;
        }
        else
        {
            return 44.0f;
        }
	}

	//--------------------------------------

	public override Tacticsoft.TableViewCell GetCellForTableViewAtIndexPath(Tacticsoft.TableView tableView, IndexPath indexPath)
	{

        if(indexPath.section == 0)
        {
            // The icon and labels are created and filled only when a new header is instantiated. A
            // header taken from the reuse pool is returned as it is.
            GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
            if(cell == null)
            {
                cell = GameObject.Instantiate(this.headerCellPrefab);

                cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                // Icon
                float iconSize = 30f;
                // The icon is centred in half the screen width. With a screen width of 640, x =
                // (320 - 30) / 2 = 145.
                UnityEngine.UI.Image icon = UIKit.addImage((GNConstants.ScreenWidth()/2f - iconSize)/2f, 10f, iconSize, iconSize, cell.transform);
                icon.sprite = Resources.Load<Sprite>("Icon_Genetics");

                // Title label
                UnityEngine.UI.Text titleLabel = UIKit.addLabel(0f, icon.gameObject.bottom() - 5f, GNConstants.ScreenWidth()/2f, 25f, cell.transform);
                titleLabel.name = "titleLabel";
                titleLabel.text = GNLocalization.stringForKey("GENE LIBRARY");
                UIKit.setLabelSize(titleLabel, 20);

                // Location label
                UnityEngine.UI.Text locationLabel = UIKit.addLabel(0f, titleLabel.gameObject.bottom() - 5f, GNConstants.ScreenWidth()/2f, 15f, cell.transform);
                locationLabel.name = "titleLabel";
                UIKit.setLabelSize(locationLabel, 14);
                if(geneIndex == 1)
                {
                    locationLabel.text = GNLocalization.stringForKey("SELECT PHYLUM");
                }
                else if (geneIndex == 5)
                {
                    locationLabel.text = GNLocalization.stringForKey("CONFIRMATION");
                }
                else
                {
                    // The attribute number is one less than geneIndex, so geneIndex 3 shows
                    // "SELECT ATTRIBUTE 2".
                    locationLabel.text = GNLocalization.stringForKey("SELECT ATTRIBUTE %d", (geneIndex - 1).ToString("N0"));
                }
            }

            return cell;
        }
        else
        {
            if(this.geneIndex == 5)
            {
                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Reset
                cell.gameObject.removeOutline();
                addOutline(cell, indexPath);
                cell.gameObject.setOpacity(1f);
                // The base title and subtitle are blanked so that only the confirmation label
                // shows text.
                cell.title.text = string.Empty;
                cell.subtitle.text = string.Empty;

 
                GameObject existingTitle = cell.gameObject.GetChildGameObject("confirmTitle");
                // An existing "confirmTitle" label is reused. Otherwise one is created at x 44,
                // half the screen wide and as tall as this row.
                UnityEngine.UI.Text titleLabel = existingTitle != null ? existingTitle.GetComponent<UnityEngine.UI.Text>() : UIKit.addLabel(44f, 0, GNConstants.ScreenWidth()/2f, this.GetHeightForRowInTableView(tableView, GetRowInTableViewForIndexPath(tableView, indexPath)), cell.transform);
                titleLabel.name = "confirmTitle";
                titleLabel.alignment = TextAnchor.MiddleLeft;
                UIKit.setLabelSize(titleLabel, 16);

                // Row 0 confirms the organism and row 1 resets it.
                if(indexPath.row == 0)
                {
                     titleLabel.text = GNLocalization.stringForKey("CONFIRM ORGANISM");
                }
                else
                {
                     titleLabel.text = GNLocalization.stringForKey("Reset Organism");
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
            else
            {
                GNBaseTableViewCell cell = tableView.GetReusableCell(this.cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
                if(cell == null)
                {
                    cell = GameObject.Instantiate(this.cellPrefab);

                    cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                    resizeCell(cell);
                }

                // Reset
                cell.gameObject.removeOutline();
                addOutline(cell, indexPath);
                cell.gameObject.setOpacity(1f);        

                // This removes the confirmation label a reused cell may still carry from step 5.
                if(cell.gameObject.HasChildWithTag("confirmTitle"))
                {
                    GameObject.Destroy(cell.gameObject.GetChildGameObject("confirmTitle"));
                }

                GNOrganismGeneType gene = this.availableGenes[indexPath.row];

                Dictionary<string, string> infoDictionary = GNOrganism.infoForGeneType(gene);

                // The info dictionary must contain a "name" key; a missing key throws
                // KeyNotFoundException.
                cell.title.text = infoDictionary["name"];
                cell.subtitle.text = GNOrganism.geneStringForType(gene);

                // The gene's icon is set, which moves the labels beside it.
                cell.SetIcon(GNOrganism.iconForGene(gene));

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
