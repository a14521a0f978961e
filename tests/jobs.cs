/*
 * Drives the end-of-match screen, friend lists, player search, sharing and recording panels
 * through the test engine, checking what they show and store and what reaches the in-process
 * server. The tests run one at a time because they share static state such as mt, PlayerPrefs and
 * server.users. Each test starts from Engine.Reset, so nothing carries over between tests. Match
 * fills mt with a 2:1 result, a stake of 30 and a champion score of 12, and the tests then call
 * SetWinner or SetLoser and advance time with Engine.Run or Engine.Frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class jobs {
	/// <summary>
	/// The rival's client, used to receive and send the messages that the server relays between
	/// players in one room.
	/// </summary>
	SmartFox rival;
	public jobs() { Engine.Reset(); rival = scene.Players(); }

	/// <summary>
	/// Defaults give level 1 with zero experience and a next threshold of 100; exp sets the bar's
	/// current and total values, and gained is added only to total_exp.
	/// </summary>
	static endlevel Match(gameModes.emodes mode, int exp = 0, int gained = 0)
	{
		endlevel end = scene.EndScreen();
		mt.mode = mt.fmode = mode;
		mt.scoreP1 = 2; mt.scoreP2 = 1; mt.bid = 30; mt.bidScore = 12;
		mt.levelFromEndLevel = 1; mt.nextExpFromEndLevel = 100;
		mt.currentExpFromEndLevel = mt.totalExpFromEndLevel = exp; mt.total_exp = exp + gained;
		return end;
	}
	/// <summary>
	/// Returns null when no win dialog exists, which the tests use to check that no dialog was
	/// opened.
	/// </summary>
	static win Dialog() { return Engine.all.Select(g => g.GetComponent<win>()).FirstOrDefault(w => w != null); }
	static friend_card[] Cards(scroll sc) { return sc.transform.Cast<Transform>().Select(t => t.GetComponent<friend_card>()).Where(c => c != null).ToArray(); }

	[Fact]
	public void OnlineWinFillsTheScreenAndAsksForARatingOnTheSecondWinOnly()
	{
		endlevel end = Match(gameModes.emodes.online);
		end.but_facebook.SetActive(false);
		end.SetWinner();
		// The scores 2 and 1 and the stake 30 come from Match.
		Assert.Equal(new[] { "Player One", "Rival", "3", "4", "7", "2", "1", "30", "You win!" }, new[] { end.userName1.text, end.userName2.text,
			end.userLevel1.text, end.userLevel2.text, end.userLikes1.text, end.score1.text, end.score2.text, end.bid.text, end.text.text });
		Assert.True(end.but_facebook.activeSelf);
		// The rating dialog is not shown after the first win; the second SetWinner call opens it.
		Assert.Null(Dialog());
		end.SetWinner();
		Assert.Equal("Rate it", Dialog().title.text);
	}

	[Fact]
	public void RatingDialogLocksOtherClicksAndOkOpensTheStorePage()
	{
		// Setting the win counter to 1 makes this first win the one that opens the rating dialog.
		PlayerPrefs.SetInt("countWinGameToMessage", 1);
		endlevel end = Match(gameModes.emodes.online);
		end.SetWinner();
		// While the dialog is open the click is locked, so the button text stays unchanged.
		Engine.Click(end.button);
		Assert.Equal("Rematch", end.button_text.text);
		Engine.Click(Dialog().ok);
		Assert.Equal("market://details?id=com.studio.minifootball", Application.openedURL);
		Assert.False(mt.clickLock);
		Assert.Null(Dialog());
	}

	[Fact]
	public void ChampionshipWinMovesUpARoundAfterFiveSeconds()
	{
		endlevel end = Match(gameModes.emodes.champ);
		end.SetWinner();
		mt.mscript.matc.gameObject.SetActive(false);
		Engine.Run(4.9f);
		Assert.True(end.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.False(end.gameObject.activeSelf);
		Assert.True(mt.mscript.matc.gameObject.activeSelf);
		Assert.Equal(1, mt.mscript.matc.round);
		// Leaving the match clears the player's room on the server.
		Assert.Null(server.users[0].room);
	}

	[Fact]
	public void WorldChampionshipWinPaysTwiceTheStakeInScore()
	{
		endlevel end = Match(gameModes.emodes.worlchamp);
		var coin = new GameObject("coin").AddComponent<SpriteRenderer>();
		coin.transform.parent = end.moneys.transform;
		end.score = new Sprite();
		end.SetWinner();
		// The server adds the sent score only on a win, so 24 is the stake of 12 doubled.
		Assert.Equal(24, server.users[0].points);
		Assert.Equal("12", end.bid.text);
		// Each coin sprite under moneys is replaced with the score sprite.
		Assert.Same(end.score, coin.sprite);
	}

	[Fact]
	public void ChampionshipLossLeavesForTheMainMenu()
	{
		Match(gameModes.emodes.champ).SetLoser();
		Engine.Run(5.1f);
		Assert.Equal("main_menu", Application.loadedLevel);
		Assert.Null(server.users[0].room);
	}

	[Fact]
	public void ExperienceBarFillsAndLevelsUpWithTheRightThresholds()
	{
		// Starts at 50 experience with 400 gained, so the total is 450 against a first threshold
		// of 100.
		endlevel end = Match(gameModes.emodes.ai, 50, 400);
		end.SetWinner();
		Engine.Run(2f);
		// Two seconds in, the bar is partway up, before any level is granted.
		Assert.InRange(end.newExpBar.localScale.x, 0.6f, 0.9f);
		Engine.Run(1f);
		Assert.Equal(new[] { "2", "3" }, new[] { end.currentLevelText.text, end.newLevelText.text });
		// Each level gained adds one gem.
		Assert.Equal(1, PlayerPrefs.GetInt("gems"));
		Engine.Run(10f);
		Assert.Equal(new[] { "3", "4" }, new[] { end.currentLevelText.text, end.newLevelText.text });
		Assert.Equal(2, PlayerPrefs.GetInt("gems"));
		// After two level-ups the threshold is 300 and the bar stands half full.
		Assert.Equal(300, mt.nextExpFromEndLevel);
		Assert.Equal(0.5f, end.newExpBar.localScale.x);
	}

	[Fact]
	public void RematchAskedByBothPlayersStartsTheMatchAgain()
	{
		endlevel end = Match(gameModes.emodes.online);
		end.SetLoser();
		string got = null;
		// Records the m field of whatever extension message reaches the rival.
		rival.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => got = ((SFSObject)e.Params["params"]).GetUtfString("m"));
		Engine.Click(end.button);
		Engine.Frame();
		rival.ProcessEvents();
		// The click sends the rematch request as a macro, which the server forwards only to the
		// other users in the sender's room.
		Assert.Equal("revans:1:", got);
		Assert.Equal("Waiting...", end.button_text.text);
		Engine.Click(end.button);
		// A second click while waiting only plays the error animation and sends nothing new.
		Assert.Equal("error", end.button.GetComponent<Animator>().trigger);
		Assert.True(end.gameObject.activeSelf);
		// The rival's matching request completes the handshake: the screen closes and both scores
		// reset to zero.
		rival.Send(new ExtensionRequest("macro", new SFSObject { { "m", "revans:1:" } }));
		Engine.Frame();
		Assert.Equal(new[] { "Rematch", "Accept" }, new[] { end.message_text.text, end.button_text.text });
		Assert.False(end.gameObject.activeSelf);
		Assert.Equal(0, mt.scoreP1 + mt.scoreP2);
	}

	[Fact]
	public void ResultAgainstTheComputerOffersNoRematch()
	{
		endlevel end = Match(gameModes.emodes.ai);
		end.SetWinner();
		Assert.Equal("Next time", end.message_text.text);
		Assert.False(end.button.activeSelf);
		Assert.False(end.but_addFriend.activeSelf);
		// With no rematch and no add-friend button, press is already set on the result screen.
		Assert.True(end.press);
	}

	[Fact]
	public void LikeRaisesTheOpponentsLikesOnScreenAndServer()
	{
		endlevel end = Match(gameModes.emodes.online);
		end.SetWinner();
		Engine.Click(end.btnAddLike);
		// The second click in the same screen has no effect, so likes rise from 7 to 8 only.
		Engine.Click(end.btnAddLike);
		Assert.Equal("8", end.userLikes1.text);
		Assert.Equal(8, server.users[1].likes);
		end.SetLoser();
		// A new result screen allows one more like.
		Engine.Click(end.btnAddLike);
		Assert.Equal(9, server.users[1].likes);
	}

	[Fact]
	public void AddFriendStoresTheOpponentAndHidesTheButtonNextTime()
	{
		var avatar = new Texture2D(1, 1);
		avatar.LoadImage(scene.Png(3, 5));
		mt.user2.ico = Sprite.Create(avatar, new Rect(), new Vector2());
		endlevel end = Match(gameModes.emodes.online);
		end.SetWinner();
		Engine.Click(end.but_addFriend);
		Assert.Equal("rival", PlayerPrefs.GetString("friendsList"));
		Assert.Equal("Rival", PlayerPrefs.GetString("friendname-rival"));
		var photo = new Texture2D(1, 1);
		// The photo is stored as base64 PNG, and decoding it must give back the 3 by 5 avatar.
		photo.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString("friendphoto-rival")));
		Assert.Equal(new[] { 3, 5 }, new[] { photo.width, photo.height });
		Assert.True(end.but_addFriend.activeSelf);
		end.SetWinner();
		// Once the opponent is saved as a friend, the next result screen hides the button.
		Assert.False(end.but_addFriend.activeSelf);
	}

	[Fact]
	public void QuitButtonIsHiddenOnFacebookAndOpensTheStudioPageOnMpc()
	{
		mt.isFacebook = true;
		var hidden = new GameObject("quit");
		hidden.AddComponent<exit_but>();
		Engine.Frame();
		// On Facebook the quit button hides itself on its first frame.
		Assert.False(hidden.activeSelf);
		mt.isFacebook = false; mt.isMPC = true;
		var quit = new GameObject("quit");
		quit.AddComponent<BoxCollider2D>();
		quit.AddComponent<exit_but>();
		Engine.Frame();
		Engine.Click(quit);
		Assert.True(Application.quit);
		Assert.Equal("http://studio.example/", Application.openedURL);
	}

	static fbfriends FriendList()
	{
		fbfriends list = new GameObject("friends").AddComponent<fbfriends>();
		list.sc = scene.Make<scroll>("list");
		list.fcard = scene.Card();
		// Wires the list and runs a short time so that it builds its cards.
		Engine.Wire(list);
		Engine.Run(0.1f);
		return list;
	}

	[Fact]
	public void FacebookFriendListPaysInvitesOnceAndMarksOnlineStates()
	{
		SPFacebook.Instance.friends.Add(new FB_UserInfo { Id = "42", Name = "Rita Ray" });
		SPFacebook.Instance.friends.Add(new FB_UserInfo { Id = "7", Name = "Tom" });
		// fb_id42 is a pending invite that is now among the friends; fb_id9 is not.
		PlayerPrefs.SetString("ivite_friends", "fb_id42,fb_id9,");
		fbfriends list = FriendList();
		friend_card[] cards = Cards(list.sc);
		Assert.Equal(new[] { "fb_id42", "fb_id7" }, cards.Select(c => c.id));
		// A name with a space is split across two lines on the card.
		Assert.Equal("Rita\nRay", cards[0].NamePlayer.text);
		// The invite of a friend who joined is paid once as money, shown in a bonus dialog and
		// removed from the stored list.
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		Assert.Equal("Бонус", Dialog().title.text);
		Assert.Equal("fb_id9,", PlayerPrefs.GetString("ivite_friends"));
		Assert.False(cards[0].online.activeSelf);
		Assert.Equal("3", cards[0].fid);
		Assert.True(cards[1].online.activeSelf);
		mt.provider = "vk";
		fbfriends other = FriendList();
		// With a provider other than Facebook, the list removes its own object.
		Assert.DoesNotContain(other.gameObject, Engine.all);
	}

	[Fact]
	public void InviteStoresNewRecipientsOnce()
	{
		SPFacebook.Instance.friends.Add(new FB_UserInfo { Id = "42", Name = "Rita Ray" });
		fbfriends list = FriendList();
		Engine.Click(list.but);
		Assert.NotNull(SPFacebook.Instance.invite);
		SPFacebook.Instance.AnswerInvite("42", "9");
		Engine.Click(list.but);
		// Friend 42 is already in the list and is not stored, and 9 is stored only once although
		// it is answered twice.
		SPFacebook.Instance.AnswerInvite("9", "5");
		Assert.Equal("fb_id9,fb_id5,", PlayerPrefs.GetString("ivite_friends"));
	}

	[Fact]
	public void ShareButtonPostsTheResult()
	{
		mt.scoreP1 = 3; mt.scoreP2 = 1;
		var share = new GameObject("share");
		share.AddComponent<BoxCollider2D>();
		share.AddComponent<Animator>();
		fbpost post = share.AddComponent<fbpost>();
		Engine.Frame();
		Engine.Click(share);
		Assert.Equal("I beat Rival with a score of 3:1", SPFacebook.Instance.post[2]);
		// After the post is cleared, logging in sends the same post again.
		SPFacebook.Instance.post = null;
		SPFacebook.Instance.Login();
		Assert.Equal("I beat Rival with a score of 3:1", SPFacebook.Instance.post[2]);
		post.native = true;
		Engine.Click(share);
		// With native set, the click shares through the Android gate instead of the Facebook post.
		Assert.Equal("Mini Football Championship: An exciting game of mini football http://studio.example/promotion/share/miniFootball/", AndroidSocialGate.shared);
	}

	[Fact]
	public void PlayerSearchListsMatchesWithFriendsFirst()
	{
		PlayerPrefs.SetString("friendsList", "fb_id42");
		findfriendfromserver search = scene.Search();
		search.input.text = "PL";
		Engine.Click(search.but);
		// The two-letter query is refused with the error animation and a faded button.
		Assert.Equal("error", search.but.GetComponent<Animator>().trigger);
		Assert.Equal(150 / 255f, search.but.GetComponent<SpriteRenderer>().color.a);
		// The server matches nicknames without regard to case, so mixed case still finds players.
		search.input.text = "pLaY";
		Engine.Click(search.but);
		Engine.Run(0.1f);
		friend_card[] cards = Cards(search.sc);
		Assert.Equal(new[] { "rival", "fb_id42" }, cards.Select(c => c.id));
		Assert.Equal(new[] { true, false }, cards.Select(c => c.online.activeSelf));
		// The friend's card is placed above the other card although it comes second among the
		// children.
		Assert.True(cards[1].transform.position.y > cards[0].transform.position.y);
		Assert.Equal(5, cards[0].UserIco.sprite.texture.height);
		search.input.text = "nobody";
		Engine.Click(search.but);
		Engine.Run(0.1f);
		Assert.Empty(Cards(search.sc));
		// An empty result leaves no cards and shows the no-result marker.
		Assert.True(search.noresult.activeSelf);
	}

	[Fact]
	public void RecordingPanelRecordsAndUploads()
	{
		ever panel = new GameObject("everyplay").AddComponent<ever>();
		Engine.Frame();
		Assert.True(panel.supported);
		Engine.Press("Войти");
		Engine.Press("Записать");
		Engine.Press("Остановить");
		Engine.Press("Залить");
		Assert.True(Everyplay.loggedIn);
		// The upload messages count progress from 15 to 95 in steps of 10, one for each i from 1
		// to 9.
		Assert.Equal(new[] { "EveryPlay: Начата Запись", "EveryPlay: Остановлена Запись", "EveryPlay: Передача видео - 1" }
			.Concat(Enumerable.Range(1, 9).Select(i => "Загрузка видео: Прогресс: " + (10 * i + 5)))
			.Append("EveryPlay: Передача видео завершена - 1"), AndroidMessage.shown);
	}
}

/// <summary>
/// Checks the experience thresholds and the text lookup directly, without a scene.
/// </summary>
public class rules {
	/// <summary>
	/// A total of 0 or 99 needs 100, exactly 100 needs 200, and 300 needs 300.
	/// </summary>
	[Theory]
	[InlineData(0, 100)]
	[InlineData(99, 100)]
	[InlineData(100, 200)]
	[InlineData(300, 300)]
	public void NextLevelTakesAHundredTimesTheLevelReached(int total, int next) { Assert.Equal(next, mt.Get_next_exp(total)); }

	/// <summary>
	/// A key with no translation comes back unchanged.
	/// </summary>
	[Fact]
	public void UnknownTextKeyGivesItself() { Assert.Equal("no such key", loc.get("no such key")); }
}
