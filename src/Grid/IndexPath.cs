/// <summary>
/// Locates a cell by its section number and its row within that section.
/// </summary>
public struct IndexPath {
    public int section;
    public int row;

    public IndexPath(int section, int row) {
        this.section = section;
        this.row = row;
    }
}
