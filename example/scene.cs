// Builds what the game's scenes hold, wired as the editor would: the example and the tests use it.
using UnityEngine;
using Sfs2X;
using Sfs2X.Requests;

public static class scene {
	public static T Make<T>(string name) where T : Component { return Engine.Wire(new GameObject(name).AddComponent<T>()); }
	public static byte[] Png(int width, int height) { return new Texture2D(width, height).EncodeToPNG(); }

	/// <summary>The server with the player, a rival and a third user; fox logged in as the player, the
	/// rival's own client in the player's room; the dialog prefabs. Returns the rival's client.</summary>
	public static SmartFox Players()
	{
		server.Add("player", "Player One", Png(2, 2));
		server.Add("rival", "Rival Player", Png(3, 5)).likes = 7;
		server.Add("fb_id42", "Rita Player", Png(1, 1));
		mt.user1 = new mt.user { id = "player", name = "Player One", level = 3, likes = 2 };
		mt.user2 = new mt.user { id = "rival", name = "Rival", level = 4, likes = 7 };
		new GameObject("fox").AddComponent<fox>();
		Engine.Frame();
		var rival = new SmartFox();
		rival.Connect("localhost", server.port);
		rival.Send(new LoginRequest("rival"));
		server.Room("player", "rival");
		Engine.Prefab(Make<win>("yesno").gameObject, "yesno");
		Engine.Prefab(Make<win>("ok").gameObject, "ok");
		return rival;
	}

	/// <summary>The match object (mainscript with AI and streaming), the championship screen and the end screen.</summary>
	public static endlevel EndScreen()
	{
		mainscript ms = Make<mainscript>("match");
		ms.gameObject.AddComponent<AI>();
		ms.gameObject.AddComponent<streaming>();
		ms.matc = Make<matc>("championship");
		ms.endl = Make<endlevel>("end");
		mt.mscript = ms;
		return ms.endl;
	}

	public static GameObject Card() { return Engine.Prefab(Make<friend_card>("card").gameObject); }

	public static findfriendfromserver Search()
	{
		findfriendfromserver f = new GameObject("search").AddComponent<findfriendfromserver>();
		f.sc = Make<scroll>("results");
		f.fcard = Card();
		f.input = new GameObject("input").AddComponent<UnityEngine.UI.InputField>();
		return Engine.Wire(f);
	}
}
