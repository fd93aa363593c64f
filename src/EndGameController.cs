/*
 * Runs the end-of-level screen. Start turns the gems collected in the level into saved rewards,
 * applies win rewards, and reconnects to the game service if the player linked it before. It then
 * asks for a rating, or shows an ad every other time. win and count are static, so the level scene
 * can set the outcome before loading this one, and the ad counter survives scene loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnionAssets.FLE;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class EndGameController : MonoBehaviour {
	public Text pointText;
	public Text diamondText;
	int point;
	public static bool win;
	public static int count = 1;
	void Start () {
		MasterAudio.StopBus("GP");
		point = GameUIController.instance.diamondNum;
		Debug.Log (point);
		if (point > 0) {
			pointText.text = point.ToString();
			User.instance.totalPoint += point;
			int amountDiamond = 0;
			int amountHoney = 0;
			if (PlayerController.currentCharacter.earning > 0){
				// For example, earning 1 and 4 gems gives floor(2 * 0.1 * 4 * 5) = 4 honey plus 20
				// diamonds, and both are added to the same diamond total.
				amountHoney = Mathf.FloorToInt((PlayerController.currentCharacter.earning + 1) * 0.1f * point * 5f);
				amountDiamond = point * 5;
			}else{
				amountDiamond = point * 5;
			}
			diamondText.text = amountDiamond.ToString() + "+"+amountHoney.ToString();
			User.instance.diamond += amountDiamond + amountHoney;
		}
		// A win unlocks and rewards whether or not gems were collected.
		if (win) {
			User.instance.shieldNum += PlayerController.currentCharacter.shield;
			MapInfo.instance.openLevel(GamePlayController.currentLevel + 1);
			MapInfo.instance.setStar(GamePlayController.currentLevel, 3);
		}
		UM_GameServiceManager.instance.addEventListener("player_connected", new EventHandlerFunction(OnPlayerConnected));
		if(UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED && ObscuredPrefs.GetInt("isLinkedGG") > 0){
			UM_GameServiceManager.instance.Connect();
		}
		if (ObscuredPrefs.GetInt ("rateus") < 1) {
			MainMenuController.ratePopUp.Start();
		} else {
			// The ad shows only when count is even. Starting at 1, that is every other end screen
			// once a rating has been given.
			if (count % 2 == 0) {
				StartApp.StartAppWrapper.loadAd();
				StartApp.StartAppWrapper.showAd();
			}
			count++;
		}
	}
	void OnPlayerConnected(){
		// Remembering the link makes later end screens reconnect on their own.
		ObscuredPrefs.SetInt("isLinkedGG", 1);
		UM_GameServiceManager.instance.SubmitScore("TopScore", User.instance.totalPoint);
		UM_GameServiceManager.instance.ShowLeaderBoardUI ("TopScore");
	}

	public void loginGgFn(){
		UM_GameServiceManager.instance.Connect();
	}

	public void showHighScore(){
		if(UM_GameServiceManager.instance.ConnectionSate != UM_ConnectionState.CONNECTED){
			UM_GameServiceManager.instance.Connect();
		}else{
			UM_GameServiceManager.instance.SubmitScore("TopScore", User.instance.totalPoint);
			UM_GameServiceManager.instance.ShowLeaderBoardUI ("TopScore");
		}
	}

	public void next(){
		Application.LoadLevel ("SelectMap");
	}

	public void back(){
		Application.LoadLevel ("MainMenu");
	}
}
