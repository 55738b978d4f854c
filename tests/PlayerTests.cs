/*
 * Player: moving, firing and bombs, hits and lives, and each power-up until its Reset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
	/// <summary>
	/// Builds a ship with its own controller, four child shot spawns, seven colour children and
	/// every prefab it fires. It runs one frame before returning so its start-up runs.
	/// </summary>
	static Player Ship (float x = 0)
	{
		GameObject g = Solid ("Player", x, 0, "Player");
		g.AddComponent<Rigidbody> ();
		g.AddComponent<AudioSource> ();
		Player p = g.AddComponent<Player> ();
		p.lives = p.playerbombs = 3;
		p.speed = 5;
		p.fireRate = 0.25f;
		p.bombRate = p.hphitRate = 1;
		p.GameController = Controller ();
		p.PowerAudio = Make ("PowerAudio").AddComponent<AudioSource> ();
		p.counter = Make ("Lives").AddComponent<Text> ();
		p.bombcounter = Make ("Bombs").AddComponent<Text> ();
		// The four spawns sit at x ± 1, z 1 and at x ± 2, z 0. They are children, so they move
		// with the ship.
		p.shotSpawn = Make ("shotSpawn", x - 1, 1, parent: g.transform).transform;
		p.shotSpawn1 = Make ("shotSpawn", x + 1, 1, parent: g.transform).transform;
		p.shotSpawn2 = Make ("shotSpawn", x - 2, 0, parent: g.transform).transform;
		p.shotSpawn3 = Make ("shotSpawn", x + 2, 0, parent: g.transform).transform;
		foreach (string colour in new[] { "White", "Red", "Cyan", "Yellow", "Green", "Blue", "Purple" })
			typeof (Player).GetField (colour).SetValue (p, Make (colour, parent: g.transform));
		foreach (string prefab in new[] { "bomb", "playerExplosion", "lazer", "lazerSnipe", "lazerTrap", "lazerBomb", "turret", "turret2" })
			typeof (Player).GetField (prefab).SetValue (p, Prefab (prefab));
		Run (0.02f);
		return p;
	}

	/// <summary>
	/// Places a solid on the ship's x and z so the two collide, then runs 0.1 s for the contact to
	/// resolve.
	/// </summary>
	static void Touch (Player p, string name, string tag = "Untagged")
	{
		Solid (name, p.transform.position.x, p.transform.position.z, tag);
		Run (0.1f);
	}

	[Fact]
	public void Player_moves_fires_and_drops_bombs ()
	{
		Player p = Ship ();
		Input.SetAxis ("Horizontal", 1);
		Run (1);
		Input.SetAxis ("Horizontal", 0);
		Run (0.02f);
		// A speed of 5 for 1 s moves the ship about 5 units.
		Assert.InRange (p.transform.position.x, 4.9f, 5.1f);
		Vector3[] spawns = { p.shotSpawn.position, p.shotSpawn1.position, p.shotSpawn2.position, p.shotSpawn3.position };
		Input.SetButton ("Fire1", true);
		Run (1);
		Input.SetButton ("Fire1", false);
		// A fireRate of 0.25 gives four volleys in 1 s. Each volley plays one sound and fires from
		// all four spawns, giving 16 lazers.
		Assert.Equal (4, p.GetComponent<AudioSource> ().plays);
		Assert.Equal (16, Clones ("lazer").Length);
		Assert.All (spawns, s => Assert.Equal (4, Clones ("lazer").Count (l => l.transform.position.Equals (s))));
		Input.SetButton ("Fire2", true);
		// A bombRate of 1 drops 2 bombs in 1.5 s, taking the counter from 3 to 1. Two more seconds
		// add only one bomb, because the stock is then empty.
		Run (1.5f);
		Assert.Equal ((2, "1"), (Clones ("bomb").Length, p.bombcounter.text));
		Run (2);
		Assert.Equal ((3, "0"), (Clones ("bomb").Length, p.bombcounter.text));
	}

	[Fact]
	public void Player_loses_a_life_to_a_Hazard_and_ends_the_game_at_none ()
	{
		Player p = Ship ();
		p.lives = 2;
		Run (3.1f);
		Touch (p, "Shot", "Hazard");
		// One hit costs a life, updates the counter, drops a bomb and shows the player explosion.
		Assert.Equal ((1, "1", 1, 1), (p.lives, p.counter.text, Clones ("bomb").Length, Clones ("playerExplosion").Length));
		// The ship is expected to be immune for hphitRate, 1 s, after a hit.
		Assert.False (p.CanBeHit ());
		Run (1);
		Assert.True (p.CanBeHit ());
		Touch (p, "Shot", "Hazard");
		Assert.False (p.gameObject.activeSelf);
		Assert.Equal ("GAME OVER!", p.GameController.alertScreen.text);
	}

	[Fact]
	public void Player_hit_rules ()
	{
		Player graced = Ship (), walled = Ship (20);
		Touch (graced, "Shot", "Hazard");
		// The second touch comes within the 1 s immunity, so it costs nothing and drops no bomb.
		Touch (graced, "Shot", "Hazard");
		Assert.Equal ((2, 1), (graced.lives, Clones ("bomb").Length));
		// An Octagon clone or a Wall is expected to take every life at once, even while the ship
		// is immune.
		Touch (graced, "Octagon(Clone)");
		Touch (walled, "Wall");
		Assert.All (new[] { graced, walled }, p => Assert.Equal ((0, false), (p.lives, p.gameObject.activeSelf)));
	}

	/// <summary>
	/// Checks that a pickup is consumed, plays one sound and lights only its colour. The effect is
	/// checked at once and again 0.3 s before expiry; then every default must be back with White
	/// lit.
	/// </summary>
	static void PowerUp (Player p, string name, GameObject colour, float seconds, Action effect)
	{
		int plays = p.PowerAudio.plays;
		Touch (p, name);
		Assert.DoesNotContain (name, Names ());
		Assert.Equal (plays + 1, p.PowerAudio.plays);
		Assert.Equal (new[] { colour }, new[] { p.White, p.Red, p.Cyan, p.Yellow, p.Green, p.Blue, p.Purple }.Where (c => c.activeSelf));
		effect ();
		Run (seconds - 0.3f);
		effect ();
		Run (0.3f);
		// Defaults: blazeRate equals fireRate, speeder equals speed, the shot is the plain lazer,
		// time runs at 1 with a 0.02 s fixed step, and the scale is 1.
		Assert.Equal ((0.25f, 5f, p.lazer, 1f, 0.02f, 1f), (Field<float> (p, "blazeRate"), Field<float> (p, "speeder"), Field<GameObject> (p, "shot"), Time.timeScale, Time.fixedDeltaTime, p.transform.localScale.x));
		Assert.True (p.White.activeSelf);
	}

	[Fact]
	public void Player_power_ups_last_until_Reset ()
	{
		// Each pickup is tried under its plain name and with "(Clone)" appended, so both forms
		// must be recognised.
		foreach (string form in new[] { "", "(Clone)" })
		{
			Clear ();
			Player p = Ship ();
			PowerUp (p, "Tetrahedron Green" + form, p.Green, 5, () => Assert.Equal (0.125f, Field<float> (p, "blazeRate")));
			PowerUp (p, "Tetrahedron Blue" + form, p.Blue, 10, () => Assert.Equal ((0.5f, 0.01f), (Time.timeScale, Time.fixedDeltaTime)));
			PowerUp (p, "Tetrahedron Purple" + form, p.Purple, 5, () => Assert.Equal ((0.5f, p.lazerSnipe), (Field<float> (p, "blazeRate"), Field<GameObject> (p, "shot"))));
			PowerUp (p, "Tetrahedron Yellow" + form, p.Yellow, 3, () => Assert.Equal ((0.125f, p.lazerTrap), (Field<float> (p, "blazeRate"), Field<GameObject> (p, "shot"))));
			PowerUp (p, "Tetrahedron Cyan" + form, p.Cyan, 10, () => Assert.Equal ((0.75f, 10f), (p.transform.localScale.x, Field<float> (p, "speeder"))));
			// No turret exists while Red is active; one is expected to appear only once it
			// expires.
			PowerUp (p, "Tetrahedron Red" + form, p.Red, 3, () => Assert.Empty (Clones ("turret")));
			Assert.Single (Clones ("turret"));
			PowerUp (p, "Icosahedron Red" + form, p.Red, 6, () => Assert.True (p.Red.activeSelf));
			Assert.Single (Clones ("turret2"));
			PowerUp (p, "Icosahedron Green" + form, p.Green, 10, () => Assert.Equal (p.lazerBomb, Field<GameObject> (p, "shot")));
			Touch (p, "Tetrahedron WHITE" + form);
			// Without Cube, WHITE leaves lives at 3 and adds 2 bombs, from 3 to 5. With Cube, it
			// adds one of each and updates both counters.
			Assert.Equal ((3, 5), (p.lives, p.playerbombs));
			p.Cube = true;
			Touch (p, "Tetrahedron WHITE" + form);
			Assert.Equal ((4, 6, "4", "6"), (p.lives, p.playerbombs, p.counter.text, p.bombcounter.text));
		}
	}
}
