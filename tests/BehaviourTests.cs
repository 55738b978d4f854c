/*
 * The behaviours that prefabs and scene objects carry, each through its own job.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests : Play
{
	/// <summary>
	/// heading is the Euler y angle. Euler(0, 90, 0) turns forward (0,0,1) into (1,0,0), so 90
	/// faces +x.
	/// </summary>
	static GameObject Facing (string name, float heading, float x = 0)
	{
		GameObject g = Make (name, x);
		g.transform.rotation = Quaternion.Euler (0, heading, 0);
		return g;
	}

	/// <summary>
	/// Positions that went through rotation and scaling are compared with a 0.001 summed tolerance,
	/// where Vector3's default equality would be exact.
	/// </summary>
	static bool Near (Vector3 a, Vector3 b) => Math.Abs (a.x - b.x) + Math.Abs (a.y - b.y) + Math.Abs (a.z - b.z) < 0.001f;

	/// <summary>
	/// Rounds and sorts so assertions compare sets of directions whatever the spawn order. For
	/// example, 339.6 and 20.2 give [20, 340].
	/// </summary>
	static int[] Headings (string name) => Clones (name).Select (s => (int) MathF.Round (Heading (s))).OrderBy (h => h).ToArray ();

	[Fact]
	public void PlayGame_Play_loads_the_Neon_scene ()
	{
		// Neon builds a single Arena here. The load kills every scene object, so Menu is expected
		// to be gone.
		Engine.RegisterScene ("Neon", () => Make ("Arena"));
		PlayGame menu = Make ("Menu").AddComponent<PlayGame> ();
		// The first Run lets Start happen before Play. The second ends a frame, which is when the
		// queued load runs.
		Run (0.02f);
		menu.Play ();
		Run (0.02f);
		Assert.Equal (new[] { "Arena" }, Names ());
	}

	static GameObject Launch (float heading)
	{
		GameObject g = Facing ("Shot", heading);
		g.AddComponent<Rigidbody> ();
		return g;
	}

	static (double, double) Spot (GameObject g) => (Math.Round (g.transform.position.x, 1), Math.Round (g.transform.position.z, 1));

	[Fact]
	public void Bolt_launches_forward_and_coasts ()
	{
		// Heading 90 at speed 4 should put the shot at x 4 after one second, rounded to 0.1.
		GameObject g = Launch (90);
		g.AddComponent<Bolt> ().speed = 4;
		Run (1);
		Assert.Equal ((4, 0), Spot (g));
	}

	[Fact]
	public void Done_Mover_moves_forward_at_speed ()
	{
		GameObject g = Launch (0);
		g.AddComponent<Done_Mover> ().speed = 3;
		Run (1);
		Assert.Equal ((0, 3), Spot (g));
	}

	[Fact]
	public void MoveForward_moves_forward_each_frame ()
	{
		Facing ("Missile", 90).AddComponent<MoveForward> ().movementSpeed = 3;
		Run (1);
		Assert.Equal (3, Engine.Objects[0].transform.position.x, 1);
	}

	[Fact]
	public void Bound_destroys_what_enters_unless_Hazard_or_Player ()
	{
		// All four overlap at one spot. Only the untagged Shot is expected to go.
		Solid ("Bound").AddComponent<Bound> ();
		Solid ("Shot");
		Solid ("Rock", 0, 0, "Hazard");
		Solid ("Ship", 0, 0, "Player");
		Run (0.1f);
		Assert.Equal (new[] { "Bound", "Rock", "Ship" }, Names ());
	}

	[Fact]
	public void Done_DestroyByBoundary_destroys_what_leaves ()
	{
		// A scale-10 edge overlaps a unit box while |x| < 5.5. Leaving starts at 4 moving 5 per
		// second, so it parts after about 0.3 s and triggers OnTriggerExit. Staying at −2 never
		// parts.
		GameObject edge = Solid ("Edge");
		edge.transform.localScale = new Vector3 (10, 10, 10);
		edge.AddComponent<Done_DestroyByBoundary> ();
		Solid ("Leaving", 4).AddComponent<Rigidbody> ().velocity = new Vector3 (5, 0, 0);
		Solid ("Staying", -2);
		Run (1);
		Assert.Equal (new[] { "Edge", "Staying" }, Names ());
	}

	[Fact]
	public void Done_DestroyByTime_destroys_after_lifetime ()
	{
		// Alive at 0.9 s and expected gone by 1.1 s.
		Make ("Spark").AddComponent<Done_DestroyByTime> ().lifetime = 1;
		Run (0.9f);
		Assert.Single (Names ());
		Run (0.2f);
		Assert.Empty (Names ());
	}

	[Fact]
	public void CameraController_keeps_its_offset_from_playa ()
	{
		// The first Run happens with the ship at the origin. Moving it to (3,0,4) should bring the
		// camera to (3,0,−1), which keeps the −5 z offset.
		GameObject ship = Make ("Ship"), camera = Make ("Camera", 0, -5);
		camera.AddComponent<CameraController> ().playa = ship;
		Run (0.02f);
		ship.transform.position = new Vector3 (3, 0, 4);
		Run (0.02f);
		Assert.Equal (new Vector3 (3, 0, -1), camera.transform.position);
	}

	[Fact]
	public void ColorSwitch_tints_its_material ()
	{
		GameObject g = Make ("Tile");
		Renderer r = g.AddComponent<Renderer> ();
		g.AddComponent<ColorSwitch> ().leColor = new Color (1, 0, 0);
		Run (0.02f);
		Assert.Equal (new Color (1, 0, 0), r.material.color);
	}

	[Fact]
	public void Done_BGScroller_slides_and_wraps ()
	{
		Done_BGScroller s = Make ("Background", 0, 2).AddComponent<Done_BGScroller> ();
		s.scrollSpeed = 3;
		s.tileSizeZ = 5;
		Run (0.5f);
		// Time.time is used rather than 0.5 because the accumulated float time can differ
		// slightly. At 0.5 s this gives 2 + 1.5 = 3.5.
		Assert.Equal (2 + Mathf.Repeat (Time.time * 3, 5), s.transform.position.z, 3);
	}

	[Fact]
	public void Done_PlayerController_moves_clamps_and_rolls ()
	{
		GameObject g = Make ("Ship");
		Rigidbody r = g.AddComponent<Rigidbody> ();
		Done_PlayerController c = g.AddComponent<Done_PlayerController> ();
		c.speed = 10;
		c.tilt = 4;
		c.boundary = new Done_Boundary { xMin = -2, xMax = 2, zMin = -1, zMax = 1 };
		g.transform.position = new Vector3 (0, 3, 0);
		Input.SetAxis ("Horizontal", 1);
		Run (1);
		// Expects velocity = speed × axis, and a z angle of 320, which is −40 read back into
		// 0..360.
		Assert.Equal ((new Vector3 (10, 0, 0), 320), (r.velocity, Math.Round (g.transform.eulerAngles.z)));
		Input.SetAxis ("Horizontal", 0);
		Run (0.02f);
		// Expects x clamped to xMax 2 and the starting y of 3 zeroed.
		Assert.Equal (new Vector3 (2, 0, 0), g.transform.position);
	}

	[Fact]
	public void Done_RandomRotator_spins_at_most_tumble ()
	{
		GameObject g = Make ("Rock");
		Rigidbody r = g.AddComponent<Rigidbody> ();
		g.AddComponent<Done_RandomRotator> ().tumble = 2;
		Run (0.02f);
		Vector3 w = r.angularVelocity;
		// The squared spin rate must be above zero and at most tumble², which is 4.
		Assert.InRange (w.x * w.x + w.y * w.y + w.z * w.z, 1e-12f, 4);
	}

	[Fact]
	public void RandomRotator_turns_about_all_three_axes ()
	{
		RandomRotator r = Make ("Rock").AddComponent<RandomRotator> ();
		r.tumblemin = 10;
		r.tumblemax = 20;
		Run (0.2f);
		// speed is a private field, read by reflection. Each Euler angle is expected near speed ×
		// 0.2 s, within 0.3 degrees.
		float speed = Field<float> (r, "speed");
		Assert.InRange (speed, 10, 20);
		Vector3 turned = r.transform.eulerAngles;
		Assert.All (new[] { turned.x, turned.y, turned.z }, a => Assert.Equal (speed * 0.2f, a, 0.3f));
	}

	[Fact]
	public void Done_WeaponController_fires_after_delay_every_fireRate ()
	{
		GameObject g = Make ("Gun");
		AudioSource sound = g.AddComponent<AudioSource> ();
		Done_WeaponController w = g.AddComponent<Done_WeaponController> ();
		w.shot = Prefab ("shot");
		// The gun sits at the origin, so the spawn's world position is also its offset (1,0,2).
		w.shotSpawn = Make ("spawn", 1, 2, parent: g.transform).transform;
		w.delay = 0.5f;
		w.fireRate = 1;
		Run (0.4f);
		Assert.Empty (Clones ("shot"));
		Run (2.2f);
		// delay 0.5 and fireRate 1 give shots near 0.5, 1.5 and 2.5 within 2.6 s, with one sound
		// play each.
		Assert.Equal ((3, 3), (Clones ("shot").Length, sound.plays));
		Assert.All (Clones ("shot"), s => Assert.Equal (new Vector3 (1, 0, 2), s.transform.position));
	}

	[Fact]
	public void Following_faces_the_point_under_the_mouse ()
	{
		GameObject camera = Make ("Camera", tag: "MainCamera");
		camera.transform.position = new Vector3 (0, 10, 0);
		camera.transform.rotation = Quaternion.Euler (90, 0, 0);
		camera.AddComponent<Camera> ();
		Input.mousePosition = new Vector3 (1280, 720, 0);
		GameObject g = Make ("Turret");
		g.AddComponent<Following> ();
		Run (0.02f);
		// The top-right corner lies at +halfHeight·16/9 in x and +halfHeight in z under a camera
		// looking down. atan2(16/9, 1) gives about 60.6°, whatever the distance.
		Assert.Equal ((60.6, 0), (Math.Round (Heading (g), 1), Math.Round (g.transform.forward.y, 3)));
	}

	[Fact]
	public void Masterrock_fires_from_its_four_guns ()
	{
		GameObject g = Make ("Octagon");
		Masterrock m = g.AddComponent<Masterrock> ();
		m.startUp = 1;
		m.midgetRate = 0.5f;
		m.angle = 20;
		m.hazard = Prefab ("hazard");
		m.gun = Make ("gun", 1, 1, parent: g.transform).transform;
		m.gun1 = Make ("gun", -1, 1, parent: g.transform).transform;
		m.gun2 = Make ("gun", 1, -1, parent: g.transform).transform;
		m.gun3 = Make ("gun", -1, -1, parent: g.transform).transform;
		Run (0.9f);
		Assert.Empty (Clones ("hazard"));
		Run (1.2f);
		// With startUp 1 and a rate of 0.5, shots near 1.0, 1.5 and 2.0 s are expected.
		Assert.Equal (3, Clones ("hazard").Length);
		Vector3[] guns = { m.gun.position, m.gun1.position, m.gun2.position, m.gun3.position };
		m.midgetRate = 0.02f;
		Run (4);
		Assert.Equal (guns, Clones ("hazard").Select (s => s.transform.position).Distinct ().OrderBy (p => Array.IndexOf (guns, p)));
		// Every shot is expected to head 180 ± angle (20).
		Assert.All (Clones ("hazard"), s => Assert.InRange (Heading (s), 160, 200));
	}

	[Fact]
	public void Power_explodes_with_what_it_touches_but_a_Boundary ()
	{
		foreach (var (x, tag) in new[] { (0f, "Player"), (10f, "Boundary") })
		{
			Power p = Solid ("Power", x).AddComponent<Power> ();
			p.explosion = Prefab ("explosion");
			p.playerExplosion = Prefab ("playerExplosion");
			Solid (tag, x, 0, tag);
		}
		Run (0.1f);
		// The Player touched by the first Power is expected to go with it. The Power beside the
		// Boundary stays. Clones come last because new objects are appended to the scene.
		Assert.Equal (new[] { "Power", "Boundary", "explosion(Clone)", "playerExplosion(Clone)" }, Names ());
	}

	[Fact]
	public void ServantRock_attacks_with_boom_focus_or_tri_shots ()
	{
		GameObject g = Make ("Servant");
		AudioSource sound = g.AddComponent<AudioSource> ();
		ServantRock s = g.AddComponent<ServantRock> ();
		s.startUp = 1;
		s.fireRate = 0.7f;
		s.spamCount = 3;
		s.spamRate = 0.1f;
		s.angle = 10;
		s.gun = Make ("gun", 0, -1, parent: g.transform).transform;
		s.boomhazard = Prefab ("boom");
		s.focushazard = Prefab ("focus");
		s.trihazard = Prefab ("tri");
		Run (5.75f);
		int booms = Clones ("boom").Length, spams = Clones ("focus").Length + Clones ("tri").Length;
		// Each boom counts as one attack and each spam burst as spamCount (3) shots. A zero
		// remainder means no partial burst.
		Assert.Equal ((5, 5, 0), (sound.plays, booms + spams / 3, spams % 3));
		Assert.All (Engine.Objects.Where (o => o.name.EndsWith ("(Clone)")), o => Assert.True (o.transform.position.Equals (s.gun.position) && Heading (o) >= 170 && Heading (o) <= 190));
	}

	[Fact]
	public void Spear_throws_itself_or_fires_from_shotSpawn ()
	{
		Spear thrower = Make ("Thrower", 5).AddComponent<Spear> ();
		thrower.shoots = true;
		thrower.startWait = 1;
		thrower.shot = Prefab ("spear");
		GameObject prefab = Prefab ("Spear");
		Spear s = prefab.AddComponent<Spear> ();
		s.startWait = 1;
		s.fireRate = 0.5f;
		s.angle = 30;
		s.shot = Prefab ("bolt");
		s.shotSpawn = Make ("tip", 0, 1, parent: prefab.transform).transform;
		// The clone's tip, one unit ahead, turns by 90° to world (1,0,−5). Instantiate points
		// shotSpawn at the clone's own tip.
		UnityEngine.Object.Instantiate (prefab, new Vector3 (0, 0, -5), Quaternion.Euler (0, 90, 0));
		Run (0.9f);
		Assert.Empty (Clones ("spear").Concat (Clones ("bolt")));
		Run (1.2f);
		Assert.DoesNotContain ("Thrower", Names ());
		Assert.Equal (new Vector3 (5, 0, 0), Assert.Single (Clones ("spear")).transform.position);
		Assert.Equal (4, Clones ("bolt").Length);
		Assert.All (Clones ("bolt"), b => Assert.True (Near (b.transform.position, new Vector3 (1, 0, -5)) && Math.Abs (Heading (b) - 90) <= 30));
	}

	[Fact]
	public void SpecialBomb_fires_rings_at_its_heading_or_a_random_offset ()
	{
		SpecialBomb truer = Facing ("True", 30).AddComponent<SpecialBomb> ();
		truer.shot = Prefab ("ray");
		truer.truer = true;
		SpecialBomb loose = Facing ("Loose", 30, 10).AddComponent<SpecialBomb> ();
		loose.shot = Prefab ("spark");
		truer.span = loose.span = 90;
		truer.rate = loose.rate = 0.5f;
		Run (0.6f);
		// Two rings of span 90 from a 30° heading give four directions, each twice.
		Assert.Equal (new[] { 30, 30, 120, 120, 210, 210, 300, 300 }, Headings ("ray"));
		float[] ring = Clones ("spark").Select (Heading).ToArray ();
		Assert.Equal (8, ring.Length);
		// The loose ring's start is random, but its neighbours are still expected 90° apart,
		// modulo 360.
		Assert.All (new[] { 1, 2, 3 }, i => Assert.Equal (90, Mathf.Repeat (ring[i] - ring[i - 1], 360), 0.01));
	}

	[Fact]
	public void Spinner_spins_and_drifts ()
	{
		Spinner s = Make ("Spinner").AddComponent<Spinner> ();
		s.spinspeed = 90;
		s.runspeed = 3;
		s.risespeed = 2;
		Run (1);
		float spin = Field<float> (s, "spinspeeder");
		Assert.InRange (spin, -90, 90);
		Assert.Equal ((3, 2), Spot (s.gameObject));
		// After one second at spinspeeder degrees per second, forward.x should be the sine of that
		// angle.
		Assert.Equal (MathF.Sin (spin * MathF.PI / 180), s.transform.forward.x, 3);
	}

	[Fact]
	public void TriShot_fires_three_at_the_Player_or_stays_single ()
	{
		Make ("Ship", 5, 5, "Player");
		TriShot aim = Make ("Aim").AddComponent<TriShot> ();
		aim.focus = true;
		aim.angle = 15;
		aim.shot = Prefab ("shot");
		TriShot stay = Make ("Stay", -5).AddComponent<TriShot> ();
		stay.single = true;
		stay.shot = aim.shot;
		Run (0.1f);
		// Aim sits at the origin and the Ship at 5, 5, so the Ship lies at atan2(5, 5) = 45°, and
		// angle 15 gives 30/45/60. These three are all the clones from both shooters.
		Assert.Equal (new[] { 30, 45, 60 }, Headings ("shot"));
		Assert.Equal (new[] { "Ship", "Stay" }, Names ().Where (n => !n.EndsWith ("(Clone)")));
	}

	[Fact]
	public void Ufo_fires_three_or_one_when_mini ()
	{
		Ufo Saucer (string name, float x, bool mini, bool friendly)
		{
			Ufo u = Facing (name, 45, x).AddComponent<Ufo> ();
			u.gameObject.AddComponent<AudioSource> ();
			u.shot = Prefab (name + "Shot");
			u.fireRate = 1;
			u.tilt = 100;
			u.mini = mini;
			u.friendly = friendly;
			return u;
		}
		Ufo enemy = Saucer ("Enemy", 0, false, false), mini = Saucer ("Mini", 10, true, false);
		Saucer ("Friend", 5, false, true);
		Run (0.02f);
		// Expects 180 ± 20 from an enemy whatever its 45° facing, 0 ± 20 from a friendly one, and
		// a single shot along a mini's own heading.
		Assert.Equal (new[] { 160, 180, 200 }, Headings ("EnemyShot"));
		Assert.Equal (new[] { 0, 20, 340 }, Headings ("FriendShot"));
		Assert.Equal (new[] { 45 }, Headings ("MiniShot"));
		Run (1.1f);
		// Two volleys of three, one play each.
		Assert.Equal ((6, 2), (Clones ("EnemyShot").Length, enemy.GetComponent<AudioSource> ().plays));
		Assert.InRange (Heading (mini.gameObject), 46, 156);
	}
}
