/*
 * Runs the title screen: the game's title fades in over two planet spheres, and the first tap
 * replaces it with three hexagonal buttons for play, archives and connect. Archives and connect
 * each fade the buttons out and open a dimmed full-screen overlay with a heading, an X close
 * button and a table. Closing an overlay fades it away and builds a new set of buttons. As the
 * archive table's delegate, the class shows the chosen article beside the list. The Escape key
 * closes whichever overlay is open, or else asks before quitting.
 */
#pragma warning disable 109

using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Tacticsoft;

public class MainMenu : MonoBehaviour, GNTableViewDelegate
{
	/// <summary>
	/// Set by the first click in Update so startTapped runs only once; nothing in this class resets
	/// it.
	/// </summary>
	bool hasTouched = false;
	public Text titleLabel;
	public Text subtitleLabel;
	public Canvas mainCanvas;
	public GameObject playButton;
	public GameObject archiveButton;
	public GameObject connectButton;
	public Camera mainCamera;
	public Dictionary<string, string> archiveData;
	public GameObject archiveTable;
	public GameObject connectTable;

	/// <summary>
	/// Heading and scroll view of the article now on screen, kept so the next row selection can
	/// destroy them before building new ones.
	/// </summary>
	private Text archiveTitle;
	private GameObject scrollViewObject;

