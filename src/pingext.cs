using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
public class pingext : MonoBehaviour {
	public streaming strim;
	private TextMesh text;
	// Use this for initialization
	void Start () {
		// Stays null unless a TextMesh sits on this same GameObject.
		text = GetComponent<TextMesh>();
	}
	// Update is called once per frame
	void Update () {
	}
}
