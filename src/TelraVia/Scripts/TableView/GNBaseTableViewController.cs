/*
 * Acts as the data source for a TableView and maps the view's flat row numbers to section and row
 * index paths. SetupTableView instantiates the table under the Canvas, places it and registers
 * this object as its dataSource. The TableView then asks for counts, heights and cells by flat
 * row, and these are translated into IndexPath calls that subclasses override. Row 0 of each
 * section uses the header prefab, the other rows use the cell prefab, and both are reused through
 * the table's identifiers. The tap highlight, fades, outlines and resizing all depend on tableView
 * having been set by SetupTableView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class GNBaseTableViewController : MonoBehaviour, ITableViewDataSource {

	/// <summary>
	/// This receives the selections forwarded by didSelectRowInTableViewAtIndexPath and may be
	/// null.
	/// </summary>
	public GNTableViewDelegate m_tableViewDelegate;
	public TableView tableView;
	public GNBaseTableViewCell cellPrefab;
	public GNBaseTableViewHeaderCell headerCellPrefab;
	/// <summary>
	/// A counter shared by headers and cells, used only to give each new instance a distinct name.
	/// </summary>
	public int m_numInstancesCreated;

	public GNTableViewDelegate tableViewDelegate {
		get {
			return m_tableViewDelegate;
		}
		set {
			m_tableViewDelegate = value;
		}
	}

	/*---------------------------------------------*
	 * Local functions
	 *---------------------------------------------*/
	public virtual void SetupTableView(float x, float y, float width, float height){
		// This forces y to zero or below: with a top-left anchor and pivot, the table sits |y|
		// below the canvas top whether 50 or -50 is passed.
		y = Mathf.Abs(y)*-1;

		//Get the canvas where we're going to add the table
		Canvas mainCanvas = UIKit.GetCanvas("Canvas");
		GameObject tableViewObj = Instantiate(Resources.Load("TableView")) as GameObject;
		tableViewObj.GetComponent<TableView> ().controller = this;
		tableViewObj.name = "TableView";
		tableViewObj.transform.SetParent (mainCanvas.transform);
		// FadeTableInOut reads this CanvasGroup, so the fades only work on a table built here.
		tableViewObj.AddComponent<CanvasGroup> ();

		//these do nothing on their own, I use them to store some default dimensions
		GameObject cellPrefabObj = Instantiate(Resources.Load("GNBaseTableViewCellPrefab")) as GameObject;
		GameObject cellHeaderPrefabObj = Instantiate(Resources.Load("GNBaseTableViewHeaderCellPrefab")) as GameObject;

		// The first child is taken as the scroll content; pinning it top-left at the table's size
		// makes the content grow downward from the top.
		RectTransform contentRect = tableViewObj.transform.GetChild (0).GetComponent<RectTransform> ();
		contentRect.sizeDelta = new Vector2 (width, height);
		contentRect.anchorMin = new Vector2 (0, 1);
		contentRect.anchorMax = new Vector2 (0, 1);
		contentRect.pivot = new Vector2 (0, 1);
		contentRect.anchoredPosition = new Vector3 (0, 0, 0);

		tableView = tableViewObj.GetComponent<TableView> ();
		cellPrefab = cellPrefabObj.GetComponent<GNBaseTableViewCell> ();
		headerCellPrefab = cellHeaderPrefabObj.GetComponent<GNBaseTableViewHeaderCell> ();

		tableView.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 1);
		tableView.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 1);
		tableView.GetComponent<RectTransform> ().pivot = new Vector2 (0, 1);
		tableView.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (x, y, 0);
		tableView.GetComponent<RectTransform>().sizeDelta = new Vector2(width,height);
		tableView.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		tableView.dataSource = this;
	}

	void Awake()
	{
	}

	public IndexPath GetIndexPathInTableViewForRow(TableView tableView, int row){
		int section=0;
		int previousSectionsRows = 0;
		// This walks through the sections, adding up each section's rows until the target row
		// falls inside one, and sections with zero rows are skipped. With the default of 3 rows
		// per section, row 7 passes sections 0 and 1 (6 rows) and lands in section 2, row 1.
		while ((previousSectionsRows + GetNumberOfRowsForTableViewInSection (tableView, section)) <= row) {
			previousSectionsRows += GetNumberOfRowsForTableViewInSection(tableView, section);
			section++;
		}
		int rowInSection = row - previousSectionsRows;
		IndexPath indexPath = new IndexPath (section, rowInSection);
		return indexPath;
	}

	public int GetRowInTableViewForIndexPath(TableView tableView, IndexPath indexPath){
		int totalRows = 0;
		// This is the inverse of GetIndexPathInTableViewForRow: the rows of all earlier sections
		// plus the row itself, so section 2, row 1 gives 3+3+1 = 7 with the defaults.
		for (int x = 0; x <= indexPath.section - 1; x++) {
			totalRows += GetNumberOfRowsForTableViewInSection (tableView, x);
		}
		totalRows += indexPath.row;
		return totalRows;
	}

	public virtual int GetNumberOfSectionsForTableView(TableView tableView){
		// The defaults of 10 sections with 3 rows each make 30 rows; subclasses override these
		// counts.
		return 10;
	}

	public virtual int GetNumberOfRowsForTableViewInSection(TableView tableView, int section){
		return 3;
	}

	public int GetNumberOfRowsForTableView(TableView tableView){
		int numRows = 0;
		for (int x = 0; x < GetNumberOfSectionsForTableView (tableView); x++) {
			numRows += GetNumberOfRowsForTableViewInSection (tableView, x);
		}
		return numRows;
	}

	public virtual float GetHeightForRowInTableView(TableView tableView, int row){
		IndexPath indexPath = GetIndexPathInTableViewForRow (tableView, row);
		return GetHeightForIndexPathInTableView (tableView, indexPath);
	}

	public virtual float GetHeightForIndexPathInTableView(TableView tableView, IndexPath indexPath){
		// Row 0 of each section is the header, so it is 88 high against 44 for ordinary rows,
		// matching the header choice in GetCellForTableViewAtIndexPath.
		if (indexPath.row == 0) {
			return 88f;
		}
		return 44f;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row){
		IndexPath indexPath = GetIndexPathInTableViewForRow (tableView, row);
		return GetCellForTableViewAtIndexPath (tableView, indexPath);
	}

	public virtual TableViewCell GetCellForTableViewAtIndexPath(TableView tableView, IndexPath indexPath){
		if (indexPath.row==0) {
			// Headers are reused or instantiated but get neither resizeCell nor a click listener,
			// so tapping a header triggers nothing here.
			var headerCell = tableView.GetReusableCell (headerCellPrefab.reuseIdentifier) as GNBaseTableViewHeaderCell;
			if (headerCell == null) {
				headerCell = GameObject.Instantiate<GNBaseTableViewHeaderCell> (headerCellPrefab);
				headerCell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
			}
			return headerCell;
		} else {
			var cell = tableView.GetReusableCell (cellPrefab.reuseIdentifier) as GNBaseTableViewCell;
			if (cell == null) {
				cell = GameObject.Instantiate <GNBaseTableViewCell> (cellPrefab);
				cell.name = "VisibleCounterCellInstance_" + (++m_numInstancesCreated);
				resizeCell (cell);
			}
			// A reused cell still carries the listener for the index path it showed before;
			// clearing it first keeps one tap from reporting both the old row and the new one.
			cell.gameObject.GetComponent<Button> ().onClick.RemoveAllListeners();
			cell.gameObject.GetComponent<Button> ().onClick.AddListener (() => {
				// The lambda captures this call's indexPath and cell, so a tap reports the row the
				// cell was last set up for and then plays the highlight.
				didSelectRowInTableViewAtIndexPath (tableView, indexPath);
				CellTapped (cell);
			});
			return cell;
		}
	}

	public virtual void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath){
		// The blip plays on every selection, even when no delegate is set.
		AppDelegate.Instance.audioBlip ();
		//implement in subclasses
		if (m_tableViewDelegate != null) {
			m_tableViewDelegate.didSelectRowInTableViewAtIndexPath (tableView, indexPath);
		}
	}

	/*---------------------------------------------*
	 * Utility functions
	 *---------------------------------------------*/
	public CGRect GetRectForRowAtIndexPath(TableView tableView, IndexPath indexPath){
		//get index for row
		int row = GetRowInTableViewForIndexPath (tableView, indexPath);

		//based on row, figure out rect
		float yPosition = 0;
		// This adds up the heights of all rows above the target, with downward as negative: with
		// the defaults, index path (1,0) is row 3, so y is the table top minus 88+44+44 = 176.
		for (int x=0; x < GetNumberOfRowsForTableView(tableView); x++) { 
			if (x == row)
				break;
			yPosition -= GetHeightForRowInTableView (tableView, x);
		}

		// The rect spans the table's full width from its left edge, and its height comes from the
		// index path's own row.
		return new CGRect (tableView.gameObject.left (), tableView.gameObject.top () + yPosition, tableView.gameObject.width(), GetHeightForIndexPathInTableView(tableView, indexPath));
	}

	/*---------------------------------------------*
	 * Cell animations
	 *---------------------------------------------*/

	/**
	 * This is a prototype of a potential full cell animation. Use as a base.
	 */
	public void CellTapped(GNBaseTableViewCell cell){
		Color previousColor = cell.GetComponent<Image> ().color;
		// The cell turns blue glow at once, then fades to fully transparent over 0.25 seconds.
		cell.GetComponent<Image> ().color = GNConstants.GNColorBlueGlow;

		StartCoroutine (FadeCellColor (cell.GetComponent<Image> (), new Color(0,0,0,0), 0.25f));
	}

	IEnumerator FadeCellColor(Image image, Color target, float duration)
	{
		float totalTime = 0.0f;

		//determine change per second
		float totalChangeR = target.r - image.color.r;
		float totalChangeG = target.g - image.color.g;
		float totalChangeB = target.b - image.color.b;
		float totalChangeA =  target.a - image.color.a;
		float changePerSecond = totalChangeA/duration;

		while(totalTime < duration)
		{
			totalTime += Time.deltaTime;
			float increment = -1 * Time.deltaTime * changePerSecond;
			image.color = new Color (image.color.r + (increment*totalChangeR), image.color.g + (increment*totalChangeG), image.color.b + (increment*totalChangeB), image.color.a + (increment*totalChangeA));
			yield return new WaitForEndOfFrame();
		}

		// This snaps the colour to target, so the end result does not depend on frame timing; with
		// a zero duration the loop never runs and only this line applies.
		image.color = target;
	}

	public void FadeTableIn(float duration = 0.25f, float delay = 0.25f){
		StartCoroutine (FadeTableInOut (duration, delay, true));
	}

	public void FadeTableOut(float duration = 0.25f, float delay = 0.25f){
		StartCoroutine (FadeTableInOut (duration, delay, false));
	}

	IEnumerator FadeTableInOut(float duration, float delay, bool fadeIn){
		if (fadeIn) {
			// Alpha is set to the starting end of the fade before the delay, so during the delay
			// the table is either hidden (fade in) or fully shown.
			tableView.gameObject.GetComponent<CanvasGroup> ().alpha = 0f;
		} else {
			tableView.gameObject.GetComponent<CanvasGroup> ().alpha = 1f;
		}

		yield return new WaitForSeconds (delay);

		//determine change per second
		float changePerSecond = 1f/duration;

		float totalTime = 0.0f;

		// Each frame moves alpha by the frame time divided by the duration; a 0.25 s fade at 60
		// fps steps about 0.067 per frame, and any overshoot is clamped after the loop.
		while(totalTime < duration)
		{
			totalTime += Time.deltaTime;
			float increment = Time.deltaTime * changePerSecond;
			tableView.gameObject.GetComponent<CanvasGroup> ().alpha += fadeIn ? increment : -increment;
			yield return new WaitForEndOfFrame();
		}

		if (fadeIn) {
			tableView.gameObject.GetComponent<CanvasGroup> ().alpha = 1f;
		} else {
			tableView.gameObject.GetComponent<CanvasGroup> ().alpha = 0f;
			// Fading out destroys the whole table GameObject, so SetupTableView must run again
			// before the table or another fade is used.
			Destroy (tableView.gameObject);
		}
	}

	/*---------------------------------------------*
	 * Cell outline
	 *---------------------------------------------*/

	public void addOutline(GNBaseTableViewCell cell, IndexPath indexPath, int borderWidth = 1){
		// The outline is built only when HasChildWithTag finds no Outline-Top child on the cell.
		if (!cell.gameObject.HasChildWithTag ("Outline-Top")) {
			float width = tableView.gameObject.width ();
			// The height comes from the row's index path through the flat-row lookup, so with the
			// defaults header rows get 88 and the others 44.
			float height = GetHeightForRowInTableView (tableView, GetRowInTableViewForIndexPath (tableView, indexPath));

			GameObject outlineTopLine = new GameObject ("Outline-Top");
			outlineTopLine.transform.SetParent (cell.gameObject.transform);
			outlineTopLine.AddComponent<RectTransform> ();
			UIKit.setToCGRect (new CGRect(0,0,width,borderWidth), outlineTopLine.transform);

			GameObject outlineRightLine = new GameObject ("Outline-Right");
			outlineRightLine.transform.SetParent (cell.gameObject.transform);
			outlineRightLine.AddComponent<RectTransform> ();
			UIKit.setToCGRect (new CGRect(width-borderWidth,0,borderWidth,1*height), outlineRightLine.transform);

			GameObject outlineBottomLine = new GameObject ("Outline-Bottom");
			outlineBottomLine.transform.SetParent (cell.gameObject.transform);
			outlineBottomLine.AddComponent<RectTransform> ();
			// The strips sit inside the cell, with downward y as negative: for height 44 and
			// border 1, the bottom strip is at y -43 and the right strip at x width-1.
			UIKit.setToCGRect (new CGRect(0,-1*height+borderWidth,width,borderWidth), outlineBottomLine.transform);

			GameObject outlineLeftLine = new GameObject ("Outline-Left");
			outlineLeftLine.transform.SetParent (cell.gameObject.transform);
			outlineLeftLine.AddComponent<RectTransform> ();
			UIKit.setToCGRect (new CGRect(0,0,borderWidth,1*height), outlineLeftLine.transform);

			Image outlineTop = outlineTopLine.AddComponent<Image> ();
			Image outlineRight = outlineRightLine.AddComponent<Image> ();
			Image outlineBottom = outlineBottomLine.AddComponent<Image> ();
			Image outlineLeft = outlineLeftLine.AddComponent<Image> ();

			outlineTop.color = GNConstants.GNColorBlueGlow;
			outlineRight.color = GNConstants.GNColorBlueGlow;
			outlineBottom.color = GNConstants.GNColorBlueGlow;
			outlineLeft.color = GNConstants.GNColorBlueGlow;
		}
	}

	/*---------------------------------------------*
	 * Other
	 *---------------------------------------------*/
	public void resizeCell(GNBaseTableViewCell cell){
		// Title and subtitle keep their x, y and height but are stretched to reach the table's
		// right edge: a title at x 20 in a 400-wide table becomes 380 wide. Only newly
		// instantiated non-header cells are passed here.
		RectTransform tableRect = tableView.GetComponent<RectTransform>();
		RectTransform titleRect = cell.title.GetComponent<RectTransform>();
		RectTransform subtitleRect = cell.subtitle.GetComponent<RectTransform>();

		UIKit.setToCGRect (new CGRect (titleRect.anchoredPosition.x, titleRect.anchoredPosition.y, tableRect.sizeDelta.x-titleRect.anchoredPosition.x, titleRect.sizeDelta.y), cell.title.transform);
		UIKit.setToCGRect (new CGRect (subtitleRect.anchoredPosition.x, subtitleRect.anchoredPosition.y, tableRect.sizeDelta.x-subtitleRect.anchoredPosition.x, subtitleRect.sizeDelta.y), cell.subtitle.transform);

	}
}
