/*
 * Pushes each Rigidbody in the body array upward once, at startup.
 */
using UnityEngine;

public class Destroy_Effect : MonoBehaviour
{
	public GameObject[] body;

	void Start ()
	{
		foreach (GameObject item in body) {
			// Uses the default force mode with a magnitude of one, applied only in Start.
			item.GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 1f, 0) * 1f);
		}
	}
}
