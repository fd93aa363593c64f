/*
 * An enemy gun that, each time its random cooldown passes, spawns one pooled bullet at its own
 * position, aimed at the player's current position.
 */
using UnityEngine;
using PathologicalGames;

public class SaoXanhGun : GunImpl {

	public override void Update () {
		if (Time.time - lastFire > 0f) {
			Transform shot = PoolManager.Pools ["pool"].Spawn (this.bullet);
			shot.position = this.transform.position;
			target = PlayerController.me.transform.position - this.transform.position;
			BulletEnemyController col = shot.GetComponent<BulletEnemyController> ();
			col.target = target;
			lastFire = Time.time + Random.Range(fireDelayMin, fireDelayMax);
		}
	}
}
