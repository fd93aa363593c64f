using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one run as the Unity host and a player would: the main menu, the first level with its
/// waves and bonus run, then the end screen. Unity itself is the stand-in in stubs/.
/// </summary>
public static class Program {
	/// <summary>
	/// Seconds per frame, so Run(1f, dt) steps about 30 frames.
	/// </summary>
	const float dt = 1f / 30;

	/// <summary>
	/// GameObject.Find skips inactive objects, so a missing or inactive name throws
	/// NullReferenceException here.
	/// </summary>
	static T Find<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static int Main () {
		Scenes.Register ();
		Application.LoadLevel ("MainMenu");
		// One frame gives the menu's scripts their Awake and Start before any handler is called.
		Engine.Step (dt);
		MainMenuController menu = Find<MainMenuController> ("MainMenu");
		menu.turnOff ();
		Debug.Log ("music button: " + menu.turnOffText.text);
		menu.turnOff ();
		Debug.Log ("music button: " + menu.turnOffText.text);
		menu.shop ();
		Debug.Log ("shop open: " + menu.shopPanel.gameObject.activeSelf);
		menu.loginGgFn ();
		Debug.Log ("login button shown: " + menu.loginBtnObj.gameObject.activeSelf);
		menu.showHighScore ();
		menu.rateUs ();
		MainMenuController.ratePopUp.dispatch ("complete", (int)MNDialogResult.RATED);
		menu.startGameBtn ();

		Engine.Run (1f, dt);
		GameUIController ui = GameUIController.instance;
		ui.pauseGame ();
		Engine.Run (0.5f, dt);
		Debug.Log ("paused at " + Time.time.ToString ("0.00") + " s, panel shown: " + ui.pausePanel.activeSelf);
		ui.unpauseGame ();
		Engine.Run (2f, dt);
		PlayerController ship = PlayerController.me;
		ship.startGame ();
		Debug.Log ("ship ready at " + ship.transform.position);

		// Drags the ship left and right under the enemies' line, then back.
		Vector3 touch = new Vector3 (240, 140, 0);
		// Screen (240, 140) maps to world (0, -0.65) at 0.0025 units per pixel. Press holds only
		// until the next Step clears it.
		Engine.Press (touch);
		// Each offset is split over two frames. The moves total -80, +160 and -80 pixels, so the
		// ship goes 0.2 units left, then 0.4 right, and ends back at x 240.
		foreach (float x in new[] { -40f, -40f, 40f, 40f, 40f, 40f, -40f, -40f }) {
			Engine.Step (dt);
			Input.mousePosition.x += x / 2;
			Engine.Step (dt);
			Input.mousePosition.x += x / 2;
		}
		Engine.Step (dt);
		Engine.Release ();
		Engine.Step (dt);

		int enemies = 0, gems = 0;
		bool skillUsed = false, shieldUsed = false;
		for (int frame = 0; Application.loadedLevelName == Scenes.Level && frame < 3000; frame++) {
			Engine.Step (dt);
			// A Step can load the end scene itself, which clears every object the tag searches
			// below would see.
			if (Application.loadedLevelName != Scenes.Level) break;
			int now = GameObject.FindGameObjectsWithTag ("enemy").Length;
			if (now != enemies) Debug.Log ("enemies on screen: " + now + " at " + Time.time.ToString ("0.00") + " s");
			enemies = now;
			if (ui.diamondNum != gems) Debug.Log ("gems collected: " + ui.diamondLabel.text);
			gems = ui.diamondNum;
			if (!skillUsed && User.instance.skillNum > 0 && enemies > 0) {
				skillUsed = true;
				ui.useSkill ();
				Debug.Log ("skill used, left: " + ui.skillLabel.text);
			}
			foreach (GameObject bullet in GameObject.FindGameObjectsWithTag ("enemybullet")) {
				// 0.5 world units is a quarter of the 2-unit-high screen.
				if (!shieldUsed && User.instance.shieldNum > 0 && (bullet.transform.position - ship.transform.position).magnitude < 0.5f) {
					shieldUsed = true;
					ui.useShield ();
					Debug.Log ("shield used, left: " + ui.shieldLabel.text);
				}
			}
		}
		// One more frame runs the end screen's Start before its texts are read.
		Engine.Step (dt);
		EndGameController end = Find<EndGameController> ("EndGame");
		Debug.Log ("end screen: win " + EndGameController.win + ", gems " + end.pointText.text + ", diamonds " + end.diamondText.text);
		Debug.Log ("stored: diamond " + User.instance.diamond + ", totalPoint " + User.instance.totalPoint + ", level 1 open " + MapInfo.instance.isOpenLevel (1) + ", level 0 stars " + MapInfo.instance.getStar (0));
		end.back ();
		return Application.loadedLevelName == "MainMenu" && EndGameController.win ? 0 : 1;
	}
}
