// Plays an online win on the end screen, asks for a rematch and searches a player, printing what the
// screens show. The engine, the server and Facebook are the stand-ins in stubs/.
using System;
using System.Linq;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

SmartFox rival = scene.Players();
endlevel end = scene.EndScreen();
mt.mode = mt.fmode = gameModes.emodes.online;
mt.scoreP1 = 3; mt.scoreP2 = 1; mt.bid = 50;
mt.levelFromEndLevel = 1; mt.currentExpFromEndLevel = 70; mt.nextExpFromEndLevel = 100;
mt.totalExpFromEndLevel = 70; mt.total_exp = 120;
end.SetWinner();
Console.WriteLine(end.userName1.text + " " + end.score1.text + ":" + end.score2.text + " " + end.userName2.text + " - " + end.text.text + " (stake " + end.bid.text + ")");
Engine.Run(1.5f);
for (int i = 0; i < 2; i++) {
	Engine.Run(0.5f);
	Console.WriteLine("level " + end.currentLevelText.text + ", bar " + end.newExpBar.localScale.x.ToString("0.00") + ", gems " + PlayerPrefs.GetInt("gems"));
}

Engine.Click(end.button);
Engine.Frame();
rival.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => Console.WriteLine("rival receives " + e.Params["cmd"] + " " + ((SFSObject)e.Params["params"]).GetUtfString("m")));
rival.ProcessEvents();
Console.WriteLine("rematch button: " + end.button_text.text);

findfriendfromserver search = scene.Search();
search.input.text = "PLAY";
Engine.Click(search.but);
Engine.Run(0.1f);
foreach (friend_card c in search.sc.transform.Cast<Transform>().Select(t => t.GetComponent<friend_card>()))
	Console.WriteLine("card " + c.id + ": " + c.NamePlayer.text.Replace("\n", " ") + (c.online.activeSelf ? " (online)" : " (offline)"));
