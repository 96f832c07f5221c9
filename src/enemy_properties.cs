/*
 * Stores the spawn id passed to my_spawn_id in a private field.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class enemy_properties : MonoBehaviour
{
	int my_id;

	void Start()
	{
	}

	public void my_spawn_id(int id)
	{
		this.my_id = id;
	}
}
