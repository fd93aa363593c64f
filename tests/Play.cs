using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Starts each test from a fresh game, through the example's scene builders and frame loop.
/// </summary>
static class Play {
	public const float dt = 1f / 30;

	static Play () {
		Scenes.Register ();
	}

	/// <summary>
	/// A new game at the main menu, where the game always starts.
	/// </summary>
	public static MainMenuController Fresh () {
		Engine.Reset ();
		ObscuredPrefs.DeleteAll ();
		SA_Singleton<UM_GameServiceManager>.instance = new UM_GameServiceManager ();
		MainMenuController.ratePopUp = null;
		MainMenuController.isMusicOn = true;
		EndGameController.count = 1;
		GamePlayController.currentLevel = 0;
		return Menu ();
	}

	public static T Find<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static MainMenuController Menu () {
		Application.LoadLevel ("MainMenu");
		Engine.Step (dt);
		return Find<MainMenuController> ("MainMenu");
	}

	/// <summary>
	/// The level scene after the ship's Start; with fight, after its fly-in and startGame too.
	/// </summary>
	public static PlayerController Level (bool fight = false) {
		Application.LoadLevel (Scenes.Level);
		Engine.Step (dt);
		Engine.Step (dt);
		if (fight) {
			Engine.Run (3f, dt);
			PlayerController.me.startGame ();
		}
		return PlayerController.me;
	}

	public static bool Near (Vector3 a, Vector3 b) {
		return (a - b).magnitude < 0.01f;
	}

	public static GameObject[] Tagged (string tag) {
		return GameObject.FindGameObjectsWithTag (tag);
	}

	public static GameObject Enemy (int record, Vector3 at) {
		GameObject prefab = Find<LevelMapManager> ("LevelMap(Clone)").Records[record].enemyObj;
		return PathologicalGames.PoolManager.Pools["pool"].Spawn (prefab, at, Quaternion.identity).gameObject;
	}

	public static string Log (Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}
}
