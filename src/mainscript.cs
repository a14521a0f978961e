using UnityEngine;

/// <summary>
/// The match: its state flags, the championship and end screens, and the rematch requests of both
/// players.
/// </summary>
public class mainscript : MonoBehaviour {
public bool endgame, startgame;
public matc matc;
public endlevel endl;
public int revans;

	/// <summary>The second request (both players asked) starts the match again.</summary>
	public void Revans()
	{
		if (++revans < 2) return;
		revans = 0;
		mt.scoreP1 = mt.scoreP2 = 0;
		endgame = startgame = false;
		endl.gameObject.SetActive(false);
	}
}
