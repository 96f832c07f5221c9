/*
 * Spins this object about the local axis named by rotate_along, speed degrees per frame, so the
 * spin rate follows the frame rate.
 */
using UnityEngine;

public class rotate : MonoBehaviour {

	public string rotate_along = "y";
	public float speed =10f;


	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (rotate_along == "y") 
		{
			transform.Rotate(0,speed,0);
		} 
		else if(rotate_along=="-y")
		{
			transform.Rotate(0,-speed,0);
		}
		else if(rotate_along=="x")
		{
			transform.Rotate(speed,0,0);
		}
		else if(rotate_along=="z")
		{
			transform.Rotate(0,0,speed);
		}
		else if(rotate_along=="-z")
		{
			transform.Rotate(0,0,-speed);
		}
		else if(rotate_along=="-x")
		{
			transform.Rotate(-speed,0,0);
		}
		else
		{
			// Any value other than the six axis strings logs this every frame and leaves the
			// object still.
			Debug.Log("please! check your cordinate for rotating for "+ gameObject.name);
		}
	}
}
