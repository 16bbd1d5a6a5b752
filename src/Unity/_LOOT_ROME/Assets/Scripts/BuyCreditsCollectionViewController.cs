/*
 * Shows a one-row store of four credit packs, each a quarter of the collection view wide, paid for
 * with the game's Genesis Points. GetCellForCollectionViewAtIndexPath rebuilds every cell from
 * scratch and wires its tap to didSelectRowInCollectionViewAtIndexPath. That method looks up the
 * pack's credit amount and point cost and checks the balance of the game cached in Awake. If the
 * balance covers it, the points are deducted and the credits added; otherwise the player is
 * offered the Genesis Points store. Amounts and costs live in two separate row tables, one for the
 * labels and one for the charge, which must stay equal.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class BuyCreditsCollectionViewController : GNBaseCollectionViewController, GNCollectionViewDelegate {
    /// <summary>
    /// Read once in Awake, so a later change to AppDelegate.Instance.currentGame is not seen by
    /// this controller.
    /// </summary>
    public GNGame GNCurrentGame;

    void Awake() {
        GNCurrentGame = AppDelegate.Instance.currentGame;
    }

    #region UICollectionViewDataSource

    public override int GetNumberOfSectionsForCollectionView(CollectionView collectionView) {
        return 1;
    }

    public override int GetNumberOfRowsForCollectionViewInSection(CollectionView collectionView, int section) {
        // Four packs; any row at 3 or above falls into the last branch of both row tables.
        return 4;
    }

    public override float GetWidthForRowInCollectionView(CollectionView collectionView, int row) {
        // Each pack gets a quarter of the view, so an 800-wide view gives 200 per cell.
        return collectionView.gameObject.width()/4.0f;
    }

    public override CollectionViewCell GetCellForCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {

        // Re-use old cells if able
        GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;

        if (cell == null) {

            // Create cell if no old cells available
            cell = (GameObject.Instantiate(cellPrefab) as GNBaseCollectionViewCell);
            cell.name = "VisibleCounterCellInstance_" + ++m_numInstancesCreated;

            // remove these because its simpler to do them myself
            GameObject.Destroy(cell.title.gameObject);
            // The prefab's own labels are removed once at creation, because the cell builds its
            // own labels below.
            GameObject.Destroy(cell.subtitle.gameObject);
        }

        // Every child is cleared on each call, so a reused cell does not pile up frames, images
        // and labels from earlier rows.
        cell.gameObject.RemoveAllChildren();

        float width = GetWidthForRowInCollectionView(collectionView, GetRowInCollectionViewForIndexPath(collectionView, indexPath));
        // Centres the 100-wide frame in the cell: a 200-wide cell gives an offset of 50.
        float offset = (GetWidthForRowInCollectionView(collectionView, GetRowInCollectionViewForIndexPath(collectionView, indexPath)) - 100f) / 2f;

        Image line = UIKit.addImage(offset, 0f, 100f, 150f, cell.transform);
        // Sprites are found by row index, from Store_Frame_0 to Store_Frame_3 and Store_Money_0 to
        // Store_Money_3.
        line.sprite = UnityEngine.Resources.Load("Store_Frame_" + indexPath.row) as Sprite;

        Image image = UIKit.addImage(offset + 10, 10f, 80f, 80f, cell.transform);
        image.sprite = UnityEngine.Resources.Load("Store_Money_" + indexPath.row) as Sprite;

        Text title = UIKit.addLabel(10, 101f, width - 20f, 18, cell.transform);
        title.color = Color.white;
        title.gameObject.AddComponent<Shadow>();
        title.GetComponent<LetterSpacing>().spacing = 0f;
        UIKit.setLabelSize(title, 16);

        Text subtitle = UIKit.addLabel(0f, 120f, width, 18f, cell.transform);
        subtitle.color = Color.white;
        subtitle.gameObject.AddComponent<Shadow>();
        subtitle.GetComponent<LetterSpacing>().spacing = 0f;
        UIKit.setLabelSize(subtitle, 14);

        // Label table: row 0 adds 100 for 1 GP, row 1 adds 1000 for 5, row 2 adds 5000 for 20, and
        // row 3 adds 10000 for 30.
        if (indexPath.row == 0) {
            title.text = GNLocalization.stringForKey("Add %@", GNConstants.GNFormatCurrency(100));
            subtitle.text = GNLocalization.stringForKey("1 GP");
        } else if (indexPath.row == 1) {
            title.text = GNLocalization.stringForKey("Add %@", GNConstants.GNFormatCurrency(1000));
            subtitle.text = GNLocalization.stringForKey("5 GP");
        } else if (indexPath.row == 2) {
            title.text = GNLocalization.stringForKey("Add %@", GNConstants.GNFormatCurrency(5000));
            subtitle.text = GNLocalization.stringForKey("20 GP");
        } else {
            title.text = GNLocalization.stringForKey("Add %@", GNConstants.GNFormatCurrency(10000));
            subtitle.text = GNLocalization.stringForKey("30 GP");
        }

        // add the listener
        cell.GetComponent<Button>().onClick.RemoveAllListeners();
        cell.GetComponent<Button>().onClick.AddListener(() => {
            didSelectRowInCollectionViewAtIndexPath(collectionView, indexPath);
        });

        return cell;
        
    }

    public override void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {

        // Charge table, which must match the labels set in GetCellForCollectionViewAtIndexPath.
        int chargeAmount = 0;
        int chargePrice = 0;
        
        if (indexPath.row == 0) {
            chargeAmount = 100;
            chargePrice = 1;
        } else if (indexPath.row == 1) {
            chargeAmount = 1000;
            chargePrice = 5;
        } else if (indexPath.row == 2) {
            chargeAmount = 5000;
            chargePrice = 20;
        } else {
            chargeAmount = 10000;
            chargePrice = 30;
        }
        

        // The comparison is inclusive, so a player with exactly 20 GP can buy row 2 and is left
        // with 0. With 12 GP, row 2 fails while row 1 leaves 7 and adds 1000.
        if (GNCurrentGame.genesisPoints >= chargePrice) {

            GNCurrentGame.changeGenesisPoints(-1 * chargePrice);
            GNCurrentGame.changeMoney(chargeAmount);
            // moneyPurchased keeps a running total of credits bought this way, apart from the
            // money balance itself.
            GNCurrentGame.moneyPurchased += chargeAmount;

            GameObject go = new GameObject("GNPopup", typeof(GNPopup));
            GNPopup popup = go.GetComponent<GNPopup>();
            // The popup is built on a new GameObject, and init runs before any setter.
            popup.init();
            popup.setTitle(GNLocalization.stringForKey("Credits Added"));
            popup.setSummary(GNLocalization.stringForKey("Congratulations! You just added %@ to your treasury. I'll have it transfered to our primary holdings immediately.", GNConstants.GNFormatCurrency(chargeAmount)));
             
            popup.setImage(GNCurrentGame.factionIcon());
            popup.show();


            print("MISSING CODE - Adjust tracking");

        } else {

            GameObject go = new GameObject("GNPermissionPopup", typeof(GNPermissionPopup));
            GNPermissionPopup popup = go.GetComponent<GNPermissionPopup>();
            popup.init();
            popup.setTitle(GNLocalization.stringForKey("Not Enough Genesis Points"));
            popup.setSummary(GNLocalization.stringForKey("I'm sorry to remind you, but you simply don't have enough Genesis Points to request a loan of that size."));
            popup.setImage(GNCurrentGame.factionIcon());
            popup.setYesTitle(GNLocalization.stringForKey("Ok"));
            popup.setNoTitle(GNLocalization.stringForKey("Get More Genesis Points"));
            // The "no" button is the one that opens the Genesis Points store; "yes" just closes
            // with "Ok".
            popup.setNoBlock(() => {
                AppDelegate.Instance.showGenesisPointsStore();
            });
            popup.show();
            
        }

    }

    #endregion

}
