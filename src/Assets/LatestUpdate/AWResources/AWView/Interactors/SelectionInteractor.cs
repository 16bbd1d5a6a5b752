/*
 * Turns drags and clicks on its object into screen fractions from 0 to 1 on each axis and forwards
 * them to whichever placement controller is present. Controllers are found by object name on every
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectionInteractor : MonoBehaviour , IDragHandler, IPointerClickHandler{
		
	public void OnDrag(PointerEventData eventData){
		// On a screen 1080 pixels wide, a touch at x 540 becomes 0.5.
		float x = eventData.position.x/Screen.width;
		float y = eventData.position.y/Screen.height;
		
		if(GameObject.Find ("MinePlacementViewController") != null){
			GameObject viewController = GameObject.Find ("MinePlacementViewController");
			// Drags on the object named mapView go to mapViewTouched; any other object carrying
			// this component goes to joystickTouched, and the object itself is passed along.
			if(name == "mapView"){
				viewController.GetComponent<MinePlacementViewController>().mapViewTouched(new Vector2(x,y), this.gameObject);
			} else{
				viewController.GetComponent<MinePlacementViewController>().joystickTouched(new Vector2(x,y), this.gameObject);
			}			
		}
	}
	
	public void OnPointerClick(PointerEventData eventData){
		float x = eventData.position.x/Screen.width;
		float y = eventData.position.y/Screen.height;

		//i'm not sure if this should be in this class, but there is nowhere else to put it
		if(GameObject.Find ("NewCityPlacementViewController") != null){
			GameObject viewController = GameObject.Find("NewCityPlacementViewController");
			viewController.GetComponent<NewCityPlacementViewController>().mapViewTouched(new Vector2(x,y));
		}
	}
}
