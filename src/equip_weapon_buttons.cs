/*
 * Shows, for one weapon slot, either an equip button or an equipped marker with the play button,
 * depending on whether the weapon number saved in game_data equals my_weapon_no.
 * activate_equip_btn runs on Start and on every enable, reading the saved number before comparing.
 * btn_equip switches to the equipped look without reading saved data.
 */
using UnityEngine;

public class equip_weapon_buttons : MonoBehaviour {

    public int my_weapon_no = -1;
    public GameObject equip_btn_obj;
    public GameObject equiped_btn_obj;
    public GameObject play_button;
    int weapon_no;
	// Use this for initialization
	void Start () {
        activate_equip_btn();
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnEnable()
    {
        activate_equip_btn();
    }

    public void activate_equip_btn()
    {
        get_weapons_number();
        // The default my_weapon_no of -1 matches only when the saved number is also -1.
        if(weapon_no == my_weapon_no)
        {
            equiped_btn_obj.SetActive(true);
            equip_btn_obj.SetActive(false);
            play_button.SetActive(true);
        }
        else
        {
            equip_btn_obj.SetActive(true);
            equiped_btn_obj.SetActive(false);
            play_button.SetActive(false);
        }
    }


    public void btn_equip()
    {
        equiped_btn_obj.SetActive(true);
        equip_btn_obj.SetActive(false);
        play_button.SetActive(true);
    }
    public void set_data_values()
    {
        // Uses the first active weapon_selection found in the scene and calls its
        // set_game_data_values by message name.
        weapon_selection g_data_controller = FindObjectOfType(typeof(weapon_selection)) as weapon_selection;
        g_data_controller.SendMessage("set_game_data_values");
    }
    public void get_weapons_number()
    {
        // The weapon saved by game_data, weapon 1 until one is set.
        weapon_no = game_data.Instance.get_ist_weapon_no();
    }
}
