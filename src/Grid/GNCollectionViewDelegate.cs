using Tacticsoft;

public interface GNCollectionViewDelegate {
    void didSelectRowInCollectionViewAtIndexPath(CollectionView collectionView, IndexPath indexPath);
}
