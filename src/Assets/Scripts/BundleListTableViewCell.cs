/*
 * A table cell type that adds a completionLabel text field to the base cell.
 */
using UnityEngine;
using UnityEngine.UI;


public class BundleListTableViewCell : GNBaseTableViewCell
{
	public Text completionLabel;

	void Start()
	{
	}

	public void setCompletionPercentage(double completionPercentage)
	{
	}
}
