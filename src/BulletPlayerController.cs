/*
 * Moves a player bullet according to its type. NORMAL and BIG travel straight along local up each
 * frame, while CATCH picks a target when spawned from the pool and steers toward it. The target's
 * EnemyController is marked isFollowed, which FindClosestEnemy uses to spread homing bullets over
 * different enemies when more than four exist. OnDespawned drops the target so a reused bullet
 * picks again.
 */
using UnityEngine;

public class BulletPlayerController : MonoBehaviour {
	public BulletType type;
	public float speed;
	public GameObject followTarget;
	public int damage;

	/// <summary>
	/// One hundredth of a unit per axis, scaled by speed once per frame rather than per second.
	/// </summary>
	Vector3 up = new Vector3(0,0.01f,0);
	Vector3 right = new Vector3(0.01f,0,0);
	void OnSpawned(){
		findTarget ();
	}

	void OnDespawned(){
		followTarget = null;
	}

	void findTarget(){
		if (type == BulletType.CATCH && followTarget == null) {
			followTarget = FindClosestEnemy ();
			if (followTarget != null){
				EnemyController enemyController = followTarget.GetComponent<EnemyController>();
				enemyController.isFollowed = true;
			}
		}
	}

	void Update () {
		switch (type) {
		case BulletType.NORMAL:
			transform.Translate(up * speed);
			break;
		case BulletType.BIG:
			transform.Translate(up * speed);
			break;
		case BulletType.CATCH:
			if (followTarget != null && followTarget.activeSelf) {
				// Get Angle in Radians
				Vector3 heading = followTarget.transform.position - transform.position;
				float AngleRad = Mathf.Atan2 (heading.y, heading.x);
				// Get Angle in Degrees
				float AngleDeg = Mathf.Rad2Deg * AngleRad;
				// Rotate Object
				Quaternion to = Quaternion.AngleAxis (AngleDeg, Vector3.forward);
				// Turns only partway toward the target each frame, at a rate scaled by speed.
				transform.rotation = Quaternion.Slerp (transform.rotation, to, Time.deltaTime * speed);
			}
			// Forward motion along the bullet's own right axis runs even without a target, so it
			// keeps flying after its target is gone or inactive.
			transform.position += transform.right*1.5f*Time.deltaTime;
			
			break;
		}
	}

	private GameObject FindClosestEnemy()
	{
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag("enemy");
		GameObject closest = null;
		
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;	
		// With one to four enemies, a random one is returned even if already followed. With more,
		// the nearest enemy by squared distance that is not yet followed is chosen.
		if (gos.Length > 0 && gos.Length <= 4) {
			return gos[Random.Range(0, gos.Length)];
		}
		if (gos.Length>4){
			foreach (GameObject go in gos) {
				EnemyController enemyController = go.GetComponent<EnemyController>();
				if (!enemyController.isFollowed){
					Vector3 diff = go.transform.position - position;
					float curDistance = diff.sqrMagnitude;
					if (curDistance < distance) {
						closest = go;
						distance = curDistance;
					}
				}
			}
		}else{
			return null;
		}
		return closest;
	}
}
