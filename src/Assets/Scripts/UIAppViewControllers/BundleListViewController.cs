/*
 * Builds a bundle table on start, fades it in and, when there are no saved games, highlights its
 * first row as a tutorial hint. The controller is also the table's delegate: picking an odd,
 * nonzero section loads a scene, and any click or scroll removes the tutorial popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using UnityEngine.SceneManagement;

public class BundleListViewController : MonoBehaviour, GNTableViewDelegate
{

	public Canvas mainCanvas;
	public GameObject bundleListTable;

	public BundleListViewController(){}

	void Start () {
		bundleListTable = new GameObject();
		bundleListTable.AddComponent<BundleListTableViewController>();
		bundleListTable.GetComponent<BundleListTableViewController>().SetupTableView(
			10.0f,
			0.0f,
			GNConstants.ScreenWidth()-20.0f,
			GNConstants.ScreenHeight()
		);
		// Without this, row taps never reach didSelectRowInTableViewAtIndexPath below.
		bundleListTable.GetComponent<BundleListTableViewController>().tableViewDelegate = this;
		StartCoroutine( UIKit.FadeIn(bundleListTable.GetComponent<BundleListTableViewController>().tableView.gameObject, 0.25f, 0.0f) );

		if( AppDelegate.Instance.savedGamesList().Count==0 ){
			//show tutorial highlight of first row
			CGRect firstRow = bundleListTable.GetComponent<BundleListTableViewController>().GetRectForRowAtIndexPath( bundleListTable.GetComponent<BundleListTableViewController>().tableView, new IndexPath(1,0) );
			StartCoroutine( AppDelegate.Instance.tutorialHighlightAtFrame(firstRow ) );
		}
	}

	public void didSelectRowInTableViewAtIndexPath(Tacticsoft.TableView tableView, IndexPath indexPath){
		AppDelegate.Instance.audioBlip();
		// Only odd sections after 0 can be picked, and the bundle index is (section-1)/2; for
		// example, section 5 gives 2 and section 17 gives 8.
		if( indexPath.section!=0 && indexPath.section%2==1 ){
			if( (indexPath.section-1)/2 == 8 ){
				//8 is loadoutPoints, show randomizer instead
				SceneManager.LoadScene("RandomPlanetViewController");
			}else{
				// The index goes to the next scene through the shared AppDelegate dictionary, set
				// before loading so the scene can read it.
				AppDelegate.Instance.segueIntValues["OrbitSelectionViewController.selectedSection"] = (indexPath.section-1)/2;
				SceneManager.LoadScene("OrbitSelectionViewController");
			}
		}
		
	}

	void Update () {
		// The 0.01 threshold ignores tiny scroll-axis readings, so only a real scroll dismisses
		// the popup.
		if( Input.GetMouseButtonDown(0) || Mathf.Abs( Input.GetAxis("Mouse ScrollWheel"))>0.01f ){ //0/left mouse or mousewheel
			if( AppDelegate.Instance.tutorialPopup ){
				Destroy( AppDelegate.Instance.tutorialPopup );
			}
		} 
	}

}
