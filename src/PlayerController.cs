/*
 * Drives the player's ship. Awake reads character 0's stats and, when its weapon level is above 0,
 * attaches a gun prefab and loads a matching bullet. Start flies the ship in; firing and dragging
 * begin only after startGame sets canFight. Update fires on independent timers by starting the
 * fire, fireCatch and fireGun coroutines, whose patterns depend on currentLevel (1 to 5), and
 * moves the ship by drag. Reaching level 5 starts a timed burst that downLevel undoes, and
 * OnTriggerEnter2D handles pickups and enemy hits.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Indexes 0 to 4 are used: 1 and 2 for the inner pair, 0 and 3 for the outer pair, 4 for the
	/// centre spread and effects.
	/// </summary>
	public GameObject[] firePoints;
	/// <summary>
	/// Indexes 0 to 2 are used: 0 and 1 for forward fire, 2 for the diagonal fireCatch bullets.
	/// </summary>
	public BulletPlayerController[] bullet;
	public float fireDelay,fireSmallDelay,fireCatchDelay,fireGunDelay;
	public GameObject startGameAura;
	public GameObject shield;
	public GameObject bonusGameAura;

	public GameObject gunRight;
	public GameObject gunLeft;
	public GameObject bulletGun;
	/// <summary>
	/// Time.time of the last shot of each kind; a new shot starts once its own delay has passed.
	/// </summary>
	protected float lastFire,lastFireCatch,lastFireGun;
	protected bool moving;
	/// <summary>
	/// Offset from the pointer to the ship, kept so a drag moves the ship without snapping it under
	/// the finger.
	/// </summary>
	protected Vector3 distance;
	protected float lastX;
	protected Animator animator;
	protected bool canFight;
	public static PlayerController me;
	public static Character currentCharacter;

	/// <summary>
	/// lv5ing and rotLv5 hold the level-5 burst state; adding says whether the sweep angle is
	/// rising.
	/// </summary>
	protected bool lv5ing;
	protected float rotLv5;
	protected bool adding;
	public int currentLevel = 1;
	protected float lastWing;
	public bool autoFight = true;
	void Awake()
	{
		currentCharacter = User.instance.getCharacter(0);
		if (currentCharacter.weapon > 0)
		{
			// Weapon level picks the prefab: weapon 2 loads "Bullets/1/Gun2" and
			// "Bullets/1/BulletGunLevel2".
			GameObject go = Instantiate(Resources.Load("Bullets/1/Gun"+currentCharacter.weapon)) as GameObject;
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			gunLeft = go.transform.FindChild("GunLeft").gameObject;
			gunRight = go.transform.FindChild("GunRight").gameObject;
			bulletGun = Resources.Load("Bullets/1/BulletGunLevel"+currentCharacter.weapon) as GameObject;

		}
	}
	// Use this for initialization
	void Start ()
	{
		me = this;
		animator = GetComponent<Animator>();
		iTween.MoveTo(gameObject,new Vector3(0, -0.6569304f, 0),3);
		GameUIController.instance.showShield();
		GameUIController.instance.showSkill();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (canFight)
	    {
	        if (autoFight)
	        {
	            // Entered once on reaching level 5: delays are quartered, so 0.4 s becomes 0.1 s,
	            // and downLevel later multiplies them back by 4 and drops the level.
	            if (!lv5ing && currentLevel == 5)
	            {
	                EffectManager.instance.genEffect(9, firePoints[4].transform, firePoints[4].transform.position,
	                    firePoints[4].transform.rotation);
	                lv5ing = true;
	                adding = true;
	                rotLv5 = 0;
	                fireDelay /= 4;
	                fireCatchDelay /= 4;
	                StartCoroutine(downLevel());
	                Debug.Log("level 5");
	            }
	            // Diagonal fire begins at level 2; at level 1 fireCatch would spawn nothing
	            // anyway.
	            if (currentLevel > 1 && Time.time - lastFireCatch > fireCatchDelay)
	            {
	                StartCoroutine(fireCatch());
	                lastFireCatch = Time.time;
	            }
	            if (Time.time - lastFire > fireDelay)
	            {
	                StartCoroutine(fire());
	                lastFire = Time.time;
	            }
	            // Weapon level 0 has no gun loaded, so this timer is skipped.
	            if (currentCharacter.weapon > 0 && Time.time - lastFireGun > fireGunDelay)
	            {
	                StartCoroutine(fireGun());
	                lastFireGun = Time.time;
	            }
	        }
	        
	        if (Input.GetMouseButtonDown(0))
	        {
	            moving = true;
	            // ScreenToWorldPoint works on the same camera both here and while dragging, so the
	            // stored offset stays consistent.
	            distance = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
	        }
	        if (Input.GetMouseButtonUp(0))
	        {
	            moving = false;
				animator.Play("Idle");
	        }
	        if (moving)
	        {
	            Vector3 cur = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	            transform.position = cur + distance;
	            // Animation follows the x change since the last frame; no change keeps whatever
	            // clip is playing.
	            if (transform.position.x - lastX < 0)
	            {
					animator.Play("MoveLeft");
	            }
	            else if (transform.position.x - lastX > 0)
	            {
					animator.Play("MoveRight");
	            }
	            else
	            {
	                //idle
	            }

	            lastX = transform.position.x;
	        }
	    }
        
	}

	public void startGame()
	{
		animator.Play("Idle");
		canFight = true;
		startGameAura.SetActive(false);
	}

	IEnumerator fireGun()
	{
		// Fires eight bullets, four from each gun, fanned at -7.5, -2.5, 2.5 and 7.5 degrees, 5
		// degrees apart.
		Transform t = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t2 = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t3 = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t4 = PoolManager.Pools["pool"].Spawn(bulletGun);
		t.position = gunLeft.transform.position;
		t.eulerAngles = new Vector3(0, 0, -7.5f);
		t2.position = gunLeft.transform.position;
		t2.eulerAngles = new Vector3(0, 0, -2.5f);
		t3.position = gunLeft.transform.position;
		t3.eulerAngles = new Vector3(0, 0, 2.5f);
		t4.position = gunLeft.transform.position;
		t4.eulerAngles = new Vector3(0, 0, 7.5f);

		Transform t5 = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t6 = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t7 = PoolManager.Pools["pool"].Spawn(bulletGun);
		Transform t8 = PoolManager.Pools["pool"].Spawn(bulletGun);
		t5.position = gunRight.transform.position;
		t5.eulerAngles = new Vector3(0, 0, -7.5f);
		t6.position = gunRight.transform.position;
		t6.eulerAngles = new Vector3(0, 0, -2.5f);
		t7.position = gunRight.transform.position;
		t7.eulerAngles = new Vector3(0, 0, 2.5f);
		t8.position = gunRight.transform.position;
		t8.eulerAngles = new Vector3(0, 0, 7.5f);
		yield return null;
	}
	IEnumerator fire()
	{
		// Levels 1 to 4 fire three volleys fireSmallDelay apart, so one call lasts 3 ×
		// fireSmallDelay; any other level fires nothing.
		switch (currentLevel)
		{
			case 1:
			{
				for (int i = 0; i < 3; i++)
				{
					Transform t = PoolManager.Pools["pool"].Spawn(bullet[0].gameObject);
					Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[0].gameObject);
					t.position = firePoints[1].transform.position;
					t2.position = firePoints[2].transform.position;
					yield return new WaitForSeconds(fireSmallDelay);
				}
			}
				break;
			case 2:
			{
				for (int i = 0; i < 3; i++)
				{
					Transform t = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					t.position = firePoints[1].transform.position;
					t2.position = firePoints[2].transform.position;
					yield return new WaitForSeconds(fireSmallDelay);
				}
			}
				break;
			case 3:
			{
				for (int i = 0; i < 3; i++)
				{
					Transform t = PoolManager.Pools["pool"].Spawn(bullet[0].gameObject);
					Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[0].gameObject);
					Transform t3 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					Transform t4 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					t.position = firePoints[1].transform.position;
					t2.position = firePoints[2].transform.position;
					t3.position = firePoints[0].transform.position;
					t4.position = firePoints[3].transform.position;
					yield return new WaitForSeconds(fireSmallDelay);
				}
			}
				break;
			case 4:
			{
				for (int i = 0; i < 3; i++)
				{
					Transform t = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					Transform t3 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					Transform t4 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
					t.position = firePoints[1].transform.position;
					t2.position = firePoints[2].transform.position;
					t3.position = firePoints[0].transform.position;
					t4.position = firePoints[3].transform.position;
					yield return new WaitForSeconds(fireSmallDelay);
				}
			}
				break;
			// Level 5 fires one mirrored pair per call while the angle sweeps by 15: fired at 0,
			// 15 … 90, then 105, back down to 0, then -15, then up again, so it spans -15 to 105.
			case 5:
			{
				Transform t = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
				Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[1].gameObject);
				t.position = firePoints[0].transform.position;
				t.eulerAngles = new Vector3(0, 0, rotLv5);
				t2.position = firePoints[3].transform.position;
				t2.eulerAngles = new Vector3(0, 0, - rotLv5);
				if (adding)
				{
					if (rotLv5 >= 90)
					{
						adding = false;
					}
					rotLv5 += 15;
				}
				else
				{
					if (rotLv5 <= 0)
					{
						adding = true;
					}
					rotLv5 -= 15;
				}
			}
				break;
		}
		yield return null;
	}

	IEnumerator downLevel()
	{
		// Burst length grows with lv5Skill: level 2 gives 5 seconds.
		yield return new WaitForSeconds(3+currentCharacter.lv5Skill);
		lv5ing = false;
		rotLv5 = 0;
		// Dropping to 4 with lv5ing cleared lets a later levelup pickup start a new burst.
		currentLevel --;
		fireCatchDelay *= 4;
		fireDelay *= 4;
	}

	IEnumerator fireCatch()
	{
		switch (currentLevel)
		{
			// Level 1 has no diagonal fire.
			case 1:
				break;
			case 2:
			// Two bullets at 45 and 135 degrees from the centre point; levels 4 and 5 add 225 and
			// 315.
			case 3:
			{
				Transform t = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);
				Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);
				t.position = firePoints[4].transform.position;
				t.eulerAngles = new Vector3(0, 0, 45);
				t2.position = firePoints[4].transform.position;
				t2.eulerAngles = new Vector3(0, 0, 135);
			}
				break;
			case 4:
			case 5:
			{
				Transform t = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);
				Transform t2 = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);
				Transform t3 = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);
				Transform t4 = PoolManager.Pools["pool"].Spawn(bullet[2].gameObject);

				t.position = firePoints[4].transform.position;
				t.eulerAngles = new Vector3(0, 0, 45);
				t2.position = firePoints[4].transform.position;
				t2.eulerAngles = new Vector3(0, 0, 135);
				t3.position = firePoints[4].transform.position;
				t3.eulerAngles = new Vector3(0, 0, 225);
				t4.position = firePoints[4].transform.position;
				t4.eulerAngles = new Vector3(0, 0, 315);
			}
				break;
		}
		yield return null;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "diamond" || other.tag == "bonusdiamond")
		{
			PoolManager.Pools["pool"].Despawn(other.transform);
			GameUIController.instance.addDiamond(1);

		}
		else if (other.tag == "shield")
		{
			PoolManager.Pools["pool"].Despawn(other.transform);
			GameUIController.instance.addShield(1);
		}
		else if (other.tag == "skill")
		{
			PoolManager.Pools["pool"].Despawn(other.transform);
			GameUIController.instance.addSkill(1);
		}
		else if (other.tag == "levelup")
		{
			PoolManager.Pools["pool"].Despawn(other.transform);
			EffectManager.instance.genEffect(8, firePoints[4].transform);
			// Level is capped at 5; pickups at 5 only play the effect.
			if (currentLevel < 5)
			{
				currentLevel++;
			}
		}
		else if (other.tag == "enemybullet")
		{
			// A stored shield absorbs the hit; without one the ship explodes, the game ends and
			// the ship is deactivated.
			if (User.instance.shieldNum > 0)
			{
				GameUIController.instance.useShield();
			}
			else
			{
			    EffectManager.instance.genEffect(2, transform.position, transform.rotation);
				GameUIController.instance.end();
				gameObject.SetActive(false);
			}
		}
	}
}
