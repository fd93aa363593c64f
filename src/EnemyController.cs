/*
 * Tracks an enemy's hit points and reacts to player bullets. Each spawn from the pool resets HP,
 * the health bar and the flash, and each despawn clears the drop flags and the follow mark and
 * stops tweens. A hit flashes the sprite and subtracts the bullet's damage plus a character bonus
 * chosen by the bullet's tag. On death the enemy spawns effects for each gem and each flagged
 * drop, then returns itself to the pool.
 */
using UnityEngine;
using PathologicalGames;

public class EnemyController : MonoBehaviour {
	public bool isFollowed;
	public int HP;
	public HealthBarController healthBar;
	Color flashColor = new Color(1f, 0.55f, 0.55f, 1f);
	public int diamondNum;
	public int score;
	public bool levelUp = false;
	public bool skillUp = false;
	public bool shieldUp = false;
	bool isFlash = false;
	int currentHp;

	void OnSpawned(){
		if (healthBar != null) {
			healthBar.max = HP;
			healthBar.setHP(HP);
		}
		currentHp = HP;
		flashAgain ();
	}

	void OnDespawned(){
		levelUp = false;
		skillUp = false;
		shieldUp = false;
		isFollowed = false;
		iTween.Stop (this.gameObject);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "playerbullet" || other.tag == "gunbullet" || other.tag == "special"){
			BulletPlayerController bulletPlayerController = other.gameObject.GetComponent<BulletPlayerController>();
			// A homing bullet passes through every enemy except the one it locked onto.
			if (bulletPlayerController.type == BulletType.CATCH && bulletPlayerController.followTarget != gameObject){
				return;
			}
			// isFlash keeps a single tint tween running. The tween's oncomplete calls flashAgain,
			// which fades back to white and clears the flag.
			if (!isFlash) {
				iTween.ColorTo (gameObject, iTween.Hash ("time", 0.05f, "color", flashColor, "oncomplete", "flashAgain"));
				isFlash = true;
			}
			if (healthBar != null) {
				healthBar.setHP (healthBar.current - (bulletPlayerController.damage + (other.tag == "playerbullet" ? PlayerController.currentCharacter.bullet : 0) + (other.tag == "special" ? PlayerController.currentCharacter.specialSkill : 0)));
			}
			// For example, damage 2 from a playerbullet with a character bullet bonus of 1 removes
			// 3 HP. A special hit adds specialSkill instead.
			currentHp -= bulletPlayerController.damage + (other.tag == "playerbullet" ? PlayerController.currentCharacter.bullet : 0) + (other.tag == "special" ? PlayerController.currentCharacter.specialSkill : 0);
			if (currentHp <= 0) {
				if (healthBar == null){
					EffectManager.instance.genEffect(1, transform.position, transform.rotation);
				}else{
					EffectManager.instance.genEffect(2, transform.position, transform.rotation);
					
				}
				if (diamondNum > 0) {
					for (int i=0;i<diamondNum;i++){
						EffectManager.instance.genEffect(3, transform.position, transform.rotation);
					}
				}
				if (levelUp){
					EffectManager.instance.genEffect(5, transform.position, transform.rotation);
				}
				if (shieldUp){
					EffectManager.instance.genEffect(6, transform.position, transform.rotation);
				}
				if (skillUp){
					EffectManager.instance.genEffect(7, transform.position, transform.rotation);
				}
				PoolManager.Pools ["pool"].Despawn (gameObject.transform);
			}
			if (bulletPlayerController.type == BulletType.CATCH){
				// Frees this enemy so other homing bullets can choose it.
				isFollowed = false;
			}
			EffectManager.instance.genEffect(0, other.transform.position, other.transform.rotation);
			// SPECIAL bullets are not despawned here, so they stay in play after a hit.
			if (bulletPlayerController.type != BulletType.SPECIAL){
				PoolManager.Pools ["pool"].Despawn (other.transform);
			}
		}
	}

	public void flashAgain(){
		iTween.ColorTo (gameObject, iTween.Hash ("time", 0.05f, "color", Color.white));
		isFlash = false;
	}
}
