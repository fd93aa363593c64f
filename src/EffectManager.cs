using UnityEngine;
using PathologicalGames;

/// <summary>
/// Spawns effects from pool "pool" by id: 0 bullet spark, 1 small and 2 large explosion, 3 gem,
/// 4 shield burst, 5 level-up, 6 shield and 7 skill pickups, 8 level-up aura, 9 level-5 aura,
/// 10 special skill.
/// </summary>
public class EffectManager : MonoBehaviour {
	public static EffectManager instance;
	public GameObject[] effects;

	void Awake () {
		instance = this;
	}

	public Transform genEffect(int id, Vector3 pos, Quaternion rot){
		return PoolManager.Pools ["pool"].Spawn (effects[id], pos, rot);
	}

	public void genEffect(int id, Transform parent){
		PoolManager.Pools ["pool"].Spawn (effects[id], parent);
	}

	public void genEffect(int id, Transform parent, Vector3 pos, Quaternion rot){
		genEffect (id, pos, rot).parent = parent;
	}
}
