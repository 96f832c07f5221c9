/*
 * Turns the camera slowly toward an assigned target and keeps an index into a set of transforms
 * found by tag. Assign_New_Target sets the shared can_move flag and snaps to the target only on
 * the first call. Update then eases the rotation each frame until stop_moving clears the flag.
 */
using UnityEngine;


public class camera_lookat : MonoBehaviour {

    Transform[] move_points;
    int current_point = 0;
    public bool moving = false;
    FPSController FPSmotor;

    bool start_look = false;
    public Transform target;

    void OnEnable()
    {
        FPSmotor = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSController>();
        // can_move is static, so enabling any instance stops the rotation for every instance.
        can_move = false;

       
    }

    public static bool can_move = false;

    public void Assign_New_Target(Transform pos)
    {
        target = pos;
        can_move = true;
        if (!start_look)
        {
            start_look = true;
            transform.LookAt(target.position);
        }

    }



    public void stop_moving()
    {
        can_move = false;
    }

    void Update()
    {
        if (can_move)
        {

           Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
            // The factor of deltaTime times 0.1 is about 0.0017 per frame at 60 fps, so each frame
            // closes only a small fraction of the remaining angle.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 0.1f);

         
        }

    }


    public void move_to_next_point()
    {

        if (current_point == move_points.Length)
            return;
        current_point++;
        moving = true;

    }
   

    public void get_player_move_point()
    {

        if (GameObject.FindGameObjectWithTag("player_move_points") != null)
        {
            // GetComponentsInChildren includes the tagged object's own transform at index 0, so
            // the following call moves current_point from 0 to 1, the first child.
            move_points = GameObject.FindGameObjectWithTag("player_move_points").GetComponentsInChildren<Transform>();
            move_to_next_point();
        }
    }

  

}
