using System;
using UnityEngine;

/// <summary>
/// A dialog (prefabs "yesno" and "ok"). While it is open, mt.clickLock keeps other clicks out;
/// its ok and cancel buttons raise OnResult and close it.
/// </summary>
public class win : MonoBehaviour {
public enum eresult { ok, cancel }
public TextMesh title, text, okText, cancelText;
public GameObject ok, cancel;
public event Action<eresult> OnResult;

	/// <summary>Without a cancel label the dialog has only its ok button.</summary>
	public void SetWin(string title, string text, string ok = "OK", string cancel = null)
	{
		this.title.text = title;
		this.text.text = text;
		okText.text = ok;
		cancelText.text = cancel;
		this.cancel.SetActive(cancel != null);
		mt.clickLock = true;
	}

	void Update ()
	{
		if (!Input.GetMouseButtonDown(0)) return;
		RaycastHit2D h = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
		if (h.collider == null) return;
		if (h.collider.gameObject == ok) Close(eresult.ok);
		else if (h.collider.gameObject == cancel) Close(eresult.cancel);
	}

	void Close(eresult result)
	{
		mt.clickLock = false;
		if (OnResult != null) OnResult(result);
		Destroy(gameObject);
	}
}
