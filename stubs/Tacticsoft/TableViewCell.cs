// Stand-in for Tacticsoft's TableViewCell (TableView package, not available here): base class of table cells.
using UnityEngine;

namespace Tacticsoft
{
	public class TableViewCell : MonoBehaviour
	{
		// As upstream: cells of one class share an identifier.
		public virtual string reuseIdentifier { get { return GetType().Name; } }
	}
}
