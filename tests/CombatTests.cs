/*
 * Exercises combat through whole frames. Each test starts a fresh game and loads the level, spawns
 * enemies and bullets from the "pool" pool at chosen spots, then advances the engine by Play.dt
 * and checks health, targets, loot and positions. Shoot spawns a copy of one of the ship's bullet
 * prefabs and returns its BulletPlayerController, so a test can read or set its target. Positions
 * are compared through Vector3.ToString, which rounds to two decimals, so float drift below that
 * does not fail an assertion.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class CombatTests {
	static BulletPlayerController Shoot (BulletPlayerController bullet, Vector3 at) {
		return PoolManager.Pools["pool"].Spawn (bullet.gameObject, at, Quaternion.identity).GetComponent<BulletPlayerController> ();
	}

	[Fact]
	public void HitsWearAnEnemyDownWithTheBulletBonusThenItDropsItsLoot () {
		Play.Fresh ();
		ObscuredPrefs.SetInt ("c0_bullet", 1);
		PlayerController ship = Play.Level ();
		GameObject enemy = Play.Enemy (3, new Vector3 (0.4f, 0.5f));
		// With levelUp set, the kill must leave one levelup pickup beside its four diamonds.
		enemy.GetComponent<EnemyController> ().levelUp = true;
		HealthBarController bar = enemy.GetComponent<EnemyController> ().healthBar;
		for (int i = 0; i < 2; i++) {
			Shoot (ship.bullet[0], enemy.transform.position);
			Engine.Step (Play.dt);
		}
		// With c0_bullet at 1 each hit takes 2 health: two hits leave 8 of a 12-point bar, as both
		// the current value and the bar's x scale of 8/12 show.
		Assert.Equal (8, bar.current);
		Assert.Equal (8f / 12, bar.transform.localScale.x, 3);
		// One more frame passes without a hit, and the sprite must still be tinted rather than
		// back to white.
		Engine.Step (Play.dt);
		Assert.NotEqual (Color.white, enemy.GetComponent<SpriteRenderer> ().color);
		// Four more hits at 2 each take the remaining 8, so the enemy is active before each of
		// them and gone after the sixth hit in all.
		for (int i = 0; i < 4; i++) {
			Assert.True (enemy.activeSelf);
			Shoot (ship.bullet[0], enemy.transform.position);
			Engine.Step (Play.dt);
		}
		Assert.False (enemy.activeSelf);
		Assert.Equal (4, Play.Tagged ("diamond").Length);
		Assert.Single (Play.Tagged ("levelup"));
		Assert.Empty (Play.Tagged ("playerbullet"));
	}

	[Fact]
	public void HomingBulletPassesOtherEnemiesAndTheSpecialStaysAfterAKill () {
		Play.Fresh ();
		PlayerController ship = Play.Level ();
		GameObject target = Play.Enemy (0, new Vector3 (-0.4f, 0.9f));
		GameObject other = Play.Enemy (0, new Vector3 (0.4f, 0.5f));
		// The homing bullet is spawned on top of an enemy it does not follow, so still being
		// active after a frame means it passed through.
		BulletPlayerController homing = Shoot (ship.bullet[2], other.transform.position);
		homing.followTarget = target;
		Engine.Step (Play.dt);
		Assert.True (homing.gameObject.activeSelf);
		// The next frame after effect 10 at the other enemy must remove that enemy and leave
		// exactly one special object.
		EffectManager.instance.genEffect (10, other.transform.position, Quaternion.identity);
		Engine.Step (Play.dt);
		Assert.False (other.activeSelf);
		Assert.Single (Play.Tagged ("special"));
	}

	[Fact]
	public void StraightBulletsFlyUpAndHomingOnesTakeTheNearestUnclaimedOfMany () {
		Play.Fresh ();
		PlayerController ship = Play.Level ();
		GameObject[] enemies = Enumerable.Range (0, 5).Select (i => Play.Enemy (0, new Vector3 (-0.4f + 0.2f * i, 0.8f))).ToArray ();
		BulletPlayerController straight = Shoot (ship.bullet[0], new Vector3 (0, -0.5f));
		// From (0.45, 0) the enemy at x 0.4 is nearest, so the first homing bullet takes
		// enemies[4] and the second, finding it claimed, takes enemies[3].
		BulletPlayerController first = Shoot (ship.bullet[2], new Vector3 (0.45f, 0));
		BulletPlayerController second = Shoot (ship.bullet[2], new Vector3 (0.45f, 0));
		Assert.Same (enemies[4], first.followTarget);
		Assert.Same (enemies[3], second.followTarget);
		// The pool gives back the same object on respawn, and a new homing bullet can claim it
		// again, so a claim does not outlive the despawn.
		PoolManager.Pools["pool"].Despawn (enemies[4].transform);
		Assert.Same (enemies[4], Play.Enemy (0, enemies[4].transform.position));
		Assert.Same (enemies[4], Shoot (ship.bullet[2], new Vector3 (0.45f, 0)).followTarget);
		// 0.5 s at 1/30 s a frame is 15 frames; at 0.04 a frame the straight bullet rises 0.6,
		// from y -0.5 to 0.1, with x unchanged.
		Engine.Run (0.5f, Play.dt);
		Assert.Equal (new Vector3 (0, -0.5f + 0.04f * 15).ToString (), straight.transform.position.ToString ());
		Engine.Run (1f, Play.dt);
		Assert.False (first.gameObject.activeSelf);
		Assert.False (second.gameObject.activeSelf);
	}

	[Fact]
	public void GunsShootAtTheShipAfterEachDelay () {
		Play.Fresh ();
		PlayerController ship = Play.Level ();
		GameObject small = Play.Enemy (0, new Vector3 (0.3f, 0.6f));
		Engine.Step (Play.dt);
		BulletEnemyController shot = Play.Tagged ("enemybullet").Single ().GetComponent<BulletEnemyController> ();
		Vector3 aim = (ship.transform.position - shot.transform.position).normalized;
		// The bullet's target, once normalized, must point from the bullet to the ship.
		Assert.Equal (aim.ToString (), shot.target.normalized.ToString ());
		Vector3 from = shot.transform.position;
		Engine.Run (1f, Play.dt);
		// After 1 s the bullet has moved 0.3 along that direction, and no second bullet has been
		// fired.
		Assert.Equal ((from + aim * 0.3f).ToString (), shot.transform.position.ToString ());
		Assert.Single (Play.Tagged ("enemybullet"));
		Play.Enemy (3, new Vector3 (-0.3f, 0.6f));
		Engine.Run (0.3f, Play.dt);
		Assert.Equal (13, Play.Tagged ("enemybullet").Length);
	}
}
