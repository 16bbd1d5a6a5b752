/*
 * A cell for Tacticsoft collection views that holds references to its title, subtitle, icon and
 * background and counts how often it became visible. SetIcon swaps the icon and moves the two text
 * labels beside it, or across the full width when there is no icon.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Timers;
using Tacticsoft;

public class GNBaseCollectionViewCell: Tacticsoft.CollectionViewCell 
{
	public Text title;
	public Text subtitle;
	public Image icon;
	public Image background;
	/// <summary>
	/// Counts calls to NotifyBecameVisible. It starts at 0 and is never reset here.
	/// </summary>
	public int m_numTimesBecameVisible = 0;


    public void NotifyBecameVisible()
    {
        m_numTimesBecameVisible++;
    }

    public void SetIcon(Sprite sprite)
    {
        RectTransform RectTransform = this.gameObject.GetComponent<RectTransform>();
        float width = RectTransform.sizeDelta.x;
        float height = RectTransform.sizeDelta.y;
        // The height is forced to 44 whatever the RectTransform says, so an icon is always 34x34
        // at (5,5) and the labels start at x 44. The width still comes from sizeDelta.
        height = 44f;
        if(icon != null)
        {
            // The previous icon object is destroyed first, so repeated calls replace the icon
            // instead of stacking new ones. Passing null only removes it and widens the labels.
            GameObject.Destroy(this.icon.gameObject);
        }

        if(sprite != null)
        {
            this.icon = UIKit.addImage(5f, 5f, height - 10f, height - 10f, this.gameObject.transform);
            this.icon.sprite = sprite;
            this.icon.name = "Icon";

            UIKit.setToCGRect(new CGRect(height, 5, width - height - 10, title.GetComponent<RectTransform>().sizeDelta.y), title.transform);
            UIKit.setToCGRect(new CGRect(height, 22, width - height - 10, subtitle.GetComponent<RectTransform>().sizeDelta.y), subtitle.transform);

        }
        else
        {
            UIKit.setToCGRect(new CGRect(10, 5, width - 20, title.GetComponent<RectTransform>().sizeDelta.y), title.transform);
            UIKit.setToCGRect(new CGRect(10, 22, width - 20, subtitle.GetComponent<RectTransform>().sizeDelta.y), subtitle.transform);
        }



    }

}
