/*
 * Stores level unlocks, per-level stars and the highest unlocked level id in ObscuredPrefs under
 * keys "m" + id, "m-star" + id and "lastLevel".
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapInfo
{

	public static MapInfo instance = new MapInfo();
	public void openLevel(int id)
	{
		// lastLevel only rises, so reopening a lower level leaves it unchanged.
		if (id > lastLevel)
		{
			lastLevel = id;
		}
		ObscuredPrefs.SetBool("m" + id, true);
	}

	public bool isOpenLevel(int id)
	{
        // Level 0 is always open, whatever is stored.
        if (id == 0)
        {
            return true;
        }
		return ObscuredPrefs.GetBool("m"+id);
	}

	public void setStar(int id, int value)
	{
		ObscuredPrefs.SetInt("m-star"+id,value);
	}

	public int getStar(int id)
	{
		return ObscuredPrefs.GetInt("m-star" + id);
	}

	public int lastLevel
	{
		get
		{
			return ObscuredPrefs.GetInt("lastLevel");
		}
		set
		{
			ObscuredPrefs.SetInt("lastLevel", value);
		}
	}
}
