// Stand-in for the Unity engine: the host's part, which Unity has no counterpart for. It runs
// frames in Unity's order, feeds the touches and UI presses of a frame, and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resume_time;
		internal int frame;
		internal bool stopped;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Touch[] next_touches = new Touch[0];

		/// <summary>The platform the game believes it runs on: an Android phone unless set.</summary>
		public static RuntimePlatform platform { get { return Application.platform; } set { Application.platform = value; } }

		/// <summary>Sets the touches that the coming frame's Input reports.</summary>
		public static void SetTouches(params Touch[] touches) { next_touches = touches; }

		/// <summary>A UI press on the object: its IPointerDownHandlers get OnPointerDown.</summary>
		public static void PointerDown(GameObject target)
		{
			foreach (var handler in target.components.OfType<IPointerDownHandler>().ToArray())
				handler.OnPointerDown(new PointerEventData());
		}

		public static void Frames(int count, float delta = 1f / 60f)
		{
			for (int i = 0; i < count; i++) Frame(delta);
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, then the destroys that are due.</summary>
		public static void Frame(float delta = 1f / 60f)
		{
			Time.frameCount++;
			Time.unscaledTime += delta;
			Time.deltaTime = delta * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.touches = next_touches;
			next_touches = new Touch[0];

			var live = behaviours();
			foreach (var b in live)
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					call(b, "Start");
				}
			foreach (var b in live)
				if (b.started && b.isActiveAndEnabled) call(b, "Update");
			foreach (var co in coroutines.ToArray())
				if (!co.stopped && co.frame < Time.frameCount && Time.time >= co.resume_time) step(co);
			foreach (var b in live)
				if (b.started && b.isActiveAndEnabled) call(b, "LateUpdate");
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					destroy_now(d.Key);
				}
		}

		/// <summary>Empties the scene and resets time, input, PlayerPrefs and the platform.</summary>
		public static void Clear()
		{
			foreach (var g in objects) g.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			next_touches = new Touch[0];
			Input.touches = new Touch[0];
			Time.time = Time.deltaTime = Time.unscaledTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			PlayerPrefs.DeleteAll();
			Application.platform = RuntimePlatform.Android;
		}

		static List<Behaviour> behaviours()
		{
			return objects.ToArray().SelectMany(g => g.components).OfType<Behaviour>().ToList();
		}

		internal static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out var found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		internal static void call(Component c, string name)
		{
			MethodInfo m = find(c.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// Awake once, then OnEnable, when a component's object becomes active.
		internal static void activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.destroyed) call(c, "OnEnable");
		}

		internal static void deactivate(Component c)
		{
			if (c is Behaviour b && b.enabled && c.awoken) call(c, "OnDisable");
			if (c is MonoBehaviour mb) stop_coroutines(mb);
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			step(co);
			return co;
		}

		// Runs the routine to its next yield: null or a number waits a frame, WaitForSeconds waits in scaled time.
		static void step(Coroutine co)
		{
			if (!co.routine.MoveNext())
			{
				co.stopped = true;
				coroutines.Remove(co);
				return;
			}
			co.frame = Time.frameCount;
			co.resume_time = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		internal static void stop_coroutines(MonoBehaviour owner)
		{
			foreach (var co in coroutines.Where(co => co.owner == owner).ToArray())
			{
				co.stopped = true;
				coroutines.Remove(co);
			}
		}

		internal static void destroy_later(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void destroy_now(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				foreach (var child in g.transform.children.ToArray()) destroy_now(child.gameObject);
				foreach (var c in g.components.ToArray()) destroy_now(c);
				g.transform.parent = null;
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c.gameObject.activeInHierarchy) deactivate(c);
				call(c, "OnDestroy");
				c.destroyed = true;
			}
		}
	}
}
