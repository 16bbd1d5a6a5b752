using Tacticsoft;

public interface GNTableViewDelegate {
	void didSelectRowInTableViewAtIndexPath(TableView tableView, IndexPath indexPath);
}
