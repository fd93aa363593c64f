using UnityEngine;

/// <summary>
/// Health bar of a big enemy: its object's x scale shows current out of max.
/// </summary>
public class HealthBarController : MonoBehaviour {
	public int max;
	public int current;

	public void setHP(int hp){
		current = hp;
		transform.localScale = new Vector3((float)current / max, transform.localScale.y, transform.localScale.z);
	}
}
