/*
 * Builds every scene in code in place of Unity's scene files. Register maps each scene name to a
 * builder and makes both ship templates up front. Each builder creates objects in the live scene
 * and fills the fields the scripts read. Objects meant to be copied go through Engine.Prefab,
 * which takes them out of the scene so they serve only as originals for Instantiate, pool spawns
 * or Resources.Load. Coordinates are world units, with the visible area from y -1 to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes, which Unity would load from its scene and prefab files: each
/// builder makes a scene's objects with the components and inspector values that the scripts
/// expect. Art is a blank placeholder; the world is 1.2 wide and 2 high around the origin.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Program's loop also compares loadedLevelName with this name to tell when the level has
	/// ended.
	/// </summary>
	public const string Level = "GamePlay";

	public static void Register () {
		Engine.AddScene ("MainMenu", MainMenu);
		Engine.AddScene ("SelectMap", SelectMap);
		Engine.AddScene (Level, GamePlay);
		Engine.AddScene ("EndGame", EndGame);
		// The ships are built once, here, because Prefab stores them under Resources paths, and no
		// level load clears those.
		Ship<PlayerController> (1, BulletType.NORMAL, BulletType.BIG);
		Ship<Player2Controller> (2, BulletType.CATCH, BulletType.CATCH);
	}

	/// <summary>
	/// With a parent, the parent setter keeps world position, so localPosition is set afterwards to
	/// place x and y relative to that parent.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged") {
		GameObject g = new GameObject (name);
		g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3 (x, y, 0);
		return g;
	}

	/// <summary>
	/// A Rigidbody2D is added only for a nonzero speed, and Physics then moves the object by speedY
	/// times deltaTime each frame.
	/// </summary>
	static GameObject Circle (GameObject g, float radius, float speedY = 0) {
		g.AddComponent<Collider2D> ().radius = radius;
		if (speedY != 0) g.AddComponent<Rigidbody2D> ().velocity = new Vector2 (0, speedY);
		return g;
	}

	static void MainMenu () {
		Obj ("MasterAudio").AddComponent<MasterAudio> ();
		MainMenuController menu = Obj ("MainMenu").AddComponent<MainMenuController> ();
		menu.shopPanel = Obj ("ShopPanel").AddComponent<ShopController> ();
		// The shop panel starts inactive, so the shop handler's effect shows up in activeSelf.
		menu.shopPanel.gameObject.SetActive (false);
		menu.turnOffText = Obj ("TurnOffText").AddComponent<Text> ();
		menu.loginBtnObj = Obj ("LoginButton").AddComponent<Button> ();
	}

	/// <summary>
	/// The map screen holds no script of the game: the player picks the highest open level.
	/// </summary>
	static void SelectMap () {
		// This runs inside LoadLevel("SelectMap") and loads the level at once, so loadedLevelName
		// already reads GamePlay when the outer call returns.
		GamePlayController.currentLevel = MapInfo.instance.lastLevel;
		Application.LoadLevel (Level);
	}

	static void EndGame () {
		EndGameController end = Obj ("EndGame").AddComponent<EndGameController> ();
		end.pointText = Obj ("PointText").AddComponent<Text> ();
		end.diamondText = Obj ("DiamondText").AddComponent<Text> ();
	}

	static void GamePlay () {
		GameUIController ui = Obj ("GameUI").AddComponent<GameUIController> ();
		ui.diamondLabel = Obj ("DiamondLabel").AddComponent<Text> ();
		ui.skillLabel = Obj ("SkillLabel").AddComponent<Text> ();
		ui.shieldLabel = Obj ("ShieldLabel").AddComponent<Text> ();
		ui.pausePanel = Obj ("PausePanel");
		// The pause panel starts hidden for the same reason as the shop panel.
		ui.pausePanel.SetActive (false);

		EffectManager effects = Obj ("EffectManager").AddComponent<EffectManager> ();
		// There is one entry per effect id, 0 to 10. An empty entry gives an untagged effect with
		// no collider.
		string[] tags = { "", "", "", "diamond", "", "levelup", "shield", "skill", "", "", "special" };
		effects.effects = new GameObject[tags.Length];
		for (int i = 0; i < tags.Length; i++) {
			GameObject effect = Obj ("Effect" + i, null, 0, 0, tags[i] == "" ? "Untagged" : tags[i]);
			// Tagged effects get radius 0.05 and fall at 1 unit/s. "special" instead gets radius
			// 0.5 and rises at 1.5 units/s.
			if (tags[i] != "") Circle (effect, tags[i] == "special" ? 0.5f : 0.05f, tags[i] == "special" ? 1.5f : -1f);
			effects.effects[i] = Engine.Prefab (effect);
		}
		// Added after Prefab, on the template itself, so every spawned copy of effect 10 carries a
		// SPECIAL bullet with damage 5.
		BulletPlayerController special = effects.effects[10].AddComponent<BulletPlayerController> ();
		special.type = BulletType.SPECIAL;
		special.damage = 5;

		BgController bg = Obj ("Background").AddComponent<BgController> ();
		bg.bg = Obj ("Bg0", bg.transform);
		bg.bg1 = Obj ("Bg1", bg.transform);
		bg.bgSpr = bg.bg.AddComponent<SpriteRenderer> ();
		bg.bgSpr1 = bg.bg1.AddComponent<SpriteRenderer> ();
		bg.bg.AddComponent<Rigidbody2D> ();
		bg.bg1.AddComponent<Rigidbody2D> ();
		bg.sprites = new[] { new Sprite (1.2f, 2.238285f), new Sprite (1.2f, 2.5f) };
		bg.speedBg = 0.2f;

		GamePlayController game = Obj ("GamePlay").AddComponent<GamePlayController> ();
		GameObject map = LevelMap ();
		// Both level indices share one template, so levels 0 and 1 get the same map.
		game.levelMap = new[] { map, map };
		// It starts at y 2.6, above the top edge at y 1.
		game.BonusGen = Obj ("BonusGen", null, -0.54f, 2.6f).AddComponent<BonusController> ();
		game.BonusGen.diamonds = new[] { Engine.Prefab (Circle (Obj ("BonusDiamond", null, 0, 0, "bonusdiamond"), 0.05f)) };
	}

	static GameObject LevelMap () {
		LevelMapManager map = Obj ("LevelMap").AddComponent<LevelMapManager> ();
		// Seven points 0.2 apart, from x -0.6 to 0.6 at y 1.3, just above the screen. BirthPoint3
		// is at x 0.
		for (int i = 0; i <= 6; i++) Obj ("BirthPoint" + i, map.transform, -0.6f + 0.2f * i, 1.3f);
		// Nine points 0.1 apart, from x -0.4 to 0.4 at y 0.5. EndPoint4 is at x 0 and EndPoint5 at
		// x 0.1.
		for (int i = 0; i <= 8; i++) Obj ("EndPoint" + i, map.transform, -0.4f + 0.1f * i, 0.5f);
		// All three circle points and paths are identical, and each path begins at its circle
		// point (0.7, 1.1).
		for (int i = 0; i <= 2; i++) {
			Obj ("CirclePoint" + i, map.transform, 0.7f, 1.1f);
			iTweenPath path = Obj ("Path" + i, map.transform).AddComponent<iTweenPath> ();
			path.pathName = "Path" + i;
			path.nodes = new List<Vector3> { new Vector3 (0.7f, 1.1f), new Vector3 (0.3f, 0.3f), new Vector3 (-0.3f, 0.3f), new Vector3 (0, 0.6f) };
		}
		// The enemy bullet template has radius 0.03 and speed 0.3 units/s.
		GameObject enemyBullet = Engine.Prefab (Circle (Obj ("EnemyBullet", null, 0, 0, "enemybullet"), 0.03f));
		enemyBullet.AddComponent<BulletEnemyController> ().speed = 0.3f;
		GameObject small = Enemy<SaoXanhGun> ("SmallEnemy", 3, 0.12f, enemyBullet);
		GameObject big = Enemy<RuaSatGun> ("BigEnemy", 12, 0.18f, enemyBullet);
		// Only the big enemy gets a health bar, 0.25 above its centre.
		big.GetComponent<EnemyController> ().healthBar = Obj ("HealthBar", big.transform, 0, 0.25f).AddComponent<HealthBarController> ();
		// This is the "Gun" child that Enemy<T> made. Its left and right points sit 0.12 to each
		// side.
		RuaSatGun guns = big.transform.FindChild ("Gun").GetComponent<RuaSatGun> ();
		guns.left = Obj ("Left", big.transform, -0.12f, -0.1f);
		guns.right = Obj ("Right", big.transform, 0.12f, -0.1f);
		// The enemies become templates only now, after all their children exist, because Prefab
		// takes the hierarchy out of the scene as it stands at the call.
		Engine.Prefab (small);
		Engine.Prefab (big);
		// The first three records use the small enemy and the last one the big enemy. The ids name
		// the birth and end points made above, for example 3 and 5 give (0, 1.3) and (0.1, 0.5).
		map.Records = new List<MapRecord> {
			new MapRecord { enemyObj = small, birthPointId = 3, endPointId = 5, spawnDelay = 3f, timeSpeed = 1.5f, levelUp = true, shieldUp = true, skillUp = true },
			new MapRecord { enemyObj = small, circleMove = true, num = 2, spawnDelay = 0.3f, timeSpeed = 2f, isWait = false },
			new MapRecord { enemyObj = small, birthPointId = 3, endPointId = 5, num = 3, spawnDelay = 0.3f, deltaX = -0.1f, timeSpeed = 1.5f, shieldUp = true },
			new MapRecord { enemyObj = big, birthPointId = 3, endPointId = 4, timeSpeed = 2f },
		};
		return Engine.Prefab (map.gameObject);
	}

	/// <summary>
	/// An enemy with a gun child of type T that fires bullet every 20 to 30 s, first at once.
	/// </summary>
	static GameObject Enemy<T> (string name, int hp, float radius, GameObject bullet) where T : GunImpl, new() {
		GameObject g = Circle (Obj (name, null, 0, 0, "enemy"), radius);
		g.AddComponent<SpriteRenderer> ();
		EnemyController enemy = g.AddComponent<EnemyController> ();
		enemy.HP = hp;
		// Integer division gives 1 for 3 HP and 4 for 12 HP.
		enemy.diamondNum = hp / 3;
		// The gun sits 0.1 below its enemy's centre.
		T gun = Obj ("Gun", g.transform, 0, -0.1f).AddComponent<T> ();
		gun.bullet = bullet;
		gun.fireDelayMin = 20f;
		gun.fireDelayMax = 30f;
		return g;
	}

	/// <summary>
	/// Resources Map/MyCharacterN, flying in from below the screen, with the side guns Bullets/N/Gun1
	/// and their bullet Bullets/N/BulletGunLevel1.
	/// </summary>
	static void Ship<T> (int number, BulletType first, BulletType second) where T : PlayerController, new() {
		// The ship starts at y -1.4, below the bottom edge at y -1, tagged Player, with radius
		// 0.08.
		GameObject g = Circle (Obj ("MyCharacter" + number, null, 0, -1.4f, "Player"), 0.08f);
		g.AddComponent<Animator> ();
		T ship = g.AddComponent<T> ();
		// Fire points are symmetric, with the centre one last, all 0.1 above the ship.
		float[] xs = { -0.1f, -0.04f, 0.04f, 0.1f, 0 };
		ship.firePoints = new GameObject[xs.Length];
		for (int i = 0; i < xs.Length; i++) ship.firePoints[i] = Obj ("FirePoint" + i, g.transform, xs[i], 0.1f);
		// Slots 0 and 1 take the two given types at speed 4, and slot 2 is CATCH at speed 5, so
		// ship 2 fires CATCH from every slot.
		ship.bullet = new[] { PlayerBullet (first, 4f, "playerbullet"), PlayerBullet (second, 4f, "playerbullet"), PlayerBullet (BulletType.CATCH, 5f, "playerbullet") };
		ship.fireDelay = 0.4f;
		ship.fireSmallDelay = 0.08f;
		ship.fireCatchDelay = 0.8f;
		ship.fireGunDelay = 1f;
		ship.startGameAura = Obj ("StartAura", g.transform);
		ship.shield = Obj ("Shield", g.transform);
		ship.bonusGameAura = Obj ("BonusAura", g.transform);
		// Of the three auras, only the bonus aura starts off.
		ship.bonusGameAura.SetActive (false);
		Engine.Prefab (g, "Map/MyCharacter" + number);
		GameObject gun = Obj ("Gun1");
		Obj ("GunLeft", gun.transform, -0.15f, 0);
		Obj ("GunRight", gun.transform, 0.15f, 0);
		// The side-gun template has GunLeft and GunRight at x ±0.15. Its bullet is tagged
		// gunbullet, not playerbullet.
		Engine.Prefab (gun, "Bullets/" + number + "/Gun1");
		Engine.Prefab (PlayerBullet (BulletType.NORMAL, 4f, "gunbullet").gameObject, "Bullets/" + number + "/BulletGunLevel1");
	}

	static BulletPlayerController PlayerBullet (BulletType type, float speed, string tag) {
		// The name comes from the enum, for example "NORMALBullet". The bullet is already a
		// template when it is returned.
		GameObject g = Circle (Obj (type + "Bullet", null, 0, 0, tag), 0.03f);
		BulletPlayerController bullet = g.AddComponent<BulletPlayerController> ();
		bullet.type = type;
		bullet.speed = speed;
		bullet.damage = 1;
		Engine.Prefab (g);
		return bullet;
	}
}
