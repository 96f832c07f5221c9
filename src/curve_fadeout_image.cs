/*
 * Fades its object's Image in: the alpha restarts at 0 on each enable and climbs to 1 over
 * duration seconds of scaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class curve_fadeout_image : MonoBehaviour {

	public float duration = 1f;
	// Rises from 0 to 1 over duration, in scaled time.
	public float incrementStep;
	Image image;

	void OnEnable () {
		image = GetComponent<Image> ();
		incrementStep = 0f;
	}

	void Update () {
		// At 60 frames a second and a duration of 1, each frame adds about 0.017, so the fade
		// completes in 60 frames and Min holds it at 1.
		incrementStep = Mathf.Min (1f, incrementStep + Time.deltaTime / duration);
		if (image != null) {
			Color c = image.color;
			c.a = incrementStep;
			image.color = c;
		}
	}
}
