using UnityEngine;

public class array_start_pos : MonoBehaviour {

	// x is the largest yaw, y the smallest, z the start yaw.
	public Vector3 rot_x_limits = new Vector3 (360f, -360f, 35f);
	// x is the largest pitch, y the smallest.
	public Vector2 rot_y_limits = new Vector2 (60f, -60f);
}
