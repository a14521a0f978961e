// Stand-in for the game server (not rebuilt): a plain in-process server that the SmartFox replacement
// talks to. It keeps users and rooms and answers the game's extension commands from them.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public static class server {
	public class user { public string name, nick; public int id, likes, points; public byte[] avatar; public SmartFox client; public object room; }
	public static int port = 9933;
	public static List<user> users = new List<user>();

	public static user Add(string name, string nick, byte[] avatar) {
		var u = new user { name = name, nick = nick, id = users.Count + 1, avatar = avatar };
		users.Add(u);
		return u;
	}
	/// <summary>Puts the named users that are logged in into one new room.</summary>
	public static void Room(params string[] names) {
		object room = new object();
		foreach (user u in users.Where(u => u.client != null && names.Contains(u.name))) u.room = room;
	}
	internal static user Of(SmartFox c) { return users.First(u => u.client == c); }
	internal static void Login(SmartFox c, string name) { users.First(u => u.name == name).client = c; }
	internal static void Request(SmartFox c, string cmd, SFSObject data) {
		user me = Of(c);
		var reply = new SFSObject();
		var list = new SFSArray();
		switch (cmd) {
		case "getUsersOnline":
			foreach (user u in users.Where(u => data.GetUtfStringArray("users").Contains(u.name))) list.Add(new SFSArray { u.name, u.id, u.client != null });
			reply["users"] = list;
			break;
		case "findUsers":
			int offset = data.GetInt("offset");
			List<user> found = users.Where(u => u.nick.IndexOf(data.GetUtfString("name"), StringComparison.OrdinalIgnoreCase) >= 0).ToList();
			foreach (user u in found.Skip(offset).Take(10)) list.Add(new SFSArray { u.client != null, u.name, u.nick, new ByteArray(u.avatar) });
			reply["users"] = list; reply["findcount"] = found.Count; reply["offset"] = offset; reply["count"] = list.Count;
			break;
		case "addLike": users.First(u => u.name == data.GetUtfString("id")).likes++; return;
		case "setScoreChamp": if (data.GetBool("win")) me.points += data.GetInt("score"); return;
		case "macro":
			foreach (user u in users.Where(u => u != me && u.room != null && u.room == me.room)) u.client.Reply(cmd, data);
			return;
		}
		c.Reply(cmd, reply);
	}
}
