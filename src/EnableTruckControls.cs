/*
 * Fires the Appear trigger on the truck controls animator when called.
 */
using UnityEngine;

public class EnableTruckControls : MonoBehaviour
{

	public Animator truckControlsAnim;

	public void EnableControls()
	{
		truckControlsAnim.SetTrigger ("Appear");
	}
}
