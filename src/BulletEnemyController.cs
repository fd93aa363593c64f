using UnityEngine;

/// <summary>
/// Enemy bullet: flies along target's direction at speed.
/// </summary>
public class BulletEnemyController : MonoBehaviour {
	public Vector3 target;
	public float speed;

	void Update () {
		transform.position += target.normalized * speed * Time.deltaTime;
	}
}
