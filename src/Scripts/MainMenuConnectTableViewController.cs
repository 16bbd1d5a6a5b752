/*
 * Builds a four-section menu of outside links in a table view, where each section has a header row
 * followed by one row per entry, and tapping an entry logs an analytics event and opens its link.
 * Start fills four lists of title/link/icon dictionaries, and the row counts reported to the table
 * are fixed numbers matched to those list sizes plus one header. Cell binding builds its own copy
 * of the same entries on every call, while the tap handler reads the lists filled in Start, so
 * Start must have run before any tap. Header rows and entry rows use separate prefabs and are
 * recycled through the table's reuse pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class MainMenuConnectTableViewController: GNBaseTableViewController
{
	/// <summary>
	/// Each dictionary holds "title", "link" and "icon", and the first section's entry also holds
	/// "subtitle"; the tap handler indexes these lists by row minus one.
	/// </summary>
	public List<Dictionary<string, string>> merchArray;
	public List<Dictionary<string, string>> socialArray;
	public List<Dictionary<string, string>> fansArray;
	public List<Dictionary<string, string>> ralrarioArray;

	public MainMenuConnectTableViewController() : base()
	{
	}

	/// <summary>
	/// The tap handler reads these lists, so their order must match the rows produced by the cell
	/// binding.
	/// </summary>
	void Start()
	{
		merchArray = new List<Dictionary<string, string>> {
			new Dictionary<string, string> {
				{ "title", "TerraGenesis Soundtrack" },
				{ "subtitle", "the official video game soundtrack" },
				{ "link", "https://itunes.apple.com/us/album/terragenesis-original-video/id1162406251" },
				{ "icon", "Connect_Soundtrack" }
			}
		};

		socialArray = new List<Dictionary<string, string>> {
			new Dictionary<string, string> {
				{ "title", "Facebook" },
				{ "link", "http://www.facebook.com/ExampleGamePage" },
				{ "icon", "Connect_Facebook" }
			},
			new Dictionary<string, string> {
				{ "title", "Twitter" },
				{ "link", "http://www.twitter.com/ExampleGamePage" },
				{ "icon", "Connect_Twitter" }
			},
			new Dictionary<string, string> {
				{ "title", "Instagram" },
				{ "link", "http://www.instagram.com/ExampleGamePage" },
				{ "icon", "Connect_Instagram" }
			},
			new Dictionary<string, string> {
				{ "title", "Reddit" },
				{ "link", "http://www.reddit.com/r/ExampleGamePage" },
				{ "icon", "Connect_Reddit" }
			}
		};

		fansArray = new List<Dictionary<string, string>> {
			new Dictionary<string, string> {
				{ "title", "Facebook Fan Group" },
				{ "link", "http://www.facebook.com/groups/ExampleGameGroup" },
				{ "icon", "Connect_Facebook" }
			}
		};

		ralrarioArray = new List<Dictionary<string, string>> {
			new Dictionary<string, string> {
				{ "title", "Official Website" },
				{ "link", "http://studio.example" },
				{ "icon", "Icon_Ralrario_Color" }
			},
			new Dictionary<string, string> {
				{ "title", "Ralrario on Facebook" },
				{ "link", "http://www.facebook.com/ExampleStudioPage" },
				{ "icon", "Connect_Facebook" }
			},
			new Dictionary<string, string> {
				{ "title", "Ralrario on Twitter" },
				{ "link", "http://www.twitter.com/ExampleStudioPage" },
				{ "icon", "Connect_Twitter" }
			},
			new Dictionary<string, string> {
				{ "title", "Ralrario on Instagram" },
				{ "link", "http://www.instagram.com/ExampleStudioPage" },
				{ "icon", "Connect_Instagram" }
			}
		};
	}

	#region Table view
	public override int GetNumberOfSectionsForTableView(TableView tableView)
	{
		return 4;
	}

	/// <summary>
	/// Each count is one header row plus that section's entries: 1+1, 1+4, 1+1 and 1+4. Any section
	/// index above 2 gets 5. If an entry list changes without this count changing, rows either
	/// index past the list or entries never appear.
	/// </summary>
	public override int GetNumberOfRowsForTableViewInSection(TableView tableView, int section)
	{
		if (section == 0) return 2;
		else if (section == 1) return 5;
		else if (section == 2) return 2;
		else return 5;

	}

	public override float GetHeightForRowInTableView(TableView tableView, int row)
	{
		// Header rows and entry rows share this height.
		return 44f;
	}

	/// <summary>
	/// Row 0 of every section is a header, and rows from 1 up map to entry row-1, so section 1 row
	/// 3 shows the third social entry.
	/// </summary>
	public override TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath)
	{
		if (indexPath.row == 0) {
			GNBaseTableViewHeaderCell cell = tableView.GetReusableCell(headerCellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
			Image cellImage;
			Text titleLabel;
			Text subtitleLabel;
			// A new header cell gets its image and labels built once. The names set here are the
			// ones the reuse branch looks up with Find, so both must stay in step.
			if (cell == null) {
				cell = GameObject.Instantiate(headerCellPrefab);
				// Pre-increment means the first cell created gets suffix 1, the next gets 2, and
				// so on.
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				cellImage = UIKit.addImage (5, 5, 34, 34, cell.transform);
				cellImage.name = "cellImage";
				// The label is half the screen width less 60, so a 1080-wide screen gives 480.
				titleLabel = UIKit.addLabel(50, 5, Screen.width/2 - 60, 20, cell.transform);
				titleLabel.name = "titleLabel";
				titleLabel.text = "Header " + indexPath.section;
				titleLabel.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelSize (titleLabel, 20);
				subtitleLabel = UIKit.addLabel(50, 21, Screen.width/2 - 60, 20, cell.transform);
				subtitleLabel.name = "subtitleLabel";
				subtitleLabel.text = "Header " + indexPath.section;
				subtitleLabel.alignment = TextAnchor.MiddleLeft;
				UIKit.setLabelSize (subtitleLabel, 11);
			} else {
				cellImage = cell.transform.Find ("cellImage").GetComponent<Image> ();
				titleLabel = cell.transform.Find ("titleLabel").GetComponent<Text> ();
				subtitleLabel = cell.transform.Find ("subtitleLabel").GetComponent<Text> ();
			}

				// The texts and sprite are set on every bind, new or reused, because a recycled
				// header may last have shown another section; this replaces the placeholder text
				// set at creation.
				if (indexPath.section == 0) {
					titleLabel.text = GNLocalization.stringForKey ("Featured");
					subtitleLabel.text = GNLocalization.stringForKey ("Related products and merchandise.");
					cellImage.sprite = Resources.Load<Sprite>("Icon_Outpost");
				} else if (indexPath.section == 1) {
					titleLabel.text = GNLocalization.stringForKey ("Social Networks");
					subtitleLabel.text = GNLocalization.stringForKey ("Official social media pages for TerraGenesis.");
					cellImage.sprite = Resources.Load<Sprite>("Zone_5");
				} else if (indexPath.section == 2) {
					titleLabel.text = GNLocalization.stringForKey ("Fan Communities");
					subtitleLabel.text = GNLocalization.stringForKey ("Unofficial communities created by the players.");
					cellImage.sprite = Resources.Load<Sprite>("Zone_5");
				} else {
					titleLabel.text = GNLocalization.stringForKey ("Ralrario Entertainment");
					subtitleLabel.text = GNLocalization.stringForKey ("The indie development company behind TerraGenesis.");
					cellImage.sprite = Resources.Load<Sprite>("Icon_Ralrario_Flat");
				}

			return cell;
		} else {
			GNBaseTableViewCell cell = tableView.GetReusableCell (cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			// The outline and resize are applied only when the cell is first made; reused cells
			// keep them.
			if (cell == null) {
				cell = GameObject.Instantiate (cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				addOutline (cell, indexPath, 1);
				resizeCell (cell);
			}

			List<Dictionary<string, string>> currentArray = new List <Dictionary<string, string>>();

			if (indexPath.section == 0) {
				currentArray = new List<Dictionary<string, string>> {
					new Dictionary<string, string> {
						{ "title", "TerraGenesis Soundtrack" },
						{ "subtitle", "the official video game soundtrack" },
						{ "link", "https://itunes.apple.com/us/album/terragenesis-original-video/id1162406251" },
						{ "icon", "Connect_Soundtrack" }
					}
				};
			} else if (indexPath.section == 1) {
				currentArray = new List<Dictionary<string, string>> {
					new Dictionary<string, string> {
						{ "title", "Facebook" },
						{ "link", "http://www.facebook.com/ExampleGamePage" },
						{ "icon", "Connect_Facebook" }
					},
					new Dictionary<string, string> {
						{ "title", "Twitter" },
						{ "link", "http://www.twitter.com/ExampleGamePage" },
						{ "icon", "Connect_Twitter" }
					},
					new Dictionary<string, string> {
						{ "title", "Instagram" },
						{ "link", "http://www.instagram.com/ExampleGamePage" },
						{ "icon", "Connect_Instagram" }
					},
					new Dictionary<string, string> {
						{ "title", "Reddit" },
						{ "link", "http://www.reddit.com/r/ExampleGamePage" },
						{ "icon", "Connect_Reddit" }
					}
				};
			} else if (indexPath.section == 2) {
				currentArray = new List<Dictionary<string, string>> {
					new Dictionary<string, string> {
						{ "title", "Facebook Fan Group" },
						{ "link", "http://www.facebook.com/groups/ExampleGameGroup" },
						{ "icon", "Connect_Facebook" }
					}
				};
			} else {
				currentArray = new List<Dictionary<string, string>> {
					new Dictionary<string, string> {
						{ "title", "Official Website" },
						{ "link", "http://studio.example" },
						{ "icon", "Icon_Ralrario_Color" }
					},
					new Dictionary<string, string> {
						{ "title", "Ralrario on Facebook" },
						{ "link", "http://www.facebook.com/ExampleStudioPage" },
						{ "icon", "Connect_Facebook" }
					},
					new Dictionary<string, string> {
						{ "title", "Ralrario on Twitter" },
						{ "link", "http://www.twitter.com/ExampleStudioPage" },
						{ "icon", "Connect_Twitter" }
					},
					new Dictionary<string, string> {
						{ "title", "Ralrario on Instagram" },
						{ "link", "http://www.instagram.com/ExampleStudioPage" },
						{ "icon", "Connect_Instagram" }
					}
				};
			}

			// Because row 0 is the header, row 1 maps to index 0.
			Dictionary<string, string> item = currentArray [indexPath.row - 1];

			string title;
			string link;
			string icon;

			item.TryGetValue ("title", out title);
			item.TryGetValue ("link", out link);
			item.TryGetValue ("icon", out icon);

			// For the first section the subtitle overwrites the link value, so the second label
			// shows a description. Other sections show the link itself there.
			if (indexPath.section == 0) {
				item.TryGetValue ("subtitle", out link);
			}

			// Both strings go through the localization lookup keyed by their raw text.
			cell.title.text = GNLocalization.stringForKey (title);
			cell.subtitle.text = GNLocalization.stringForKey(link);
			Sprite logoSprite = Resources.Load<Sprite>(icon);
			cell.SetIcon(logoSprite);

			// A reused cell still carries the listener from its previous binding. Clearing it
			// keeps a single tap from firing handlers for old index paths.
			cell.GetComponent<Button> ().onClick.RemoveAllListeners ();
			// The closure captures this call's index path and cell, so the tap acts on the row the
			// cell currently shows.
			cell.GetComponent<Button> ().onClick.AddListener (delegate {
				didSelectRowInTableViewAtIndexPath (tableView, indexPath);
				CellTapped(cell);
			});	

			UIKit.adjustCGRect(new CGRect(50, 0, -50, 0), cell.title.transform);
			UIKit.adjustCGRect(new CGRect(50, 0, -50, 0), cell.subtitle.transform);
			// These offsets are applied on every bind, whether the cell was just created or
			// reused.
			UIKit.adjustCGRect(new CGRect(50, 0, 0, 0), cell.icon.transform);

			return cell;
		}
	}

	#endregion

	#region protocol methods
	/// <summary>
	/// A header tap (row 0) only runs the base handling. An entry tap looks up its entry from the
	/// lists filled in Start, logs it, and then opens its link.
	/// </summary>
	public override void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath)
	{
		base.didSelectRowInTableViewAtIndexPath(tableView, indexPath);

		if (indexPath.row > 0) {

			List<Dictionary<string, string>> currentArray = new List <Dictionary<string, string>>();

			if (indexPath.section == 0) {
				currentArray = merchArray;
			} else if (indexPath.section == 1) {
				currentArray = socialArray;
			} else if (indexPath.section == 2) {
				currentArray = fansArray;
			} else {
				currentArray = ralrarioArray;
			}

			// The indexer below throws KeyNotFoundException if "title" or "link" is missing, and
			// every entry filled in Start has both.
			Dictionary<string, string> item = currentArray [indexPath.row - 1];

			print ("INCOMPLETE ANSWERS TRACKING - NEEDS AWRATER");
					AppDelegate.Instance.LogCustom("PROMOTION: Connect Tapped", new Dictionary<string, object> {
							{"Link Tapped", item["title"]},
							{"Days Installed", 0},
							{"Language", Application.systemLanguage.ToString()}
					});
			// The link opens after the event is logged, so the log call runs even when leaving the
			// app.
			Application.OpenURL(item["link"]);
		}
	}
	#endregion
}
