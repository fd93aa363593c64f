/*
 * Holds the player's persistent data and upgrade shop logic as a singleton. Each property reads or
 * writes ObscuredPrefs on every access. The price table maps upgrade name plus level (1 to 5) to a
 * diamond cost. levelUpSkill raises one stored level of a character and charges that cost.
 * getCharacter gathers those levels into a Character value.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class User
{
	/// <summary>
	/// Keys are one of six upgrade names followed by a level 1 to 5, e.g. "weapon2" costs 1500.
	/// </summary>
	public Dictionary<string, int> price = new Dictionary<string, int>();
	public static User instance = new User();
	public int totalPoint
	{
		get
		{
			return ObscuredPrefs.GetInt("totalPoint");
		}
		set
		{
			ObscuredPrefs.SetInt("totalPoint", value);
		}
	}

	public int maxLevel
	{
		get
		{
			return ObscuredPrefs.GetInt("maxLevel");
		}
		set
		{
			ObscuredPrefs.SetInt("maxLevel", value);
		}
	}

	public int currentCharacter
	{
		get
		{
			return ObscuredPrefs.GetInt("currentCharacter");
		}
		set
		{
			ObscuredPrefs.SetInt("currentCharacter", value);
		}
	}

	public int shieldNum
	{
		get
		{
			return ObscuredPrefs.GetInt("shieldNum");
		}
		set
		{
			ObscuredPrefs.SetInt("shieldNum", value);
		}
	}
	public int skillNum
	{
		get
		{
			return ObscuredPrefs.GetInt("skillNum");
		}
		set
		{
			ObscuredPrefs.SetInt("skillNum", value);
		}
	}
	public int diamond
	{
		get
		{
			return ObscuredPrefs.GetInt("diamond");
		}
		set
		{
			ObscuredPrefs.SetInt("diamond", value);
		}
	}

	public User()
	{
		this.price.Add("earning1", 300);
		this.price.Add("earning2", 800);
		this.price.Add("earning3", 1300);
		this.price.Add("earning4", 1800);
		this.price.Add("earning5", 2300);
		this.price.Add("weapon1", 500);
		this.price.Add("weapon2", 1500);
		this.price.Add("weapon3", 2500);
		this.price.Add("weapon4", 3500);
		this.price.Add("weapon5", 4500);
		this.price.Add("bullet1", 1000);
		this.price.Add("bullet2", 2500);
		this.price.Add("bullet3", 4000);
		this.price.Add("bullet4", 5500);
		this.price.Add("bullet5", 6000);
		this.price.Add("shield1", 2000);
		this.price.Add("shield2", 3500);
		this.price.Add("shield3", 5000);
		this.price.Add("shield4", 6500);
		this.price.Add("shield5", 8000);
		this.price.Add("lv5Skill1", 3000);
		this.price.Add("lv5Skill2", 4500);
		this.price.Add("lv5Skill3", 6000);
		this.price.Add("lv5Skill4", 7500);
		this.price.Add("lv5Skill5", 9000);
		this.price.Add("specialSkill1", 5000);
		this.price.Add("specialSkill2", 6500);
		this.price.Add("specialSkill3", 8000);
		this.price.Add("specialSkill4", 9500);
		this.price.Add("specialSkill5", 11000);
	}
	public void boughtCharacter(int id)
	{
		ObscuredPrefs.SetBool("c" + id, true);
	}

	public bool isBoughtCharacter(int id)
	{
        // Character 0 is always owned.
        if (id == 0)
        {
            return true;
        }
		return ObscuredPrefs.GetBool("c"+id);
	}
	 
	public Character getCharacter(int id)
	{
		// Builds a fresh snapshot from keys "c" + id + "_" + name; changing the returned object
		// does not write back to prefs.
		return new Character()
		{
			earning = ObscuredPrefs.GetInt("c" + id + "_earning"),
			weapon = ObscuredPrefs.GetInt("c" + id + "_weapon"),
			bullet = ObscuredPrefs.GetInt("c" + id + "_bullet"),
			shield = ObscuredPrefs.GetInt("c" + id + "_shield"),
			lv5Skill = ObscuredPrefs.GetInt("c" + id + "_lv5Skill"),
			specialSkill = ObscuredPrefs.GetInt("c" + id + "_specialSkill"),
		};
	}

	public bool levelUpSkill(int id,string name)
	{
		int current = ObscuredPrefs.GetInt("c"+id+"_" + name);
		current++;
		// Example: stored weapon level 1 becomes 2, costing price["weapon2"] = 1500; it needs at
		// least 1500 diamonds. At level 5 the next value is 6, and the && skips the lookup of the
		// absent "weapon6", returning false. A name outside the six in price throws
		// KeyNotFoundException.
		if (current <= 5 && diamond >= price[name+current])
		{
			// The level is written before the diamonds are deducted; the deduction reads and
			// rewrites "diamond".
			ObscuredPrefs.SetInt("c" + id + "_" + name,current);
			diamond -= price[name + current];
			return true;
		}
		return false;
	}

	
}

/// <summary>
/// Upgrade levels of one character as stored in prefs, 0 meaning none bought; a weapon of 0 means
/// PlayerController attaches no gun.
/// </summary>
public class Character
{
	public int earning;
	public int weapon;
	public int bullet;
	public int shield;
	public int lv5Skill;
	public int specialSkill;
}
