/*
 * Hides the scene's object tagged gun, when one is found, on request.
 */
using UnityEngine;

public class FPSController : MonoBehaviour {

	public void hide_gun () {
		GameObject gun = GameObject.FindGameObjectWithTag ("gun");
		if (gun != null) {
			gun.SetActive (false);
		}
	}
}
