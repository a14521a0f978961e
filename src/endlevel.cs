/*
 * Builds an end-of-match screen. SetWinner or SetLoser first calls Config, which copies both
 * players' names, icons, levels and scores from mt, chooses which buttons and messages show for
 * mt.mode and mt.fmode, and snapshots the experience values. Update then grows the experience bar
 * level by level and handles clicks on the rematch, like and add-friend buttons. Config resets
 * shared state such as press, isAddedLike, currentExp and addedExp on every call.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class endlevel : MonoBehaviour {
public Animator cubok;
public TextMesh text;
public GameObject button;
public TextMesh button_text;
public GameObject back;
public SpriteRenderer userIco1;
public SpriteRenderer userIco2;
public TextMesh userName1;
public TextMesh userName2;
public TextMesh userLevel1;
public TextMesh userLevel2;
public TextMesh userLikes1;

public TextMesh score1;
public TextMesh score2;
public Animator moneys;
public Sprite score;

public Animator message;
public TextMesh message_text;
public bool press;
public TextMesh bid;
public GameObject but_addFriend;
public SpriteRenderer friendSPR;
public Sprite spriteFriendAdded;
public string id_friend;
public GameObject but_facebook;


public bool noRateMe = false;
public bool isDisabSocialBut;

// for exp anim
public bool isExpAnim;

public TextMesh currentLevelText;
public TextMesh newLevelText;

public Transform oldExpBar;
public Transform newExpBar;

public bool isLevelUP;

public int currentLevel;
public float currentExp;
public float currentExpToTotal;
public int currentOldExp;

public int addedExp;

public GameObject btnAddLike;
public Sprite btnAddLikeSprite;
public bool isAddedLike;

public Animator getBonusAnim;



/// <summary>
/// Config runs first so labels and buttons start from the reset state. In champ mode there are no
/// social buttons; NextGame starts the next match 5 seconds later.
/// </summary>
public void SetWinner()
{
	Config ();
	cubok.SetTrigger("win");
	moneys.SetTrigger ("win");
	text.text = loc.get ("winner");


		
	if (mt.fmode == gameModes.emodes.champ) 
	{
		mt.mscript.endgame=false;
			mt.mscript.startgame=false;
		Invoke("NextGame",5);
			
	} else {

		if(mt.fmode !=  gameModes.emodes.twoplayers &&mt.fmode !=  gameModes.emodes.ai)
		{
		   but_facebook.SetActive (true);		
		}

		// The PlayerPrefs counter rises on every win while noRateMe is false, and the rating
		// dialog opens only when it equals exactly 2. So the first win shows nothing, the second
		// shows the dialog, and later wins pass 2 and skip it.
		if(!noRateMe)
		{
			int count = PlayerPrefs.GetInt("countWinGameToMessage");
			PlayerPrefs.SetInt("countWinGameToMessage", count + 1);
			if(PlayerPrefs.GetInt("countWinGameToMessage") == 2)
			{
				GameObject prf = Instantiate(Resources.Load ("yesno"),Vector3.zero,Quaternion.identity)as GameObject;
				prf.GetComponent<win>().SetWin(loc.get("rateit"),loc.get("ratemedialog"),loc.get("rateit"),loc.get("ratelater"));
				prf.GetComponent<win>().OnResult += YesNO;

			}
		}
		}

      // In world-championship mode fox.SetScoreChamp gets twice mt.bidScore, for example 200 for a
      // bid score of 100.
      if( mt.mode == gameModes.emodes.worlchamp||mt.fmode == gameModes.emodes.worlchamp)
      {
      fox.SetScoreChamp(mt.bidScore+mt.bidScore,true,false);	
      }

// Checked last, so isDisabSocialBut hides the Facebook button whatever the mode branches above
// decided.
if(isDisabSocialBut)
{
	but_facebook.SetActive(false);
}
}
void YesNO(win.eresult res)
{
	if (res == win.eresult.ok) {
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}
}



public void SetLoser()
{
	Config ();
	cubok.SetTrigger("lose");
	moneys.SetTrigger ("lose");
	text.text = loc.get ("loser");
	
	// A champ loss leaves the room and loads the main menu 5 seconds later through Exit.
	if(	mt.fmode == gameModes.emodes.champ)
	{
		Invoke("Exit",5);		
	}else
	{
		but_facebook.SetActive(false);
	}

		
	if(isDisabSocialBut)
	{
		but_facebook.SetActive(false);
	}
}

/// <summary>
/// Clearing press lets the next click on button send a rematch request again.
/// </summary>
public void Revans()
{
	message.SetTrigger ("on");
	message_text.text  = loc.get ("rematch");
	button_text.text  = loc.get ("accept");
	press = false;
}

	/// <summary>
	/// Hands control to mt.mscript.matc after a champ win. It resets the match flags, copies fmode
	/// into mode before forcing fmode back to champ, and sets streaming.connectionTime 30 seconds
	/// ahead. Then it leaves the room and hides this screen.
	/// </summary>
	void NextGame()
	{
		mt.mscript.endgame=false;
		mt.mscript.startgame=false;
		mt.mscript.GetComponent<AI>().enabled = false;
		mt.mode = mt.fmode;
		mt.AI = false;
		streaming.connectionTime = Time.time+30;
		mt.fmode =gameModes.emodes.champ;
		fox.LeaveRoom ();
		mt.mscript.matc.gameObject.SetActive (true);
		mt.mscript.matc.Winner ();
		mt.mscript.GetComponent<streaming>().instance = false;
		gameObject.SetActive (false);

	}

	void Exit()
	{
		fox.LeaveRoom ();
		Application.LoadLevel ("main_menu");

	}

	public void UserLeft()
	{
		message.SetTrigger ("on");
		message_text.text = loc.get ("nexttime");
		button.SetActive (false);
		press = true;

	}


	void Config()
	{
		if (mt.user1.ico != null)
				userIco1.sprite = mt.user1.ico;
		if (mt.user2.ico != null)
			userIco2.sprite = mt.user2.ico;
		
		userName1.text = mt.user1.name;
		userName2.text = mt.user2.name;
		
		userLevel1.text = mt.user1.level.ToString();
		userLevel2.text = mt.user2.level.ToString();

		userLikes1.text = mt.user2.likes.ToString ();
		
		score1.text = mt.scoreP1.ToString ();
		score2.text = mt.scoreP2.ToString ();

	 btnAddLike.SetActive(true);
		isAddedLike = false;

		message.SetTrigger ("off");
		// The bid label shows mt.bid, except in world-championship mode. There it shows
		// mt.bidScore, and each direct child sprite of moneys is swapped to the score sprite.
		bid.text = mt.bid.ToString();
		if(mt.mode == gameModes.emodes.worlchamp || mt.fmode == gameModes.emodes.worlchamp)
		{
			bid.text = mt.bidScore.ToString();
			foreach (Transform gb in 	moneys.gameObject.transform)
			{
				SpriteRenderer spr = gb.GetComponent<SpriteRenderer>();
				
				if(spr!= null)
				spr.sprite = score;
				
			}
		}
		button_text.text  = loc.get ("rematch");
		press = false;

		if(mt.mode == gameModes.emodes.ai ||  mt.mode == gameModes.emodes.twoplayers ||  mt.mode == gameModes.emodes.champ || mt.mode == gameModes.emodes.worlchamp)
		{
			button.SetActive(false);
			if(mt.mode == gameModes.emodes.worlchamp)
			{				
				message.gameObject.SetActive(false);}
		}


		// In ai and twoplayers modes UserLeft runs at once, replacing the rematch option with the
		// next-time message.
		if(mt.mode == gameModes.emodes.ai ||  mt.mode == gameModes.emodes.twoplayers)
		{ 
			UserLeft();}


		if(mt.fmode == gameModes.emodes.champ)
			{
			back.SetActive (false);
			moneys.gameObject.SetActive(false);
			}

		

		id_friend = mt.user2.id;
		


	
		
		
		if(mt.fmode ==  gameModes.emodes.ai ||  mt.fmode  == gameModes.emodes.twoplayers )
		{
		but_addFriend.SetActive (false);		
		}

		// friendsList is a comma-separated id string in PlayerPrefs. If the opponent's id is
		// already in it, the add-friend button is hidden.
		string[] friendsArray = PlayerPrefs.GetString("friendsList").Split(','); 
		List<string> friendsList = friendsArray.ToList();
		
		foreach(string value in friendsList)
		{
			if(id_friend == value)
			{
				but_addFriend.SetActive (false);
			}
		}

if(isDisabSocialBut)
{
	but_facebook.SetActive(false);
}

		//-- start exp animation
		
		isExpAnim = false;
		// Update starts the bar animation 1.5 seconds after Config; until then both bars show the
		// old ratio.
		Invoke("setIsExpAnim", 1.5f);
		
		// Casting before dividing keeps the ratio fractional, so 30 of 120 experience gives bars
		// 0.25 wide.
		float scaleX = (float)mt.currentExpFromEndLevel/mt.nextExpFromEndLevel;
		oldExpBar.localScale = new Vector2(scaleX, 1);
		newExpBar.localScale = new Vector2(scaleX, 1);
		
		currentExp = mt.currentExpFromEndLevel;
		currentLevel = mt.levelFromEndLevel;
		
		currentLevelText.text = currentLevel.ToString();
		newLevelText.text = (currentLevel + 1).ToString();
		
		currentOldExp = (int)currentExp;
		
		// Update spends this gained experience while growing the bar.
		addedExp = mt.total_exp - mt.totalExpFromEndLevel;
	}
	
	void setIsExpAnim()
	{
		isExpAnim = true;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{		
		if(isExpAnim)
		{

			// Crossing the threshold carries the remainder into the new level. For example,
			// currentExp 103.4 with a threshold of 100 becomes 3, dropping the fraction. The level
			// labels advance, one gem is added and the old bar resets to 0.
			if((int)currentExp >= mt.nextExpFromEndLevel)
			{
				// The next threshold is based on the total experience at match end plus all that
				// has been animated since.
				int nEXP = mt.Get_next_exp(mt.totalExpFromEndLevel + (int)currentExpToTotal);
				currentExp = (int)currentExp - mt.nextExpFromEndLevel;
				currentOldExp = (int)currentExp;
				mt.nextExpFromEndLevel = nEXP;
				currentLevel++;
				currentLevelText.text = currentLevel.ToString();
				newLevelText.text = (currentLevel + 1).ToString();
				
				mt.AddGems (1);
				oldExpBar.localScale = new Vector2(0, 1);

				getBonusAnim.SetTrigger("on");
			}
			
			if(addedExp > 0)
			{
				
				// Experience grows at 50 per second of frame time, but addedExp drops only by
				// whole units crossed. Growth stops once addedExp is 0 or below, which a long
				// frame crossing several units can overshoot.
				currentExp += 50 * Time.deltaTime;
				currentExpToTotal += 50 * Time.deltaTime;
				
				if(currentOldExp != (int)currentExp)
				{
					addedExp -= (int)currentExp - currentOldExp;
					currentOldExp = (int)currentExp;
					
					
				}
				
			}
			
			float scale = currentExp / mt.nextExpFromEndLevel;
			newExpBar.localScale = new Vector2(scale, 1);
		}





// Clicks are matched by a 2D raycast under the cursor and are ignored while mt.clickLock is set.
if (Input.GetMouseButtonDown (0)&&!mt.clickLock) {
			RaycastHit2D h=Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if(h.collider != null)
			{
				if(h.collider.gameObject == button)
				{
					// press makes the rematch request one-shot. The first click sends the revans
					// macro and calls mt.mscript.Revans; later clicks only play the error
					// animation until Revans or Config clears press.
					if(!press)
					{
						streaming.AddActionMacro("revans:1:");
						mt.mscript.Revans();
						button.GetComponent<Animator>().SetTrigger("push");
						press = true;
						button_text.text = loc.get ("wait");
					}
					else
					{
						button.GetComponent<Animator>().SetTrigger("error");
					}
				}

				if(h.collider.gameObject == btnAddLike)
				{
					// One like is allowed per Config call; the count is raised locally and
					// reported through fox.AddLikeToUser.
					if(!isAddedLike)
					{
						isAddedLike = true;
						mt.user2.likes++;
						userLikes1.text = mt.user2.likes.ToString();
						btnAddLike.GetComponent<SpriteRenderer>().sprite = btnAddLikeSprite;

						fox.AddLikeToUser(mt.user2.id);

					}
				}


				if(h.collider.gameObject == but_addFriend)
				{
					
					// The list is re-read on each click, so a stored id is not added twice. A new
					// friend also gets its name and PNG-encoded icon saved under keys ending in
					// the id, or "noData" if there is no icon.
					string[] friendsArray = PlayerPrefs.GetString("friendsList").Split(','); 
					List<string> friendsList = friendsArray.ToList();
					
					bool isAdd = true;
					foreach(string value in friendsList)
					{
						if(value == id_friend) isAdd = false; 
					}
					
					
					
					
					if(isAdd)
					{
						but_addFriend.GetComponent<Animator>().SetTrigger("push");
						friendSPR.sprite =   spriteFriendAdded;
						friendsList.Add(id_friend);

						string s = "noData";
						if(mt.user2.ico != null)
						{
							s = fox.ConvertByteDataToString(mt.user2.ico.texture.EncodeToPNG());
						}
					

						PlayerPrefs.SetString("friendphoto-" + id_friend, s);
						PlayerPrefs.SetString("friendname-" + id_friend, mt.user2.name);
					   		
						
					}
					
					// Rebuilding drops empty entries and joins with commas. For example, ["", "a",
					// "b"] becomes "a b " and then "a,b". The list is written back even when
					// nothing was added.
					string friends = string.Empty;
					foreach(string value in friendsList)
					{
						if(value !=string.Empty)
							friends += value+' ';
					}
					
					friends = friends.Trim();
					friends = friends.Replace(" ",",");
					PlayerPrefs.SetString("friendsList",friends);

					}
				
				}
			
			}
	}

}
