// Stand-in for Tacticsoft's TableView (TableView package, not available here), plus the project's own `controller`
// field. Differences from upstream: every row is built (no virtualisation, nothing is drawn anyway) and reloading
// destroys the old cell objects instead of pooling them, so GetReusableCell finds nothing and callers make new cells.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
	public class TableView : MonoBehaviour
	{
		private ITableViewDataSource m_dataSource;
		private bool m_requiresReload;
		private readonly List<TableViewCell> m_cells = new List<TableViewCell>();

		// Project-local: the GNBaseTableViewController that set the table up (its type lives in the game assembly).
		public MonoBehaviour controller;

		public ITableViewDataSource dataSource {
			get { return m_dataSource; }
			set { m_dataSource = value; m_requiresReload = true; }
		}

		// The rows' parent: the first child of the table object.
		private RectTransform content { get { return transform.childCount > 0 ? transform.GetChild(0) as RectTransform : null; } }

		public TableViewCell GetReusableCell(string reuseIdentifier) {
			return null;
		}

		public void ReloadData() {
			m_requiresReload = false;
			foreach (TableViewCell old in m_cells) {
				if (old == null) continue;
				old.gameObject.SetActive(false);
				Destroy(old.gameObject);
			}
			m_cells.Clear();
			RectTransform parent = content;
			if (m_dataSource == null || parent == null) return;

			float width = parent.rect.width;
			float top = 0f;
			int rows = m_dataSource.GetNumberOfRowsForTableView(this);
			for (int row = 0; row < rows; row++) {
				float height = m_dataSource.GetHeightForRowInTableView(this, row);
				TableViewCell cell = m_dataSource.GetCellForRowInTableView(this, row);
				if (cell == null) {
					top += height;
					continue;
				}
				cell.transform.SetParent(parent, false);
				RectTransform rect = (RectTransform)cell.transform;
				rect.anchorMin = new Vector2(0, 1);
				rect.anchorMax = new Vector2(0, 1);
				rect.pivot = new Vector2(0, 1);
				rect.sizeDelta = new Vector2(width, height);
				rect.anchoredPosition = new Vector2(0, -top);
				cell.gameObject.SetActive(true);
				m_cells.Add(cell);
				top += height;
			}
			parent.sizeDelta = new Vector2(parent.sizeDelta.x, top);
			scrollY = scrollY;
		}

		// Distance scrolled down from the top, within 0..scrollableHeight.
		public float scrollY {
			get { RectTransform c = content; return c == null ? 0f : c.anchoredPosition.y; }
			set {
				RectTransform c = content;
				if (c == null) return;
				float y = value < 0f ? 0f : (value > scrollableHeight ? scrollableHeight : value);
				c.anchoredPosition = new Vector2(c.anchoredPosition.x, y);
			}
		}

		public float scrollableHeight {
			get {
				RectTransform c = content;
				return c == null ? 0f : System.Math.Max(0f, c.rect.height - ((RectTransform)transform).rect.height);
			}
		}

		// Upstream reloads in Update, after every Start of the frame (the data source may fill its data in Start).
		void Update() {
			if (m_requiresReload && m_dataSource != null) ReloadData();
		}
	}
}
