/*
 * Hides the truck controls and blocks their input through the canvas group.
 */
using UnityEngine;

public class DisableTruckControls : MonoBehaviour
{
	public CanvasGroup truckControls;

	public void DisableControls ()
	{
		truckControls.alpha = 0.0f;
		truckControls.interactable = false;
		Debug.Log ("Truck controls disabled for tutorial");
	}
}
