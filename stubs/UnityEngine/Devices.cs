// Stand-in for the Unity engine: time, input, screen, camera, sound, saved settings, logging,
// bodies, animation and the attributes that the scripts carry, in plain form.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var camera = g.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		// x and y run 0..1 across the view, z is the depth in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + p.x / (p.z * w) * 0.5f, 0.5f + p.y / (p.z * h) * 0.5f, p.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		float _end;

		/// <summary>Stand-in only: every clip this source played, with its volume scale, for the host to read.</summary>
		public readonly List<KeyValuePair<AudioClip, float>> played = new List<KeyValuePair<AudioClip, float>>();

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		/// <summary>True while a started clip still runs, in real time.</summary>
		public bool isPlaying { get { return Time.unscaledTime < _end; } }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (!clip)
			{
				Debug.LogError("PlayOneShot was called with a null AudioClip.");
				return;
			}
			played.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale));
			_end = Mathf.Max(_end, Time.unscaledTime + clip.length);
		}

		public void Stop() { _end = 0f; }
	}

	/// <summary>Saved settings, kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing in this stub moves the object by this velocity or applies gravity, while Unity's
		/// physics step integrates a Rigidbody's velocity into its position.
		/// </summary>
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;

		// A force acts for one physics step.
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
	}

	/// <summary>Plays clips by name; a state per clip, made as it is asked for.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		/// <summary>
		/// Any name gets a state here, made on first use; Unity's Animation gives null for a name
		/// with no clip.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name };
				return states[name];
			}
		}

		/// <summary>
		/// Play gives true for any name here, where Unity's gives false when there is no clip to
		/// play; the name stays playing until the next Play, so IsPlaying never turns false when a
		/// clip would end.
		/// </summary>
		public bool Play(string animation)
		{
			playing = this[animation].name;
			return true;
		}

		public bool IsPlaying(string name) { return playing == name; }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public class GUITexture : Behaviour { }

	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