	void Start ()
	{
        Input.multiTouchEnabled = false;
		// Each start of the menu stores 0 under the preferred-resource key and marks the app
		// delegate as returned.
		Archiver.Save (0, "GNPreferredResourceUDKey");
		AppDelegate.Instance.hasReturned = true;

		// If the app starts in portrait, it is switched to landscape right first. Autorotation is
		// then enabled for both landscape sides before handing over to AutoRotation.
		if (Screen.orientation == ScreenOrientation.PortraitUpsideDown || Screen.orientation == ScreenOrientation.Portrait) {
			Screen.orientation = ScreenOrientation.LandscapeRight;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		// The title is 80 high and centred vertically: y = ScreenHeight/2 - 40.
		titleLabel = UIKit.addLabel (0, GNConstants.ScreenHeight () / 2 - 40, GNConstants.ScreenWidth (), 80, mainCanvas.transform);
		titleLabel.text = GNLocalization.stringForKey ("TERRAGENESIS");
		titleLabel.fontSize = 300;
		UIKit.setLabelFont (titleLabel, "Roboto-Thin");

		// The subtitle is a child of the title, placed at y equal to the title's height, so
		// destroying the title in startTapped removes the subtitle too.
		subtitleLabel = UIKit.addLabel (0, titleLabel.gameObject.height (), GNConstants.ScreenWidth (), 20, titleLabel.transform);
		subtitleLabel.text = GNLocalization.stringForKey ("Tap to Start");
		subtitleLabel.GetComponent<LetterSpacing> ().spacing = 1;
		subtitleLabel.color = new Color (0.333f, 0.333f, 0.333f, 1);
		UIKit.setLabelFont (subtitleLabel, "Roboto-Light");

		StartCoroutine (UIKit.FadeIn (titleLabel.gameObject, 1f, 0f));
		// The subtitle starts its 1 s fade after a 2 s delay, once the title's own 1 s fade is
		// done.
		StartCoroutine (UIKit.FadeIn (subtitleLabel.gameObject, 1f, 2f));

		setupScene();
	}

	/// <summary>
	/// Adds two WorldSphere components to this object. They differ only in their Populate values,
	/// their x offsets of -0.05 and +0.05, and their layers: 9 for the first planet and atmosphere,
	/// 10 for the second.
	/// </summary>
	private void setupScene ()
	{
		float bgOffset = 0.05f;

		WorldSphere planet1 = gameObject.AddComponent<WorldSphere> ();
		planet1.Populate ("Mars", 0, 0, 1, 0, 0, 0, new List<GNSite> ());
		planet1.Move (new Vector3 (-1f * bgOffset, 0, 0));
		planet1.RotationSpeed = 3;
		planet1.Resize (1.5f);
		planet1.planetSphere.layer = 9;
		planet1.atmoSphere.layer = 9;

		WorldSphere planet2 = gameObject.AddComponent<WorldSphere> ();
		planet2.Populate ("Mars", (float)1.0, (float)0.2, (float)0.8, (float)1.0, (float)0.2, (float)0, new List<GNSite> ());
		planet2.Move (new Vector3 (bgOffset, 0, 0));
		planet2.RotationSpeed = 3;
		planet2.Resize (1.5f);
		planet2.planetSphere.layer = 10;
		planet2.atmoSphere.layer = 10;
	}

	void startTapped ()
	{
        // The title fades over 0.5 s and is destroyed in the completion. The buttons are added at
        // once, and their own delayed fade-in overlaps the title fade.
        StartCoroutine(UIKit.animateWithDurationAnimationsCompletion(0.5f, () => {
			StartCoroutine(UIKit.FadeOut(titleLabel.gameObject, 0.5f, 0, false));     

		}, () => {
            Destroy(titleLabel.gameObject);
        }));
		
		addHexButtons();
	}    

    /// <summary>
    /// Creates a fresh set of buttons on each call; closing the archives or connect overlay calls
    /// it again after the earlier buttons were faded out. Play sits at 0,0, and the other two are
    /// offset by -52 and +52 in x and -90.5 in y.
    /// </summary>
    public void addHexButtons()
    {
        playButton = UIKit.addHexMenuButton(0, 0, mainCanvas.transform);
        playButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("PLAY");
        playButton.GetComponent<Button>().onClick.AddListener(delegate { playTapped("BundleListViewController"); });

        archiveButton = UIKit.addHexMenuButton(-52, -90.5f, mainCanvas.transform);
        archiveButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("ARCHIVES");
        archiveButton.GetComponentInChildren<Text>().fontSize = 14;
        archiveButton.GetComponent<Button>().onClick.AddListener(delegate { archiveTapped(); });

		connectButton = UIKit.addHexMenuButton (52, -90.5f, mainCanvas.transform);
		connectButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("CONNECT");
		connectButton.GetComponentInChildren<Text>().fontSize = 14;
		connectButton.GetComponent<Button>().onClick.AddListener(delegate { connectTapped(); });

        StartCoroutine(UIKit.FadeIn(playButton, 0.5f, 0.5f));
        StartCoroutine(UIKit.FadeIn(archiveButton, 0.5f, 0.5f));
		StartCoroutine(UIKit.FadeIn(connectButton, 0.5f, 0.5f));
    }
		
	/// <summary>
	/// Loads the scene with the given name; the play button passes "BundleListViewController".
	/// </summary>
	public void playTapped(string name)
	{
		AppDelegate.Instance.audioBlip();
		SceneManager.LoadScene(name);
	}  

	/// <summary>
	/// The buttons fade out over 0.25 s. The dimmed panel and the table fade in over 0.25 s after a
	/// 0.25 s delay, so the overlay appears as the buttons finish. The panel's name "ArchiveView"
	/// is how deactivateArchives and didSelectRowInTableViewAtIndexPath find it again.
	/// </summary>
	public void archiveTapped()
	{
		AppDelegate.Instance.audioBlip();
		float fadeTime = 0.25f;

        StartCoroutine(UIKit.FadeOut(playButton, 0.25f, 0, true));     
        StartCoroutine(UIKit.FadeOut(archiveButton, 0.25f, 0, true));     
		StartCoroutine(UIKit.FadeOut(connectButton, 0.25f, 0, true));     

        Image newPanel = UIKit.addImage(0, 0, Screen.width, Screen.height, UIKit.GetCanvas("Canvas").transform);
        newPanel.name = "ArchiveView";
		newPanel.color = new Color(0, 0, 0, 0.3f);

        StartCoroutine(UIKit.FadeIn(newPanel.gameObject, fadeTime, fadeTime));

		Text label = UIKit.addLabel(0, 0, GNConstants.ScreenWidth(), 50, newPanel.transform);
		label.text = GNLocalization.stringForKey("THE ARCHIVES");
		UIKit.setLabelFont(label, "Roboto-Light");
		UIKit.setLabelSize(label, 17);
		label.gameObject.GetComponent<LetterSpacing>().spacing = 32;

        GameObject closeButton = UIKit.addButton(GNConstants.ScreenWidth()-44, 0, 44, 44, newPanel.transform);
        closeButton.GetComponent<Text>().text = "X";
        // The name "Xarchive" is the key AndroidBackButton checks to decide that the archives are
        // open.
        closeButton.name = "Xarchive";
        closeButton.GetComponent<Text>().resizeTextMaxSize = 20;
        closeButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { deactivateArchives(); });

        archiveTable = new GameObject();
        archiveTable.AddComponent<MainMenuArchiveTableViewController>();
		// The table takes the left 40 percent of the width below the 50-high heading; a selected
		// article fills the remaining 60 percent.
		archiveTable.GetComponent<MainMenuArchiveTableViewController>().SetupTableView(0, 50, GNConstants.ScreenWidth() * 0.4f, GNConstants.ScreenHeight() - 50);
        // With this class as delegate, row taps arrive in didSelectRowInTableViewAtIndexPath.
        archiveTable.GetComponent<MainMenuArchiveTableViewController>().tableViewDelegate = this;

        StartCoroutine(UIKit.FadeIn(archiveTable.GetComponent<MainMenuArchiveTableViewController>().tableView.gameObject, fadeTime, fadeTime));

    }
		
