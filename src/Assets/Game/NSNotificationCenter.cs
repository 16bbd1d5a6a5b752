// iOS-style notification post (names in GNConstants). No screen observes them: the screens refresh themselves every
// GNGameIncrementTimeInterval, so posting has nothing to deliver to.
public static class NSNotificationCenter {

	public static void postNotification(string name) {
	}
}
