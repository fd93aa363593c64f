/*
 * Drives the main menu's buttons directly and checks the scene loaded, the panel or label changed,
 * the saved prefs and the game-service state. Play.Log captures what a call writes to the console,
 * where sounds, opened URLs, scene loads and dialogs show as lines of text.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void ButtonsOpenTheirScreens () {
		MainMenuController menu = Play.Fresh ();
		Assert.Contains ("sound: sure", Play.Log (menu.shop));
		Assert.True (menu.shopPanel.gameObject.activeSelf);
		Assert.Contains ("open url", Play.Log (menu.moreGame));
		// upgradeBtn opens SelectCharacter; from a reloaded menu, startGameBtn passes through
		// SelectMap and ends in the level scene.
		menu.upgradeBtn ();
		Assert.Equal ("SelectCharacter", Application.loadedLevelName);
		Assert.Contains ("scene: SelectMap", Play.Log (Play.Menu ().startGameBtn));
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
	}

	[Fact]
	public void MusicButtonTogglesVolumeAndLabel () {
		MainMenuController menu = Play.Fresh ();
		MasterAudio audio = Play.Find<MasterAudio> ("MasterAudio");
		// Each turnOff flips between volume 0 with "TURN ON MUSIC" and volume 1 with "TURN OFF
		// MUSIC".
		menu.turnOff ();
		Assert.Equal (0f, audio.masterAudioVolume);
		Assert.Equal ("TURN ON MUSIC", menu.turnOffText.text);
		menu.turnOff ();
		Assert.Equal (1f, audio.masterAudioVolume);
		Assert.Equal ("TURN OFF MUSIC", menu.turnOffText.text);
	}

	[Fact]
	public void SignInHidesTheLoginButtonAndIsKept () {
		MainMenuController menu = Play.Fresh ();
		menu.loginGgFn ();
		Assert.Equal (UM_ConnectionState.CONNECTED, UM_GameServiceManager.instance.ConnectionSate);
		// Signing in hides the button, saves isLinkedGG as 1 and submits no score.
		Assert.False (menu.loginBtnObj.gameObject.activeSelf);
		Assert.Equal (1, ObscuredPrefs.GetInt ("isLinkedGG"));
		Assert.Empty (UM_GameServiceManager.instance.scores);
	}

	[Fact]
	public void LinkedPlayerReconnectsAtStart () {
		Play.Fresh ();
		// Setting isLinkedGG before the menu loads makes the menu reconnect without a button
		// press.
		ObscuredPrefs.SetInt ("isLinkedGG", 1);
		MainMenuController menu = Play.Menu ();
		Assert.Equal (UM_ConnectionState.CONNECTED, UM_GameServiceManager.instance.ConnectionSate);
		Assert.False (menu.loginBtnObj.gameObject.activeSelf);
	}

	[Fact]
	public void LeaderboardAskedOfflineIsShownOnceConnected () {
		MainMenuController menu = Play.Fresh ();
		User.instance.totalPoint = 42;
		// Asked while offline, the leaderboard first connects and then shows TopScore 42.
		Assert.Contains ("leaderboard TopScore: 42", Play.Log (menu.showHighScore));
		Assert.Equal (UM_ConnectionState.CONNECTED, UM_GameServiceManager.instance.ConnectionSate);
	}

	[Fact]
	public void LeaderboardButtonSubmitsAndShowsWhenConnected () {
		MainMenuController menu = Play.Fresh ();
		menu.loginGgFn ();
		User.instance.totalPoint = 7;
		Assert.Contains ("leaderboard TopScore: 7", Play.Log (menu.showLeaderBoard));
		// Once connected, showLeaderBoard submits totalPoint as TopScore and shows it.
		Assert.Equal (7, UM_GameServiceManager.instance.scores["TopScore"]);
	}

	[Theory]
	[InlineData (MNDialogResult.RATED, 1)]
	[InlineData (MNDialogResult.DECLINED, 1)]
	[InlineData (MNDialogResult.REMIND, 0)]
	public void RatePopupIsMadeOnceAndKeepsTheAnswer (MNDialogResult answer, int rateus) {
		MainMenuController menu = Play.Fresh ();
		MobileNativeRateUs popup = MainMenuController.ratePopUp;
		menu = Play.Menu ();
		// ratePopUp is static, so reloading the menu must keep the same popup; Play.Fresh clears
		// it between tests.
		Assert.Same (popup, MainMenuController.ratePopUp);
		Assert.Contains ("rate dialog", Play.Log (menu.rateUs));
		popup.dispatch ("complete", (int)answer);
		// Rated and declined store rateus as 1, while remind leaves it at 0.
		Assert.Equal (rateus, ObscuredPrefs.GetInt ("rateus"));
	}
}