	/// <summary>
	/// Relies on archiveTapped having run, since both the "ArchiveView" panel and archiveTable come
	/// from it.
	/// </summary>
	void deactivateArchives()
	{
		GameObject archiveView = UIKit.GetCanvas("Canvas").transform.Find("ArchiveView").gameObject;
        StartCoroutine(UIKit.FadeOut(archiveView, 0.25f, 0, true));     
		StartCoroutine(UIKit.FadeOut(archiveTable.GetComponent<MainMenuArchiveTableViewController>().tableView.gameObject, 0.25f, 0, true));     
		addHexButtons();
	}  

	/// <summary>
	/// Same steps as archiveTapped, under the name "ConnectView" with close button "Xconnect". Here
	/// the table spans the full width and is given no delegate.
	/// </summary>
	public void connectTapped()
	{
		AppDelegate.Instance.audioBlip();
		float fadeTime = 0.25f;

        StartCoroutine(UIKit.FadeOut(playButton, 0.25f, 0, true));     
        StartCoroutine(UIKit.FadeOut(archiveButton, 0.25f, 0, true));     
      	StartCoroutine(UIKit.FadeOut(connectButton, 0.25f, 0, true));     

        Image newPanel = UIKit.addImage(0, 0, GNConstants.ScreenWidth(), GNConstants.ScreenHeight(), UIKit.GetCanvas("Canvas").transform);
		newPanel.name = "ConnectView";
		newPanel.color = new Color(0, 0, 0, 0.3f);

        StartCoroutine(UIKit.FadeIn(newPanel.gameObject, fadeTime, fadeTime));

		Text label = UIKit.addLabel(0, 0, GNConstants.ScreenWidth(), 50, newPanel.transform);
		label.text = GNLocalization.stringForKey("STAY CONNECTED");
		UIKit.setLabelFont(label, "Roboto-Light");
		UIKit.setLabelSize(label, 17);
		label.gameObject.GetComponent<LetterSpacing>().spacing = 32;

		GameObject closeButton = UIKit.addButton(GNConstants.ScreenWidth()-44, 0, 44, 44, newPanel.transform);
		closeButton.GetComponent<Text>().text = "X";
		closeButton.name = "Xconnect";
		closeButton.GetComponent<Text>().resizeTextMaxSize = 20;
		closeButton.gameObject.GetComponent<Button>().onClick.AddListener(delegate { deactivateConnectList(); });

		connectTable = new GameObject();
		connectTable.AddComponent<MainMenuConnectTableViewController>();
		connectTable.GetComponent<MainMenuConnectTableViewController>().SetupTableView(0, 50, GNConstants.ScreenWidth(), GNConstants.ScreenHeight() - 50);

		StartCoroutine(UIKit.FadeIn(connectTable.GetComponent<MainMenuConnectTableViewController>().tableView.gameObject, fadeTime, fadeTime));

	}

	void deactivateConnectList()
	{
		GameObject connectView = UIKit.GetCanvas("Canvas").transform.Find("ConnectView").gameObject;
		StartCoroutine(UIKit.FadeOut(connectView, 0.25f, 0, true));     
		StartCoroutine(UIKit.FadeOut(connectTable.GetComponent<MainMenuConnectTableViewController>().tableView.gameObject, 0.25f, 0, true));     
		addHexButtons();
	}

	void Update()
	{
		AndroidBackButton();

		// The back key is polled every frame, before the one-time tap check.
		if (Input.GetMouseButtonDown(0) && !hasTouched)
		{
			hasTouched = true;
			startTapped();
		}
	}

