/*
 * An enemy gun with two muzzles that fires at the player in bursts. Once the random cooldown
 * passes, Update takes the direction from each muzzle to the player and starts one coroutine per
 * side. Each side fires two rounds, each a pair of bullets turned 5 degrees either way, followed
 * 0.05 s later by one bullet straight along the aim.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class RuaSatGun : GunImpl {
	public GameObject left;
	public GameObject right;
	Vector3 targetLeft;
	Vector3 targetRight;

	public override void Update () {
		// lastFire holds the next allowed fire time, not the last one, so the gun fires as soon as
		// Time.time passes it.
		if (Time.time - lastFire > 0f) {
			// The coroutines read these fields after each wait, so a burst aims where the player
			// stood when it began, unless a newer burst overwrites them.
			targetLeft = PlayerController.me.transform.position - left.transform.position;
			targetRight = PlayerController.me.transform.position - right.transform.position;
			StartCoroutine(fireLeft ());
			StartCoroutine(fireRight ());
			lastFire = Time.time + UnityEngine.Random.Range(fireDelayMin, fireDelayMax);
		}
	}

	public IEnumerator fireLeft(){
		for (int i = 0; i < 2; i++) {
			Transform shot = PoolManager.Pools ["pool"].Spawn (bullet);
			shot.position = left.transform.position;
			Transform shot2 = PoolManager.Pools ["pool"].Spawn (bullet);
			shot2.position = left.transform.position;
			BulletEnemyController col = shot.GetComponent<BulletEnemyController> ();
			BulletEnemyController col2 = shot2.GetComponent<BulletEnemyController> ();
			col.target = Quaternion.Euler(0,0,-5)*targetLeft;
			col2.target = Quaternion.Euler(0,0,5)*targetLeft;
			yield return new WaitForSeconds(0.05f);
			Transform shot3 = PoolManager.Pools ["pool"].Spawn (bullet);
			shot3.position = left.transform.position;
			BulletEnemyController col3 = shot3.GetComponent<BulletEnemyController> ();
			col3.target = targetLeft;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}

	public IEnumerator fireRight(){
		for (int i = 0; i < 2; i++) {
			Transform shot = PoolManager.Pools ["pool"].Spawn (bullet);
			shot.position = right.transform.position;
			Transform shot2 = PoolManager.Pools ["pool"].Spawn (bullet);
			shot2.position = right.transform.position;
			BulletEnemyController col = shot.GetComponent<BulletEnemyController> ();
			BulletEnemyController col2 = shot2.GetComponent<BulletEnemyController> ();
			col.target = Quaternion.Euler(0,0,-5)*targetRight;
			col2.target = Quaternion.Euler(0,0,5)*targetRight;
			yield return new WaitForSeconds(0.05f);
			Transform shot3 = PoolManager.Pools ["pool"].Spawn (bullet);
			shot3.position = right.transform.position;
			BulletEnemyController col3 = shot3.GetComponent<BulletEnemyController> ();
			col3.target = targetRight;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}
}
