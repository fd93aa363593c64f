/*
 * Builds a level and runs its bonus ending. Start spawns the current level's map prefab and the
 * selected character under this object. endGame lays out the bonus gems, speeds the background
 * fivefold and stops auto fire, then tweens the gem group for seven seconds after a one second
 * delay. The tween then calls end, which waits two seconds and loads the end scene as a win.
 */
using UnityEngine;
using System.Collections;

public class GamePlayController : MonoBehaviour {
	public GameObject[] levelMap;

	public BonusController BonusGen;

	public static int currentLevel;
	public static GamePlayController instance;
	// Use this for initialization
	void Start () {
		instance = this;
		GameObject map = Instantiate(levelMap[currentLevel], transform.position, transform.rotation) as GameObject;
		map.transform.parent = this.transform;

		// Character resources are one-based, so index 0 loads MyCharacter1.
		GameObject me = Instantiate(Resources.Load("Map/MyCharacter" + (User.instance.currentCharacter + 1).ToString())) as GameObject;
		me.transform.parent = this.transform;
	}

	public void endGame(){
		BonusGen.GenBonus();
		PlayerController.me.bonusGameAura.SetActive (true);
		BgController.instance.speedBg *= 5;
		PlayerController.me.autoFight = false;
		iTween.MoveTo(BonusGen.gameObject,iTween.Hash("delay", 1, "time", 7, "easetype", "linear", "position", new Vector3(-0.54f,-0.45f,0),"oncomplete", "end", "oncompletetarget", this.gameObject));
	}

	public void end(){
		StartCoroutine (toEndGame ());
	}

	IEnumerator toEndGame(){
		yield return new WaitForSeconds (2);
		EndGameController.win = true;
		Application.LoadLevel ("EndGame");
	}
}
