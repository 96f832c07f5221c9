/*
 * Hides every item at Start, and active shows only the one at the given index and hides the rest.
 */
using UnityEngine;

public class weapon_upgrade : MonoBehaviour {

	public GameObject[] items;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < items.Length;i++){
			items [i].SetActive (false);
		}
	}

	public void active(int no){
		for (int i = 0; i < items.Length; i++) {
			if (i == no) {
				items[i].SetActive(true);
			} else {
				items[i].SetActive(false);
			}
		}
	}
}
