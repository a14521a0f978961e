/*
 * Holds the English texts in one static dictionary that every caller reads through get.
 */
using System.Collections.Generic;

/// <summary>The game's texts by key. An unknown key gives itself.</summary>
public static class loc {
	static Dictionary<string, string> en = new Dictionary<string, string> {
		{ "winner", "You win!" }, { "loser", "You lose" }, { "rematch", "Rematch" }, { "accept", "Accept" },
		{ "wait", "Waiting..." }, { "nexttime", "Next time" }, { "rateit", "Rate it" }, { "ratelater", "Later" },
		{ "ratemedialog", "Do you like the game?\nRate it!" }, { "iwinto", "I beat " }, { "withascoreof", " with a score of " },
		{ "AnexcitinggameinHockey", "An exciting game of mini football" }, { "Trytobeatme", "Try to beat me!" },
	};
	/// <summary>
	/// TryGetValue makes a missing key come back as itself: get("wait") gives "Waiting...", but
	/// get("draw") gives "draw". The lookup is case-sensitive, so get("Winner") also gives
	/// "Winner".
	/// </summary>
	public static string get(string key) { return en.TryGetValue(key, out string text) ? text : key; }
}
