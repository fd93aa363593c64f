/*
 * Scrolls two copies of the level's background sprite downward without end. Start picks the sprite
 * by the current level and stacks the second copy one sprite height above the first. Update keeps
 * both moving down and sends whichever one falls a full height below the origin back on top of the
 * other.
 */
using UnityEngine;

public class BgController : MonoBehaviour {
	public GameObject bg;
	public GameObject bg1;
	public SpriteRenderer bgSpr;
	public SpriteRenderer bgSpr1;
	public Sprite[] sprites;
	public static BgController instance;
	float distance = 2.238285f;
	public float speedBg =1f;
	void Start () {
		instance = this;
		if (bg != null) {
			int map = GamePlayController.currentLevel;
			bgSpr.sprite = sprites[map];
			bgSpr1.sprite = sprites[map];
			// The sprite's world height becomes the stacking step, replacing the field's default
			// value.
			distance =  bgSpr.sprite.bounds.size.y;
			bg1.transform.localPosition = new Vector3(bg1.transform.localPosition.x, distance, bg1.transform.localPosition.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (bg != null) {
			bg.rigidbody2D.velocity = Vector2.up * -speedBg;
			bg1.rigidbody2D.velocity = Vector2.up * -speedBg;
			if (bg.transform.localPosition.y < -distance) {
				// For example, with distance 2.24, once bg drops below -2.24 while bg1 sits near
				// 0, bg is placed at bg1's y plus 2.24, so the pair stays seamless.
				bg.transform.localPosition = new Vector3(bg1.transform.localPosition.x, bg1.transform.localPosition.y + distance, 0);
			}
			if (bg1.transform.localPosition.y < -distance) {
				bg1.transform.localPosition = new Vector3(bg.transform.localPosition.x, bg.transform.localPosition.y + distance, 0);
			}
		}
	}
}
