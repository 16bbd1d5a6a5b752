namespace Tacticsoft {
    public interface CollectionViewDataSource {
        int GetNumberOfRowsForCollectionView(CollectionView collectionView);
        float GetWidthForRowInCollectionView(CollectionView collectionView, int row);
        float GetHeightForRowInCollectionView(CollectionView collectionView, int row);
        CollectionViewCell GetCellForRowInCollectionView(CollectionView collectionView, int row);
    }
}
