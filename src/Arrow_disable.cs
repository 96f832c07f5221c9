using UnityEngine;

public class Arrow_disable : MonoBehaviour {

	// Use this for initialization
	private GameObject player;
	private int counter = 0;
	void Start () {
	player = GameObject.FindGameObjectWithTag("Player");
		if (player) {
		transform.LookAt(player.transform);
		} 
	}
	
	// Update is called once per frame
	void Update () {
	counter++;

		// Counts frames, not seconds: re-aims every 60 frames, so once a second only at 60 fps.
		if (counter >= 60) {
			counter = 0;
			if (player) {
			transform.LookAt(player.transform);	
			}
		} 
	}

	public void disable_arrow () {
	gameObject.SetActive(false);
	}



}
