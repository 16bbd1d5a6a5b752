/*
 * Builds a grid-style CollectionView under the scene's "Canvas" and serves as its data source,
 * turning sections into one running row index. SetupCollectionView must run first: it creates the
 * view and the template cells that the later methods read through collectionView, cellPrefab and
 * headerCellPrefab. The view asks for counts, sizes and cells by flat row, and each row is mapped
 * to a section and a row within it. Row 0 of a section is a tall header cell, and later rows are
 * standard cells with an outline and a tap handler. Taps go to the optional delegate and flash the
 * cell, and coroutines fade the whole view in or out through its CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using System.Collections;

public class GNBaseCollectionViewController : MonoBehaviour, CollectionViewDataSource {
    public GNCollectionViewDelegate m_collectionViewDelegate;
    public CollectionView collectionView;
    /// <summary>
    /// Templates set by SetupCollectionView; Instantiate clones them whenever the view has no
    /// reusable cell with their reuse identifier.
    /// </summary>
    public GNBaseCollectionViewCell cellPrefab;
    public GNBaseCollectionViewHeaderCell headerCellPrefab;
    /// <summary>
    /// Counts the cells this controller builds; it is pre-incremented, so the first name ends in 1
    /// and each name is distinct.
    /// </summary>
    public int m_numInstancesCreated;

    public GNCollectionViewDelegate collectionViewDelegate {
        get { return m_collectionViewDelegate; }
        set { m_collectionViewDelegate = value; }
    }

    virtual public void SetupCollectionView(float x, float y, float width, float height) {
        // The view is anchored and pivoted at the top-left, where downward offsets are negative,
        // so y is forced negative whatever its sign: 100 and -100 both become -100.
        y = Mathf.Abs(y) * -1;

        Canvas canvas = UIKit.GetCanvas("Canvas");

        GameObject collectionViewGO = GameObject.Instantiate(Resources.Load("CollectionView")) as GameObject;
        collectionViewGO.name = "CollectionView";
        collectionViewGO.transform.SetParent(canvas.transform);
        // FadeCollectionInOut reads the CanvasGroup added here, so fading works only on views
        // built by this method.
        collectionViewGO.AddComponent<CanvasGroup>();

        // These instances are the templates cloned in GetCellForCollectionViewAtIndexPath.
        GameObject cellGO = GameObject.Instantiate(Resources.Load("GNBaseCollectionViewCellPrefab")) as GameObject;
        GameObject headerCellGO = GameObject.Instantiate(Resources.Load("GNBaseCollectionViewHeaderCellPrefab")) as GameObject;

        // The view's first child is sized to the full width and height and pinned top-left at zero
        // offset inside it.
        var rect = collectionViewGO.transform.GetChild(0).GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, height);
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(0, 1);
        rect.pivot = new Vector2(0, 1);
        rect.anchoredPosition = new Vector3(0, 0, 0);

        collectionView = collectionViewGO.GetComponent<CollectionView>();
        cellPrefab = cellGO.GetComponent<GNBaseCollectionViewCell>();
        headerCellPrefab = headerCellGO.GetComponent<GNBaseCollectionViewHeaderCell>();

        collectionView.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
        collectionView.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
        collectionView.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
        collectionView.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, 0);
        collectionView.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        collectionView.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // From here on, the view calls back into this object for counts, sizes and cells.
        collectionView.dataSource = this;
        collectionView.controller = this;
        collectionView.GetComponentInChildren<HorizontalLayoutGroup>().GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
    }

    void Awake() {
    }

    /// <summary>
    /// Walks the sections, adding each one's row count until the next section would pass row. With
    /// the default 3 rows per section, row 7 passes sections 0 and 1 (6 rows in all) and yields
    /// section 2, row 1. The section count is not consulted here.
    /// </summary>
    public IndexPath GetIndexPathInCollectionViewForRow(CollectionView collectionView, int row) {
        int section = 0;
        int runningTotalRows = 0;

        while (runningTotalRows + GetNumberOfRowsForCollectionViewInSection(collectionView, section) <= row) {
            runningTotalRows += GetNumberOfRowsForCollectionViewInSection(collectionView, section);
            section++;
        }

        int rowInSection = row - runningTotalRows;

        IndexPath indexPath = new IndexPath(section, rowInSection);
        return indexPath;
    }

    /// <summary>
    /// Inverse of the mapping above: it sums the rows of all earlier sections, then adds the row.
    /// With the defaults, section 2, row 1 gives 3 + 3 + 1 = 7. Section 0 skips the loop and
    /// returns the row unchanged.
    /// </summary>
    public int GetRowInCollectionViewForIndexPath(CollectionView collectionView, IndexPath indexPath) {
        int row = 0;

        for (int i = 0; i <= indexPath.section - 1; i++) {
            row += GetNumberOfRowsForCollectionViewInSection(collectionView, i);
        }

        row += indexPath.row;

        return row;
    }

    /// <summary>
    /// The defaults are 10 sections of 3 rows each. Subclasses override these counts, and every row
    /// mapping in this class follows them.
    /// </summary>
    virtual public int GetNumberOfSectionsForCollectionView(CollectionView collectionView) {
        return 10;
    }

    virtual public int GetNumberOfRowsForCollectionViewInSection(CollectionView collectionView, int section) {
        return 3;
    }

    /// <summary>
    /// Total flat row count, summed over every section.
    /// </summary>
    public int GetNumberOfRowsForCollectionView(CollectionView collectionView) {
        int totalRows = 0;

        for (int i = 0; i < GetNumberOfSectionsForCollectionView(collectionView); i++) {
            totalRows += GetNumberOfRowsForCollectionViewInSection(collectionView, i);
        }

        return totalRows;
    }

    /// <summary>
    /// Row 0 of each section is the header and gets 88; other rows get 44. The height method below
    /// uses the same rule, matching the header/cell split in GetCellForCollectionViewAtIndexPath.
    /// </summary>
    virtual public float GetWidthForRowInCollectionView(CollectionView collectionView, int row) {
        var ip = GetIndexPathInCollectionViewForRow(collectionView, row);

        if (ip.row == 0) {
            return 88;
        }

        return 44;
    }

    virtual public float GetHeightForRowInCollectionView(CollectionView collectionView, int row) {
        var ip = GetIndexPathInCollectionViewForRow(collectionView, row);

        if (ip.row == 0) {
            return 88;
        }

        return 44;
    }

    public CollectionViewCell GetCellForRowInCollectionView(CollectionView collectionView, int row) {
        IndexPath indexPath = GetIndexPathInCollectionViewForRow(collectionView, row);

        return GetCellForCollectionViewAtIndexPath(collectionView, indexPath);
    }

    virtual public CollectionViewCell GetCellForCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {
        if (indexPath.row == 0) {
            // Header cells and standard cells are reused separately by their templates' reuse
            // identifiers. The as cast yields null when nothing of that type is available, and
            // that null triggers building a new cell.
            GNBaseCollectionViewHeaderCell headerCell = collectionView.GetReusableCell(headerCellPrefab.reuseIdentifier) as GNBaseCollectionViewHeaderCell;

            if (headerCell == null) {
                // The label and icon are added only when a header is built, so a reused header
                // keeps the section number it was built with.
                headerCell = Instantiate(headerCellPrefab);
                headerCell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                // The label is half the screen wide and 88 high, the same as a header row's
                // height.
                Text headerLabel = UIKit.addLabel(0, 0, Screen.width / 2, 88, headerCell.transform);
                headerLabel.name = "HeaderLabel";
                headerLabel.text = "Header " + indexPath.section;
                headerLabel.fontSize = 150;

                Image headerIcon = UIKit.addImage(0, 0, 20, 20, headerCell.transform);
                headerIcon.sprite = Resources.Load<Sprite>("tresuunak");
            }

            return headerCell;
        } else {
            GNBaseCollectionViewCell cell = collectionView.GetReusableCell(cellPrefab.reuseIdentifier) as GNBaseCollectionViewCell;

            if (cell == null) {
                cell = Instantiate(cellPrefab);
                cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);

                // The outline and label stretching happen once per new cell, and the outline width
                // comes from the index path the cell was first built for.
                addOutline(cell, indexPath);
                resizeCell(cell);
            }

            // The texts are set on every call, so a reused cell shows its new position.
            cell.title.text = "Row " + indexPath.row;
            cell.subtitle.text = "Section " + indexPath.section;

            // A reused cell still carries the listener from its previous position. Clearing it
            // first leaves a single handler that reports the current indexPath.
            cell.GetComponent<Button>().onClick.RemoveAllListeners();
            cell.GetComponent<Button>().onClick.AddListener( () => {
                didSelectRowInCollectionViewAtIndexPath(collectionView, indexPath);
                CellTapped(cell);
            });

            return cell;
        }
    }

    /// <summary>
    /// Plays the blip and forwards the selection to the delegate when one is set; with a null
    /// delegate it only plays the blip.
    /// </summary>
    virtual public void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath) {
        AppDelegate.Instance.audioBlip();

        if (m_collectionViewDelegate != null) {
            m_collectionViewDelegate.didSelectRowInCollectionViewAtIndexPath(collectionView, indexPath);
        }
    }

    /// <summary>
    /// Sets the cell background to the glow colour, then fades it to translucent black over 0.25
    /// seconds.
    /// </summary>
    public void CellTapped(GNBaseCollectionViewCell cell) {
        Color oldColor = cell.GetComponent<Image>().color;
        
        cell.GetComponent<Image>().color = GNConstants.GNColorBlueGlow;
        StartCoroutine( FadeCellColor(cell.GetComponent<Image>(), new Color(0f, 0f, 0f, 0.3f), 0.25f) );
        AppDelegate.Instance.audioBlip();
    }

    /// <summary>
    /// Steps the image colour each frame for duration seconds using Time.deltaTime, then sets it
    /// exactly to target, so the end state is the target however the frames fall.
    /// </summary>
    IEnumerator FadeCellColor(Image image, Color target, float duration) {
        float totalChangeR = target.r - image.color.r;
        float totalChangeG = target.g - image.color.g;
        float totalChangeB = target.b - image.color.b;
        float totalChangeA = target.a - image.color.a;

        float changePerSecond = totalChangeA / duration;

        float totalTime = 0;

        while (totalTime < duration) {
            totalTime += Time.deltaTime;
            float increment = -1 * Time.deltaTime * changePerSecond;
            image.color = new Color(image.color.r + (increment*totalChangeR), image.color.g + (increment*totalChangeG), image.color.b + (increment*totalChangeB), image.color.a + (increment*totalChangeA));
            yield return new WaitForEndOfFrame();
        }

        image.color = target;
    }

    public void FadeCollectionIn(float duration = 0.25f, float delay = 0.25f) {
        StartCoroutine( FadeCollectionInOut(duration, delay, true) );
    }

    public void FadeCollectionOut(float duration = 0.25f, float delay = 0.25f) {
        StartCoroutine( FadeCollectionInOut(duration, delay, false) );
    }

    /// <summary>
    /// Sets the starting alpha, waits delay seconds, then moves alpha by deltaTime/duration each
    /// frame toward the end value. A duration of 0.25 gives 4 per second, about 0.067 per frame at
    /// 60 frames per second. The final alpha is set exactly after the loop; with duration 0 the
    /// loop is skipped and alpha jumps straight to it.
    /// </summary>
    IEnumerator FadeCollectionInOut(float duration, float delay, bool fadeIn) {
        if (fadeIn == true) {
            collectionView.gameObject.GetComponent<CanvasGroup>().alpha = 0.0F;
        } else {
            collectionView.gameObject.GetComponent<CanvasGroup>().alpha = 1.0F;
        }

        yield return new WaitForSeconds(delay);

        float changePerSecond = 1.0f / duration;

        float totalTime = 0;

        while (totalTime < duration) {
            totalTime += Time.deltaTime;
            float increment = Time.deltaTime * changePerSecond;
            collectionView.gameObject.GetComponent<CanvasGroup>().alpha += fadeIn ? increment : -increment;
            yield return new WaitForEndOfFrame();
        }

        if (fadeIn == true) {
            collectionView.gameObject.GetComponent<CanvasGroup>().alpha = 1.0F;
        } else {
            collectionView.gameObject.GetComponent<CanvasGroup>().alpha = 0.0F;
            // Fading out destroys the view's GameObject, so collectionView refers to a destroyed
            // object until SetupCollectionView builds another.
            Destroy(collectionView.gameObject);
        }
    }

    /// <summary>
    /// Adds four strips, each borderWidth thick, in the glow colour around the cell. Their width
    /// comes from the row's width and their height from the collection view's height.
    /// </summary>
    public void addOutline(GNBaseCollectionViewCell cell, IndexPath indexPath, int borderWidth = 1) {
        // Nothing is added when HasChildWithTag reports an "Outline-Top" child on the cell.
        if (cell.gameObject.HasChildWithTag("Outline-Top") == false) {
            var w = GetWidthForRowInCollectionView(collectionView, GetRowInCollectionViewForIndexPath(collectionView, indexPath));
            var h = collectionView.gameObject.height();

            // top
            GameObject topOutline = new GameObject("Outline-Top");
            topOutline.transform.SetParent(cell.gameObject.transform);
            topOutline.AddComponent<RectTransform>();
            UIKit.setToCGRect(new CGRect(0, 0, w, borderWidth), topOutline.transform);

            // right
            GameObject rightOutline = new GameObject("Outline-Right");
            rightOutline.transform.SetParent(cell.gameObject.transform);
            rightOutline.AddComponent<RectTransform>();
            // Y runs downward as negative numbers: with w 44, h 200 and borderWidth 1, the right
            // strip sits at x 43 and the bottom strip at y -199.
            UIKit.setToCGRect(new CGRect(w - borderWidth, 0, borderWidth, 1 * h), rightOutline.transform);

            // bottom
            GameObject bottomOutline = new GameObject("Outline-Bottom");
            bottomOutline.transform.SetParent(cell.gameObject.transform);
            bottomOutline.AddComponent<RectTransform>();
            UIKit.setToCGRect(new CGRect(0, -1 * h + borderWidth, w, borderWidth), bottomOutline.transform);

            // left
            GameObject leftOutline = new GameObject("Outline-Left");
            leftOutline.transform.SetParent(cell.gameObject.transform);
            leftOutline.AddComponent<RectTransform>();
            UIKit.setToCGRect(new CGRect(0, 0, borderWidth, 1 * h), leftOutline.transform);

            Image top = topOutline.AddComponent<Image>();
            Image right = rightOutline.AddComponent<Image>();
            Image bottom = bottomOutline.AddComponent<Image>();
            Image left = leftOutline.AddComponent<Image>();

            top.color = GNConstants.GNColorBlueGlow;
            right.color = GNConstants.GNColorBlueGlow;
            bottom.color = GNConstants.GNColorBlueGlow;
            left.color = GNConstants.GNColorBlueGlow;
        }
    }

    /// <summary>
    /// Keeps each label's position and height and stretches it to the collection view's right edge:
    /// a 300-wide view and a title at x 10 give a title 290 wide.
    /// </summary>
    public void resizeCell(GNBaseCollectionViewCell cell) {
        var cv = collectionView.GetComponent<RectTransform>();
        var title = cell.title.GetComponent<RectTransform>();
        var subtitle = cell.subtitle.GetComponent<RectTransform>();
        
        UIKit.setToCGRect(new CGRect(title.anchoredPosition.x, title.anchoredPosition.y, cv.sizeDelta.x-title.anchoredPosition.x, title.sizeDelta.y), cell.title.transform);
        UIKit.setToCGRect(new CGRect(subtitle.anchoredPosition.x, subtitle.anchoredPosition.y, cv.sizeDelta.x-subtitle.anchoredPosition.x, subtitle.sizeDelta.y), cell.subtitle.transform);
    }
}
