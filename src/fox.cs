/*
 * Keeps one SmartFox client in a static field, which the static send helpers and other scripts
 * such as streaming share. Start registers the reply handler, connects and logs in. Update then
 * drains the client's queue each frame, and that is where OnResponse and the events it raises run.
 * A getUsersOnline reply rebuilds the shared UserList before OnGetUsersOnline fires, while a
 * findUsers reply passes its data on unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// The game server connection: logs in as mt.user1.id, sends the game's requests and raises the
/// events of their replies, which arrive in Update.
/// </summary>
public class fox : MonoBehaviour {
public string host = "localhost";
public int port = 9933;
public static SmartFox sfs;
public static List<Users> UserList = new List<Users>();
public event Action OnGetUsersOnline;
public event Action<SFSObject> OnFindUsers;

public class Users { public string Name; public int id; public bool online; }

	void Start () {
		mt.fox = this;
		sfs = new SmartFox();
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnResponse);
		sfs.Connect(host, port);
		// Logs in with mt.user1.id, so mt.user1 has to be set before this object's first frame.
		sfs.Send(new LoginRequest(mt.user1.id));
	}

	void Update () { sfs.ProcessEvents(); }

	void OnResponse(BaseEvent e)
	{
		SFSObject data = (SFSObject)e.Params["params"];
		switch ((string)e.Params["cmd"]) {
		case "getUsersOnline":
			// Each reply replaces the list rather than adding to it. Every user arrives as an
			// array of name, id and online flag, at indices 0, 1 and 2.
			UserList.Clear();
			ISFSArray users = data.GetSFSArray("users");
			for (int i = 0; i < users.Size(); i++) {
				ISFSArray u = users.GetSFSArray(i);
				UserList.Add(new Users { Name = u.GetUtfString(0), id = u.GetInt(1), online = u.GetBool(2) });
			}
			if (OnGetUsersOnline != null) OnGetUsersOnline();
			break;
		case "findUsers":
			if (OnFindUsers != null) OnFindUsers(data);
			break;
		}
	}

	static void Send(string cmd, SFSObject data) { sfs.Send(new ExtensionRequest(cmd, data)); }
	public static void SetScoreChamp(int score, bool win, bool draw) { Send("setScoreChamp", new SFSObject { { "score", score }, { "win", win }, { "draw", draw } }); }
	public static void LeaveRoom() { sfs.Send(new LeaveRoomRequest()); }
	public static void AddLikeToUser(string id) { Send("addLike", new SFSObject { { "id", id } }); }
	public static void GetUsersOnline(string[] users) { Send("getUsersOnline", new SFSObject { { "users", users } }); }
	public static void FindFriendsLike(string name, int offset) { Send("findUsers", new SFSObject { { "name", name }, { "offset", offset } }); }
	public static string ConvertByteDataToString(byte[] data) { return Convert.ToBase64String(data); }
}
