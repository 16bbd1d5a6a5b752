/*
 * Runs the statistics screen: a full-screen paging collection view, a close button, and a bottom
 * strip of eight icon buttons that jump between pages. Each icon button is named with its page
 * index, and pageTapped turns that name into a horizontal scroll offset in whole screen widths.
 * Start also shows tutorial step 12. Both the close button and the Escape key return to the game
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Tacticsoft;

public class StatsPageViewController : MonoBehaviour, GNCollectionViewDelegate {

	public Canvas mainCanvas;
	public List<AWButton> pageButtons;
	public GameObject statsCollection;

	public StatsPageViewController() {
	}

	public void Start() {
		
		// Paged statistics collection filling the whole screen; its delegate is this controller.
		statsCollection = new GameObject();
		statsCollection.AddComponent<StatsPageCollectionViewController>();
		statsCollection.GetComponent<StatsPageCollectionViewController>().SetupCollectionView(0f, 0f, GNConstants.ScreenWidth(), GNConstants.ScreenHeight());
		statsCollection.GetComponent<StatsPageCollectionViewController>().collectionViewDelegate = this;

		GameObject closeButton = UIKit.addButton(GNConstants.ScreenWidth() - 44f, 0f, 44f, 44f, mainCanvas.transform);
		closeButton.GetComponent<Text>().text = "X";
		closeButton.GetComponent<Text>().resizeTextMaxSize = 20;
		closeButton.GetComponent<Button>().onClick.AddListener(delegate {
			goBack();
		});

		setupPageControl();

		AppDelegate.Instance.tutorialStepWithTitleAndMessage(12, 
		                                                     GNLocalization.stringForKey("Statistics", new string[0]), 
		                                                     GNLocalization.stringForKey("Transforming a planet is a very complicated and delicate operation. In this section, you'll be able to track each of the zones of interest for your colonization efforts, to make sure your efforts are on-track to turn this planet into a paradise.\n\nThis page is a rich resource, so examine it closely and get to know it well. When you're done, exit this page with the 'X' button in the top right corner.", new string[0])
		                                                     );
	}

	void Update() {
		AndroidBackButton();
	}

	/// <summary>
	/// Lays out eight 50-point slots across a 400-point strip centred 20 above the bottom edge:
	/// slot 0 is the summary, slots 1 to 6 are the zones and slot 7 is the outpost view.
	/// pageButtons ends up with the seven zone and outpost buttons; the summary button is not
	/// added.
	/// </summary>
	public void setupPageControl() {
		pageButtons = new List<AWButton>();
		float buttonWidth = 400f;
		GameObject pageControl = new GameObject("PageControl", new System.Type[1] { typeof(RectTransform) });
		pageControl.transform.SetParent(mainCanvas.transform);
		UIKit.setToCGRect(new CGRect((GNConstants.ScreenWidth() - buttonWidth) / 2f, GNConstants.ScreenHeight() - 20f, buttonWidth, 15f), pageControl.transform);

		GameObject summaryButton = UIKit.addButton(0f, 0f, buttonWidth / 8, 15f, pageControl.transform);
		// Text and letter spacing are removed immediately so the slot shows only images.
		GameObject.DestroyImmediate(summaryButton.GetComponent<LetterSpacing>());
		GameObject.DestroyImmediate(summaryButton.GetComponent<Text>());
		// A transparent image the size of the slot, under a centred 15-point icon.
		UIKit.addImage(0, 0f, summaryButton.width(), summaryButton.height(), summaryButton.transform).color = Color.black.colorWithAlpha(0f);
		UIKit.addImage((summaryButton.width() - 15f) / 2f, 0f, 15f, 15f, summaryButton.transform).sprite = Resources.Load<Sprite>("Icon_Stats");
		summaryButton.name = "0";
		summaryButton.GetComponent<AWButton>().onClick.AddListener(delegate {
			pageTapped(summaryButton.GetComponent<AWButton>());
		});
		
		for (int i = 0; i < 6; i++) {
			// Zone i goes in slot i + 1 and uses the Zone_i icon, so names run from 1 to 6 while
			// icons run from 0 to 5.
			GameObject button = UIKit.addButton((buttonWidth / 8) * (i + 1), 0f, buttonWidth / 8, 15f, pageControl.transform);
			GameObject.DestroyImmediate(button.GetComponent<LetterSpacing>());
			GameObject.DestroyImmediate(button.GetComponent<Text>());
			UIKit.addImage(0, 0f, button.width(), button.height(), button.transform).color = Color.black.colorWithAlpha(0f);
			UIKit.addImage((button.width() - 15f) / 2f, 0f, 15f, 15f, button.transform).sprite = Resources.Load<Sprite>("Zone_" + i);
			// The name is the page index that pageTapped reads back.
			button.name = (i + 1).ToString();
			// The closure captures this iteration's button variable, so each listener targets its
			// own button.
			button.GetComponent<AWButton>().onClick.AddListener(delegate {
				pageTapped(button.GetComponent<AWButton>());
			});
			pageButtons.Add(button.GetComponent<AWButton>());
		}

		GameObject moneyButton = UIKit.addButton((buttonWidth / 8) * 7, 0f, buttonWidth / 8, 15f, pageControl.transform);
		GameObject.DestroyImmediate(moneyButton.GetComponent<LetterSpacing>());
		GameObject.DestroyImmediate(moneyButton.GetComponent<Text>());
		UIKit.addImage(0, 0f, moneyButton.width(), moneyButton.height(), moneyButton.transform).color = Color.black.colorWithAlpha(0f);
		UIKit.addImage((moneyButton.width() - 15f) / 2f, 0f, 15f, 15f, moneyButton.transform).sprite = Resources.Load<Sprite>("Icon_Outpost");
		moneyButton.name = "7";
		moneyButton.GetComponent<AWButton>().onClick.AddListener(delegate {
			pageTapped(moneyButton.GetComponent<AWButton>());
		});
		pageButtons.Add(moneyButton.GetComponent<AWButton>());
	}

	/// <summary>
	/// Scrolls to page n by setting scrollX to n screen widths; name 3 on a 1000-wide screen gives
	/// 3000.
	/// </summary>
	public void pageTapped(AWButton sender) {
		statsCollection.GetComponent<StatsPageCollectionViewController>().collectionView.scrollX = GNConstants.ScreenWidth() * sender.name.intValue();
	}

	public void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {
		
	}

	void AndroidBackButton() {
		if (Input.GetKeyUp(KeyCode.Escape)){
			goBack();
		}
	}

	public void goBack() {
		UnityEngine.SceneManagement.SceneManager.LoadScene("GameViewController");
	}
}
