/*
 * Builds the objects the tests share and reads results back as short strings or angles. player
 * sets up a full look scene and runs one frame before returning it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Parts of a game scene that several tests share.
static class Rig
{
	public static GameObject go(string name, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.SetActive(active);
		return g;
	}

	public static GameObject[] gos(int n) { return Enumerable.Range(0, n).Select(i => go("o" + i)).ToArray(); }

	// 1 shown, 0 hidden, - empty slot.
	public static string on(params GameObject[] a) { return string.Concat(a.Select(g => g == null ? "-" : g.activeSelf ? "1" : "0")); }

	public static Touch touch(int id, TouchPhase p, float y = 0, float dx = 0, float dy = 0)
	{
		// Only y is set in position, so x stays 0.
		return new Touch { fingerId = id, phase = p, position = new Vector2(0, y), deltaPosition = new Vector2(dx, dy) };
	}

	public static string log(Action a)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		// Console output is captured while a runs, and the old writer is restored in finally even
		// if a throws.
		try { a(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	/// <summary>
	/// Gives the angle in degrees between t's forward and the direction to p; 0 means t faces p.
	/// </summary>
	public static float off(Transform t, Vector3 p) { return Vector3.Angle(t.forward, p - t.position); }

	// Main camera, GUI, scene limits and the player with MouseLook and FPSController, after a first frame.
	public static MouseLook player(float fov = 60, float minYaw = -360, float maxYaw = 360)
	{
		go("camera", "MainCamera").AddComponent<Camera>().fieldOfView = fov;
		go("gui", "ingamegui").AddComponent<InGameGUI>();
		var env = go("env", "env").AddComponent<array_start_pos>();
		// x and y here are the yaw limits, and z, 35, is the yaw the look starts at; the Vector2
		// gives pitch limits of ±30.
		env.rot_x_limits = new Vector3(maxYaw, minYaw, 35);
		env.rot_y_limits = new Vector2(30, -30);
		var p = go("player", "Player");
		p.AddComponent<FPSController>();
		var look = p.AddComponent<MouseLook>();
		Host.Frame();
		return look;
	}
}
