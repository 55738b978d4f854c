/*
 * Stand-in for the Unity engine, written from the callers in src/: the built-in components the
 * scripts use. A Collider is an axis-aligned unit box scaled with its object; AudioSource counts
 * its plays and makes no sound.
 */
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
	}

	public class Collider : Component
	{
		internal bool Overlaps (Collider other)
		{
			Vector3 d = transform.position - other.transform.position, s = (transform.lossyScale + other.transform.lossyScale) * 0.5f;
			return Math.Abs (d.x) < Math.Abs (s.x) && Math.Abs (d.y) < Math.Abs (s.y) && Math.Abs (d.z) < Math.Abs (s.z);
		}
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class AudioSource : Component
	{
		public int plays { get; private set; }

		public void Play () => plays++;
	}

	/// <summary>
	/// A perspective camera with a 60 degree vertical field of view on a 1280 x 720 screen.
	/// </summary>
	public class Camera : Component
	{
		const float width = 1280, height = 720;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float halfHeight = position.z * MathF.Tan (30 * Mathf.Deg2Rad);
			var local = new Vector3 ((position.x / width * 2 - 1) * halfHeight * width / height, (position.y / height * 2 - 1) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}
}
