using UnityEngine;

/// <summary>
/// Base of the enemy guns: the bullet prefab and the random delay range between shots.
/// </summary>
public class GunImpl : MonoBehaviour {
	public GameObject bullet;
	public float fireDelayMin, fireDelayMax;
	protected float lastFire;
	protected Vector3 target;

	public virtual void Update () {
	}
}
