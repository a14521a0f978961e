// Replacement for the SmartFox client library (outside code): the members the game calls, talking to the
// in-process game-server stand-in (server.cs). Replies wait in a queue until ProcessEvents, as in Unity.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X {
public class SmartFox {
	Queue<BaseEvent> queue = new Queue<BaseEvent>();
	Dictionary<string, Action<BaseEvent>> listeners = new Dictionary<string, Action<BaseEvent>>();
	public void Connect(string host, int port) {
		// Connect here only checks the port and raises no event, unlike SmartFox, which connects
		// asynchronously and then dispatches a CONNECTION event.
		if (port != server.port) throw new Exception("no server at " + host + ":" + port);
	}
	public void AddEventListener(string type, Action<BaseEvent> listener) {
		listeners.TryGetValue(type, out Action<BaseEvent> all);
		listeners[type] = all + listener;
	}
	/// <summary>
	/// A request acts on the in-process server at once. A login raises no LOGIN event here, unlike
	/// the real client.
	/// </summary>
	public void Send(BaseRequest request) { request.run(this); }
	public void ProcessEvents() {
		while (queue.Count > 0) {
			BaseEvent e = queue.Dequeue();
			if (listeners.TryGetValue(e.Type, out Action<BaseEvent> l)) l(e);
		}
	}
	internal void Reply(string cmd, SFSObject data) {
		queue.Enqueue(new BaseEvent { Type = SFSEvent.EXTENSION_RESPONSE, Params = { { "cmd", cmd }, { "params", data } } });
	}
}
}
namespace Sfs2X.Core {
public class BaseEvent { public string Type; public Dictionary<string, object> Params = new Dictionary<string, object>(); }
public class SFSEvent : BaseEvent { public const string EXTENSION_RESPONSE = "extensionResponse"; }
}
namespace Sfs2X.Requests {
public class BaseRequest { internal Action<SmartFox> run; }
public class ExtensionRequest : BaseRequest { public ExtensionRequest(string cmd, SFSObject data) { run = c => server.Request(c, cmd, data); } }
public class LoginRequest : BaseRequest { public LoginRequest(string userName) { run = c => server.Login(c, userName); } }
public class LeaveRoomRequest : BaseRequest { public LeaveRoomRequest() { run = c => server.Of(c).room = null; } }
}
namespace Sfs2X.Entities { }
namespace Sfs2X.Logging { }
namespace Sfs2X.Util {
public class ByteArray { public byte[] Bytes; public ByteArray(byte[] bytes) { Bytes = bytes; } }
}
namespace Sfs2X.Entities.Data {
public class SFSObject : Dictionary<string, object> {
	public ISFSArray GetSFSArray(string key) { return (ISFSArray)this[key]; }
	public int GetInt(string key) { return (int)this[key]; }
	public bool GetBool(string key) { return (bool)this[key]; }
	public string GetUtfString(string key) { return (string)this[key]; }
	public string[] GetUtfStringArray(string key) { return (string[])this[key]; }
}
public interface ISFSArray {
	int Size();
	ISFSArray GetSFSArray(int index);
	string GetUtfString(int index);
	bool GetBool(int index);
	int GetInt(int index);
	ByteArray GetByteArray(int index);
}
public class SFSArray : List<object>, ISFSArray {
	public int Size() { return Count; }
	public ISFSArray GetSFSArray(int index) { return (ISFSArray)this[index]; }
	public string GetUtfString(int index) { return (string)this[index]; }
	public bool GetBool(int index) { return (bool)this[index]; }
	public int GetInt(int index) { return (int)this[index]; }
	public ByteArray GetByteArray(int index) { return (ByteArray)this[index]; }
}
}
