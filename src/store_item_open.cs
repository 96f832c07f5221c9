/*
 * Shows one store entry at a time from parallel arrays of items, buttons and upgrade panels.
 * Normal stores show only the slot for the weapon number from game_data. Gun stores show the
 * clicked item and mark its upgrade image gray as the selected one.
 */
using UnityEngine;

public class store_item_open : MonoBehaviour {
	public GameObject[] items = new GameObject[3];
	public GameObject[] items_upgrade = new GameObject[3];

	public GameObject[] items_button = new GameObject[3];
	public bool is_gun_related = false;
	// Use this for initialization
	void Start () {
		if (is_gun_related == false) {
			foreach (GameObject t in items) {
				t.SetActive (false);
			}
				
			foreach (GameObject to in items_button) {
				to.SetActive (false);
			}
				
			foreach (GameObject to in items_upgrade) {
				if (to != null) {
					to.SetActive (false);
				}
			}
			// The weapon number is used as an index, so it must be within all three arrays.
			int temp = game_data.Instance.get_ist_weapon_no ();
			items [temp].SetActive (true);
			items_button [temp].SetActive (true);
			if (items_upgrade [temp] != null) {
				items_upgrade [temp].SetActive (true);
			}
		} else {
			item_clicked (1);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void item_clicked(int no){
		if (is_gun_related == false) {
			foreach (GameObject t in items) {
				t.SetActive (false);
			}

			foreach (GameObject to in items_button) {
				to.SetActive (false);
			}

			foreach (GameObject to in items_upgrade) {
				if (to != null) {
					to.SetActive (false);

					if (is_gun_related) {
						//for gun selection item which ones buyed or not related.
						to.GetComponent<UnityEngine.UI.Image> ().color = Color.white;
					}
				}
			}

			// Upgrade panels stay hidden here, and only the item and its button are shown again.
			items [no].SetActive (true);
			items_button [no].SetActive (true);
		} 

		// Resetting every upgrade image to white before graying one means exactly one entry looks
		// selected, so items_upgrade[no] must not be null.
		if(is_gun_related) {
			//for gun selection item which ones buyed or not related.

			foreach (GameObject t in items) {
				t.SetActive (false);
			}

			foreach (GameObject to in items_upgrade) {
				if (to != null) {
					
					to.GetComponent<UnityEngine.UI.Image> ().color = Color.white;
				}
			}

			items [no].SetActive (true);

			items_upgrade [no].GetComponent<UnityEngine.UI.Image> ().color = Color.gray;
			}
	}
}
