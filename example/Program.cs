/*
 * The start: the host's part that the Unity engine would play. It registers the scenes "Menu" and
 * "Neon", built in code from the game's scripts with the values an inspector would hold, loads the
 * menu, presses Play, and runs a match in frames of game time with a player's input.
 * Usage: dotnet run --project example -- [game seconds, 60 when none is given]
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Frame length handed to Engine.Frame. With the default fixedDeltaTime of 0.02, one frame of
	/// about 0.0167 s holds at most one physics step. Three frames cover 0.05 s and so run two
	/// FixedUpdate steps.
	/// </summary>
	const float Step = 1 / 60f;
	/// <summary>
	/// Set by BuildNeon each time the Neon scene is built, and null before that, which is why Steer
	/// checks it. Program reads lives and bombs from it in the report line.
	/// </summary>
	static Player player;

	static void Main (string[] args)
	{
		// The invariant culture makes "1.5" parse the same under any locale. A non-numeric
		// argument throws FormatException.
		float seconds = args.Length > 0 ? float.Parse (args[0], CultureInfo.InvariantCulture) : 60;
		Engine.RegisterScene ("Menu", () =>
		{
			Console.WriteLine ($"{Time.time,6:F2}s load Menu");
			new GameObject ("Menu").AddComponent<PlayGame> ();
		});
		Engine.RegisterScene ("Neon", BuildNeon);
		// LoadLevel only records the name. The scene is built at the end of the next Engine.Frame,
		// so this frame must run before the PlayGame object can be found.
		Application.LoadLevel ("Menu");
		Engine.Frame (Step);
		// The menu object is Untagged, so it is found by scanning Engine.Objects rather than
		// FindWithTag. First throws InvalidOperationException if no object carries PlayGame.
		Engine.Objects.Select (g => g.GetComponent<PlayGame> ()).First (p => p != null).Play ();

		// Last alert text printed, so a line appears only when alertText changes. Starting at null
		// means the first frame that finds a GameController prints its text, which BuildNeon sets
		// to "NEON".
		string alert = null;
		for (int frame = 0, report = 0; Time.time < seconds; frame++)
		{
			// Input is set before the frame so that frame's FixedUpdate and Update read it.
			Steer (frame);
			Engine.Frame (Step);
			// FindWithTag only sees active scene objects, so this is null while the menu is up,
			// and the ?. keeps that from throwing.
			GameController game = GameObject.FindWithTag ("GameController")?.GetComponent<GameController> ();
			if (game != null && game.alertText != alert)
				Console.WriteLine ($"{Time.time,6:F2}s alert \"{alert = game.alertText}\"");
			// report is the next whole game second to print at, and it moves up by one per report.
			// If time jumped past several seconds at once, one report per frame catches up.
			if (game != null && Time.time >= report)
			{
				report++;
				// Counts live objects by name. Instantiated roots carry "(Clone)" and are counted
				// apart from their children, which keep plain names such as shotSpawn. Prefabs are
				// out of the scene and are not counted.
				var names = Engine.Objects.GroupBy (g => g.name).Select (n => $"{n.Key} {n.Count ()}");
				Console.WriteLine ($"{Time.time,6:F2}s wave {game.wavenum} score {game.score} lives {player.lives} bombs {player.playerbombs} | {string.Join (", ", names)}");
			}
		}
	}

	/// <summary>Weaves along the bottom of the arena, holds Fire1 and presses Fire2 now and then.</summary>
	static void Steer (int frame)
	{
		// Returning leaves the last axes and buttons in Input, because the stub keeps them until
		// set again. An inactive ship therefore resumes with the old input.
		if (player == null || !player.gameObject.activeSelf)
			return;
		Vector3 at = player.transform.position;
		// Steers toward x = 8·sin(t/2), with the gap halved and clamped to ±1. Example: at t = π
		// the target is 8, and a ship at x 0 gives (8 − 0)/2 = 4, clamped to 1. Within 2 units of
		// the target the axis eases off linearly.
		Input.SetAxis ("Horizontal", Mathf.Clamp ((8 * MathF.Sin (Time.time / 2) - at.x) / 2, -1, 1));
		// Same scheme for z, with a target that swings between −9 and −5.
		Input.SetAxis ("Vertical", Mathf.Clamp ((-7 + 2 * MathF.Sin (Time.time / 3) - at.z) / 2, -1, 1));
		Input.SetButton ("Fire1", true);
		// Fire2 is held for one frame in 600 (frames 599, 1199, …), which is every 10 game seconds
		// while timeScale is 1, and released on all other frames.
		Input.SetButton ("Fire2", frame % 600 == 599);
	}

	/// <summary>
	/// Scale is set first and the parent next. The parent setter keeps the world position, and the
	/// position is then set in world space, so at is always a world point even under a scaled
	/// parent.
	/// </summary>
	static GameObject Make (string name, Vector3 at, string tag = "Untagged", float scale = 1, Transform parent = null)
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.localScale = new Vector3 (scale, scale, scale);
		g.transform.parent = parent;
		g.transform.position = at;
		return g;
	}

	/// <summary>
	/// Removes the object and its children from the scene, so they get no messages and FindWithTag
	/// skips them. Only copies made by Instantiate enter play.
	/// </summary>
	static GameObject Prefab (GameObject g)
	{
		Engine.MakePrefab (g);
		return g;
	}

	static GameObject Explosion (string name)
	{
		GameObject g = Make (name, new Vector3 ());
		g.AddComponent<Done_DestroyByTime> ().lifetime = 0.5f;
		return Prefab (g);
	}

	/// <summary>A shot that flies forward; a Lazer's Y scale is its damage.</summary>
	static GameObject Shot (string name, string tag, float speed, float damage)
	{
		// This localScale replaces the uniform scale from Make, so a Lazer's Y extent equals its
		// damage.
		GameObject g = Make (name, new Vector3 (), tag);
		g.transform.localScale = new Vector3 (0.3f, damage, 0.6f);
		g.AddComponent<Collider> ();
		g.AddComponent<Rigidbody> ();
		g.AddComponent<Bolt> ().speed = speed;
		return Prefab (g);
	}

	/// <summary>
	/// Shared prefabs read by Enemy and SpearEnemy when those are called. BuildNeon must assign
	/// them before building any enemy, or the enemies keep null references.
	/// </summary>
	static GameObject hit, boom, enemyShot;

	/// <summary>An enemy that Lazers drain and the Player's bomb shards turn into an explosion.</summary>
	static GameObject Enemy (string name, string tag, float lives, int points, float scale = 1)
	{
		// Returns a live scene object. Every caller passes it through Prefab, SpearEnemy or
		// Saucer, or it would stay in the running scene.
		GameObject g = Make (name, new Vector3 (), tag, scale);
		g.AddComponent<Collider> ();
		DestroyByContact d = g.AddComponent<DestroyByContact> ();
		d.explosion = hit;
		d.killexplosion = d.deathmode = boom;
		d.lives = lives;
		d.points = points;
		// Matches the "Bomb" tag given to the Shard shots below.
		d.type = "Bomb";
		return g;
	}

	/// <summary>
	/// Returns the same object, so it nests inside Prefab or SpearEnemy. The Spinner test expects
	/// runspeed and risespeed as x and z units per second, so Lhazard drifts to −x and Uhazard to
	/// +z.
	/// </summary>
	static GameObject Drifter (GameObject g, float spinspeed, float runspeed, float risespeed)
	{
		Spinner s = g.AddComponent<Spinner> ();
		s.spinspeed = spinspeed;
		s.runspeed = runspeed;
		s.risespeed = risespeed;
		return g;
	}

	static GameObject SpearEnemy (GameObject g)
	{
		Spear s = g.AddComponent<Spear> ();
		s.shot = enemyShot;
		s.startWait = 1;
		s.fireRate = 1.5f;
		s.angle = 20;
		// The enemy sits at the origin when this child is made, so 0.6 is a world offset. Under a
		// 1.5-scaled HEX enemy the local position becomes 0.4, and 0.4 × 1.5 gives 0.6 again in
		// each clone.
		s.shotSpawn = Make ("shotSpawn", new Vector3 (0, 0, 0.6f), parent: g.transform).transform;
		return Prefab (g);
	}

	static GameObject Saucer (GameObject g, GameObject shot, float fireRate, bool mini, bool friendly)
	{
		Ufo u = g.AddComponent<Ufo> ();
		u.shot = shot;
		u.fireRate = fireRate;
		u.mini = mini;
		u.friendly = friendly;
		u.tilt = 120;
		g.AddComponent<AudioSource> ();
		return Prefab (g);
	}

	static GameObject PowerUp (string name)
	{
		GameObject g = Make (name, new Vector3 ());
		g.AddComponent<Collider> ();
		RandomRotator r = g.AddComponent<RandomRotator> ();
		r.tumblemin = 30;
		r.tumblemax = 90;
		g.AddComponent<Done_DestroyByTime> ().lifetime = 8;
		return Prefab (g);
	}

	/// <summary>
	/// A Text on a bare object. Nothing here makes it a prefab, so it stays in the scene.
	/// </summary>
	static Text Label (string name) => Make (name, new Vector3 ()).AddComponent<Text> ();

	static void BuildNeon ()
	{
		Console.WriteLine ($"{Time.time,6:F2}s load Neon");
		hit = Explosion ("Explosion");
		boom = Explosion ("Boom");
		enemyShot = Shot ("EnemyShot", "Hazard", 6, 1);
		GameObject lazer = Shot ("Lazer", "Lazer", 20, 1);

		GameObject game = Make ("GameController", new Vector3 (0, 0, 4), "GameController");
		GameController c = game.AddComponent<GameController> ();
		c.TypeAudio = game.AddComponent<AudioSource> ();
		c.count = Label ("Score");
		c.alertScreen = Label ("Alert");
		c.alertText = "NEON";
		// Components are added before Prefab, so Instantiate copies them with the object.
		c.Lhazard = Prefab (Drifter (Enemy ("Lhazard", "Hazard", 1, 10), 90, -4, 0));
		c.Rhazard = Prefab (Drifter (Enemy ("Rhazard", "Hazard", 1, 10), 90, 4, 0));
		c.Uhazard = Prefab (Drifter (Enemy ("Uhazard", "Hazard", 1, 10), 90, 0, 4));
		c.Dhazard = Prefab (Drifter (Enemy ("Dhazard", "Hazard", 1, 10), 90, 0, -4));
		c.LHEXhazard = SpearEnemy (Drifter (Enemy ("LHEXhazard", "Hazard", 3, 50, 1.5f), 60, -2, 0));
		c.RHEXhazard = SpearEnemy (Drifter (Enemy ("RHEXhazard", "Hazard", 3, 50, 1.5f), 60, 2, 0));
		c.UHEXhazard = SpearEnemy (Drifter (Enemy ("UHEXhazard", "Hazard", 3, 50, 1.5f), 60, 0, 2));
		c.DHEXhazard = SpearEnemy (Drifter (Enemy ("DHEXhazard", "Hazard", 3, 50, 1.5f), 60, 0, -2));
		c.REDshazard = Saucer (Enemy ("REDshazard", "Enemy", 2, 20), enemyShot, 2, true, false);
		c.REDthazard = Saucer (Enemy ("REDthazard", "Enemy", 3, 30), enemyShot, 2.5f, false, false);
		c.REDphazard = SpearEnemy (Enemy ("REDphazard", "Enemy", 4, 40));
		GameObject blue = Enemy ("BLUEhhazard", "Enemy", 6, 60);
		// TriShot goes on before SpearEnemy turns the object into a prefab, so clones carry both
		// behaviours.
		TriShot aim = blue.AddComponent<TriShot> ();
		aim.focus = aim.single = true;
		aim.shot = enemyShot;
		c.BLUEhhazard = SpearEnemy (blue);
		GameObject octagon = Enemy ("Octagon", "Boss", 50, 500, 3);
		// Overrides the "Bomb" type that Enemy set for every enemy.
		octagon.GetComponent<DestroyByContact> ().type = "Boss";
		Masterrock m = octagon.AddComponent<Masterrock> ();
		m.startUp = 2;
		m.midgetRate = 0.5f;
		m.hazard = enemyShot;
		m.angle = 20;
		// With the octagon at the origin and scale 3, this ±1.5 world offset is stored as ±0.5
		// locally and scales back to ±1.5 in clones.
		m.gun = Make ("gun", new Vector3 (-1.5f, 0, -1.5f), parent: octagon.transform).transform;
		m.gun1 = Make ("gun", new Vector3 (1.5f, 0, -1.5f), parent: octagon.transform).transform;
		m.gun2 = Make ("gun", new Vector3 (-1.5f, 0, 1.5f), parent: octagon.transform).transform;
		m.gun3 = Make ("gun", new Vector3 (1.5f, 0, 1.5f), parent: octagon.transform).transform;
		c.Octagon = Prefab (octagon);
		c.powerGreen = PowerUp ("Tetrahedron Green");
		c.powerBlue = PowerUp ("Tetrahedron Blue");
		c.powerPurple = PowerUp ("Tetrahedron Purple");
		c.powerYellow = PowerUp ("Tetrahedron Yellow");
		c.powerCyan = PowerUp ("Tetrahedron Cyan");
		c.powerRed = PowerUp ("Tetrahedron Red");
		c.powerWHITE = PowerUp ("Tetrahedron WHITE");
		c.powerRed2 = PowerUp ("Icosahedron Red");
		c.powerGreen2 = PowerUp ("Icosahedron Green");
		c.REDschance = 0.25f;
		c.BLUEhchance = 0.05f;
		c.REDpchance = 0.2f;
		c.REDtchance = 0.5f;
		c.powerChance = 0.15f;
		c.power2Chance = 0.1f;
		// Vector3 is a struct, so the chained assignment gives each field its own copy.
		c.spawnhazards = c.spawnHEXhazards = new Vector3 (15, 0, 15);
		c.spawnREDhazards = new Vector3 (10, 0, 10);
		c.spawnPower = new Vector3 (10, 0, 8);
		c.hazardCount = 4;
		c.spawnWait = 0.5f;
		c.waveWait = 2;
		c.wavestart = 1;

		GameObject ship = Make ("Player", new Vector3 (0, 0, -6), "Player");
		ship.AddComponent<Collider> ();
		ship.AddComponent<Rigidbody> ();
		ship.AddComponent<AudioSource> ();
		player = ship.AddComponent<Player> ();
		player.lives = 3;
		player.playerbombs = 3;
		player.speed = 8;
		player.fireRate = 0.25f;
		player.bombRate = 1;
		player.hphitRate = 2;
		player.GameController = c;
		player.PowerAudio = Make ("PowerAudio", ship.transform.position, parent: ship.transform).AddComponent<AudioSource> ();
		player.counter = Label ("Lives");
		player.bombcounter = Label ("Bombs");
		// The ship is at z −6, so the inner spawns sit 0.6 ahead of it and 0.3 to either side, and
		// the outer ones 0.3 ahead and 0.8 to the side. The ship stays in the scene, so these
		// children follow it.
		player.shotSpawn = Make ("shotSpawn", new Vector3 (-0.3f, 0, -5.4f), parent: ship.transform).transform;
		player.shotSpawn1 = Make ("shotSpawn", new Vector3 (0.3f, 0, -5.4f), parent: ship.transform).transform;
		player.shotSpawn2 = Make ("shotSpawn", new Vector3 (-0.8f, 0, -5.7f), parent: ship.transform).transform;
		player.shotSpawn3 = Make ("shotSpawn", new Vector3 (0.8f, 0, -5.7f), parent: ship.transform).transform;
		foreach (string colour in new[] { "White", "Red", "Cyan", "Yellow", "Green", "Blue", "Purple" })
			typeof (Player).GetField (colour).SetValue (player, Make (colour, ship.transform.position, parent: ship.transform));
		player.lazer = lazer;
		player.lazerSnipe = Shot ("LazerSnipe", "Lazer", 30, 3);
		player.lazerTrap = Shot ("LazerTrap", "Lazer", 8, 0.5f);
		player.lazerBomb = Shot ("LazerBomb", "Lazer", 15, 2);
		GameObject bomb = Make ("Bomb", new Vector3 ());
		SpecialBomb b = bomb.AddComponent<SpecialBomb> ();
		b.shot = Shot ("Shard", "Bomb", 12, 1);
		b.span = 30;
		b.rate = 0.4f;
		bomb.AddComponent<Done_DestroyByTime> ().lifetime = 1;
		player.bomb = Prefab (bomb);
		player.playerExplosion = Explosion ("PlayerExplosion");
		// The turrets fire the same lazer prefab as the Player. friendly is true for both, and
		// only Turret2 is mini.
		player.turret = Saucer (Make ("Turret", new Vector3 ()), lazer, 0.5f, false, true);
		player.turret2 = Saucer (Make ("Turret2", new Vector3 ()), lazer, 0.3f, true, true);
		// The chained assignment gives both turrets a lifetime of 10.
		player.turret.AddComponent<Done_DestroyByTime> ().lifetime = player.turret2.AddComponent<Done_DestroyByTime> ().lifetime = 10;

		GameObject camera = Make ("Main Camera", new Vector3 (0, 12, -6), "MainCamera");
		// Turning 90° about x maps forward (0,0,1) to (0,−1,0), so the camera looks straight down
		// from 12 units up.
		camera.transform.rotation = Quaternion.Euler (90, 0, 0);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraController> ().playa = ship;
		Done_BGScroller background = Make ("Background", new Vector3 (0, -2, 0)).AddComponent<Done_BGScroller> ();
		// Following the scroller test's formula, z becomes Repeat(−0.25·t, 30). At t = 4 that
		// gives Repeat(−1, 30) = 29, so the background slides toward −z and wraps every 120 s.
		background.scrollSpeed = -0.25f;
		background.tileSizeZ = 30;
		GameObject edge = Make ("Boundary", new Vector3 (), "Boundary");
		// The stub's box spans ±16 in x and z. A scale-1 object still overlaps it while |x| <
		// 16.5, so the (15,0,15) spawn areas lie inside.
		edge.transform.localScale = new Vector3 (32, 4, 32);
		edge.AddComponent<Collider> ();
		edge.AddComponent<Done_DestroyByBoundary> ();
	}
}
