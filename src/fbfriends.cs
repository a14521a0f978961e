/*
 * Lists Facebook friends as cards under sc when mt.provider is "fb"; otherwise the object destroys
 * itself. Start requests friend info, and OnFriendsDataLoaded builds one card per friend. It pays
 * a 500-money bonus for each friend found in the stored invite list, then asks fox for online
 * states, which SetOnline applies to the cards. OpenInvite sends an app request, and its callback
 * records invited non-friends as "fb_id"-prefixed ids in PlayerPrefs "ivite_friends". That prefix
 * matches the card ids, so the bonus is paid once such a person later appears as a friend.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;



public class fbfriends : MonoBehaviour {

public scroll sc;
public GameObject fcard;
public GameObject but;
public Animator reff;

void Start () {
		if(mt.provider == "fb")
		{
		 transform.parent = sc.transform;
		 SPFacebook.OnFriendsDataRequestCompleteAction += OnFriendsDataLoaded;
	  	 SA_Singleton<SPFacebook>.Instance.LoadFrientdsInfo(100); 
		 reff.SetTrigger("on");
		}else
		{
		Destroy( gameObject);	
		}
}
void OnFriendsDataLoaded(FB_Result res)
{

		// Unsubscribing first makes this handler run once per request.
		SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded; 
			
		if(res.Error == null)
				{
			
			// The stored string ends with a comma, so splitting leaves an empty last entry, which
			// this loop drops. For example, "fb_id1,fb_id2," gives two invites.
			string[] inviteFriendsStr = PlayerPrefs.GetString("ivite_friends").Split(','); 
			List<string> inviteFriends = new List<string>();
			foreach(string value in inviteFriendsStr)
			{
				if(value != string.Empty)
				inviteFriends.Add(value);
			}
					
			sc.enabled = false;
			// usersid is sized to the friend count and filled in card order, giving GetOnline one
			// id per card.
			string[] usersid = new string[SA_Singleton<SPFacebook>.Instance.friendsList.Count];
			int n = 0;
					foreach(FB_UserInfo user in SA_Singleton<SPFacebook>.Instance.friendsList) { 
							
										
						GameObject friendCard = Instantiate(fcard,Vector3.zero,new Quaternion()) as GameObject;
						friend_card cardScript = friendCard.GetComponent<friend_card>();
							
							cardScript.id = "fb_id"+user.Id;
							cardScript.NamePlayer.text = user.Name.Replace(" ","\n");
							cardScript.fid = user.Id;
							cardScript.urlToPhoto = user.GetProfileUrl(FB_ProfileImageSize.large);
							
							friendCard.transform.parent = sc.transform;
							usersid[n] = cardScript.id;
							n++;

					// A matched invite is paid once and cleared to empty, so the save below leaves
					// it out and it can't be paid again.
					for(int i = 0; i < inviteFriends.Count;i++)
					{
						if(inviteFriends[i]==cardScript.id)
						{
							GameObject prf = Instantiate(Resources.Load("ok"),Vector3.zero,new Quaternion())as GameObject;
							win w = prf.GetComponent<win>();
							w.SetWin("Бонус","За приглашение\nвы получаете бонус\n<color=red>500 монет</color>");
							mt.AddMoney(500);
							inviteFriends[i] = string.Empty;
						}
					}

			}

			sc.enabled = true;	
			GetOnline(usersid);
			string friendsInviteList = string.Empty;
			foreach(string value in inviteFriends)
			{
				if(value != string.Empty)
					friendsInviteList += value +",";
			}
			PlayerPrefs.SetString("ivite_friends",friendsInviteList);

		} else
			Debug.Log("Opps, friends data load failed, something was wrong");

}

void GetOnline(string[] users)
{
		mt.fox.OnGetUsersOnline += SetOnline;
	fox.GetUsersOnline(users);
}

/// <summary>
/// Removing the handler here keeps a late online-state reply from reaching a destroyed object; the
/// mt.fox check avoids touching a missing instance.
/// </summary>
void OnDestroy()
{
	sc.OnEnable();
	if(mt.fox!=null)
		mt.fox.OnGetUsersOnline -= SetOnline;
}
void SetOnline()
{
reff.SetTrigger("off");

	mt.fox.OnGetUsersOnline -= SetOnline;
	foreach (Transform gb in sc.gameObject.transform) {
			friend_card fc = gb.GetComponent<friend_card> ();
			if (fc == null) continue;

		// Cards are matched to fox.UserList entries by id against Name; a match copies the numeric
		// id into fid and sets the online or offline look.
		foreach(fox.Users us in fox.UserList)
		{
			if(fc.id == us.Name)
			{
				fc.fid = us.id.ToString();
				if(us.online)
				{
					fc.setOnline();
				}else
				{
					fc.SetOffline();
				}
			}
		}
		}
sc.OnEnable();
}

void OpenInvite()
{
	
	string title = "Play with friends";
	string message = "Play with me";
	SA_Singleton<SPFacebook>.Instance.SendInvite(title, message, string.Empty, null);
	SPFacebook.OnAppRequestCompleteAction += OnAppRequestCompleteAction; 
			
}

void OnAppRequestCompleteAction (FB_AppRequestResult result) {
		string[] inviteFriendsStr = PlayerPrefs.GetString("ivite_friends").Split(','); 
		List<string> inviteFriends = new List<string>();
		foreach(string value in inviteFriendsStr)
		{
				if(value != string.Empty)
			inviteFriends.Add(value);
		}
		if(result.IsSucceeded) {
			
			foreach(string recipient in result.Recipients) 
			{
				bool isRealInvite = true;
				// Recipients already in the friends list are not recorded, and others are added
				// only if their prefixed id isn't stored yet.
				foreach(FB_UserInfo friend in SA_Singleton<SPFacebook>.Instance.friendsList)
				{
					if(friend.Id == recipient)
					{
						isRealInvite= false;
					}
				}

				if(isRealInvite)
				{
					bool isNewInvite = true;
					foreach(string value in inviteFriends)
					{
						if(("fb_id" + recipient) == value) isNewInvite = false;
					}

					if(isNewInvite)
					inviteFriends.Add("fb_id" + recipient);
				}

				
			}

			string friendsInviteList = string.Empty;
			foreach(string value in inviteFriends)
			{
					friendsInviteList += value +",";
			}
			PlayerPrefs.SetString("ivite_friends",friendsInviteList);
		} else
			Debug.Log("App request has failed");
				// Unsubscribed after both success and failure, so each invite gets one callback.
				SPFacebook.OnAppRequestCompleteAction -= OnAppRequestCompleteAction;

	 
}
void friendsInstalled(FB_Result res)
{
		if(res.Error == null) {
			
			
			// Expects a "data" list whose entries have "id", "name" and a "picture" dictionary. If
			// the picture has several nested entries, the last "url" wins, and a missing key
			// throws.
			Dictionary<string,object> dict = Facebook.MiniJSON.Json.Deserialize(res.RawData) as Dictionary<string,object>;
			
			List<object> dataList = (List<object>)dict["data"];
			sc.enabled = false;
				foreach(object gb in dataList)
				{
				Dictionary<string,object> user = (Dictionary<string, object>) gb;
				
				
				
				GameObject friendCard = Instantiate(fcard,Vector3.zero,new Quaternion()) as GameObject;
				friend_card cardScript = friendCard.GetComponent<friend_card>();
					

					cardScript.id = user["id"].ToString();
					cardScript.NamePlayer.text = user["name"].ToString().Replace(" ","\n");
					cardScript.fid = cardScript.id;
					Dictionary<string,object> picture = (user["picture"] as Dictionary<string, object>);
					foreach(KeyValuePair<string, object> child in picture)
					{
						Dictionary<string,object> pictureData = (child.Value as Dictionary<string, object>);
						cardScript.urlToPhoto =  pictureData["url"].ToString();
					}
					friendCard.transform.parent = sc.transform;
						
						
				
				
				}
			sc.enabled = true;
			
		} else {
			print ("Error: " + res.Error);
		}
}


		void Update()
		{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit2D h=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if(h.collider != null)
			{
				if(h.collider.gameObject == but)
				{
					OpenInvite();
				}
			}
		}

		}
	}
