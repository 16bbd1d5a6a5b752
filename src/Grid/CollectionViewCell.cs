using UnityEngine;

namespace Tacticsoft {
    public class CollectionViewCell : MonoBehaviour {
        virtual public string reuseIdentifier {
            get { return GetType().Name; }
        }
    }
}
