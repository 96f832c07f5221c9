using UnityEngine;

public class gun_zoom : MonoBehaviour {

	public float widest_fov = 60f;
	public float narrowest_fov = 20f;

	// 0 is the widest view, 100 the narrowest.
	public void fov_radial_slider_value (float value) {
		Camera.main.fieldOfView = Mathf.Lerp (widest_fov, narrowest_fov, value / 100f);
	}
}
