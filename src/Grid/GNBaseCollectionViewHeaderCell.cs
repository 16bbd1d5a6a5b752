/*
 * Header cell whose NotifyBecameVisible only increments a private counter.
 */
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class GNBaseCollectionViewHeaderCell : CollectionViewCell {
    private int m_numTimesBecameVisible = 0;

    public void NotifyBecameVisible() {
        m_numTimesBecameVisible++;
    }
}
