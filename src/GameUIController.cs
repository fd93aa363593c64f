/*
 * Holds the in-level HUD and the gem count for the level. Skill and shield counts live on User,
 * and each change rewrites its label. The shield count also drives the player's shield object,
 * which is visible only while at least one shield remains. Pausing works through Time.timeScale,
 * which Start, unpause and exit reset to 1 so a paused state does not carry into the next scene.
 * end waits three seconds and loads the end scene as a loss.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PathologicalGames;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using UnionAssets.FLE;

public class GameUIController : MonoBehaviour {
	public Text diamondLabel;
	public Text skillLabel;
	public Text shieldLabel;
	public GameObject pausePanel;
	public static GameUIController instance;
	public int diamondNum;
	/// <summary>
	/// Set in Awake so other objects' Start can use it, with the gem count reset for each level.
	/// </summary>
	void Awake(){
		instance = this;
		diamondNum = 0;
	}

	// Use this for initialization
	void Start () {
		Time.timeScale = 1f;
		MasterAudio.StopBus("BG");
	}

	public void useShield(){
		if (User.instance.shieldNum > 0){
			// Using a shield costs one and sends every enemy bullet on screen back to the pool,
			// with an effect at each.
			addShield(-1);
			EffectManager.instance.genEffect(4, PlayerController.me.transform.position, PlayerController.me.transform.rotation);
			// xoa
			GameObject[] gos;
			gos = GameObject.FindGameObjectsWithTag("enemybullet");
			foreach (GameObject go in gos) {
				EffectManager.instance.genEffect(3, go.transform.position, go.transform.rotation);
				PoolManager.Pools ["pool"].Despawn (go.transform);
			}
		}
	}

	public void useSkill(){
		if (User.instance.skillNum > 0) {
			addSkill (-1);
			EffectManager.instance.genEffect(10, PlayerController.me.transform.position, PlayerController.me.transform.rotation);
		}
	}

	public void addDiamond(int num){
		diamondNum += num;
		diamondLabel.text = diamondNum.ToString ();
	}

	public void addShield(int num){
		User.instance.shieldNum += num;
		shieldLabel.text = User.instance.shieldNum.ToString ();
		if (User.instance.shieldNum > 0) {
			PlayerController.me.shield.SetActive(true);
		}else{
			PlayerController.me.shield.SetActive(false);
		}
	}

	public void showSkill(){
		skillLabel.text = User.instance.skillNum.ToString ();
	}

	public void showShield(){
		shieldLabel.text = User.instance.shieldNum.ToString ();
		if (User.instance.shieldNum > 0) {
			PlayerController.me.shield.SetActive(true);
		}else{
			PlayerController.me.shield.SetActive(false);
		}
	}

	public void addSkill(int num){
		User.instance.skillNum += num;
		skillLabel.text = User.instance.skillNum.ToString ();
	}

	public void pauseGame(){
		MasterAudio.PlaySound("pause");
		Time.timeScale = 0f;
		pausePanel.SetActive (true);
	}

	public void unpauseGame(){
		Time.timeScale = 1f;
		pausePanel.SetActive (false);
	}

	public void exitGame(){
		Time.timeScale = 1f;
		MasterAudio.StopBus("GP");
		Application.LoadLevel ("MainMenu");
	}

	public void end(){
		StartCoroutine (endGame ());
	}

	public IEnumerator endGame(){
		yield return new WaitForSeconds (3);
		EndGameController.win = false;
		Application.LoadLevel ("EndGame");
	}
}
