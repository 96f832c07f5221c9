/*
 * Turns the camera from touch drags on Android and iOS, easing it toward target yaw and pitch with
 * a small random wobble and keeping those targets inside limits read at startup. Start saves the
 * limits into private fields and widens the public ones. The first LateUpdate sets the start yaw
 * and restores the saved limits. Later frames steer from touches only while the in-game GUI
 * reports mode 0, and do_not_move lets a slider reserve a finger so that finger never turns the
 * camera.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;


	public float noiseX = 0.1f;
	public float noiseY = 0.1f;

	private float rotationY = 0F;
	private float rotationX = 0F;

	/// <summary>
	/// These are the target angles that touches add to, and rotationX and rotationY move toward
	/// them each frame.
	/// </summary>
	public float rotationXtemp = 0F;
	public float rotationYtemp = 0F;

	private float noisedeltaX = 0F;
	private float noisedeltaY = 0F;
	public static float sensitivity = 1f;

	private bool is_flag_ignore_limit = false;
	private float start_x_rot_value;
	private float x_max_limit;
	private float x_min_limit;
	private float y_min_limit;
	private float y_max_limit;
	private InGameGUI gui_script;
	public GameObject slider_obj;
	public GUITexture slider_tex;
	private bool once;

	/// <summary>
	/// A value of -1 means no finger: the first field is the finger excluded from steering, the
	/// second is the finger now steering.
	/// </summary>
	private int slider_finger_id_not_move=-1;
	private int slider_finger_id=-1;


	private void Awake(){
		is_flag_ignore_limit = false;
		start_x_rot_value = 35f;
	}

	void Start () {

		if(GameObject.FindGameObjectWithTag("env")!=null){
			array_start_pos pos_script = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos> ();

			// The limit vectors hold the maximum in x and the minimum in y, and rot_x_limits.z
			// holds the starting yaw.
			minimumX=pos_script.rot_x_limits.y;
			maximumX=pos_script.rot_x_limits.x;
			start_x_rot_value = pos_script.rot_x_limits.z;

			minimumY=pos_script.rot_y_limits.y;
			maximumY=pos_script.rot_y_limits.x;
		}

		x_min_limit=minimumX;
		x_max_limit=maximumX;
		y_min_limit=minimumY;
		y_max_limit=maximumY;

		minimumX = -360F;
		maximumX = 360F;

		minimumY = -60F;
		maximumY =  60F;

		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI>();
		called_once_time ();

	}

	void LateUpdate (){


		if (!is_flag_ignore_limit) {
			rotationXtemp = start_x_rot_value;
			rotationX = rotationXtemp;
			rotationY = rotationYtemp;
			// Clamp the vertical rotation
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
			// Quaternion.Lerp clamps its factor to 1, so this sets the start rotation at once.
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(new Vector3(rotationY, rotationX, 0)),2f);

			// rotationXtemp was just set to start_x_rot_value, so this check passes on the first
			// LateUpdate and the free-look branch runs from the next frame on.
			if(rotationXtemp==start_x_rot_value){
				is_flag_ignore_limit = true;
				minimumX=x_min_limit;
				maximumX=x_max_limit;
				minimumY=y_min_limit;
				maximumY=y_max_limit;
			}
		} 
		else 
		{
			if (gui_script.Mode != 0) {
				return;
			}

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {

				if (Input.touchCount > 0) {

					foreach (Touch t in Input.touches) {
						if (t.fingerId == slider_finger_id_not_move) {
							continue;
						}

						// Only a finger that begins while none is steering takes control, and
						// other fingers are ignored until it lifts.
						if (t.phase == TouchPhase.Began && slider_finger_id == -1) {
							slider_finger_id = t.fingerId;
						}

						if (t.phase == TouchPhase.Moved && slider_finger_id == t.fingerId && axes == RotationAxes.MouseXAndY) {

							// Sensitivity follows field of view: at 60 degrees it is 0.1 degree
							// per pixel of drag, so narrower views turn more slowly.
							float fov_value = Camera.main.fieldOfView;
							fov_value /= 600;
							sensitivityX = fov_value;
							sensitivityY = fov_value;

							// Each noise value moves 1% of the way toward a new random offset,
							// scaled by timeScale, so a paused game adds none.
							noisedeltaX += (Mathf.Cos(Time.time) * Random.Range(-10,10) / 5 * noiseX - noisedeltaX) / 100f * Time.timeScale;
							noisedeltaY += (Mathf.Sin(Time.time) * Random.Range(-10,10) / 5 * noiseY - noisedeltaY) / 100f * Time.timeScale;

							rotationXtemp += t.deltaPosition.x * sensitivityX * sensitivity + noisedeltaX;
							rotationYtemp += t.deltaPosition.y * sensitivityY * sensitivity + noisedeltaY;
							// With a 9 degree gap and timeScale 1, rotationX moves 3 degrees this
							// frame.
							rotationX += (rotationXtemp - rotationX) / 3 * Time.timeScale;
							rotationY += (rotationYtemp - rotationY) / 3 * Time.timeScale;

							// Clamp the vertical rotation
							rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
							transform.localRotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (new Vector3 (-rotationY, rotationX, 0)), 9 * Time.deltaTime);
						}

						if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
							if (slider_finger_id == t.fingerId) {
								slider_finger_id = -1;
							}
						}
					}
				} else {
					slider_finger_id = -1;
				}

			}

			// The targets are clamped on every free-look frame on any platform, so values from
			// set_xtemp are bounded too.
			if(rotationXtemp<x_min_limit)
				rotationXtemp=x_min_limit;
			else if(rotationXtemp>x_max_limit)
				rotationXtemp=x_max_limit;

			if(rotationYtemp>y_max_limit)
				rotationYtemp=y_max_limit;
			else if(rotationYtemp<y_min_limit)
				rotationYtemp=y_min_limit;
		}
	}

	/// <summary>
	/// Start calls this once to take one eased step toward the current targets, with a blend factor
	/// of 9 times deltaTime.
	/// </summary>
	public void called_once_time(){
		float fov_value = Camera.main.fieldOfView;
		fov_value /= 600;
		sensitivityX = fov_value;
		sensitivityY = fov_value;

		noisedeltaX += (Mathf.Cos(Time.time) * Random.Range(-10,10) / 5 * noiseX - noisedeltaX) / 100f * Time.timeScale;
		noisedeltaY += (Mathf.Sin(Time.time) * Random.Range(-10,10) / 5 * noiseY - noisedeltaY) / 100f * Time.timeScale;

		rotationX += (rotationXtemp - rotationX) / 3 * Time.timeScale;
		rotationY += (rotationYtemp - rotationY) / 3 * Time.timeScale;

		// Clamp the vertical rotation
		rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
		transform.localRotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(new Vector3(-rotationY, rotationX, 0)),9*Time.deltaTime);
	}

	public void do_not_move(int id){
		slider_finger_id_not_move = id;
	}

	public void now_move(){
		slider_finger_id_not_move = -1;
	}

	/// <summary>
	/// Only the target yaw changes here, and the camera follows it on later touch moves.
	/// </summary>
	public void set_xtemp(float value){
		rotationXtemp = value;
	}


	public static int id_ = -1;
}
