/*
 * Xunit tests that drive the game through GameRun command scripts and then check both the printed
 * output and the JSON files the game leaves behind. Play starts one player's run from its own
 * subfolder, taps through the start screen into the lobby and runs the given commands; Open and
 * Game build such command lists. Between runs, Edit rewrites the shared backend.json to add
 * players, friendships, requests or scores, while Players, Prefs, Save and Id read the files back.
 * Each test runs a player once before calling Id for it, since Id reads that player's prefs.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

// Ranking and friends between players: one backend store, one data folder per player, the players run one after
// the other; other players' scores and friendships are set by editing the store between runs.
public class FriendsTests
{
	/// <summary>
	/// Prefixes of object paths in the printed output: the friend list tab, the request tab and the
	/// world board of the ranking menu.
	/// </summary>
	const string MyFriends = "MenuFriends/myfriend/";
	const string Requests = "MenuFriends/request_friend/";
	const string World = "MenuRanking/worldRankUI/";

	/// <summary>
	/// A new folder for each test, since xunit makes a new class instance per test, so no test sees
	/// another's store or players.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// Player name starts the game on its own device, goes to the lobby, runs the commands and quits; returns what
	// the commands printed.
	string Play(string name, params string[] commands)
	{
		// The run gets the shared folder, where backend.json is read by these tests, and the
		// player's own subfolder as its data, so each name keeps its prefs.json across runs.
		using (GameRun run = new GameRun(folder).Start(data: Path.Combine(folder, name)))
		{
			// The startup steps' output is dropped; only the output of the caller's commands is
			// returned.
			run.Do("wait 8", "tap btn_start", "wait 16");
			return run.Do(commands);
		}
	}

	// Taps a lobby button (btn_friends or btn_leaderboard), accepting the privacy popup on the first visit.
	static string[] Open(string button, params string[] then)
	{
		// Open("btn_friends", "show") gives: tap MenuLobby/btn_friends, tap PopupPrivacy/btn_ok,
		// wait 2, show. The privacy tap is included on later visits too, such as the second run of
		// the tag test, so these scripts rely on it being harmless when no popup shows.
		string[] lines = { "tap MenuLobby/" + button, "tap PopupPrivacy/btn_ok", "wait 2" };
		Array.Resize(ref lines, 3 + then.Length);
		then.CopyTo(lines, 3);
		return lines;
	}

	JObject Prefs(string name)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(folder, name, "prefs.json")));
	}

	// The player's saved game on its device.
	JObject Save(string name)
	{
		// The save is kept as a JSON string inside prefs.json, so it is parsed a second time.
		return JObject.Parse((string)Prefs(name)["REAL_SAVE"]);
	}

	string Id(string name)
	{
		// The id the game stored for this player; it is also the player's key in the store's
		// players object.
		return (string)Prefs(name)["PlayFabId"];
	}

	JObject Players()
	{
		// Reads the file again on each call, so writes the game made since the last call are seen.
		return (JObject)JObject.Parse(File.ReadAllText(Path.Combine(folder, "backend.json")))["players"];
	}

	// Changes the store's players, as a person editing the store file between runs.
	void Edit(Action<JObject> change)
	{
		// Whole-file read, change and write; only the players object is handed to change, and all
		// other top-level keys are written back as read.
		string path = Path.Combine(folder, "backend.json");
		JObject store = JObject.Parse(File.ReadAllText(path));
		change((JObject)store["players"]);
		File.WriteAllText(path, store.ToString());
	}

	static JObject Player(string displayName, int score)
	{
		// A store entry with only a creation time and a TopScore, and a display name when one is
		// given; it has no data or friends keys.
		JObject p = JObject.Parse("{ created: '2026-01-01T00:00:00Z', statistics: { TopScore: " + score + " } }");
		if (displayName != null)
			p["displayName"] = displayName;
		return p;
	}

	static void Befriend(JObject players, string id, string friend)
	{
		// The friend is keyed by id with an empty tag array; the tag test later reads a tag as the
		// first element of that array.
		if (players[id]["friends"] == null)
			players[id]["friends"] = new JObject();
		players[id]["friends"][friend] = new JArray();
	}

	static void Request(JObject players, string id, params string[] from)
	{
		// Display names are Player1, Player2 and so on by position in from, not the players' own
		// names.
		JArray list = new JArray();
		for (int i = 0; i < from.Length; i++)
			list.Add(new JObject { ["PlayFabId"] = from[i], ["DisplayName"] = "Player" + (i + 1) });
		// Replaces any request list rather than appending to it, and indexes players[id]["data"],
		// so the entry must already have data, as entries the game created do; one made by Player
		// has none. The list is stored as a compact JSON string, the form the assertions search.
		players[id]["data"]["REAL_request_friend"] = new JObject
		{
			["value"] = new JObject { ["FriendList"] = list }.ToString(Newtonsoft.Json.Formatting.None),
			["permission"] = "Public",
			["lastUpdated"] = "2026-01-01T00:00:00Z"
		};
	}

	[Fact]
	public void AddingAFriendByIdWritesTheRequestIntoThatPlayersDataAndListsTheFriend()
	{
		// b runs once only so that it has an id and a store entry to receive the request.
		Play("b");
		string b = Id("b");
		string shown = Play("a", Open("btn_friends", "tap myfriend/btn_addfriend", "type PopupAddFriend/input_name " + b,
			"tap PopupAddFriend/btn_add", "wait 2", "show"));
		// b has no display name in the store, so its row shows "No name"; one friend gives the
		// "1/100" count.
		Assert.Contains(MyFriends + "lb_friend_count: label \"1/100\"", shown);
		Assert.Contains(MyFriends + "lb_friend_hp: label \"Friend bonus +1%\"", shown);
		Assert.Contains(MyFriends + "m_ListView/item_0/lb_display_name: label \"No name\"", shown);
		Assert.DoesNotContain("PopupAddFriend/root", shown);
		JObject players = Players();
		// The add takes effect on both sides: b is in a's friends, and a request from a is in b's
		// data.
		Assert.NotNull(players[Id("a")]["friends"][b]);
		Assert.Contains("\"PlayFabId\":\"" + Id("a") + "\"", (string)players[b]["data"]["REAL_request_friend"]["value"]);
	}

	// c's request reaches b between a's read of b's list and a's write: a's write adds only a's own request.
	[Fact]
	public void ARequestSentAsAnotherArrivesAddsOnlyItsOwnEntryAndKeepsTheOther()
	{
		Play("c");
		Play("b");
		string b = Id("b"), c = Id("c");
		// The run is held open so the store can be edited while a's add is still in progress.
		using (GameRun run = new GameRun(folder).Start(data: Path.Combine(folder, "a")))
		{
			run.Do("wait 8", "tap btn_start", "wait 16");
			// 0.017 s is just over one 1/60 s frame (0.0167 s), so the request is started but not
			// yet complete when the edit lands.
			run.Do(Open("btn_friends", "tap myfriend/btn_addfriend", "type PopupAddFriend/input_name " + b, "tap PopupAddFriend/btn_add", "wait 0.017"));
			// If a wrote back the list it had read before this edit, c's entry would be lost, and
			// the assertion on c below would fail.
			Edit(p => Request(p, b, c));
			run.Do("wait 1");
		}
		string list = (string)Players()[b]["data"]["REAL_request_friend"]["value"];
		Assert.Contains("\"PlayFabId\":\"" + c + "\"", list);
		Assert.Contains("\"PlayFabId\":\"" + Id("a") + "\"", list);
	}

	[Fact]
	public void AddFriendIgnoresAnEmptyFieldAndBoxesAnOldFriendAnUnknownIdAndAFullList()
	{
		Play("b");
		Play("a");
		string b = Id("b");
		Edit(p => Befriend(p, Id("a"), b));
		string shown = Play("a", Open("btn_friends", "tap myfriend/btn_addfriend", "tap PopupAddFriend/btn_add", "wait 2", "show",
			"type PopupAddFriend/input_name " + b, "tap PopupAddFriend/btn_add", "wait 2", "show", "tap NoticePopup/root/btn_ok",
			"type PopupAddFriend/input_name 0123456789ABCDEF", "tap PopupAddFriend/btn_add", "wait 2", "show"));
		// parts[n] holds the output after the n-th "> show" and before the next; parts[0] is what
		// came before the first one.
		string[] parts = shown.Split("> show");
		// Tapping add with an empty field gives no message box at all.
		Assert.DoesNotContain("lb_message", parts[1]);
		Assert.Contains("lb_message: label \"You are already friends.\"", parts[2]);
		Assert.Contains("lb_message: label \"No player with that ID.\"", parts[3]);

		Edit(p =>
		{
			// 99 fillers plus b make 100 friends, the limit in "100/100"; ids are 16 hex digits,
			// e.g. i = 0 gives 0000000000000001.
			for (int i = 0; i < 99; i++)
			{
				string id = string.Format("{0:X16}", i + 1);
				p[id] = Player(null, 0);
				Befriend(p, Id("a"), id);
			}
		});
		// c exists in the store, so the refusal below comes from the full list and not from an
		// unknown id.
		Play("c");
		shown = Play("a", Open("btn_friends", "tap myfriend/btn_addfriend", "type PopupAddFriend/input_name " + Id("c"),
			"tap PopupAddFriend/btn_add", "wait 2", "show"));
		Assert.Contains(MyFriends + "lb_friend_count: label \"100/100\"", shown);
		Assert.Contains("lb_message: label \"You have 100 friends already.\"", shown);
		// A refused add writes nothing to c: no request entry appears in its data.
		Assert.Null(Players()[Id("c")]["data"]["REAL_request_friend"]);
	}

	[Fact]
	public void TagsAFriendAndRemovesItOnlyAfterYes()
	{
		Play("b");
		Play("a");
		string b = Id("b");
		Edit(p => Befriend(p, Id("a"), b));
		// Answering no to the remove box must leave the friend in place; the yes case follows in
		// the next run.
		string shown = Play("a", Open("btn_friends", "tap item_0/btn_tag", "type PopupTagFriend/input_name rival",
			"tap PopupTagFriend/btn_add", "wait 2", "tap item_0/btn_remove", "tap NoticePopup/root/btn_no", "wait 2", "show"));
		Assert.Contains(MyFriends + "m_ListView/item_0/lb_tag: label \"rival\"", shown);
		Assert.DoesNotContain("PopupTagFriend/root", shown);
		// The tag is stored as the first element of the friend's array in a's friends object.
		Assert.Equal("rival", (string)Players()[Id("a")]["friends"][b][0]);
		shown = Play("a", Open("btn_friends", "tap item_0/btn_remove", "tap NoticePopup/root/btn_yes", "wait 2", "show"));
		Assert.Contains(MyFriends + "lb_friend_count: label \"0/100\"", shown);
		Assert.Empty((JObject)Players()[Id("a")]["friends"]);
	}

	[Fact]
	public void TheOtherPlayerAcceptsTheRequestInTheFriendsMenuAndTheAlarmDotGoes()
	{
		Play("a");
		Play("b");
		string a = Id("a");
		Edit(p => Request(p, Id("b"), a));
		// The first show comes before any menu opens, to catch the lobby's alarm dot for the
		// pending request.
		string shown = Play("b", "show", "tap MenuLobby/btn_friends", "tap PopupPrivacy/btn_ok", "wait 2", "tap tg_request_friend", "wait 1", "show",
			"tap request_friend/m_ListView/item_0/btn_accept", "wait 2", "show", "tap MenuFriends/btn_back", "wait 1", "show");
		string[] parts = shown.Split("> show");
		Assert.Contains("MenuLobby/btn_friends/alarm/dot", parts[1]);
		Assert.Contains(Requests + "m_ListView/item_0/lb_id: label \"" + a + "\"", parts[2]);
		Assert.Contains(Requests + "lb_friend_count: label \"1/100\"", parts[2]);
		Assert.Contains(Requests + "lb_friend_count: label \"0/100\"", parts[3]);
		Assert.DoesNotContain("MenuLobby/btn_friends/alarm/dot", parts[4]);
		JObject me = (JObject)Players()[Id("b")];
		Assert.NotNull(me["friends"][a]);
		// Accepting empties the request list but keeps the entry, still as a compact JSON string.
		Assert.Equal("{\"FriendList\":[]}", (string)me["data"]["REAL_request_friend"]["value"]);
	}

	[Fact]
	public void AcceptingARequestAfterAddingAnOldFriendSendsThatFriendNoRequest()
	{
		Play("a");
		Play("x");
		Play("b");
		string x = Id("x");
		Edit(p =>
		{
			Befriend(p, Id("b"), x);
			Request(p, Id("b"), Id("a"));
		});
		// Adding x, already b's friend, raises the notice box, which is dismissed before a's
		// request is accepted.
		Play("b", Open("btn_friends", "tap myfriend/btn_addfriend", "type PopupAddFriend/input_name " + x, "tap PopupAddFriend/btn_add", "wait 2",
			"tap NoticePopup/root/btn_ok", "tap PopupAddFriend/btn_close", "tap tg_request_friend", "wait 1",
			"tap request_friend/m_ListView/item_0/btn_accept", "wait 3"));
		Assert.NotNull(Players()[Id("b")]["friends"][Id("a")]);
		// Accepting a's request must not send x a request: x's data has no request entry.
		Assert.Null(Players()[x]["data"]["REAL_request_friend"]);
	}

	[Fact]
	public void RemovingARequestRemovesOnlyThatRequestAndAddsNoFriend()
	{
		Play("a");
		Play("c");
		Play("b");
		string a = Id("a"), c = Id("c");
		Edit(p => Request(p, Id("b"), a, c));
		// item_0 is a's request, first in the list Request wrote, so only c's request should
		// remain.
		string shown = Play("b", Open("btn_friends", "tap tg_request_friend", "wait 1", "tap request_friend/m_ListView/item_0/btn_remove", "wait 2", "show"));
		Assert.Contains(Requests + "lb_friend_count: label \"1/100\"", shown);
		Assert.Contains("lb_id: label \"" + c + "\"", shown);
		JObject me = (JObject)Players()[Id("b")];
		Assert.Empty((JObject)me["friends"]);
		Assert.DoesNotContain(a, (string)me["data"]["REAL_request_friend"]["value"]);
	}

	[Fact]
	public void TheRankingMenuFillsTheWorldAndFriendsBoardsShowsMyRankTheResetCountdownAndTheGuideOnce()
	{
		Play("b");
		Play("a");
		string a = Id("a"), b = Id("b");
		// Scores 1000, 500 and 300 put Champion first, b (no display name) second and a third.
		Edit(p =>
		{
			p["00000000000000AA"] = Player("Champion", 1000);
			p[a]["statistics"]["TopScore"] = 300;
			p[b]["statistics"]["TopScore"] = 500;
			Befriend(p, a, b);
		});
		string shown = Play("a", Open("btn_leaderboard", "show", "tap PopupGuideRanking/btn_close", "tap tg_friend", "wait 1", "show"));
		string[] parts = shown.Split("> show");
		Assert.Contains(World + "m_ListView/item_0/lb_rank_top: label \"1\"", parts[1]);
		Assert.Contains(World + "m_ListView/item_0/lb_display_name: label \"Champion\"", parts[1]);
		Assert.Contains(World + "m_ListView/item_0/lb_score: label \"1000\"", parts[1]);
		Assert.Contains(World + "m_ListView/item_1/lb_display_name: label \"No name\"", parts[1]);
		Assert.Contains(World + "m_ListView/item_2/lb_score: label \"300\"", parts[1]);
		Assert.Contains(World + "myRankUI/lb_rank: label \"3\"", parts[1]);
		// Only the label's start is checked, as the countdown after it changes with time.
		Assert.Contains("MenuRanking/lb_remain_time: label \"Next reset [FFA300]", parts[1]);
		Assert.Contains("PopupGuideRanking/root", parts[1]);
		// After tg_friend the world board is gone from the output, and the friends board lists b
		// (500) above a (300).
		Assert.DoesNotContain(World, parts[2]);
		Assert.Contains("friendsRankUI/m_ListView/item_0/lb_score: label \"500\"", parts[2]);
		Assert.Contains("friendsRankUI/m_ListView/item_1/lb_score: label \"300\"", parts[2]);
		// The rank shown on this visit is saved as a's best rank.
		Assert.Equal(3, (int)Save("a")["bestrank"]);

		// No privacy or guide tap on this visit: the guide must not show a second time.
		shown = Play("a", "tap MenuLobby/btn_leaderboard", "wait 2", "show");
		Assert.Contains(World + "myRankUI/lb_rank: label \"3\"", shown);
		Assert.DoesNotContain("PopupGuideRanking/root", shown);
	}

	[Fact]
	public void TheBestRankIsOnlySetByAScoreAndKeptWhenTheRankFalls()
	{
		Play("a");
		string a = Id("a");
		Edit(p => p["00000000000000AA"] = Player("Champion", 1000));
		string shown = Play("a", Open("btn_leaderboard", "show"));
		// With only Champion scored, a shows "-" and its best rank stays 0.
		Assert.Contains(World + "myRankUI/lb_rank: label \"-\"", shown);
		Assert.Equal(0, (int)Save("a")["bestrank"]);
		// At 2000 a tops the board, so its best rank becomes 1.
		Edit(p => p[a]["statistics"]["TopScore"] = 2000);
		Play("a", "tap MenuLobby/btn_leaderboard", "wait 2");
		Edit(p => p[a]["statistics"]["TopScore"] = 300);
		shown = Play("a", "tap MenuLobby/btn_leaderboard", "wait 2", "show");
		// Dropping to 300 shows rank 2, but the best rank of 1 is kept.
		Assert.Contains(World + "myRankUI/lb_rank: label \"2\"", shown);
		Assert.Equal(1, (int)Save("a")["bestrank"]);
	}

	[Fact]
	public void ClaimingTheRankRewardPaysTheBandsGemsThenWaitsADay()
	{
		Play("a");
		string a = Id("a");
		Edit(p =>
		{
			p["00000000000000AA"] = Player("Champion", 1000);
			p[a]["statistics"]["TopScore"] = 300;
		});
		// item_1 is a's row, second behind Champion; that row's reward is 200 gems.
		string shown = Play("a", Open("btn_leaderboard", "tap PopupGuideRanking/btn_close", "show",
			"tap item_1/btn_my_reward", "wait 2", "show", "tap item_1/btn_my_reward", "wait 1", "show"));
		string[] parts = shown.Split("> show");
		Assert.Contains("item_1/btn_my_reward/lb_my_reward: label \"200\"", parts[1]);
		Assert.Contains("PopupRewardItem/lb_count: label \"200\"", parts[2]);
		Assert.Contains("StarGemUI/gem: label \"200\"", parts[2]);
		Assert.DoesNotContain("item_1/btn_my_reward:", parts[2]);
		// Claiming starts a one-day cooldown, shown as 23:59:5x just after the claim.
		Assert.Contains("item_1/reward_cooltime/lb_cooltime: label \"23:59:5", parts[2]);
		// The second tap pays nothing: gems stay at 200.
		Assert.Contains("StarGemUI/gem: label \"200\"", parts[3]);
		Assert.Equal(200, (int)Save("a")["gem"]);
		// 86400 s is one day; the stored remaining time must be within 10 s of it once the run
		// ends.
		Assert.InRange((double)Save("a")["rank_reward_remain_time"], 86390, 86400);
	}

	[Fact]
	public void AFriendOrRankRowsInfoButtonShowsThatPlayersSaveAndAPlayerWithoutOneShowsNothing()
	{
		Play("b");
		Play("a");
		string a = Id("a"), b = Id("b");
		Edit(p =>
		{
			// b's save is a JSON string in its REAL_SAVE data entry, so it is parsed, changed and
			// written back compact.
			JObject data = (JObject)p[b]["data"]["REAL_SAVE"];
			JObject save = JObject.Parse((string)data["value"]);
			save["bestscore"] = 12345;
			save["bestcombo"] = 77;
			save["bestrank"] = 4;
			save["play_time"] = 90000;
			save["pet1Level"] = 2;
			data["value"] = save.ToString(Newtonsoft.Json.Formatting.None);
			p[b]["statistics"]["TopScore"] = 500;
			p["00000000000000AA"] = Player("Nobody", 100);
			Befriend(p, a, b);
			Befriend(p, a, "00000000000000AA");
		});
		// Friends are listed by name: b (no name) before "Nobody".
		string shown = Play("a", Open("btn_friends", "tap myfriend/m_ListView/item_0/btn_information", "wait 2", "show",
			"tap PopupFriendsInfo/btn_close", "tap myfriend/m_ListView/item_1/btn_information", "wait 2", "show"));
		string[] parts = shown.Split("> show");
		// Play time 90000 s shows as "1d 01:00": 86400 s is one day and the remaining 3600 s is
		// one hour.
		Assert.Contains("PopupFriendsInfo/lb_detail: label \"[A18FCD]Language[-] : [E58548]English[-]\\n[A18FCD]Pet score[-] : [E58548]3[-]\\n"
			+ "[A18FCD]Best rank[-] : [E58548]4[-]\\n[A18FCD]Best score[-] : [E58548]12345[-]\\n[A18FCD]Best combo[-] : [E58548]77[-]\\n"
			+ "[A18FCD]Play time[-] : [E58548]1d 01:00[-]\\n[A18FCD]Last save[-] : [E58548]", parts[1]);
		// "Nobody" was made by Player and so has no save in the store, and its info button opens
		// no popup.
		Assert.DoesNotContain("PopupFriendsInfo", parts[2]);

		shown = Play("a", "tap MenuLobby/btn_leaderboard", "wait 2", "tap PopupGuideRanking/btn_close", "tap tg_friend", "wait 1",
			"tap friendsRankUI/m_ListView/item_0/btn_friends_info", "wait 2", "show");
		Assert.Contains("PopupFriendsInfo/lb_detail: label \"[A18FCD]Language[-] : [E58548]English[-]", shown);
		Assert.Contains("Best score[-] : [E58548]12345[-]", shown);
	}

	[Fact]
	public void InviteCopiesTheShareTextWithMyIdSharesTheImageAndShowsItsBox()
	{
		Play("a");
		string shown = Play("a", Open("btn_friends", "tap myfriend/btn_invite", "wait 1", "show"));
		// The same text must appear from both the friends menu and the friends ranking board.
		string text = "Play with me! My ID is " + Id("a") + ".";
		Assert.Contains("Clipboard: " + text, shown);
		Assert.Contains(text + " (image)", shown);
		Assert.Contains("lb_message: label \"Your ID was copied. Share it with friends!\"", shown);
		shown = Play("a", "tap MenuLobby/btn_leaderboard", "wait 2", "tap PopupGuideRanking/btn_close", "tap tg_friend", "wait 1",
			"tap friendsRankUI/btn_invite", "wait 1");
		Assert.Contains("Clipboard: " + text, shown);
		Assert.Contains(text + " (image)", shown);
	}

	// A game from the lobby: the first game's guide closed, notes tapped, then the wait until the result shows.
	static string[] Game(params string[] before)
	{
		List<string> lines = new List<string>(before);
		// The before commands run first, so Game(Open(...)) can visit a menu, and give privacy
		// consent, before the game starts.
		lines.AddRange(new[] { "tap MenuLobby/btn_start", "wait 10", "tap popupGameGuide/root/btn_close" });
		// 20 rounds of a left and a right tap, 0.2 s apart.
		for (int i = 0; i < 20; i++)
			lines.AddRange(new[] { "tap btn_left", "tap btn_right", "wait 0.2" });
		lines.AddRange(new[] { "wait 30", "show" });
		return lines.ToArray();
	}

	[Fact]
	public void AGameOverSendsTheScoreToTopScoreOnlyWithPrivacyConsent()
	{
		// No menu is opened in this run, so no privacy consent is given before the game.
		string shown = Play("a", Game());
		int first = int.Parse(Regex.Match(shown, "popupGameResult/root/scoreN: label \"(\\d+)\"").Groups[1].Value);
		// Without consent the score is not uploaded: a has no TopScore in the store.
		Assert.Null(Players()[Id("a")]["statistics"]["TopScore"]);

		// Opening the ranking once, with its privacy popup accepted, gives consent before the
		// second game.
		shown = Play("a", Game(Open("btn_leaderboard", "tap PopupGuideRanking/btn_close", "tap MenuRanking/btn_back", "wait 1")));
		int score = int.Parse(Regex.Match(shown, "popupGameResult/root/scoreN: label \"(\\d+)\"").Groups[1].Value);
		Assert.True(score > 0, shown);
		Assert.Equal(score, (int)Players()[Id("a")]["statistics"]["TopScore"]);
		// The weekly score keeps the better of the two rounds.
		Assert.Equal(Math.Max(first, score), (int)Save("a")["weeklyscore"]);
	}

	[Fact]
	public void TheUploadIsCappedAtTwoBillionAndTheWeeklyScoreOnlyRises()
	{
		Play("a", Open("btn_leaderboard"));
		using (GameRun run = new GameRun(folder).Start(data: Path.Combine(folder, "a")))
		{
			run.Do("wait 8", "tap btn_start", "wait 16");
			// UserData's instance is fetched through the run by reflection so that SaveTopScore
			// can be called with values no game reaches.
			object user = run.Call("UserData", "get_Instance");
			MethodInfo save = user.GetType().GetMethod("SaveTopScore");
			// 3,000,000,000 is beyond int.MaxValue (2,147,483,647); the upload must come out as
			// 2,000,000,000.
			save.Invoke(user, new object[] { 3000000000L });
			run.Do("wait 1");
			Assert.Equal(2000000000, (int)Players()[Id("a")]["statistics"]["TopScore"]);
			// A lower score afterwards must not lower the weekly score.
			save.Invoke(user, new object[] { 5L });
			run.Do("wait 1", "pause");
		}
		// The weekly score also holds 2,000,000,000 rather than the 3,000,000,000 passed in, and
		// the later 5 left it there.
		Assert.Equal(2000000000L, (long)Save("a")["weeklyscore"]);
	}
}
