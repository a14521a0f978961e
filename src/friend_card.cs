using UnityEngine;

/// <summary>A player in a friend list: name, photo and an online marker.</summary>
public class friend_card : MonoBehaviour {
public string id, fid, urlToPhoto;
public TextMesh NamePlayer;
public SpriteRenderer UserIco;
public GameObject online;
public bool added, addedOnline, isAdded;

	// A card filled from a search result shows the online state it came with.
	void Start ()
	{
		if (!added) return;
		if (addedOnline) setOnline(); else SetOffline();
	}

	public void setOnline() { online.SetActive(true); }
	public void SetOffline() { online.SetActive(false); }

	public Sprite CreateSpriteFromTexture(Texture2D tex)
	{
		return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
	}
}
