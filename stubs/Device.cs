// Stand-ins for the Android device's native dialog and share sheet, and for the Everyplay video service
// (not rebuilt): they keep what they were asked to show, and recording and upload raise their events.
using System;
using System.Collections.Generic;

public class AndroidMessage {
	public static List<string> shown = new List<string>();
	public static AndroidMessage Create(string title, string message) { shown.Add(title + ": " + message); return new AndroidMessage(); }
}
public static class AndroidSocialGate {
	public static string shared;
	public static void StartShareIntent(string caption, string message) { shared = caption + ": " + message; }
}
public static class Everyplay {
	public static event Action<bool> ReadyForRecording { add { value(true); } remove { } }
	public static event Action RecordingStarted, RecordingStopped;
	public static event Action<int> UploadDidStart, UploadDidComplete;
	public static event Action<int, float> UploadDidProgress;
	public static bool loggedIn;
	static int videos;
	public static void Login() { loggedIn = true; }
	public static void StartRecording() { if (RecordingStarted != null) RecordingStarted(); }
	public static void StopRecording() { if (RecordingStopped != null) RecordingStopped(); }
	public static void Upload() {
		int id = ++videos;
		if (UploadDidStart != null) UploadDidStart(id);
		for (int p = 5; p <= 100 && UploadDidProgress != null; p += 5) UploadDidProgress(id, p);
		if (UploadDidComplete != null) UploadDidComplete(id);
	}
}
