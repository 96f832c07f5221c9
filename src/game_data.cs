/*
 * Holds shared game values as public fields, exposes the instance stored in mInstance through
 * Instance, and keeps the selected weapon number in PlayerPrefs under "weapon_sel_1".
 */
using UnityEngine;


public class game_data : Singleton <game_data> {

	public static bool is_game_end=false;
	public int current_clipszie;
	public int ist_clip_size=1;
	public int ist_damage=1;
	public int zoom=1;

	void Start () 
	{
		
	}

	new public static game_data Instance {
		get {
			return (game_data)mInstance;      
		}
		set { 
			mInstance = value;
		}
	}
	public int get_ist_weapon_no()
	{
		int weapon_sel=1;
		// The first read finds no saved key, so it stores 1 and the getter returns 1.
		if(!PlayerPrefs.HasKey("weapon_sel_1"))
		{
			PlayerPrefs.SetInt ("weapon_sel_1", 1);
		}		
		weapon_sel = PlayerPrefs.GetInt ("weapon_sel_1");
		return weapon_sel;
	}

	public void set_ist_weapon_no(int weapon_number)
	{
		PlayerPrefs.SetInt ("weapon_sel_1",weapon_number);
	}
}
