/*
 * Opens the app's store listing; the cancel handler does nothing.
 */
using UnityEngine;

public class RateMe : MonoBehaviour {

	public void RateButton(){
		Application.OpenURL("market://details?id=com.fenririo.brainballphysics");
	}
	public void CancelRate(){
		
	}
}
