using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft {
    // Horizontal twin of TableView: cells laid out left to right under the first child (the content).
    // Every row is built; a reload destroys the old cells, so there is never a cell to reuse.
    public class CollectionView : MonoBehaviour {
        public MonoBehaviour controller;

        private CollectionViewDataSource m_dataSource;
        private bool m_requiresReload;
        private List<CollectionViewCell> m_cells = new List<CollectionViewCell>();

        public CollectionViewDataSource dataSource {
            get { return m_dataSource; }
            set {
                m_dataSource = value;
                m_requiresReload = true;
            }
        }

        RectTransform content {
            get {
                if (transform.childCount == 0) {
                    return null;
                }
                return transform.GetChild(0) as RectTransform;
            }
        }

        public CollectionViewCell GetReusableCell(string reuseIdentifier) {
            return null;
        }

        public void ReloadData() {
            m_requiresReload = false;

            foreach (CollectionViewCell old in m_cells) {
                if (old != null) {
                    old.gameObject.SetActive(false);
                    Destroy(old.gameObject);
                }
            }
            m_cells.Clear();

            RectTransform parent = content;
            if (m_dataSource == null || parent == null) {
                return;
            }

            float left = 0;
            int rows = m_dataSource.GetNumberOfRowsForCollectionView(this);

            for (int row = 0; row < rows; row++) {
                float width = m_dataSource.GetWidthForRowInCollectionView(this, row);
                float height = m_dataSource.GetHeightForRowInCollectionView(this, row);
                CollectionViewCell cell = m_dataSource.GetCellForRowInCollectionView(this, row);

                if (cell != null) {
                    cell.transform.SetParent(parent, false);
                    RectTransform rect = (RectTransform)cell.transform;
                    rect.anchorMin = new Vector2(0, 1);
                    rect.anchorMax = new Vector2(0, 1);
                    rect.pivot = new Vector2(0, 1);
                    rect.sizeDelta = new Vector2(width, height);
                    rect.anchoredPosition = new Vector2(left, 0);
                    cell.gameObject.SetActive(true);
                    m_cells.Add(cell);
                }

                left += width;
            }

            parent.sizeDelta = new Vector2(left, ((RectTransform)transform).rect.height);
            scrollX = scrollX;
        }

        // Distance scrolled right from the first cell, within 0..scrollableWidth.
        public float scrollX {
            get {
                RectTransform c = content;
                return c == null ? 0 : -c.anchoredPosition.x;
            }
            set {
                RectTransform c = content;
                if (c == null) {
                    return;
                }
                float x = Mathf.Max(0, Mathf.Min(value, scrollableWidth));
                c.anchoredPosition = new Vector2(-x, c.anchoredPosition.y);
            }
        }

        public float scrollableWidth {
            get {
                RectTransform c = content;
                return c == null ? 0 : Mathf.Max(0, c.rect.width - ((RectTransform)transform).rect.width);
            }
        }

        void Start() {
            if (m_requiresReload && m_dataSource != null) {
                ReloadData();
            }
        }

        void Update() {
            if (m_requiresReload && m_dataSource != null) {
                ReloadData();
            }
        }
    }
}
