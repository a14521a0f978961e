/*
 * Searches server users by name and shows them as cards under sc. Find needs more than two
 * characters. It clears sc, subscribes OnFind and calls fox.FindFriendsLike from offset 0, setting
 * get so Update stops retinting the button. OnFind unsubscribes and builds one card per user
 * except the local player, marking users already in the saved friends list. If the count is zero,
 * it shows noresult instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;


using Facebook.MiniJSON;

public class findfriendfromserver : MonoBehaviour {

public scroll sc;

public GameObject fcard;
public UnityEngine.UI.InputField input;
	
public GameObject but;
public int count;
public int soffset;
public int offset;
public bool get;
public Animator reff;
public GameObject noresult;
	void Start () {
		sc.sortByFriend = true;

	}

	void OnFind(SFSObject prm)
	{
	
	reff.SetTrigger("off");

		mt.fox.OnFindUsers -= OnFind;
		ISFSArray usersArray = prm.GetSFSArray ("users");
			count = prm.GetInt ("findcount");
			soffset = prm.GetInt ("offset");
		// The response carries the total match count, the offset and the count in this batch; only
		// the batch count decides between cards and the noresult sign.
		int countNow = prm.GetInt("count");
		get = false;

		
		string[] friendsArray = PlayerPrefs.GetString("friendsList").Split(','); 
		List<string> friendsList = friendsArray.ToList();

		if(countNow > 0)
		{
		for (int i = 0; i < usersArray.Size(); i++) {

				// Each user entry is an array: index 0 the online flag, 1 the id, 2 the nickname,
				// 3 the icon bytes.
				ISFSArray user = usersArray.GetSFSArray(i);
				string id = user.GetUtfString(1);
		
				bool isAdded = false;
			foreach(string value in friendsList)
			{
				if(value == id) isAdded = true;
			}

				bool isOnline = user.GetBool(0);
				string nickName = user.GetUtfString(2);

				ByteArray byteArray = user.GetByteArray (3);
										if(mt.user1.id != id)
										{
										GameObject friendCard = Instantiate(fcard,Vector3.zero,new Quaternion()) as GameObject;
										friend_card cardScript = friendCard.GetComponent<friend_card>();
										cardScript.NamePlayer.text = nickName.Replace(' ','\n');
										cardScript.id = id;
										cardScript.fid = id;
										Texture2D ico = new Texture2D(1,1);
											ico.LoadImage(byteArray.Bytes);
											cardScript.UserIco.sprite = cardScript.CreateSpriteFromTexture(ico);

										cardScript.added = true;  
										
										cardScript.addedOnline = isOnline;
										cardScript.isAdded = isAdded;
																	
										friendCard.transform.parent = sc.transform;
										}
										


				}
		}else
		{
			noresult.SetActive(true);
			}
		sc.OnEnable ();
	}

public void Find()
	{
	sc.Clear ();
		string value = input.text;
		// Shorter input only dims the button to alpha 150 and sends no request.
		if (value.Length > 2) {
						noresult.SetActive(false);
						reff.SetTrigger("on");
				
					


						offset = 0;
						mt.fox.OnFindUsers += OnFind;
						fox.FindFriendsLike (value, 0);
						get = true;
						but.GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
				} else {
					but.GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 150);
  				}


}

	void Update()
	{
	if (Input.GetMouseButtonDown (0)&&!mt.clickLock) {
		RaycastHit2D h=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
		if(h.collider != null)
		{
			if(h.collider.gameObject == but)
			{
				if(input.text.Length > 2)
				{
				but.GetComponent<Animator>().SetTrigger("push");
				Find();
				}else
				{
				but.GetComponent<Animator>().SetTrigger("error");
				}
			}
		}
	}
		// While no search is pending, the button tint follows the input: full alpha above two
		// characters, 150 otherwise.
		if (!get) {
			if (input.text.Length > 2) {
					but.GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 255);
			} else {
					but.GetComponent<SpriteRenderer>().color = new Color32 (255, 255, 255, 150);
			}

		}

		}
}
