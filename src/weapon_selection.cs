/*
 * Copies the saved weapon's stats into game_data: get_ist_weapon_no picks the index into each
 * array, and clip_size fills both clip fields.
 */
using UnityEngine;

public class weapon_selection : MonoBehaviour {

	// One entry per weapon number.
	public int[] clip_size;
	public int[] damage;
	public int[] zoom;

	public void set_game_data_values () {
		int no = game_data.Instance.get_ist_weapon_no ();
		game_data.Instance.current_clipszie = clip_size [no];
		game_data.Instance.ist_clip_size = clip_size [no];
		game_data.Instance.ist_damage = damage [no];
		game_data.Instance.zoom = zoom [no];
	}
}
