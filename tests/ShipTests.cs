/*
 * Checks the player ship: steering by drag, volleys by firepower level, the level-five boost, side
 * guns, the second character's shots, pickups, shields, skills and pause. Half the tests use
 * Play.Level(true), which also flies the ship in and calls startGame so it is firing. Shots lists
 * the type of each live player bullet. EnemyBullet takes the bullet prefab from the Gun child of
 * record 0's enemy, so a test can hit the ship without an enemy on screen.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class ShipTests {
	static BulletType[] Shots () {
		return Play.Tagged ("playerbullet").Select (b => b.GetComponent<BulletPlayerController> ().type).ToArray ();
	}

	static GameObject EnemyBullet () {
		return Play.Find<LevelMapManager> ("LevelMap(Clone)").Records[0].enemyObj.transform.FindChild ("Gun").GetComponent<GunImpl> ().bullet;
	}

	[Fact]
	public void ShipFollowsTheDragAndLeans () {
		Play.Fresh ();
		PlayerController ship = Play.Level (true);
		Animator animator = ship.GetComponent<Animator> ();
		float x = ship.transform.position.x;
		Engine.Press (new Vector3 (300, 100, 0));
		Engine.Step (Play.dt);
		Input.mousePosition.x -= 40;
		Engine.Step (Play.dt);
		// Dragging 40 pixels left moves the ship 0.1 left, 0.0025 units a pixel; moving 80 pixels
		// right from there ends 0.1 right of the start.
		Assert.Equal (x - 0.1f, ship.transform.position.x, 3);
		Assert.Equal ("MoveLeft", animator.state);
		Input.mousePosition.x += 80;
		Engine.Step (Play.dt);
		Assert.Equal (x + 0.1f, ship.transform.position.x, 3);
		Assert.Equal ("MoveRight", animator.state);
		Engine.Release ();
		Engine.Step (Play.dt);
		// Releasing the press returns the animator to Idle.
		Assert.Equal ("Idle", animator.state);
	}

	[Fact]
	public void VolleysFollowTheFirepowerLevel () {
		Play.Fresh ();
		PlayerController ship = Play.Level (true);
		Engine.Run (0.3f, Play.dt);
		// In 0.3 s at the starting level six NORMAL bullets are live.
		Assert.Equal (Enumerable.Repeat (BulletType.NORMAL, 6), Shots ());
		ship.currentLevel = 4;
		Engine.Run (0.5f, Play.dt);
		// At level 4, 0.5 s leaves twelve BIG and four CATCH bullets among the live ones.
		Assert.Equal (12, Shots ().Count (t => t == BulletType.BIG));
		Assert.Equal (4, Shots ().Count (t => t == BulletType.CATCH));
	}

	[Fact]
	public void LevelFiveBoostLastsThreeSecondsPlusLv5SkillThenDropsToFour () {
		Play.Fresh ();
		// c0_lv5Skill at 2 adds two seconds to the three-second boost, during which fireDelay is a
		// quarter of its usual value.
		ObscuredPrefs.SetInt ("c0_lv5Skill", 2);
		PlayerController ship = Play.Level (true);
		float delay = ship.fireDelay;
		ship.currentLevel = 5;
		Engine.Step (Play.dt);
		Assert.Equal (delay / 4, ship.fireDelay);
		// Level 5 still holds about 4.93 s in, one frame plus 4.9 s, and is back to 4 with the
		// usual delay by about 5.13 s.
		Engine.Run (4.9f, Play.dt);
		Assert.Equal (5, ship.currentLevel);
		Engine.Run (0.2f, Play.dt);
		Assert.Equal (4, ship.currentLevel);
		Assert.Equal (delay, ship.fireDelay);
	}

	[Fact]
	public void WeaponUpgradeAddsSideGuns () {
		Play.Fresh ();
		ObscuredPrefs.SetInt ("c0_weapon", 1);
		PlayerController ship = Play.Level (true);
		// c0_weapon at 1 adds side guns, the left one named GunLeft, and they fire 8 gunbullet
		// objects on the first frame.
		Assert.Equal ("GunLeft", ship.gunLeft.name);
		Engine.Step (Play.dt);
		Assert.Equal (8, Play.Tagged ("gunbullet").Length);
	}

	[Fact]
	public void SecondCharacterFiresOnlyItsHomingRing () {
		Play.Fresh ();
		User.instance.currentCharacter = 1;
		Play.Level (true);
		Engine.Step (Play.dt);
		// Angles are rounded because eulerAngles is worked out in floats from the rotation; the
		// player bullets must be exactly three, at 45, 90 and 135 degrees.
		float[] angles = Play.Tagged ("playerbullet").Select (b => (float)System.Math.Round (b.transform.eulerAngles.z)).OrderBy (a => a).ToArray ();
		Assert.Equal (new[] { 45f, 90f, 135f }, angles);
	}

	[Fact]
	public void PickupsAddGemsShieldsSkillsAndLevelsUpToFive () {
		Play.Fresh ();
		PlayerController ship = Play.Level ();
		// Every pickup is spawned on the ship, so one frame collects them all: each label reaches
		// 1, the shield turns on, and five of effect 5 take the level to 5 with no levelup pickup
		// left over.
		foreach (int effect in new[] { 3, 6, 7, 5, 5, 5, 5, 5 }) EffectManager.instance.genEffect (effect, ship.transform.position, Quaternion.identity);
		Engine.Step (Play.dt);
		GameUIController ui = GameUIController.instance;
		Assert.Equal ("1", ui.diamondLabel.text);
		Assert.Equal ("1", ui.shieldLabel.text);
		Assert.Equal ("1", ui.skillLabel.text);
		Assert.True (ship.shield.activeSelf);
		Assert.Equal (5, ship.currentLevel);
		Assert.Empty (Play.Tagged ("levelup"));
	}

	[Fact]
	public void EnemyBulletTakesAShieldElseDestroysTheShipAndLoses () {
		Play.Fresh ();
		User.instance.shieldNum = 1;
		// With one shield the first enemy bullet only spends the shield, and the second destroys
		// the ship.
		PlayerController ship = Play.Level ();
		// win is set true first, so the false at the end shows the loss set it.
		EndGameController.win = true;
		PoolManager.Pools["pool"].Spawn (EnemyBullet (), ship.transform.position, Quaternion.identity);
		Engine.Step (Play.dt);
		Assert.Equal (0, User.instance.shieldNum);
		Assert.True (ship.gameObject.activeSelf);
		Assert.Empty (Play.Tagged ("enemybullet"));
		PoolManager.Pools["pool"].Spawn (EnemyBullet (), ship.transform.position, Quaternion.identity);
		Engine.Step (Play.dt);
		Assert.False (ship.gameObject.activeSelf);
		// The end screen loads between 2.9 s and 3.1 s after the ship is destroyed.
		Engine.Run (2.9f, Play.dt);
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
		Engine.Run (0.2f, Play.dt);
		Assert.Equal ("EndGame", Application.loadedLevelName);
		Assert.False (EndGameController.win);
	}

	[Fact]
	public void ShieldButtonTurnsEnemyBulletsIntoGems () {
		Play.Fresh ();
		User.instance.shieldNum = 1;
		Play.Level ();
		PoolManager.Pools["pool"].Spawn (EnemyBullet (), new Vector3 (0.3f, 0.5f), Quaternion.identity);
		PoolManager.Pools["pool"].Spawn (EnemyBullet (), new Vector3 (-0.3f, 0.5f), Quaternion.identity);
		// useShield turns both enemy bullets into diamonds and spends the only shield.
		GameUIController.instance.useShield ();
		Assert.Empty (Play.Tagged ("enemybullet"));
		Assert.Equal (2, Play.Tagged ("diamond").Length);
		Assert.Equal ("0", GameUIController.instance.shieldLabel.text);
	}

	[Fact]
	public void SkillButtonSpendsOneSkillOnTheSpecial () {
		Play.Fresh ();
		User.instance.skillNum = 1;
		Play.Level ();
		GameUIController.instance.useSkill ();
		// The second press finds no skill left, so only one special appears.
		GameUIController.instance.useSkill ();
		Assert.Single (Play.Tagged ("special"));
		Assert.Equal ("0", GameUIController.instance.skillLabel.text);
	}

	[Fact]
	public void PauseFreezesTimeAndExitReturnsToTheMenu () {
		Play.Fresh ();
		Play.Level ();
		GameUIController ui = GameUIController.instance;
		ui.pauseGame ();
		float time = Time.time;
		// While paused, a full second of frames leaves Time.time unchanged.
		Engine.Run (1f, Play.dt);
		Assert.Equal (time, Time.time);
		Assert.True (ui.pausePanel.activeSelf);
		ui.unpauseGame ();
		Engine.Step (Play.dt);
		Assert.True (Time.time > time);
		Assert.False (ui.pausePanel.activeSelf);
		ui.pauseGame ();
		// Exiting from pause loads the main menu and restores timeScale to 1.
		ui.exitGame ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1f, Time.timeScale);
	}
}
