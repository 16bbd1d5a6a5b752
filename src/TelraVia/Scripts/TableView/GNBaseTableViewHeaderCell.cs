/*
 * A header cell type that adds only a private count of the calls to NotifyBecameVisible.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

public class GNBaseTableViewHeaderCell : TableViewCell {

	private int m_numTimesBecameVisible = 0;

	/*---------------------------------------------*
	 * Local function
	 *---------------------------------------------*/
	public void NotifyBecameVisible(){
		++m_numTimesBecameVisible;
	}

}
