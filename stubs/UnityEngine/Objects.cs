/*
 * Stand-in for the Unity engine, written from the callers in src/: objects, their components and
 * transforms, and the behaviours whose messages the engine sends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// Copies the whole object with its children and components, named as the original plus
		/// "(Clone)". A field that points into the original points at the copy's own part.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			var copies = new Dictionary<Object, Object> ();
			GameObject copy = Copy (original, null, copies);
			foreach (Component n in copies.Values.OfType<Component> ())
				for (System.Type t = n.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (n) is Object v && copies.TryGetValue (v, out Object c))
							f.SetValue (n, c);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject (parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
			copy.activeSelf = original.activeSelf;
			Transform from = original.transform, to = copy.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			to.parentTransform = parent;
			parent?.children.Add (to);
			copies[original] = copy;
			copies[from] = to;
			foreach (Component c in original.components)
			{
				var n = (Component) c.MemberwiseClone ();
				n.gameObject = copy;
				n.started = false;
				if (n is Renderer r)
					r.material = new Material { color = r.material.color };
				copy.components.Add (n);
				copies[c] = n;
			}
			foreach (Transform child in from.children)
				Copy (child.gameObject, to, copies);
			return copy;
		}

		/// <summary>Takes the object and its children out at the end of the frame, or t seconds later.</summary>
		public static void Destroy (GameObject obj, float t = 0) => Engine.destroys.Add ((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool destroyed;

		/// <summary>A new object is in the running scene.</summary>
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add (this);
		}

		public bool activeSelf { get; internal set; } = true;

		internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Deactivating stops the object's Updates, triggers and coroutines.</summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
			Engine.StopCoroutines ();
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component => (T) components.Find (c => c is T);

		public static GameObject FindWithTag (string tag) => Engine.scene.Find (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public string name => gameObject.name;

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	/// <summary>
	/// The engine calls Start, Update, FixedUpdate, LateUpdate, OnTriggerEnter and OnTriggerExit by
	/// name, private or public.
	/// </summary>
	public class MonoBehaviour : Component
	{
		public void StartCoroutine (IEnumerator routine)
		{
			var r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add (r);
			Engine.Resume (r);
		}

		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, 0);

		public void InvokeRepeating (string methodName, float time, float repeatRate) =>
			Engine.invokes.Add (new Engine.Call { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });

		public void CancelInvoke () => Engine.invokes.RemoveAll (c => c.owner == this);
	}

	/// <summary>
	/// Position and rotation are in the world; children move, turn and scale with their parent.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale (parent.lossyScale, localPosition);
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parent.lossyScale, p = Quaternion.Inverse (parent.rotation) * (value - parent.position);
				localPosition = new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate (Vector3 eulers) => localRotation = localRotation * Quaternion.Euler (eulers.x, eulers.y, eulers.z);
		public void Rotate (float x, float y, float z) => Rotate (new Vector3 (x, y, z));

		public void LookAt (Transform target) => LookAt (target.position);

		/// <summary>Turns forward towards the point, with no roll.</summary>
		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			float pitch = -System.MathF.Atan2 (d.y, System.MathF.Sqrt (d.x * d.x + d.z * d.z)), yaw = System.MathF.Atan2 (d.x, d.z);
			rotation = Quaternion.Euler (pitch / Mathf.Deg2Rad, yaw / Mathf.Deg2Rad, 0);
		}
	}
}
