/*
 * Runs a level's enemy waves from the serialized Records list, one record at a time. Start gathers
 * the scene's spawn, end and circle anchors into static lists and starts genRecord for record 0.
 * genRecord spawns that record's enemies from the pool, renames each "enemy" and tweens it along a
 * path or to an end point, then sets inRecord. Update polls for any object named "enemy"; once
 * none is left it moves to the next record, or runs endGame after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class LevelMapManager : MonoBehaviour
{
	[SerializeField]
	public List<MapRecord> Records = new List<MapRecord>();
	/// <summary>
	/// Index into Records of the record being spawned or waited on; genRecord and Update both
	/// advance it.
	/// </summary>
	private int currentRecord;
	/// <summary>
	/// Static, so the lists outlive this component across scene loads, which is why Start clears
	/// them before filling.
	/// </summary>
	public static List<Transform> birthPoints = new List<Transform>();
	public static List<Transform> endPoints = new List<Transform>();
	public static List<Transform> circlePoints = new List<Transform>();
	/// <summary>
	/// True only after a record finished spawning and must be cleared before the next starts;
	/// Update reads it.
	/// </summary>
	private bool inRecord;
	// Use this for initialization
	void Start ()
	{
		birthPoints.Clear();
		endPoints.Clear();
		circlePoints.Clear();
		// The scene must hold BirthPoint0..6, EndPoint0..8 and CirclePoint0..2 (7, 9 and 3
		// anchors); GameObject.Find returns null for a missing one and the .transform access then
		// throws.
		for (int i = 0; i <= 6; i++)
		{
			birthPoints.Add(GameObject.Find("BirthPoint"+i).transform);
		}
		for (int i = 0; i <= 8; i++)
		{
			endPoints.Add(GameObject.Find("EndPoint"+i).transform);
		}
		for (int i = 0; i <= 2; i++)
		{
			circlePoints.Add(GameObject.Find("CirclePoint"+i).transform);
		}
		StartCoroutine(genRecord());
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Works because genRecord renames every spawned enemy to "enemy", so a null Find means the
		// wave is cleared.
		if (inRecord && GameObject.Find("enemy") == null)
		{
			inRecord = false;
			currentRecord ++;
			if (currentRecord >= Records.Count)
			{
				StartCoroutine(endGame());
			}
			else
			{
				StartCoroutine(genRecord());
			}
		}
	}

	IEnumerator endGame()
	{
		yield return new WaitForSeconds(3f);
		// Each achievement is reported once, guarded by a stored flag, and only while the game
		// service is connected; a disconnected win leaves the flag at 0 so a later win can still
		// report it.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("firstgame") == 0 && SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("firstgame", 1);
			SA_Singleton<UM_GameServiceManager>.instance.ReportAchievement("FirstGame");
		}

		// Key and achievement use level + 1, so currentLevel 0 gives "win1" and "Win1".
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("win" + (GamePlayController.currentLevel + 1)) == 0 && SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("win"+(GamePlayController.currentLevel + 1), 1);
			SA_Singleton<UM_GameServiceManager>.instance.ReportAchievement("Win" + (GamePlayController.currentLevel + 1));
		}
		GamePlayController.instance.endGame();
	}

	IEnumerator genRecord()
	{
		MapRecord record = Records[currentRecord];
		for (int i = 0; i < record.num; i++)
		{
			yield return new WaitForSeconds(record.spawnDelay);
			// Circle records spawn at circlePoints[circlePointId]; others spawn at
			// birthPoints[birthPointId].
			Transform t = PoolManager.Pools["pool"].Spawn(record.enemyObj, record.circleMove ? circlePoints[record.circlePointId].position : birthPoints[record.birthPointId].position,transform.rotation);
			t.name = "enemy";
			// The three boost flags are copied onto the EnemyController only when at least one of
			// them is set.
			if (record.levelUp || record.skillUp || record.shieldUp)
			{
				EnemyController col = t.GetComponent<EnemyController>();
				col.levelUp = record.levelUp;
				col.skillUp = record.skillUp;
				col.shieldUp = record.shieldUp;
			}
			if (record.circleMove)
			{
				// Snaps the enemy to the start of the path named "Path" + circlePointId, then
				// moves it along the whole path in timeSpeed seconds.
				iTween.PutOnPath(t.gameObject,iTweenPath.GetPath("Path"+record.circlePointId),0f);
				iTween.MoveTo(t.gameObject,iTween.Hash(new object[]{"easetype","linear","path",
            iTweenPath.GetPath("Path"+record.circlePointId),
            "time",record.timeSpeed}));
			}
			else
			{
				// Each enemy's target is offset by its index: with end point (1, 2), deltaX 0.5
				// and deltaY 0, enemy i = 2 heads to (2, 2, 0).
				Vector3 pos =new Vector3(endPoints[record.endPointId].position.x + (i*record.deltaX),endPoints[record.endPointId].position.y + (i*record.deltaY),0);
				iTween.MoveTo(t.gameObject,iTween.Hash(new object[]{"easetype","linear",
            "position",pos,
            "time",record.timeSpeed}));
			}
		}
		// With isWait false the next record starts at once, without waiting for this record's
		// enemies to be cleared; the wave is only waited on once the last chained record has spawned.
		if (!record.isWait && currentRecord + 1 < Records.Count)
		{
			currentRecord ++;
			StartCoroutine(genRecord());
		}
		else
		{
			// Hands control to Update, which waits for every "enemy" to be gone.
			inRecord = true;
		}
	}
}

[System.Serializable]
public class MapRecord
{
	/// <summary>
	/// Not read by the shown code and not copied by the copy constructor below.
	/// </summary>
	public bool IsOpen;
	public GameObject enemyObj;
	public bool circleMove;
	public int circlePointId;
	public float radius;
	public int birthPointId;
	public int endPointId;
	public int num = 1;
	public float spawnDelay;
	public float deltaX;
	public float deltaY;
	public float timeSpeed;
	public bool isWait = true;
	public bool levelUp;
	public bool skillUp;
	public bool shieldUp;

	/// <summary>
	/// Parameterless constructor keeps the field defaults, num 1 and isWait true, for new records.
	/// </summary>
	public MapRecord()
	{
		
	}
	/// <summary>
	/// Copies every spawn setting of p except IsOpen.
	/// </summary>
	public MapRecord(MapRecord p)
	{
		enemyObj = p.enemyObj;
		circleMove = p.circleMove;
		circlePointId = p.circlePointId;
		radius = p.radius;
		birthPointId = p.birthPointId;
		endPointId = p.endPointId;
		num = p.num;
		spawnDelay = p.spawnDelay;
		deltaX = p.deltaX;
		deltaY = p.deltaY;
		timeSpeed = p.timeSpeed;
		isWait = p.isWait;
		levelUp = p.levelUp;
		skillUp = p.skillUp;
		shieldUp = p.shieldUp;
	}
}
