/*
 * Shows the shop by activating its own game object.
 */
using UnityEngine;

public class ShopController : MonoBehaviour {
	public void show(){
		gameObject.SetActive(true);
	}
}
