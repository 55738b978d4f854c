/*
 * Builds objects as a scene would hold them and drives the stand-in engine in frames of game time.
 * Each test starts on an empty scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor's Clear gives every test an empty
/// scene. Engine state is static, which is why the assembly runs tests one at a time.
/// </summary>
public abstract class Play
{
	protected Play () => Clear ();

	/// <summary>
	/// Resets input, loads an empty scene and runs a zero-length frame so the load takes effect. It
	/// then restores the time scale and fixed step, which the Blue power-up changes.
	/// </summary>
	protected static void Clear ()
	{
		Input.SetAxis ("Horizontal", 0);
		Input.SetAxis ("Vertical", 0);
		Input.SetButton ("Fire1", false);
		Input.SetButton ("Fire2", false);
		Engine.RegisterScene ("Empty", () => { });
		Application.LoadLevel ("Empty");
		Engine.Frame (0);
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}

	/// <summary>Runs frames of 0.02 s until the given game seconds have passed.</summary>
	protected static void Run (float seconds)
	{
		// The 0.001 margin absorbs float drift in the summed 0.02 s steps. For example, Run (0.1f)
		// runs five frames, not a sixth one caused by rounding.
		for (float end = Time.time + seconds; Time.time < end - 0.001f;)
			Engine.Frame (0.02f);
	}

	protected static GameObject Make (string name, float x = 0, float z = 0, string tag = "Untagged", Transform parent = null)
	{
		var g = new GameObject (name) { tag = tag };
		// The parent is set before the position, so the x and z given are world coordinates.
		g.transform.parent = parent;
		g.transform.position = new Vector3 (x, 0, z);
		return g;
	}

	protected static GameObject Prefab (string name)
	{
		GameObject g = Make (name);
		// The object is registered as a prefab; Clones finds its copies by the name plus
		// "(Clone)".
		Engine.MakePrefab (g);
		return g;
	}

	/// <summary>
	/// The Collider is what lets the object take part in contacts.
	/// </summary>
	protected static GameObject Solid (string name, float x = 0, float z = 0, string tag = "Untagged")
	{
		GameObject g = Make (name, x, z, tag);
		g.AddComponent<Collider> ();
		return g;
	}

	/// <summary>A GameController whose every GameObject field is a prefab named as the field.</summary>
	protected static GameController Controller (int wavestart = 1, int hazardCount = 1, float spawnWait = 1)
	{
		GameObject g = Make ("GameController", 0, 4, "GameController");
		GameController c = g.AddComponent<GameController> ();
		// Gives every public GameObject field its own prefab named after the field, so a test can
		// count clones by field name, such as "Octagon".
		foreach (FieldInfo f in typeof (GameController).GetFields ().Where (f => f.FieldType == typeof (GameObject)))
			f.SetValue (c, Prefab (f.Name));
		c.TypeAudio = g.AddComponent<AudioSource> ();
		c.count = Make ("Score").AddComponent<Text> ();
		c.alertScreen = Make ("Alert").AddComponent<Text> ();
		c.wavestart = wavestart;
		c.hazardCount = hazardCount;
		c.spawnWait = spawnWait;
		c.waveWait = 5;
		// The three hazard boxes and the power-up box are set to different sizes, so a test can
		// tell them apart.
		c.spawnhazards = new Vector3 (10, 0, 8);
		c.spawnHEXhazards = new Vector3 (12, 0, 9);
		c.spawnREDhazards = new Vector3 (5, 0, 4);
		c.spawnPower = new Vector3 (3, 0, 2);
		return c;
	}

	protected static GameObject[] Clones (string name) => Engine.Objects.Where (g => g.name == name + "(Clone)").ToArray ();

	protected static string[] Names () => Engine.Objects.Select (g => g.name).ToArray ();

	protected static float Heading (GameObject g) => g.transform.eulerAngles.y;

	/// <summary>
	/// Reads a private instance field by name. A misspelled name throws, because GetField returns
	/// null.
	/// </summary>
	protected static T Field<T> (object o, string name) => (T) o.GetType ().GetField (name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue (o);
}
