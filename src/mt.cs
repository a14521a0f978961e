using UnityEngine;

/// <summary>
/// Game-wide state that the screens share: the mode, both players, the score and stake, the
/// experience at match end, and the player's gems and money.
/// </summary>
public static class mt {
public static gameModes.emodes mode, fmode;
public static mainscript mscript;
public static fox fox;
public static user user1 = new user(), user2 = new user();
public static int scoreP1, scoreP2, bid, bidScore;
public static bool AI, clickLock, isFacebook, isMPC;
public static string provider = "fb";
public static int currentExpFromEndLevel, nextExpFromEndLevel, levelFromEndLevel, total_exp, totalExpFromEndLevel;

public class user { public string id, name; public int level, likes; public Sprite ico; }

	/// <summary>The experience that the level reached at this total takes: level n takes 100·n.</summary>
	public static int Get_next_exp(int total)
	{
		int level = 1;
		while (total >= 100 * level) total -= 100 * level++;
		return 100 * level;
	}

	public static void AddGems(int n) { PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + n); }
	public static void AddMoney(int n) { PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + n); }
}
