/*
 * Stand-in for the Unity engine, written from the callers in src/: the frame loop that sends the
 * scripts their messages, with time, input, coroutines, invokes, trigger contacts and scene loads.
 * Engine is the host's part: it advances a frame, registers scenes and keeps prefabs out of the
 * running scene. There is no renderer, no real physics and no sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float due; }
		internal class Call { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static readonly List<GameObject> scene = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<Call> invokes = new List<Call> ();
		internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)> ();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static string sceneToLoad;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static double now, fixedNow;

		/// <summary>The objects of the running scene.</summary>
		public static IReadOnlyList<GameObject> Objects => scene;

		/// <summary>What Application.LoadLevel(name) builds, with new GameObjects.</summary>
		public static void RegisterScene (string name, Action build) => scenes[name] = build;

		/// <summary>Takes the object and its children out of the running scene, to be instantiated.</summary>
		public static void MakePrefab (GameObject prefab)
		{
			scene.Remove (prefab);
			foreach (Transform child in prefab.transform.children)
				MakePrefab (child.gameObject);
		}

		/// <summary>
		/// Advances the game by a frame of the given length, scaled by Time.timeScale: the physics
		/// steps that fall in it, then Update, invokes, coroutines, LateUpdate, and at its end the
		/// destroys that are due and a scene load.
		/// </summary>
		public static void Frame (float seconds)
		{
			double end = now + seconds * Time.timeScale;
			Starts ();
			while (fixedNow + Time.fixedDeltaTime <= end)
			{
				fixedNow += Time.fixedDeltaTime;
				Time.time = (float) fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				Send ("FixedUpdate");
				Physics ();
				Starts ();
			}
			now = end;
			Time.time = (float) now;
			Time.deltaTime = seconds * Time.timeScale;
			Send ("Update");
			foreach (Call c in invokes.ToArray ())
			{
				if (c.due > Time.time || !invokes.Contains (c))
					continue;
				if (c.rate > 0)
					c.due += c.rate;
				else
					invokes.Remove (c);
				Message (c.owner, c.method);
			}
			foreach (Routine r in routines.ToArray ())
				if (r.due <= Time.time && routines.Contains (r))
					Resume (r);
			Send ("LateUpdate");
			foreach (var d in destroys.ToArray ())
				if (d.due <= Time.time)
				{
					destroys.Remove (d);
					Kill (d.obj);
				}
			if (sceneToLoad != null)
			{
				foreach (GameObject g in scene.ToArray ())
					Kill (g);
				destroys.Clear ();
				string name = sceneToLoad;
				sceneToLoad = null;
				scenes[name] ();
			}
			StopCoroutines ();
			invokes.RemoveAll (c => c.owner.gameObject.destroyed);
		}

		static void Kill (GameObject g)
		{
			g.destroyed = true;
			scene.Remove (g);
			foreach (Transform child in g.transform.children)
				Kill (child.gameObject);
		}

		internal static void StopCoroutines () => routines.RemoveAll (r => !r.owner.gameObject.activeInHierarchy);

		/// <summary>Runs the coroutine to its next yield; WaitForSeconds sets when it goes on.</summary>
		internal static void Resume (Routine r)
		{
			if (!r.steps.MoveNext ())
				routines.Remove (r);
			else
				r.due = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
		}

		static List<MonoBehaviour> Behaviours () =>
			scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();

		static void Starts ()
		{
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours ().FindAll (b => !b.started)).Count > 0)
				foreach (MonoBehaviour b in fresh)
					if (b.gameObject.activeInHierarchy)
					{
						b.started = true;
						Message (b, "Start");
					}
		}

		static void Send (string message)
		{
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && b.gameObject.activeInHierarchy)
					Message (b, message);
		}

		static void Message (MonoBehaviour b, string name, params object[] args)
		{
			var key = (b.GetType (), name);
			if (!messages.TryGetValue (key, out MethodInfo m))
				messages[key] = m = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke (b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Moves each rigidbody by its velocity, then sends OnTriggerEnter to both objects of each
		/// pair of active colliders that start to overlap, and OnTriggerExit to each pair that parts.
		/// </summary>
		static void Physics ()
		{
			foreach (GameObject g in scene)
				if (g.activeInHierarchy && g.GetComponent<Rigidbody> () is Rigidbody r)
					g.transform.position += r.velocity * Time.fixedDeltaTime;
			List<Collider> colliders = scene.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Collider> ()).Where (c => c != null).ToList ();
			var overlapping = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps (colliders[j]))
						overlapping.Add ((colliders[i], colliders[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = overlapping;
			foreach (var p in overlapping.Where (p => !before.Contains (p)).ToList ())
				Trigger (p, "OnTriggerEnter");
			foreach (var p in before.Where (p => !overlapping.Contains (p) && colliders.Contains (p.Item1) && colliders.Contains (p.Item2)).ToList ())
				Trigger (p, "OnTriggerExit");
		}

		static void Trigger ((Collider a, Collider b) p, string message)
		{
			foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
				foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
					Message (b, message, other);
		}
	}

	public static class Time
	{
		/// <summary>Scaled game time; in FixedUpdate and triggers, the time of the physics step.</summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>Holds what the host sets.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly HashSet<string> buttons = new HashSet<string> ();

		public static Vector3 mousePosition { get; set; }

		public static float GetAxis (string axisName) => axes.GetValueOrDefault (axisName);
		public static bool GetButton (string buttonName) => buttons.Contains (buttonName);

		public static void SetAxis (string axisName, float value) => axes[axisName] = value;

		public static void SetButton (string buttonName, bool held)
		{
			if (held)
				buttons.Add (buttonName);
			else
				buttons.Remove (buttonName);
		}
	}

	public static class Application
	{
		/// <summary>At the end of the frame the scene's objects go and the named scene is built.</summary>
		public static void LoadLevel (string name)
		{
			if (!Engine.scenes.ContainsKey (name))
				throw new ArgumentException ("No scene is registered as " + name);
			Engine.sceneToLoad = name;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
