/*
 * Each frame, when is_no_condition is set, turns this object smoothly toward the object tagged
 * Player; a flying monster aims 4 units below the player.
 */
using UnityEngine;

public class look_at_player : MonoBehaviour {

	public bool is_no_condition;
	public bool flying_monster;
	public bool creeper;
	Transform player;

	// Use this for initialization
	void Start () 
	{
		// Needs an object tagged Player when Start runs, or reading transform throws.
		player=GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (is_no_condition) {
			if(flying_monster)
				{
					Vector3 dir = new Vector3(player.position.x,player.position.y - 4, player.position.z);
					Quaternion look = Quaternion.LookRotation(dir - transform.position);
					// Each frame this covers a tenth of the remaining angle, so the turn eases and
					// slows near the target.
					transform.rotation = Quaternion.Slerp(transform.rotation, look, 0.1f);
				}
			if(creeper){
					Vector3 dir = new Vector3(player.position.x,player.position.y, player.position.z);
					Quaternion look = Quaternion.LookRotation(dir - transform.position);
					transform.rotation = Quaternion.Slerp(transform.rotation, look, 0.1f);
					}
		}

	}
}
