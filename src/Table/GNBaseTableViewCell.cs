/*
 * Table cell holding title, subtitle, icon and background references and a public visibility
 * counter. SetIcon swaps the cell's icon and lays its labels out around it.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class GNBaseTableViewCell : TableViewCell  {
    public Text title;
    public Text subtitle;
    public Image icon;
    public Image background;

    public int m_numTimesBecameVisible = 0;

    public void NotifyBecameVisible() {
        m_numTimesBecameVisible++;
    }

    public void SetIcon(Sprite sprite) {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        var cellWidth = rt.sizeDelta.x;
        var cellHeight = rt.sizeDelta.y;
        
        var oldIcon = gameObject.transform.Find("Icon");

        if (oldIcon != null) {
            // Any earlier "Icon" child is removed at once rather than at frame end, so only the
            // new one carries that name.
            GameObject.DestroyImmediate(oldIcon.gameObject);
        }

        if (sprite != null) {
            GameObject iconGameObject = new GameObject();
            iconGameObject.name = "Icon";
            iconGameObject.transform.SetParent(gameObject.transform);
            icon = iconGameObject.AddComponent<Image>();
            icon.preserveAspect = true;
            icon.sprite = sprite;
            // The icon is square and inset 5 from the cell's height, and the labels then start at
            // x equal to the cell height. For example, a 300×60 cell gives a 50×50 icon and labels
            // 230 wide at x 60.
            UIKit.setToCGRect(new CGRect(5, 5, rt.sizeDelta.y-10, rt.sizeDelta.y-10), icon.transform);
            UIKit.setToCGRect(new CGRect(cellHeight, 5, cellWidth - cellHeight-10, title.GetComponent<RectTransform>().sizeDelta.y), title.transform);
            UIKit.setToCGRect(new CGRect(cellHeight, 22, cellWidth - cellHeight-10, subtitle.GetComponent<RectTransform>().sizeDelta.y), subtitle.transform);
        } else {
            // Without a sprite, the labels take the full width less a 10 margin on each side, so a
            // 300-wide cell gives labels 280 wide.
            UIKit.setToCGRect(new CGRect(10, 5, cellWidth-20, title.GetComponent<RectTransform>().sizeDelta.y), title.transform);
            UIKit.setToCGRect(new CGRect(10, 22, cellWidth-20, subtitle.GetComponent<RectTransform>().sizeDelta.y), subtitle.transform);
        }
    }
}
