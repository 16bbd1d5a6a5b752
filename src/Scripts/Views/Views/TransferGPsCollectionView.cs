/*
 * Lists every saved game except the current one so the player can move purchased Genesis Points
 * from one of them into the current game. Awake caches the current game and builds the list, and
 * the collection view callbacks draw one 200-wide cell per saved game from it. Tapping a cell
 * opens a popup with a whole-number slider from zero to that game's transferrable points. Its Done
 * button dismisses the popup and calls confirmTransfer, which moves the chosen amount, saves both
 * games and reloads the list. displayLabel and focusSlider are shared with the slider and confirm
 * handlers and always refer to the most recently opened popup.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TransferGPsCollectionView : GNBaseCollectionViewController, GNCollectionViewDelegate
{
    public GNGame GNCurrentGame;

    public List<GNSavedGame> savedGames;
    public Text displayLabel;
    public Slider focusSlider;

    void Awake()
    {
        GNCurrentGame = AppDelegate.Instance.currentGame;

        loadGames();
    }

    /// <summary>
    /// Iterates over an array copy so entries can be removed from the list during the loop. Every
    /// saved game whose gameID equals the current game's is dropped, so the current game never
    /// shows up as its own source.
    /// </summary>
    public void loadGames()
    {
        savedGames = AppDelegate.Instance.savedGamesList();
        foreach (GNSavedGame obj in savedGames.ToArray())
        {
            if (obj.gameID == GNCurrentGame.gameID)
            {
                savedGames.Remove(obj);
            }
        }
    }

    public override int GetNumberOfSectionsForCollectionView(CollectionView collectionView)
    {
        return 1;
    }

    public override int GetNumberOfRowsForCollectionViewInSection(CollectionView collectionView, int section)
    {
        return savedGames.Count;
    }

    public override float GetWidthForRowInCollectionView(CollectionView collectionView, int row)
    {
        return 200;
    }

    public override CollectionViewCell GetCellForCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath)
    {
        GNBaseCollectionViewCell collectionViewCell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;
        if (collectionViewCell == null)
        {
            // Only new instances get an outline and a numbered name from the base class counter,
            // while reused cells keep the ones they already have.
            collectionViewCell = (GNBaseCollectionViewCell)UnityEngine.Object.Instantiate(cellPrefab);
            collectionViewCell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;
            addOutline(collectionViewCell, indexPath, 1);
        }

        // A reused cell still carries the labels from its last row, so they are destroyed before
        // fresh ones are built. DestroyImmediate removes them at once, inside this same call.
        if (collectionViewCell.gameObject.GetChildWithTag("factionLabel") != null)
        {
            UnityEngine.Object.DestroyImmediate(collectionViewCell.gameObject.GetChildWithTag("factionLabel"));
        }
        if (collectionViewCell.gameObject.GetChildWithTag("subtitleLabel") != null)
        {
            UnityEngine.Object.DestroyImmediate(collectionViewCell.gameObject.GetChildWithTag("subtitleLabel"));
        }
        if (collectionViewCell.gameObject.GetChildWithTag("gpLabel") != null)
        {
            UnityEngine.Object.DestroyImmediate(collectionViewCell.gameObject.GetChildWithTag("gpLabel"));
        }

        var factionLabel = UIKit.addLabel(0, 20, 200, 25, collectionViewCell.transform);
        factionLabel.name = "factionLabel";
        UIKit.setLabelSize(factionLabel, 22);

        var subtitleLabel = UIKit.addLabel(20, factionLabel.gameObject.bottom(), 160, 20, collectionViewCell.transform);
        subtitleLabel.name = "subtitleLabel";
        subtitleLabel.GetComponent<LetterSpacing>().spacing = 7;
        UIKit.setLabelSize(subtitleLabel, 15);

        var gpLabel = UIKit.addLabel(0, subtitleLabel.gameObject.bottom(), 200, 40, collectionViewCell.transform);
        gpLabel.name = "gpLabel";
        UIKit.setLabelSize(gpLabel, 13);

        GNSavedGame savedGame = savedGames[indexPath.row];
        factionLabel.text = savedGame.localizedPlanetName.ToUpper();
        subtitleLabel.text = GNLocalization.stringForKey(GNGame.factionAdjectives()[(int)savedGame.factionID]) + " - " + savedGame.savedDate.ToString("MMM d, HH:mm");
        // Transferrable points are shown as purchased and the remainder of the total as free.
        // Example: total 500 with 300 transferrable shows "300 Purchased GP" and "(+200 Free GP)".
        int gps = savedGame.transferrableGPs;
        gpLabel.text = GNLocalization.stringForKey("%d Purchased GP\n(+%d Free GP)", gps.ToString("N0"), (savedGame.totalGPs - gps).ToString("N0"));

        // Clearing the old listeners first stops a reused cell from selecting its previous row as
        // well, or selecting twice.
        collectionViewCell.GetComponent<Button>().onClick.RemoveAllListeners();
        collectionViewCell.GetComponent<Button>().onClick.AddListener(() => { this.didSelectRowInCollectionViewAtIndexPath(collectionView, indexPath); });

        return collectionViewCell;
    }

    public override void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath)
    {
        var sender = savedGames[indexPath.row];

        GameObject gameObject = new GameObject("GNPopup", new Type[] { typeof(GNPopup) });
        GNPopup popup = gameObject.GetComponent<GNPopup>();
        popup.initWithSize(new CGSize(400, 150));
        popup.setTitle(GNLocalization.stringForKey("Transfer Genesis Points"));
        popup.setTapToDismiss(false);

        UnityEngine.Object.Destroy(popup.imageView.gameObject);
        UnityEngine.Object.Destroy(popup.summaryLabel.gameObject);

        // Both the label and the slider are stored in fields so that sliderChanged and
        // confirmTransfer can reach this popup's controls.
        displayLabel = UIKit.addLabel(0f, popup.titleLabel.gameObject.bottom() - 20, popup.popupView.width(), 20, popup.popupView.transform);
        displayLabel.text = GNLocalization.stringForKey("Import 0 GP");
        UIKit.setLabelSize(displayLabel, 17);

        GameObject slider = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("SolettaSliderPrefab"));
        slider.name = "Slider";
        slider.transform.SetParent(popup.popupView.transform);
        UIKit.setToCGRect(new CGRect(10f, displayLabel.gameObject.bottom() - 10, popup.popupView.width() - 20, 20), slider.transform);

        this.focusSlider = slider.GetComponent<Slider>();
        this.focusSlider.minValue = 0f;
        // The slider cannot go past what the chosen game still has available to transfer.
        this.focusSlider.maxValue = sender.transferrableGPs;
        GameObject fillArea = this.focusSlider.fillRect.gameObject;

        var rectTransform = fillArea.GetComponent<RectTransform>();

        // Zero offsets make the fill rect and its parent match their anchors with no inset.
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
        var beanHut = fillArea.transform.parent.GetComponent<RectTransform>();
        beanHut.name = "bean hut";
        beanHut.offsetMin = Vector2.zero;
        beanHut.offsetMax = Vector2.zero;

        this.focusSlider.value = 0;
        this.focusSlider.onValueChanged.AddListener((float a) => { this.sliderChanged(this.focusSlider); });

        GameObject doneButton = UIKit.addGNButton((popup.popupView.width() - 150) / 2, popup.popupView.height() - 40, 150, 30, popup.popupView.transform);
        doneButton.GetComponentInChildren<Text>().text = GNLocalization.stringForKey("Done");
        doneButton.GetComponentInChildren<Text>().color = Color.white;
        doneButton.GetComponent<AWButton>().onClick.AddListener(new UnityAction(popup.dismissPopup));
        // The listeners run in the order they were added, so the popup is dismissed before the
        // transfer runs. buttonObject carries the chosen saved game through to confirmTransfer.
        doneButton.GetComponent<AWButton>().onClick.AddListener(() => { confirmTransfer(doneButton.GetComponent<AWButton>()); });
        doneButton.GetComponent<AWButton>().buttonObject = sender;

        popup.show();
    }

    public void sliderChanged(Slider sender)
    {   
        // Snaps the slider to whole points. Writing the value back fires onValueChanged again only
        // when it differs, and that second call finds it already whole, so it goes no further.
        var roundedValue = Mathf.RoundToInt(sender.value);
        this.focusSlider.value = roundedValue;
        this.displayLabel.text = GNLocalization.stringForKey("Import %d GP", roundedValue.ToString("N0"));
    }

    public void confirmTransfer(AWButton sender)
    {
        // A zero amount does nothing, so pressing Done without moving the slider only closes the
        // popup.
        var sliderGP = Mathf.RoundToInt(this.focusSlider.value);
        if(sliderGP > 0)
        {
            GNSavedGame userData = (GNSavedGame)sender.buttonObject;
            string identifier = userData.gameID;
            var transferred = userData.transferredGPs;
            var transferrable = userData.transferrableGPs;
            var total = userData.totalGPs;
            // Example: transferred 0, transferrable 300, total 500 and a slider value of 120 give
            // transferred 120, transferrable 180 and total 380. The current game's points,
            // purchased count and check value each rise by 120.
            userData.transferredGPs = sliderGP + transferred;
            userData.transferrableGPs = transferrable - sliderGP;
            userData.totalGPs = total - sliderGP;
            Archiver.Save(userData, identifier);
            GNCurrentGame.changeGenesisPoints(sliderGP);
            GNCurrentGame.genesisPointsPurchased += sliderGP;
            GNCurrentGame.genesisPointsCheck += sliderGP;
            GNCurrentGame.saveGame();
            // Rebuilding the list and reloading makes the cell show the source game's reduced
            // amounts.
            loadGames();
            collectionView.ReloadData();

            AppDelegate.Instance.LogCustom("Transferred GPs", new Dictionary<string, object> { {"Amount", sliderGP } });
        }
    }
}
