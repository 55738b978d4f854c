/*
 * GameController: the typed alert, a normal wave, a boss wave, score and the end of a match, and
 * the wave gates of the spawn rules.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameControllerTests : Play
{
	/// <summary>
	/// The four edge hazard prefabs. Each one enters from its own side of the spawn box.
	/// </summary>
	static readonly string[] edges = { "Lhazard", "Rhazard", "Uhazard", "Dhazard" };

	/// <summary>
	/// Counts the live clones of all four edge hazards together.
	/// </summary>
	static int Edges () => edges.Sum (n => Clones (n).Length);

	/// <summary>
	/// Checks only x and z against ±box, with the bounds inclusive; y is ignored.
	/// </summary>
	static bool Inside (GameObject g, Vector3 box) => System.Math.Abs (g.transform.position.x) <= box.x && System.Math.Abs (g.transform.position.z) <= box.z;

	[Fact]
	public void GameController_shows_alertText_then_types_GET_READY ()
	{
		GameController c = Controller ();
		c.alertText = "NEON";
		// Keeps one entry per change of the alert text, stamped with the game time, so each typing
		// step is seen once.
		var shown = new List<(float time, string text)> ();
		for (float end = Time.time + 3.2f; Time.time < end;)
		{
			Engine.Frame (0.02f);
			if (shown.Count == 0 || shown[^1].text != c.alertScreen.text)
				shown.Add ((Time.time, c.alertScreen.text));
		}
		// No "GET " entry appears, so the space is expected to be typed in the same step as the R.
		// The empty string at the end is the text being cleared.
		Assert.Equal (new[] { "NEON", "G", "GE", "GET", "GET R", "GET RE", "GET REA", "GET READ", "GET READY", "GET READY!", "" }, shown.Select (s => s.text));
		// alertText is expected to stay for about 0.5 s. The eight typing steps from G to GET
		// READY! then take about 0.1 s each, and the finished line holds for about 1.7 s.
		Assert.InRange (shown[1].time - shown[0].time, 0.45f, 0.56f);
		Assert.InRange (shown[9].time - shown[1].time, 0.78f, 0.98f);
		Assert.InRange (shown[10].time - shown[9].time, 1.68f, 1.76f);
		Assert.Equal (1, c.TypeAudio.plays);
	}

	[Fact]
	public void GameController_spawns_a_normal_wave ()
	{
		// Starts at wave 4 with two rounds per wave and 0.1 s between spawns.
		GameController c = Controller (4, 2, 0.1f);
		// Chances of 1 make each red and power roll succeed, so their counts can be asserted
		// exactly.
		c.REDschance = c.REDtchance = c.powerChance = 1;
		Run (4.5f);
		Assert.Equal (6, Edges ());
		Vector3 box = c.spawnhazards;
		// Each edge hazard sits exactly on one edge: Lhazard on +x, Rhazard on -x, Uhazard on -z,
		// Dhazard on +z. Its other coordinate stays inside the box.
		Assert.All (Clones ("Lhazard"), g => Assert.True (g.transform.position.x == box.x && Inside (g, box)));
		Assert.All (Clones ("Rhazard"), g => Assert.True (g.transform.position.x == -box.x && Inside (g, box)));
		Assert.All (Clones ("Uhazard"), g => Assert.True (g.transform.position.z == -box.z && Inside (g, box)));
		Assert.All (Clones ("Dhazard"), g => Assert.True (g.transform.position.z == box.z && Inside (g, box)));
		Assert.Equal (6, Clones ("REDthazard").Length);
		Assert.All (Clones ("REDthazard"), g => Assert.True (Inside (g, c.spawnREDhazards)));
		Assert.Equal (6, new[] { "powerGreen", "powerBlue", "powerPurple", "powerYellow", "powerCyan", "powerRed" }.Sum (n => Clones (n).Length));
		// By 4.5 s the controller has moved on to wave 5, and hazardCount has grown from 2 to 3.
		Assert.Equal ((5, 3), (c.wavenum, c.hazardCount));
	}

	[Fact]
	public void GameController_runs_a_boss_wave ()
	{
		GameController c = Controller (10, 5, 1);
		// Typing the Octagon prefab as Boss lets its spawned clone start the boss battle.
		c.Octagon.AddComponent<DestroyByContact> ().type = "Boss";
		Run (3.5f);
		Assert.Single (Clones ("Octagon"));
		Assert.True (c.bossBattle);
		// During the battle no edge hazards appear for about 10 s. After that, one more arrives
		// roughly every 4 s: 1 at 11.5 s and 2 at 15.5 s.
		Run (7);
		Assert.Equal (0, Edges ());
		Run (1);
		Assert.Equal (1, Edges ());
		Run (3);
		Assert.Equal (1, Edges ());
		Run (1);
		Assert.Equal (2, Edges ());
		// Ending the battle by hand is expected to stop edge spawns, drop one powerWHITE at the
		// controller's position and advance to wave 11.
		c.bossBattle = false;
		Run (4);
		Assert.Equal (2, Edges ());
		Assert.Equal (c.transform.position, Assert.Single (Clones ("powerWHITE")).transform.position);
		Assert.Equal (11, c.wavenum);
	}

	[Fact]
	public void GameController_keeps_score_and_ends_the_game ()
	{
		GameController c = Controller ();
		c.waveWait = 0.5f;
		bool menu = false;
		// The Menu scene's loader flips a flag, so the test can tell when the game returns to the
		// menu.
		Engine.RegisterScene ("Menu", () => menu = true);
		Run (3.5f);
		c.Addscore (10);
		c.Addscore (5);
		Assert.Equal ("15", c.count.text);
		c.EndGame ();
		Assert.Equal (("GAME OVER!", Color.grey), (c.alertScreen.text, c.alertScreen.color));
		// After EndGame the menu is expected to load between 2.9 and 3.1 s later; until then the
		// waves keep running.
		Run (2.9f);
		Assert.Equal ((2, 2, false), (c.wavenum, Edges (), menu));
		Run (0.2f);
		Assert.True (menu);
	}

	/// <summary>
	/// One run from wave 1 to 31, with so many rounds a wave that a 4% chance is certain to show.
	/// </summary>
	[Fact]
	public void GameController_wave_gates ()
	{
		// With 600 rounds per wave and no waits, each wave rolls its chances many times, and the
		// run reaches wave 32 quickly.
		GameController c = Controller (1, 600, 0);
		c.waveWait = 0;
		c.REDschance = c.REDtchance = c.powerChance = c.power2Chance = 1;
		c.BLUEhchance = 0.3f;
		c.REDpchance = 0.6f;
		var spawned = new Dictionary<int, HashSet<string>> ();
		var seen = new HashSet<GameObject> ();
		while (c.wavenum < 32)
		{
			Engine.Frame (0.02f);
			// seen.Add lets each clone be recorded only once, under the wave current in that
			// frame. Destroying it stops clones piling up over 31 waves.
			foreach (GameObject g in Engine.Objects.Where (g => g.name.EndsWith ("(Clone)") && seen.Add (g)).ToList ())
			{
				if (!spawned.ContainsKey (c.wavenum))
					spawned[c.wavenum] = new HashSet<string> ();
				spawned[c.wavenum].Add (g.name.Replace ("(Clone)", ""));
				Object.Destroy (g);
			}
		}
		string[] hex = { "LHEXhazard", "RHEXhazard", "UHEXhazard", "DHEXhazard" };
		string[] colours = { "powerGreen", "powerBlue", "powerPurple", "powerYellow", "powerCyan", "powerRed" };
		for (int w = 1; w <= 31; w++)
		{
			HashSet<string> s = spawned[w];
			// Every tenth wave is expected to spawn the Octagon and nothing else.
			if (w % 10 == 0)
			{
				Assert.Equal (new[] { "Octagon" }, s);
				continue;
			}
			// Expected gates: hex hazards from wave 7, REDphazard from 6, the six coloured powers
			// from 4, and BLUEhhazard and the second powers only at 31.
			Assert.Equal (w > 6, hex.Any (s.Contains));
			Assert.Equal (w > 5, s.Contains ("REDphazard"));
			Assert.Equal (w > 30, s.Contains ("BLUEhhazard"));
			Assert.Contains ("REDthazard", s);
			Assert.Equal (w > 3 ? 6 : 0, colours.Count (s.Contains));
			Assert.Equal (w > 30 ? 2 : 0, new[] { "powerRed2", "powerGreen2" }.Count (s.Contains));
		}
	}
}
