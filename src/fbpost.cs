using UnityEngine;

public class fbpost : MonoBehaviour {
public bool fb = true;
	public bool native;
	public bool email,whatsapps;
public bool isAnimControl=true;
public Texture2D shareImage;
	// Use this for initialization
	void Start () {
		// A successful login result triggers the feed post.
		SPFacebook.OnAuthCompleteAction += OnAuthFB;

	
			}

	void OnDestroy()
	{
		SPFacebook.OnAuthCompleteAction -= OnAuthFB;
		
	}

	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit2D h=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if(h.collider != null)
			{
				if(h.collider.gameObject == gameObject)
				{
					if(isAnimControl)
					{
						gameObject.GetComponent<Animator>().SetTrigger("push");
					}
				// native chooses native sharing over the Facebook feed post.
				if(!native)
				SendPost();
				else NativeSharing();
			}
		}
	}
	
	}

	void NativeSharing()
	{
		string title = "Mini Football Championship";
		string message =loc.get ("AnexcitinggameinHockey");
		string link = "http://studio.example/promotion/share/miniFootball/";
		#if UNITY_ANDROID
		AndroidSocialGate.StartShareIntent(title, message + " " + link);
		#endif
	}
	
	/// <summary>
	/// Posts the opponent's name and the score taken from mt.
	/// </summary>
	void SendPost()
	{
	SA_Singleton<SPFacebook>.Instance.FeedShare (string.Empty,
		                                             "https://www.facebook.com/games/minihockey/",
		                                             loc.get ("iwinto")+mt.user2.name+loc.get ("withascoreof")+mt.scoreP1+":"+mt.scoreP2,
		                                             loc.get ("AnexcitinggameinHockey"),
		                                             "<b>"+loc.get ("Trytobeatme")+"</b>", 
		                                             "http://www.studio.example/promotion/hockey/FBBANNER.jpg", 
		                                             string.Empty, 
		                                             string.Empty,
		                                             string.Empty);


	}

	void OnAuthFB(FB_Result res)
	{
		
		if(res.Error == null) 
		{	
			SendPost();		
		}
	}

}
