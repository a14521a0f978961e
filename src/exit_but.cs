/*
 * Quit button, hidden at start when mt.isFacebook is set. An unlocked click on it may call
 * mpcLogo.OpenUrl, then quits the application and deactivates the main camera.
 */
using UnityEngine;

public class exit_but : MonoBehaviour {

	
	private Camera cam;
	// Use this for initialization
	void Start () {
		cam = Camera.main;
		if (mt.isFacebook) {
			gameObject.SetActive(false);		}
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)&&!mt.clickLock) {
			RaycastHit2D h=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if(h.collider != null)
			{
				if(h.collider.gameObject == gameObject)
				{
					if(mt.isMPC)
						mpcLogo.OpenUrl();
					Application.Quit();

					cam.gameObject.SetActive(false);
				}
			}
		}
	}
}
