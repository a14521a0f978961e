using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Sends the player's actions to the opponent's room as "name:value:" macros, one message a frame,
/// and applies the opponent's: "revans" is a rematch request.
/// </summary>
public class streaming : MonoBehaviour {
public static float connectionTime;
public bool instance;
static string macro = string.Empty;

	public static void AddActionMacro(string action) { macro += action; }

	void Start () { fox.sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnMacro); }

	void Update ()
	{
		if (macro == string.Empty) return;
		fox.sfs.Send(new ExtensionRequest("macro", new SFSObject { { "m", macro } }));
		macro = string.Empty;
	}

	void OnMacro(BaseEvent e)
	{
		if ((string)e.Params["cmd"] != "macro") return;
		string[] m = ((SFSObject)e.Params["params"]).GetUtfString("m").Split(':');
		for (int i = 0; i + 1 < m.Length; i += 2)
			if (m[i] == "revans") {
				mt.mscript.endl.Revans();
				mt.mscript.Revans();
			}
	}
}
