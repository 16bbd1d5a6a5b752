/*
 * Shows a one-row store of four Genesis Point packs sold as real-money products, each a quarter of
 * the collection view wide. Each cell is rebuilt on every request with its frame and pack art, a
 * pack label, the store's localized price and an optional badge. A tap goes to
 * didSelectRowInCollectionViewAtIndexPath, which passes the matching product ID to
 * AppDelegate.buyTapped. Rows map to GP.10, GP.50, GP.200 and GP.500 in both methods, so the two
 * tables must change together.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class BuyGenesisPointsCollectionViewController : GNBaseCollectionViewController, GNCollectionViewDelegate {
    public GNGame GNCurrentGame;
        
    void Awake() {
        GNCurrentGame = AppDelegate.Instance.currentGame;
    }

    #region UICollectionViewDataSource

    public override int GetNumberOfSectionsForCollectionView(CollectionView collectionView) {
        return 1;
    }

    public override int GetNumberOfRowsForCollectionViewInSection(CollectionView collectionView, int section) {
        // Any row at 3 or above is treated as the GP.500 pack in both row tables.
        return 4;
    }

    public override float GetWidthForRowInCollectionView(CollectionView collectionView, int row) {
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
            GameObject.Destroy(cell.subtitle.gameObject);
        }

        // Children are cleared on each call, so the Outline added further down always lands on a
        // fresh label and never stacks.
        cell.gameObject.RemoveAllChildren();

        float width = GetWidthForRowInCollectionView(collectionView, GetRowInCollectionViewForIndexPath(collectionView, indexPath));
        // Centres the 100-wide frame; a 200-wide cell gives an offset of 50.
        float offset = (GetWidthForRowInCollectionView(collectionView, GetRowInCollectionViewForIndexPath(collectionView, indexPath)) - 100f) / 2f;

        Image line = UIKit.addImage(offset, 0f, 100f, 150f, cell.transform);
        line.sprite = UnityEngine.Resources.Load("Store_Frame_" + indexPath.row) as Sprite;

        Image image = UIKit.addImage(offset + 10, 10f, 80f, 80f, cell.transform);
        image.sprite = UnityEngine.Resources.Load("Store_GP_" + indexPath.row) as Sprite;

        Text title = UIKit.addLabel(5f, 93f, width-10f, 18, cell.transform);
        title.color = Color.white;
        title.gameObject.AddComponent<Shadow>();
        title.GetComponent<LetterSpacing>().spacing = 0f;
        UIKit.setLabelSize(title, 16);

        // Each label starts at the bottom of the one above it, so moving the title moves the price
        // and the badge with it.
        Text subtitle = UIKit.addLabel(0f, title.gameObject.bottom(), width, 18f, cell.transform);
        subtitle.color = Color.white;
        subtitle.gameObject.AddComponent<Shadow>();
        subtitle.GetComponent<LetterSpacing>().spacing = 0f;
        UIKit.setLabelSize(subtitle, 14);

        Text mostPopular = UIKit.addLabel(0f, subtitle.gameObject.bottom(), width, 16f, cell.transform);
        mostPopular.color = Color.white;
        mostPopular.GetComponent<LetterSpacing>().spacing = 0f;
        UIKit.setLabelSize(mostPopular, 14);

        if (indexPath.row == 0) {
            title.text = GNLocalization.stringForKey("Add 10 GP");
            // The price text comes from AppDelegate for the same product ID that a tap passes to
            // buyTapped.
            subtitle.text =  AppDelegate.Instance.localizedPriceForProductID("GP.10");
            // Rows 0 and 1 keep an empty badge label, so the layout is the same in all four cells.
            mostPopular.text = "";
        } else if (indexPath.row == 1) {
            title.text = GNLocalization.stringForKey("Add 50 GP");
            subtitle.text = AppDelegate.Instance.localizedPriceForProductID("GP.50");
            mostPopular.text = "";
        } else if (indexPath.row == 2) {
            title.text = GNLocalization.stringForKey("Add 200 GP");
            subtitle.text = AppDelegate.Instance.localizedPriceForProductID("GP.200");
            mostPopular.text = GNLocalization.stringForKey("Most Popular!");

            // A half-unit outline in a darker green; the row 3 badge uses a darker red.
            mostPopular.gameObject.AddComponent<Outline>().effectColor = Color.green.darkerColor();
            mostPopular.GetComponent<Outline>().effectDistance = new Vector2(.5f, .5f);


        } else {
            title.text = GNLocalization.stringForKey("Add 500 GP");
            subtitle.text = AppDelegate.Instance.localizedPriceForProductID("GP.500");
            mostPopular.text = GNLocalization.stringForKey("Best Value!");

            mostPopular.gameObject.AddComponent<Outline>().effectColor = Color.red.darkerColor();
            mostPopular.GetComponent<Outline>().effectDistance = new Vector2(.5f, .5f);
        }

        // add the listener
        cell.GetComponent<Button>().onClick.RemoveAllListeners();
        cell.GetComponent<Button>().onClick.AddListener(() => {
            didSelectRowInCollectionViewAtIndexPath(collectionView, indexPath);
        });

        return cell;
        
    }

    public override void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {

        // Only the product ID is passed on; the purchase and crediting of points take place in
        // AppDelegate.
        if (indexPath.row == 0) {
            AppDelegate.Instance.buyTapped("GP.10");
        } else if (indexPath.row == 1) {
            AppDelegate.Instance.buyTapped("GP.50");
        } else if (indexPath.row == 2) {
            AppDelegate.Instance.buyTapped("GP.200");
        } else {
            AppDelegate.Instance.buyTapped("GP.500");
        }

    }

    #endregion

}
