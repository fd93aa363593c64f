/*
 * Places bonus gems from a JSON layout. GenBonus reads the "data" array of the Bonus/0 text asset,
 * then a coroutine that restarts itself spawns one pooled gem per frame as a child of this object.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using PathologicalGames;

public class BonusController : MonoBehaviour {
	
	public GameObject[] diamonds;

	private SimpleJSON.JSONNode gemData;

	public void GenBonus(){
		TextAsset data = Resources.Load("Bonus/" + 0) as TextAsset;
		gemData = ProcessInboundData(data.text)["data"];
		StartCoroutine (loadDiamond ());
	}
	int count;
	IEnumerator loadDiamond(){
		Transform gem = PoolManager.Pools["pool"].Spawn(diamonds[gemData[count]["id"].AsInt], this.transform);
		// Entry coordinates are divided by 400 and y is negated, so an entry at x 200, y 400 lands
		// at local (0.5, -1).
		gem.localPosition = new Vector3(float.Parse(gemData[count]["x"]) / 400, - float.Parse(gemData[count]["y"]) / 400, 0);
		yield return null;
		count++;
		if (count < gemData.Count) {
			StartCoroutine (loadDiamond());
		}
	}

	private JSONNode ProcessInboundData(string data)
	{
		return JSON.Parse(data);
	}
}
