/*
 * Checks the end screen's payouts, level unlocks, prompts and exits. EndScreen plays a level, adds
 * gems through the game UI and sets the static win flag. It then loads the EndGame scene and steps
 * one frame, so the screen's start-up code has run before its controller is returned.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class EndGameTests {
	static EndGameController EndScreen (int gems, bool win) {
		Play.Level ();
		GameUIController.instance.addDiamond (gems);
		EndGameController.win = win;
		Application.LoadLevel ("EndGame");
		Engine.Step (Play.dt);
		return Play.Find<EndGameController> ("EndGame");
	}

	[Fact]
	public void WinWithGemsPaysDiamondsAndHoneyAndOpensTheNextLevel () {
		Play.Fresh ();
		ObscuredPrefs.SetInt ("c0_earning", 1);
		ObscuredPrefs.SetInt ("c0_shield", 2);
		// With c0_earning at 1, ten gems show as "50+10", five diamonds per gem plus ten, for 60
		// in all; c0_shield at 2 gives two shields.
		EndGameController end = EndScreen (10, true);
		Assert.Equal ("10", end.pointText.text);
		Assert.Equal ("50+10", end.diamondText.text);
		Assert.Equal (60, User.instance.diamond);
		Assert.Equal (10, User.instance.totalPoint);
		Assert.Equal (2, User.instance.shieldNum);
		Assert.True (MapInfo.instance.isOpenLevel (1));
		Assert.Equal (3, MapInfo.instance.getStar (0));
	}

	[Fact]
	public void ALossOpensNothingAndAWinWithNoGemsPaysNothing () {
		Play.Fresh ();
		// Four gems on a loss show "20+0", the same five per gem, and open nothing; a later win
		// with no gems adds no diamonds but still opens level 1.
		EndGameController end = EndScreen (4, false);
		Assert.Equal ("20+0", end.diamondText.text);
		Assert.Equal (20, User.instance.diamond);
		Assert.False (MapInfo.instance.isOpenLevel (1));
		EndScreen (0, true);
		Assert.Equal (20, User.instance.diamond);
		Assert.True (MapInfo.instance.isOpenLevel (1));
	}

	[Fact]
	public void RatePromptElseAnAdEverySecondVisit () {
		Play.Fresh ();
		// Before rateus is set the end screen opens the rate dialog; once it is set, ads alternate
		// from the visit count Play.Fresh resets to 1, with none on the next visit.
		Assert.Contains ("rate dialog", Play.Log (() => EndScreen (0, false)));
		ObscuredPrefs.SetInt ("rateus", 1);
		Assert.DoesNotContain ("ad: show", Play.Log (() => EndScreen (0, false)));
		Assert.Contains ("ad: show", Play.Log (() => EndScreen (0, false)));
		Assert.DoesNotContain ("ad: show", Play.Log (() => EndScreen (0, false)));
	}

	[Fact]
	public void LinkedPlayerGetsTheLeaderboardThenNextAndBackLeave () {
		Play.Fresh ();
		ObscuredPrefs.SetInt ("isLinkedGG", 1);
		User.instance.totalPoint = 5;
		// Five stored points plus three gems give the TopScore of 8, shown both on arrival and
		// from showHighScore.
		string log = Play.Log (() => EndScreen (3, false));
		Assert.Contains ("leaderboard TopScore: 8", log);
		EndGameController end = Play.Find<EndGameController> ("EndGame");
		Assert.Contains ("leaderboard TopScore: 8", Play.Log (end.showHighScore));
		// next reloads the level scene, and back from a later end screen returns to the main menu.
		end.next ();
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
		EndScreen (0, false).back ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}
}