	/// <summary>
	/// On Escape release, this closes the connect overlay if its close button is found, otherwise
	/// the archive overlay. If neither is found, it opens a popup that tapping cannot dismiss and
	/// whose Confirm quits the app.
	/// </summary>
	void AndroidBackButton()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (mainCanvas.gameObject.GetChildWithTag("Xconnect"))
			{
				deactivateConnectList();
			}
			else if (mainCanvas.gameObject.GetChildWithTag("Xarchive"))
			{
				deactivateArchives();
			}
			else
			{ 
				GameObject popupObject = new GameObject ("GNPermissionPopup", new Type[] { typeof(GNPermissionPopup) });
				GNPermissionPopup popup = popupObject.GetComponent<GNPermissionPopup>();
				popup.init();
				popup.setTitle(GNLocalization.stringForKey("Are You Sure?"));
				popup.setSummary("Are you sure you want to exit TerraGenesis?");
				popup.setImage(Resources.Load<Sprite>("Icon_Science"));
				popup.setTapToDismiss(false);
				popup.setYesTitle(GNLocalization.stringForKey("Confirm"));
				popup.setNoTitle(GNLocalization.stringForKey("Cancel"));
				popup.setYesBlock(() => { QuitGame(); });
				popup.show();
			}
		}
	}

	public void QuitGame() {
		Application.Quit();
	}

	/// <summary>
	/// Builds the article view for a tapped row, replacing any earlier one. The heading goes in the
	/// right 60 percent at y 50. A ScrollTextViewPrefab instance is set to x = 0.4W+10, y 80, width
	/// 0.6W-20, so with W 1000 it spans 410 to 990.
	/// </summary>
	public void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath)
	{
		if (archiveTitle)
			Destroy (archiveTitle.gameObject);

		if (scrollViewObject)
			Destroy (scrollViewObject);

		GameObject archiveView = UIKit.GetCanvas("Canvas").transform.Find("ArchiveView").gameObject;
		archiveTitle = UIKit.addLabel(GNConstants.ScreenWidth() * 0.4f, 50, GNConstants.ScreenWidth() * 0.6f, 20, archiveView.transform);
		archiveTitle.text = GNLocalization.stringForKey("INTRODUCTION");
		UIKit.setLabelFont(archiveTitle, "Roboto-Light");
		UIKit.setLabelSize(archiveTitle, 17);
		archiveTitle.gameObject.GetComponent<LetterSpacing>().spacing = 32;

		scrollViewObject = Instantiate(Resources.Load("ScrollTextViewPrefab")) as GameObject;
		scrollViewObject.name = "ScrollTextView";
		scrollViewObject.transform.SetParent(archiveView.transform);
		UIKit.setToCGRect(new CGRect(GNConstants.ScreenWidth() * 0.4f + 10, 80, GNConstants.ScreenWidth() * 0.6f - 20, GNConstants.ScreenHeight() - 80), scrollViewObject.transform);

		// Only rows 0 to 5 load text; other rows keep the "INTRODUCTION" heading and the prefab's
		// own text.
		if (indexPath.row < 6)
		{
			// The row index maps into the archive keys in sorted order, not the dictionary's
			// order. The content is read with the unlocalized key before the key itself is
			// localized.
			List<string> list = archiveTable.GetComponent<MainMenuArchiveTableViewController>().archiveData.Keys.ToList();
			list.Sort();

			string key = list[indexPath.row];
			string contentText = archiveTable.GetComponent<MainMenuArchiveTableViewController>().archiveData[key];
			key = GNLocalization.stringForKey(key);

			// The heading drops the first three characters of the localized key and upper-cases
			// the rest; Substring throws if the key is shorter than three characters.
			archiveTitle.text = key.Substring(3).ToUpper();
			// Expects the article's Text under the prefab's first child's first child.
			scrollViewObject.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>().text = GNLocalization.stringForKey(contentText);

			// Logs the article name (the same trimmed key), the number of saved games and the
			// system language.
			AppDelegate.Instance.LogCustom("Accessed Archive", new Dictionary<string, object>
				{
					{"Article", key.Substring(3, key.Length - 3) },
					{"Prior Games", Archiver.AllGames().Count},
					{"Language", Application.systemLanguage.ToString()}
				});
		}
	}
}
