using UnityEngine;

public class store_item_controller : MonoBehaviour {

	// The store item that the freeze timer stood for.
	public GameObject item;

	public void make_active () {
		item.SetActive (true);
	}
}
