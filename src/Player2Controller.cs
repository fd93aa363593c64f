/*
 * Drives the second playable character. Awake loads the saved character data and, when it has a
 * weapon level, attaches that gun and its bullet prefab. Update fires homing volleys and gun shots
 * on separate timers while autoFight is on, and drags the ship with the pointer. Reaching level 5
 * starts a timed boost that halves two fire delays, then later lowers the level by one and
 * restores them.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class Player2Controller : PlayerController {
	
	void Awake () {
		currentCharacter = User.instance.getCharacter (1);
		if (currentCharacter.weapon > 0) {
			// Resource names carry the weapon level: weapon 2 loads Gun2 and BulletGunLevel2 from
			// Bullets/2.
			GameObject gun = Instantiate (Resources.Load ("Bullets/2/Gun" + currentCharacter.weapon)) as GameObject;
			gun.transform.parent = this.transform;
			gun.transform.localPosition = Vector3.zero;
			gun.transform.localScale = Vector3.one;
			
			gunLeft = gun.transform.FindChild ("GunLeft").gameObject;
			gunRight = gun.transform.FindChild ("GunRight").gameObject;
			
			bulletGun = Resources.Load ("Bullets/2/BulletGunLevel"+currentCharacter.weapon) as GameObject;
		}
	}
	// Use this for initialization
	void Start () {
		// Registers itself as the shared player that enemy guns and the HUD aim at, before the
		// intro tween slides it into place over three seconds.
		PlayerController.me = this;
		animator = GetComponent<Animator>();

		iTween.MoveTo (this.gameObject, new Vector3 (0, -0.6569304f, 0), 3);
		GameUIController.instance.showShield ();
		GameUIController.instance.showSkill ();
	}

	// Update is called once per frame
	void Update () {
		
		if (canFight) {
			
			if (autoFight) {
				// lv5ing stops this block from running again until downLevel ends the boost. For
				// example, a 1 s delay becomes 0.5 s.
				if (!lv5ing && currentLevel == 5){
					EffectManager.instance.genEffect(9, firePoints[4].transform, firePoints[4].transform.position, firePoints[4].transform.rotation);
					lv5ing = true;
					adding = true;
					rotLv5 = 0;
					fireDelay /= 2f;
					fireCatchDelay /= 2f;
					StartCoroutine(downLevel ());
					Debug.Log("level 5");
				}
				
				// Each timer compares the time since its own last shot with its own delay, so
				// homing and gun fire run independently.
				if ((Time.time - lastFireCatch > fireCatchDelay)) {		
					StartCoroutine (fireCatch ());
					lastFireCatch = Time.time;
				}
				if (currentCharacter.weapon > 0 && (Time.time - lastFireGun > fireGunDelay)){
					StartCoroutine (fireGun ());
					lastFireGun = Time.time;
				}
			}
			if (Input.GetMouseButtonDown ( 0 )) {
				moving = true;
				// Keeping the offset between ship and pointer from the moment of the press stops
				// the ship from jumping to the touch point.
				distance = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
			
			if (Input.GetMouseButtonUp ( 0 )) {
				moving = false;
				animator.Play("Idle");
			}
			if (moving) {
				Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				transform.position = curScreenPoint + distance;
				// The clip follows the sign of the x change since the last frame, and no change
				// keeps the current clip.
				if (transform.position.x - lastX < 0){
					animator.Play("MoveLeft");
				}else if (transform.position.x - lastX > 0){
					animator.Play("MoveRight");
				}else{
					
				}
				lastX = transform.position.x;
			}
			
		}
	}

	IEnumerator fireGun(){
		Transform t = PoolManager.Pools ["pool"].Spawn (bulletGun);
		t.position = gunLeft.transform.position;
		Transform t2 = PoolManager.Pools ["pool"].Spawn (bulletGun);
		t2.position = gunRight.transform.position;
		yield return null;
	}

	IEnumerator downLevel(){
		// The boost lasts three seconds plus the character's lv5Skill value, and doubling
		// afterwards undoes the halving.
		yield return new WaitForSeconds (3 + currentCharacter.lv5Skill);
		lv5ing = false;
		rotLv5 = 0f;
		currentLevel --;
		fireCatchDelay *= 2f;
		fireDelay *= 2f;
	}

	IEnumerator fireCatch(){
		int i = 0;
		Transform bulletObj;
		// Level 1 fans three bullets at 45, 90 and 135 degrees. Level 2 fires four at 0, 90, 180
		// and 270. Level 3 adds four more on the diagonals 0.1 s later. Levels 4 and 5 follow with
		// two further diagonal waves, 0.05 s apart.
		switch (currentLevel) {
		case 1:
			for (i = 0; i < 3; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[0].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0,45 + i * 45);
			}
			break;
		case 2:
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[0].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, i * 90);
			}
			break;
		case 3:
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[0].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, i * 90);
			}
			yield return new WaitForSeconds(0.1f);
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[1].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, 45 + i * 90);
			}
			break;
		case 4:
		case 5:
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[0].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, i * 90);
			}
			yield return new WaitForSeconds(0.1f);
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[1].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, 45 + i * 90);
			}
			yield return new WaitForSeconds(0.05f);
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[1].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, 45 + i * 90);
			}
			yield return new WaitForSeconds(0.05f);
			for (i = 0; i < 4; i++) {
				bulletObj = PoolManager.Pools ["pool"].Spawn (bullet[1].gameObject);
				bulletObj.position = firePoints[4].transform.position;
				bulletObj.eulerAngles = new Vector3(0,0, 45 + i * 90);
			}
			break;
		}
		yield return null;
	}
}
