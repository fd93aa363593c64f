/*
 * Runs whole levels through the engine's frame loop: the full program, the level's set-up and
 * scrolling background, the timing of enemy waves, what clearing a level reports, and the bonus
 * run after endGame. Each test starts from Play.Fresh. Times are Engine.Run spans of 1/30 s
 * frames, so a pair of checks placed just before and just after a moment brackets it.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class LevelTests {
	[Fact]
	public void TheStartPlaysARunToAWin () {
		Play.Fresh ();
		// Program.Main plays a run from the start and must return 0 with level 1 opened, three
		// stars on level 0 and some diamonds earned.
		Assert.Equal (0, Program.Main ());
		Assert.True (MapInfo.instance.isOpenLevel (1));
		Assert.Equal (3, MapInfo.instance.getStar (0));
		Assert.True (User.instance.diamond > 0);
	}

	[Fact]
	public void LevelShowsItsMapTheChosenShipAndAGaplessScrollingBackground () {
		Play.Fresh ();
		// Character 1 must give a Player2Controller, and level 1 must put sprite 1 on both
		// background tiles.
		User.instance.currentCharacter = 1;
		GamePlayController.currentLevel = 1;
		PlayerController ship = Play.Level ();
		Assert.IsType<Player2Controller> (ship);
		Assert.NotNull (GameObject.Find ("LevelMap(Clone)"));
		BgController bg = BgController.instance;
		Assert.Same (bg.sprites[1], bg.bgSpr.sprite);
		Assert.Same (bg.sprites[1], bg.bgSpr1.sprite);
		bg.speedBg = 3f;
		bool leapt = false;
		// Over 60 frames at speed 3 the two tiles stay 2.5 apart in y on each frame, so no gap
		// opens, and at least once a tile moves upward as it wraps.
		for (int i = 0; i < 60; i++) {
			float y = bg.bg.transform.localPosition.y;
			Engine.Step (Play.dt);
			leapt |= bg.bg.transform.localPosition.y > y;
			Assert.Equal (2.5f, Math.Abs (bg.bg.transform.localPosition.y - bg.bg1.transform.localPosition.y), 3);
		}
		Assert.True (leapt);
	}

	[Fact]
	public void WavesSpawnAlongTheirRecordsAndTheNextStartsWhenNoneIsLeft () {
		Play.Fresh ();
		Play.Level ();
		// After 4.6 s the first record has spawned one enemy with levelUp near (0.1, 0.5); another
		// second adds none while it lives, and once it is despawned the next wave appears within
		// 3.5 s.
		Engine.Run (4.6f, Play.dt);
		GameObject first = Play.Tagged ("enemy").Single ();
		Assert.True (Play.Near (new Vector3 (0.1f, 0.5f), first.transform.position));
		Assert.True (first.GetComponent<EnemyController> ().levelUp);
		Engine.Run (1f, Play.dt);
		Assert.Single (Play.Tagged ("enemy"));
		PoolManager.Pools["pool"].Despawn (first.transform);
		Engine.Run (3.5f, Play.dt);
		// Two along the circle path to its last node, chained at once by three straight ones spread by deltaX.
		Vector3[] at = Play.Tagged ("enemy").Select (e => e.transform.position).ToArray ();
		Assert.Equal (5, at.Length);
		Assert.Equal (2, at.Count (p => Play.Near (p, new Vector3 (0, 0.6f))));
		foreach (float x in new[] { -0.1f, 0, 0.1f }) Assert.Contains (at, p => Play.Near (p, new Vector3 (x, 0.5f)));
	}

	[Theory]
	[InlineData (true, true)]
	[InlineData (false, false)]
	public void ClearedLevelReportsAchievementsOnlyWhileConnectedThenStartsTheBonus (bool connected, bool lastWaits) {
		Play.Fresh ();
		if (connected) UM_GameServiceManager.instance.Connect ();
		PlayerController ship = Play.Level ();
		Play.Find<LevelMapManager> ("LevelMap(Clone)").Records[3].isWait = lastWaits;
		int small = 0;
		// Each enemy is despawned in the frame it is found, and the loop stops when autoFight
		// turns off or at 30 s of game time.
		while (ship.autoFight && Time.time < 30) {
			Engine.Step (Play.dt);
			foreach (GameObject enemy in Play.Tagged ("enemy")) {
				// The last record's big enemy comes only after the six small ones, though a chained record is cleared before the next spawns.
				if (enemy.GetComponent<EnemyController> ().healthBar == null) small++;
				else Assert.Equal (6, small);
				PoolManager.Pools["pool"].Despawn (enemy.transform);
			}
		}
		Assert.True (ship.bonusGameAura.activeSelf);
		// The achievements FirstGame and Win1 and the firstgame pref are recorded only while
		// connected.
		Assert.Equal (connected ? new[] { "FirstGame", "Win1" } : new string[0], UM_GameServiceManager.instance.achievements);
		Assert.Equal (connected ? 1 : 0, ObscuredPrefs.GetInt ("firstgame"));
	}

	[Fact]
	public void BonusRunLaysGemsSpeedsUpAndEndsInAWin () {
		Play.Fresh ();
		User.instance.shieldNum = 1;
		PlayerController ship = Play.Level ();
		BgController bg = BgController.instance;
		// The normal scroll speed is kept so the check after 0.5 s can require the bonus run to
		// have made it five times faster.
		float speed = bg.bg.rigidbody2D.velocity.y;
		// win starts false, so the true at the end must come from the bonus run.
		EndGameController.win = false;
		GamePlayController.instance.endGame ();
		Engine.Run (0.5f, Play.dt);
		Assert.Equal (5 * speed, bg.bg.rigidbody2D.velocity.y, 4);
		Assert.False (ship.autoFight);
		Assert.Equal (6, Play.Tagged ("bonusdiamond").Length);
		// 9.9 s after endGame the level is still loaded; by 10.1 s the end screen is, with at
		// least the six laid gems counted.
		Engine.Run (9.4f, Play.dt);
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
		Engine.Run (0.2f, Play.dt);
		Assert.Equal ("EndGame", Application.loadedLevelName);
		Assert.True (EndGameController.win);
		Assert.True (GameUIController.instance.diamondNum >= 6);
	}
}
