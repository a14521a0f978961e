// Stand-in for the Facebook plugin (a sign-in service, not rebuilt): the account's friends are what the
// host puts in `friends`; the invite dialog waits for the host's AnswerInvite; a feed post is kept.
// MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : Component {
	public static T Instance {
		get { return Engine.all.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null) ?? new GameObject(typeof(T).Name).AddComponent<T>(); }
	}
}
public class SPFacebook : SA_Singleton<SPFacebook> {
	public static Action<FB_Result> OnAuthCompleteAction, OnFriendsDataRequestCompleteAction;
	public static Action<FB_AppRequestResult> OnAppRequestCompleteAction;
	public List<FB_UserInfo> friends = new List<FB_UserInfo>(), friendsList = new List<FB_UserInfo>();
	public string[] invite, post;

	/// <summary>Host call: the player logs in.</summary>
	public void Login() { if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FB_Result()); }
	public void LoadFrientdsInfo(int limit) {
		friendsList = friends.Take(limit).ToList();
		if (OnFriendsDataRequestCompleteAction != null) OnFriendsDataRequestCompleteAction(new FB_Result());
	}
	public void SendInvite(string title, string message, string to, string data) { invite = new[] { title, message }; }
	/// <summary>Host call: the player picks these friends in the open invite dialog (none: cancelled).</summary>
	public void AnswerInvite(params string[] ids) {
		invite = null;
		if (OnAppRequestCompleteAction != null) OnAppRequestCompleteAction(new FB_AppRequestResult { IsSucceeded = ids.Length > 0, Recipients = ids });
	}
	public void FeedShare(params string[] post) { this.post = post; }
}
public class FB_Result { public string Error, RawData; }
public class FB_AppRequestResult { public bool IsSucceeded; public string[] Recipients; }
public enum FB_ProfileImageSize { large }
public class FB_UserInfo {
	public string Id, Name;
	public string GetProfileUrl(FB_ProfileImageSize size) { return "fb://" + Id + "/picture/" + size; }
}

namespace Facebook.MiniJSON {
public static class Json {
	public static object Deserialize(string json) { return Value(JsonDocument.Parse(json).RootElement); }
	static object Value(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
		case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
		case JsonValueKind.String: return e.GetString();
		case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
		case JsonValueKind.Null: return null;
		default: return e.GetBoolean();
		}
	}
}
}
