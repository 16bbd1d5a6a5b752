/*
 * Forwards a click on a world in orbit selection, with its worldIndex, to the scene object named
 * OrbitSelectionViewController; that object must exist at click time or the lookup fails.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OrbitSelectionInteractor : MonoBehaviour , IPointerClickHandler{
		
	public int worldIndex;
	
	public void OnPointerClick(PointerEventData eventData){
		GameObject viewController = GameObject.Find ("OrbitSelectionViewController");
		OrbitSelectionViewController controller = viewController.GetComponent<OrbitSelectionViewController> ();
		controller.sceneTapped (worldIndex);
	}
}
