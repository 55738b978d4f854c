/*
 * DestroyByContact: Lazer hits against an enemy's lives, the Boss's lives and battle, deathmode.
 */
using UnityEngine;
using Xunit;

public class DestroyByContactTests : Play
{
	/// <summary>
	/// Builds a target with a collider, the three effect prefabs, 10 points and the given lives and
	/// type; x places it so a later target can sit away from earlier ones.
	/// </summary>
	static DestroyByContact Enemy (string type, float lives, float x = 0)
	{
		DestroyByContact d = Solid ("Enemy", x).AddComponent<DestroyByContact> ();
		d.explosion = Prefab ("explosion");
		d.killexplosion = Prefab ("killexplosion");
		d.deathmode = Prefab ("deathmode");
		d.lives = lives;
		d.points = 10;
		d.type = type;
		return d;
	}

	/// <summary>
	/// The damage is carried in localScale.y. The 0.1 s run lets the contact resolve before the
	/// shot is returned, so callers can assert straight away.
	/// </summary>
	static GameObject Lazer (float damage, float x = 0)
	{
		GameObject g = Solid ("Lazer", x, 0, "Lazer");
		g.transform.localScale = new Vector3 (0.2f, damage, 0.2f);
		Run (0.1f);
		return g;
	}

	[Fact]
	public void DestroyByContact_Lazer_hits_drain_lives_until_a_kill ()
	{
		GameController c = Controller ();
		DestroyByContact d = Enemy ("Bomb", 2);
		GameObject shot = Lazer (1.5f);
		// 2 - 1.5 leaves 0.5 lives. A hit that does not kill shows an explosion and adds no score.
		Assert.Equal ((0.5f, 1, 0), (d.lives, Clones ("explosion").Length, c.score));
		Assert.DoesNotContain (shot, Engine.Objects);
		// Another 0.5 brings lives to 0, which the test expects to give one killexplosion and the
		// 10 points.
		shot = Lazer (0.5f);
		Assert.Equal ((1, 10), (Clones ("killexplosion").Length, c.score));
		Assert.DoesNotContain (shot, Engine.Objects);
		Assert.DoesNotContain (d.gameObject, Engine.Objects);
	}

	[Fact]
	public void DestroyByContact_boss_and_deathmode_rules ()
	{
		GameController c = Controller (3);
		DestroyByContact boss = Enemy ("Boss", 50);
		GameObject ship = Solid ("Ship", 0, 0, "Player");
		Run (0.1f);
		// Once the Player-tagged ship touches the boss, its 50 lives are expected to be raised to
		// 80, the boss battle to start and the ship to be deactivated.
		Assert.Equal ((80f, true, false), (boss.lives, c.bossBattle, ship.activeSelf));
		Lazer (80);
		Assert.Equal ((false, 10), (c.bossBattle, c.score));

		DestroyByContact rock = Enemy ("Bomb", 5, 10);
		// The Shard overlaps the rock at x = 10. Touching a Bomb-tagged object is expected to
		// trigger deathmode with no score added.
		Solid ("Shard", 10, 0, "Bomb");
		Run (0.1f);
		Assert.Equal ((1, 10), (Clones ("deathmode").Length, c.score));
		Assert.DoesNotContain (rock.gameObject, Engine.Objects);

		Enemy ("Bomb", 5, 20).DeathMode ();
		// The counts include clones left from earlier in this test, so the direct DeathMode call
		// adds one of each.
		Assert.Equal ((2, 2), (Clones ("killexplosion").Length, Clones ("deathmode").Length));
	}
}
