/*
 * Handles the main menu: scene buttons, a music toggle, a rate prompt and leaderboard access
 * through the game service. Start finds MasterAudio, builds the shared rate popup once and listens
 * for "player_connected". When a player has linked before, stored as "isLinkedGG", Start hides the
 * login button and reconnects. A leaderboard request made while offline is stored in
 * pendingRequest and finished by OnPlayerConnected.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
	/// <summary>
	/// Static, so the music on/off choice outlives the scene while this menu is reloaded.
	/// </summary>
	public static bool isMusicOn = true;
	
	public ShopController shopPanel;
	public Text turnOffText;
	/// <summary>
	/// Static and built only when null, so returning to the menu does not create a second popup or
	/// listener.
	/// </summary>
	public static MobileNativeRateUs ratePopUp;
	public Button loginBtnObj;
	private MasterAudio audi;
	/// <summary>
	/// Set to "leader" by showHighScore when a connection must first be made; OnPlayerConnected
	/// acts on it.
	/// </summary>
	private string pendingRequest = string.Empty;
	// Use this for initialization
	void Start ()
	{
		audi = GameObject.Find("MasterAudio").GetComponent<MasterAudio>();
		if (MainMenuController.ratePopUp == null)
		{
			MainMenuController.ratePopUp = new MobileNativeRateUs("Like this game?", "Please rate to support future updates!");
			MainMenuController.ratePopUp.SetAppleId("YOUR_APPLE_APP_ID");
			MainMenuController.ratePopUp.SetAndroidAppUrl("https://play.google.com/store/apps/details?id=galneno.thunderwarriors");
			MainMenuController.ratePopUp.addEventListener("complete", new DataEventHandlerFunction(OnRatePopUpClose));
		}
		SA_Singleton<UM_GameServiceManager>.instance.addEventListener("player_connected", new EventHandlerFunction(OnPlayerConnected));
		pendingRequest = string.Empty;
        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("isLinkedGG") > 0)
        {
            loginBtnObj.gameObject.SetActive(false);
            SA_Singleton<UM_GameServiceManager>.instance.Connect();
        }
		// Covers the already-connected case too: a linked player never sees the login button.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("isLinkedGG") > 0)
		{
			loginBtnObj.gameObject.SetActive(false);
		}
	}
	private void OnPlayerConnected()
	{
		loginBtnObj.gameObject.SetActive(false);
		// Remembers the link so later Start calls reconnect without the button.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("isLinkedGG",1);
		if (pendingRequest == "leader")
		{
			SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("TopScore", User.instance.totalPoint);
			SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI("TopScore");
		}
	}

	public void loginGgFn()
	{
		SA_Singleton<UM_GameServiceManager>.instance.Connect();
	}

	public void showHighScore()
	{
		if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
		{
			pendingRequest = "leader";
			SA_Singleton<UM_GameServiceManager>.instance.Connect();
		}
		else
		{
			SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("TopScore", User.instance.totalPoint);
			SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI("TopScore");
		}
	}
	
	
	private void OnRatePopUpClose(CEvent e)
	{
		// RATED and DECLINED both store "rateus" = 1; REMIND stores nothing, leaving the prompt
		// eligible again.
		switch ((MNDialogResult)((int)e.data))
		{
			case MNDialogResult.RATED:
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rateus",1);
				break;
			}
			case MNDialogResult.REMIND:
			{
				break;
			}
			case MNDialogResult.DECLINED:
			{
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rateus",1);
				break;
			}
		}
	}
	
	public void upgradeBtn()
	{
		MasterAudio.PlaySound("sure");
		Application.LoadLevel("SelectCharacter");
	}

	public void startGameBtn()
	{
		MasterAudio.PlaySound("sure");
		Application.LoadLevel("SelectMap");
	}

	public void shop()
	{
		MasterAudio.PlaySound("sure");
		shopPanel.show();
	}

	public void turnOff()
	{
		// Mutes or restores MasterAudio by setting its master volume to 0 or 1 and swaps the
		// button label to match.
		if (isMusicOn)
		{
			audi.masterAudioVolume = 0;
			isMusicOn = false;
			turnOffText.text = "TURN ON MUSIC";
		}
		else
		{
			audi.masterAudioVolume = 1;
			isMusicOn = true;
			turnOffText.text = "TURN OFF MUSIC";
		}
	}

	public void rateUs()
	{
		ratePopUp.Start();
	}

	public void moreGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=GalneNo");
	}

	public void showLeaderBoard()
	{
		showHighScore();
	}
}
