using UnityEngine;

public class mpcLogo : MonoBehaviour {
	/// <summary>Opens the studio's page.</summary>
	public static void OpenUrl() { Application.OpenURL("http://studio.example/"); }
}
