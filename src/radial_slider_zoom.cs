/*
 * Turns a vertical finger drag, begun by a pointer press on this UI element, into a zoom value.
 * That value fills a radial bar, rotates a knob and is sent to the gun object. While the tracked
 * finger is down, the Player object receives do_not_move with its finger id. Lifting that finger,
 * or having no touches at all, sends now_move and ends tracking.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class radial_slider_zoom : MonoBehaviour, IPointerDownHandler {
	//the bar to change
	public Image _bar;
	//the part you click
	public RectTransform button;
	//the value of the bar
	public float _value;
	//check if we can save each time onclick
	private bool can_save_value;
	//start value
	private float start_pos_val;
	private float final_change;

	/// <summary>
	/// -1 means no finger is tracked; the first touch that begins after a press is adopted.
	/// </summary>
	private int slider_finger_id = -1;

	//for move stop
	private bool touch_start;
	private GameObject player_obj;
	private GameObject gun;

	// Use this for initialization
	void Start () {
		player_obj = GameObject.FindGameObjectWithTag ("Player");
		gun = GameObject.FindGameObjectWithTag ("gun");
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		can_save_value = true;
	}
	// Update is called once per frame
	void LateUpdate () {
		if(can_save_value){

			//check for touch
			if (Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					if(!touch_start){
						if(touch.phase == TouchPhase.Began){
							if( slider_finger_id == -1){
								slider_finger_id = touch.fingerId;
								start_pos_val = touch.position.y;
								touch_start = true;
								player_obj.SendMessage ("do_not_move",slider_finger_id);
							}
						}
					}else if(touch_start){
						if(touch.phase == TouchPhase.Began){
							if(slider_finger_id == -1){
								slider_finger_id = touch.fingerId;
								player_obj.SendMessage ("do_not_move",slider_finger_id);
							}
						}
					}
					if(touch.phase == TouchPhase.Moved){
						if(slider_finger_id == touch.fingerId){
							// Dragging downward gives a positive change. For example, a drag that
							// starts at y 400 and moves to 300 gives 100*100/400 = 25.
							final_change = start_pos_val - touch.position.y;
							_value = final_change*100f;
							// This reduces to start_pos_val, so a drag that ends at the bottom of
							// the screen always yields 100.
							float diff = Screen.height- (Screen.height- start_pos_val);
							_value = _value / diff;
							value_change (_value);

							gun = GameObject.FindGameObjectWithTag ("gun");
						gun.SendMessage ("fov_radial_slider_value",_value);
						}
					}
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
						if(slider_finger_id == touch.fingerId){
						slider_finger_id = -1;
						touch_start = false;
						
						can_save_value = false;
							player_obj.SendMessage ("now_move");
						}
					}

				}
			}else{
			//reset pos
			slider_finger_id = -1;
			touch_start = false;
			can_save_value = false;
				player_obj.SendMessage ("now_move");
			}
		}
	}
	public void value_change(float _value){
		// Values outside the range from 0 to just below 100 leave the bar and knob unchanged,
		// though the gun still receives them.
		if( _value >= 100  || _value < 0){
			return;
		}
		// Maps 0–100 onto 155 of 360 degrees: 25 gives a fill of 0.1076 and a knob angle of
		// -38.75.
		float temp = _value / 100f * 155f/360f ;
		_bar.fillAmount = temp;
		float final_value = temp * (360f);
		button.localEulerAngles = new Vector3 (0, 0, -final_value);
	}

	public void not_move_at_this_id(int id){

	}
}
