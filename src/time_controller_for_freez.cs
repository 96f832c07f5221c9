/*
 * Counts down a freeze period, draining loading_image from full to empty. When time runs out it
 * tells the store item controller to make_active, asks every enemy soldier to
 * return_default_speed, then disables itself. temp_time keeps the starting duration, because
 * total_time is overwritten each frame with the time left.
 */
using UnityEngine;

public class time_controller_for_freez : MonoBehaviour {
    public float total_time = 10;
    private float init_time;
    private float end_time;
    public UnityEngine.UI.Image loading_image;
    private float time_change_at;
    private float temp_time;
	// Use this for initialization
	void Start () {
        init_time = Time.time;
        end_time = init_time + total_time;
        time_change_at = total_time - 1;
        temp_time = total_time;
    }

    void OnEnable()
    {
        // On the first enable this runs before Start, which then sets the real end time. Each
        // later enable restarts the full countdown from temp_time.
        init_time = Time.time;
        end_time = init_time + temp_time;
        time_change_at = temp_time - 1;
    }
	
	// Update is called once per frame
	void Update () {
        total_time = end_time - Time.time;

        // With a 10 second duration and 6 seconds left, the fill is 6 / 10 = 0.6.
        loading_image.fillAmount = total_time / temp_time;

        time_change_at--;
        if(total_time <= 0)
        {
            time_finished();
        }
    }
    public void time_finished()
    {
        if(GameObject.FindGameObjectWithTag("store_item_controller") != null)
        {
            GameObject.FindGameObjectWithTag("store_item_controller").SendMessage("make_active");
        }
        if (GameObject.FindGameObjectWithTag("enemy_soldier") != null)
        {
            GameObject[] find_objs;
            find_objs = GameObject.FindGameObjectsWithTag("enemy_soldier");
            foreach (GameObject target_obj in find_objs)
            {
                target_obj.SendMessage("return_default_speed");
            }
        }
        // Disabling stops Update, so time_finished runs once per countdown.
        this.gameObject.SetActive(false);
    }
}
