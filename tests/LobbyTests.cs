/*
 * Drives the lobby end to end through GameRun, as a player would. Most tests build a returning
 * player whose saved game, and sometimes the backend store, was edited after a first run. They
 * start a new run, tap and wait their way through the UI, and check the "show" dump. Once quit has
 * written prefs.json, they also check the saved game read back from disk. Each run sits in a using
 * block, so it ends the host and unloads its load context before the next run starts. Tests never
 * overlap because the assembly disables parallelization and Start swaps Console.Out for the whole
 * process.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// Every lobby widget in a "show" dump starts with this path, so an assertion that prefixes it
	/// also proves the widget hangs under SceneLobby's LobbyManager.
	/// </summary>
	const string Lobby = "SceneLobby/root/LobbyManager/";

	// A player who has played to the lobby once, quit, and had these saved fields set (as a JSON object) before
	// starting again on the same device; the returned run stands in the lobby. In the backend JSON merged into
	// the store, {id} is the player's PlayFabId.
	static GameRun Player(string save, string platform = "LinuxPlayer", string backend = null, float wait = 5)
	{
		// Newtonsoft's Merge overwrites the named properties and keeps the rest of the first run's
		// save, so "{}" leaves the save as it was; arrays are concatenated by default rather than
		// replaced.
		return Player(data => data.Merge(JObject.Parse(save)), platform, backend, wait);
	}

	static GameRun Player(Action<JObject> edit, string platform = "LinuxPlayer", string backend = null, float wait = 5)
	{
		// The {id} placeholder is replaced by the first run's PlayFabId before parsing, so a ban
		// list can name this very player. A null backend leaves the store as the first run wrote
		// it. The first run always uses the default platform; only this second run gets the given
		// one.
		GameRun run = GameRun.Returning(edit, backend == null ? null : (store, id) => store.Merge(JObject.Parse(backend.Replace("{id}", id)))).Start(platform);
		// The invariant culture keeps 6.25f as "6.25" whatever the machine's culture. The default
		// 5 is far below the 14 a brand-new player waits, and a shorter wait such as 6.25 can stop
		// while a popup is still up.
		run.Do("wait 8", "tap btn_start", "wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return run;
	}

	[Fact]
	public void FirstRunPlaysTheIntroThenTheWorldLevelUpThenStartsTheLobby()
	{
		// A fresh folder means no save and no store, so the intro runs: after 8 + 4.5 the intro
		// popup plays with world I's texture and music, 4 more bring the world level-up, and 3.5
		// more leave the bare lobby.
		using (GameRun run = new GameRun().Start())
		{
			// Do returns only what its own commands printed, so each dump shows the state after
			// the waits so far and not earlier screens.
			string intro = run.Do("wait 8", "tap btn_start", "wait 4.5", "show");
			Assert.Contains(Lobby + "Popups/PopupIntro/root", intro);
			Assert.Contains("texture FASTAR_1", intro);
			Assert.Contains("music: FASTAR1", intro);
			string levelUp = run.Do("wait 4", "show");
			Assert.Contains(Lobby + "Popups/PopupFastarLevelUp/lb_fastar: label \"I\"", levelUp);
			string lobby = run.Do("wait 3.5", "show");
			Assert.DoesNotContain("Popups/", lobby);
			Assert.Contains(Lobby + "Menus/MenuLobby/btn_start: sprite", lobby);
			Assert.Contains(Lobby + "TopBar/StarGemUI/gem: label \"0\"", lobby);
			run.Do("quit");
			// Save parses prefs.json from disk, so every check on it comes after quit has written
			// the file.
			Assert.True((bool)run.Save()["isShowIntro"]);
		}
		// A second fresh device on Android, given the same 14 waits, ends on the free name-change
		// popup, where the LinuxPlayer lobby above had no popup.
		using (GameRun run = new GameRun().Start("Android"))
			Assert.Contains(Lobby + "Popups/PopupNameChange/btn_free", run.Do("wait 8", "tap btn_start", "wait 14", "show"));
	}

	[Fact]
	public void LaterRunsLevelTheWorldUpWhenItsExperienceIsFull()
	{
		// 1000 world experience levels the world up and 999 does not, so the pair pins the
		// threshold; 6.25 stops while the level-up popup still shows world Ⅱ, and 4 more bring the
		// lobby with world 2's music.
		using (GameRun run = Player("{ world_exp: 1000 }", wait: 6.25f))
		{
			string levelUp = run.Do("show");
			Assert.Contains(Lobby + "Popups/PopupFastarLevelUp/lb_fastar: label \"Ⅱ\"", levelUp);
			Assert.Contains("PopupFastarLevelUp/tex_world_new: texture FASTAR_2", levelUp);
			string lobby = run.Do("wait 4", "show");
			Assert.Contains("music: FASTAR2", lobby);
			Assert.DoesNotContain("Popups/", lobby);
			run.Do("quit");
			Assert.Equal(2, (int)run.Save()["world_level"]);
		}
		using (GameRun run = Player("{ world_exp: 999 }"))
		{
			string lobby = run.Do("show");
			Assert.DoesNotContain("Popups/", lobby);
			Assert.Contains(Lobby + "Menus/MenuLobby/btn_start: sprite", lobby);
		}
	}

	[Fact]
	public void TheStartButtonFadesTheLobbyOutAndLoadsTheGame()
	{
		// An empty merge keeps the first run's save, so this is a plain returning player.
		using (GameRun run = Player("{}"))
		{
			// One wait after the tap the start popup covers the lobby and its button is gone from
			// the dump; 8 more end in the game scene.
			string fading = run.Do("tap MenuLobby/btn_start", "wait 1", "show");
			Assert.Contains(Lobby + "Popups/PopupLobbyStart/fastar_logo", fading);
			Assert.DoesNotContain("MenuLobby/btn_start: sprite", fading);
			Assert.Contains("scene: SceneGame", run.Do("wait 8", "show"));
		}
	}

	[Fact]
	public void PetsAreBoughtWithStarsUnlockedWithGemsAndLevelledUp()
	{
		// Worked numbers: 1000 stars less pet1's 500 price leaves 500, 110 gems less pet2's unlock
		// leaves 10, and pet3 then wants more than 10, so it offers the gem shop instead.
		using (GameRun run = Player("{ star: 1000, gem: 110 }"))
		{
			string pets = run.Do("tap MenuLobby/btn_pet", "show");
			Assert.Contains("MenuPet/fairy/lb_level: label \"1\"", pets);
			Assert.Contains("MenuPet/pet1/go_unlock", pets);
			Assert.Contains("MenuPet/pet4/go_lock/lb_lock: label \"Opens at world [FF9D4F]Ⅳ[-]\"", pets);
			Assert.Contains("MenuPet/subUI/go_buy/lb_buy_price: label \"500\"", pets);
			string bought = run.Do("tap go_buy/btn_buy", "wait 3", "show");
			Assert.Contains("MenuPet/pet1/go_active/lb_level: label \"1\"", bought);
			Assert.Contains("StarGemUI/star: label \"500\"", bought);
			Assert.Contains("MenuLevelUp/pet", run.Do("tap go_levelup/btn_levelup", "show"));
			// Back from the level-up menu lands in the lobby, so the pet menu is reopened before
			// pet2 is picked.
			string unlocked = run.Do("tap MenuLevelUp/btn_back", "tap MenuLobby/btn_pet", "tap btn_pet2", "tap go_lock/btn_unlock", "wait 3", "show");
			Assert.Contains("MenuPet/pet2/go_active/lb_level: label \"1\"", unlocked);
			Assert.Contains("StarGemUI/gem: label \"10\"", unlocked);
			Assert.Contains("Not enough gems. Go to the gem shop?", run.Do("tap btn_pet3", "tap go_lock/btn_unlock", "show"));
			Assert.Contains("MenuShop/tg_gem: toggle on", run.Do("tap NoticePopup/root/btn_yes", "wait 1", "show"));
			run.Do("quit");
			JObject save = run.Save();
			Assert.Equal(1, (int)save["pet1Level"]);
			Assert.Equal(1, (int)save["pet2Level"]);
			// Level 0 with 10 gems left proves the refused unlock spent nothing.
			Assert.Equal(0, (int)save["pet3Level"]);
			Assert.Equal(500, (int)save["star"]);
			Assert.Equal(10, (int)save["gem"]);
		}
	}

	[Fact]
	public void ArtifactsAreBoughtEquippedAndCountTheirStars()
	{
		// Buying A01 leaves 100 of the 1000 stars. A03 then wants more gems than the 10 held. A02
		// answers with the short notice instead of the gem offer.
		using (GameRun run = Player("{ star: 1000, gem: 10 }"))
		{
			string bought = run.Do("tap MenuLobby/btn_artifact", "tap goSale/btn_buy", "wait 3", "show");
			Assert.Contains("MenuArtifact/lb_star_count: label \"1\"", bought);
			Assert.Contains("MenuArtifact/subUI/goEquip/btn_nonequip", bought);
			Assert.Contains("StarGemUI/star: label \"100\"", bought);
			Assert.Contains("MenuArtifact/subUI/goNonEquip/btn_equip", run.Do("tap goEquip/btn_nonequip", "show"));
			Assert.Contains("Not enough gems", run.Do("tap artifact_A03", "tap goSale/btn_buy", "show"));
			// "No" closes the gem offer without leaving the artifact menu, so the next taps still
			// reach its list.
			Assert.Contains("PopupFastNotice", run.Do("tap NoticePopup/root/btn_no", "tap artifact_A02", "tap goSale/btn_buy", "show"));
			run.Do("quit");
			JObject save = run.Save();
			// The exact JSON proves that only A01 was added and that its last state, unequipped,
			// was saved.
			Assert.Equal("[{\"kind\":\"A01\",\"level\":1,\"isEquip\":false}]", save["artifactList"].ToString(Newtonsoft.Json.Formatting.None));
			Assert.Equal(100, (int)save["star"]);
		}
	}

	[Fact]
	public void TheShopShowsTheX7BonusOnlyWhileA08IsEquipped()
	{
		// The A08 entry, merged into the first run's artifact list, is equipped from the start.
		using (GameRun run = Player("{ artifactList: [ { kind: 'A08', level: 1, isEquip: true } ] }"))
		{
			Assert.Equal("Score x7 for one game", GameRun.Label(run.Do("tap MenuLobby/btn_shop", "wait 1", "show"), "MenuShop/lb_5x"));
			// Unequipping A08 in the artifact menu must drop the shop label back to x5 on the next
			// visit.
			run.Do("tap MenuShop/btn_back", "tap MenuLobby/btn_artifact", "tap artifact_A08", "tap goEquip/btn_nonequip", "tap MenuArtifact/btn_back");
			Assert.Equal("Score x5 for one game", GameRun.Label(run.Do("tap MenuLobby/btn_shop", "wait 1", "show"), "MenuShop/lb_5x"));
		}
	}

	[Fact]
	public void ItemsAreBoughtWithGemsUntilTheGemsRunOut()
	{
		// The two buys together spend all 25 gems and give 5 uses each, so the third item is
		// refused and offers the gem shop.
		using (GameRun run = Player("{ gem: 25 }"))
		{
			string shop = run.Do("tap MenuLobby/btn_shop", "wait 1", "tap sv_item/item1/btn_buy", "tap sv_item/item2/btn_buy", "wait 1", "show");
			Assert.Contains("MenuShop/ItemUI/lb_auto: label \"x005\"", shop);
			Assert.Contains("MenuShop/ItemUI/lb_x5: label \"x005\"", shop);
			Assert.Contains("StarGemUI/gem: label \"0\"", shop);
			Assert.Contains("Not enough gems", run.Do("tap sv_item/item3/btn_buy", "show"));
			Assert.Contains("MenuShop/tg_gem: toggle on", run.Do("tap NoticePopup/root/btn_yes", "wait 1", "show"));
			run.Do("quit");
			JObject save = run.Save();
			Assert.Equal(0, (int)save["gem"]);
			Assert.Equal(5, (int)save["item_auto"]);
			Assert.Equal(5, (int)save["item_x5"]);
			Assert.Equal(0, (int)save["item_10x"]);
		}
	}

	[Fact]
	public void LevelUpWithTheTenfoldItemAndAutoRetriesUntilTheStarsRunOut()
	{
		// The first level-up costs 100 and the tenfold item raises its chance to 100%; with auto
		// on, the retries take the fairy from 1 to 3 and spend all 500 stars and the one item.
		using (GameRun run = Player("{ star: 500, item_10x: 1 }"))
		{
			string menu = run.Do("tap MenuLobby/btn_levelup", "wait 0.5", "show");
			Assert.Contains("MenuLevelUp/lb_price: label \"100\"", menu);
			Assert.Contains("MenuLevelUp/lb_chance: label \"[A18FCD]Growth chance : 100%[-]\"", menu);
			string result = run.Do("tap MenuLevelUp/tg_10x", "tap MenuLevelUp/tg_auto", "tap MenuLevelUp/btn_levelup", "wait 12", "show");
			Assert.Contains("MenuLevelUpResult/fairy/lb_level: label \"3\"", result);
			Assert.Contains("MenuLevelUpResult/go_success", result);
			Assert.Contains("StarGemUI/star: label \"0\"", result);
			run.Do("quit");
			JObject save = run.Save();
			Assert.Equal(3, (int)save["fairyLevel"]);
			Assert.Equal(0, (int)save["star"]);
			Assert.Equal(0, (int)save["item_10x"]);
		}
	}

	[Fact]
	public void AFailedLevelUpAddsItsChanceUntilSuccessIsSure()
	{
		// The fairy starts at level 29 with 68 experience, where the chance is 16%.
		using (GameRun run = Player("{ star: 200000, fairyLevel: 29, fairyExp: 68 }"))
		{
			// The roll fails above the chance of 16: a seed whose first draws all lie above it.
			int seed = 1;
			// Starting at seed 1, each pass rebuilds a Random from the current seed and asks
			// whether any of its first ten draws, scaled to 0–100, is at or below 16. The loop
			// stops at the first seed where none is.
			for (Random draws = new Random(seed); Enumerable.Range(0, 10).Any(i => draws.NextDouble() * 100 <= 16); draws = new Random(seed))
				seed++;
			run.Call("UnityEngine.Random", "InitState", seed);
			string result = run.Do("tap MenuLobby/btn_levelup", "wait 0.5", "tap MenuLevelUp/btn_levelup", "wait 4", "show");
			Assert.Contains("MenuLevelUpResult/go_failure", result);
			Assert.DoesNotContain("MenuLevelUpResult/go_success", result);
			run.Do("quit");
			JObject save = run.Save();
			Assert.Equal(29, (int)save["fairyLevel"]);
			// The failure adds the chance to the experience, 68 + 16 = 84, and charges 84100
			// stars; the fairy stays at level 29.
			Assert.Equal(84, (int)save["fairyExp"]);
			Assert.Equal(200000 - 84100, (int)save["star"]);
		}
		// From 84, one more failure would reach 84 + 16 = 100, so success is sure. No seed is set
		// and the run's own seed 0 serves; the experience resets to 0 at level 30.
		using (GameRun run = Player("{ star: 100000, fairyLevel: 29, fairyExp: 84 }"))
		{
			run.Do("tap MenuLobby/btn_levelup", "wait 0.5", "tap MenuLevelUp/btn_levelup", "wait 4", "quit");
			JObject save = run.Save();
			Assert.Equal(30, (int)save["fairyLevel"]);
			Assert.Equal(0, (int)save["fairyExp"]);
		}
	}

	[Fact]
	public void TooFewStarsForALevelUpShowAFastNoticeThatClosesItself()
	{
		// 99 stars is one short of the 100 a level-1 level-up costs, so the tap only brings the
		// short notice and changes nothing saved.
		using (GameRun run = Player("{ star: 99 }"))
		{
			string notice = run.Do("tap MenuLobby/btn_levelup", "wait 0.5", "tap MenuLevelUp/btn_levelup", "show");
			Assert.Contains("PopupFastNotice/lb_msg: label \"", notice);
			Assert.Contains("MenuLevelUp/btn_levelup", notice);
			// 2.6 more is enough for the short notice to close without a tap.
			Assert.DoesNotContain("PopupFastNotice", run.Do("wait 2.6", "show"));
			run.Do("quit");
			Assert.Equal(99, (int)run.Save()["star"]);
			Assert.Equal(1, (int)run.Save()["fairyLevel"]);
		}
	}

	[Fact]
	public void PauseSavesAndSchedulesTheRemindersOnAPhoneResumeCancelsThemQuitSavesLocally()
	{
		// Here Coupon is a JSON string that holds the object; the escaped quotes end up as plain
		// single quotes inside it. The coupon-button test gives Coupon as an object instead.
		string coupon = "{ titleData: { Coupon: '{ \\'HAPPY\\': 10 }' } }";
		using (GameRun run = Player("{ rank_reward_remain_time: 100000, reward_time: 0 }", "Android", coupon))
		{
			string paused = run.Do("pause");
			// Reminder 2 counts down from the saved 100000 seconds, so anything from 99000 up
			// matches, allowing for time already played; reminder 3 comes a day, 86400 seconds,
			// later.
			Assert.Matches("Notification scheduled 2 .* in (99\\d{3}|100000)s", paused);
			Assert.Matches("Notification scheduled 4 .* in \\d+s", paused);
			Assert.Contains("Notification scheduled 3 Star Fairy: Use the coupon HAPPY for a gift! in 86400s", paused);
			Assert.True((double)run.Save()["quit_time"] > 0);
			Assert.Contains("Notifications cancelled", run.Do("resume"));
			run.Do("tap MenuLobby/btn_pet", "quit");
			JObject store = JObject.Parse(File.ReadAllText(run.Backend));
			// The store's first player's cloud copy of REAL_SAVE is itself a JSON string, parsed a
			// second time.
			JObject cloud = JObject.Parse((string)store["players"].First.First["data"]["REAL_SAVE"]["value"]);
			// The local save_version outruns the cloud copy's, so pause and quit saved on the
			// device without uploading.
			Assert.True((int)run.Save()["save_version"] > (int)cloud["save_version"]);
		}
		// On the default LinuxPlayer platform, pause schedules no reminders.
		using (GameRun run = Player("{}"))
			Assert.DoesNotContain("Notification", run.Do("pause"));
	}

	[Fact]
	public void TheBackKeyClosesThePopupThenLeavesTheMenuThenAsksToQuit()
	{
		// The icon is a file URL to the image copied beside the test binaries, so the promotion
		// can load it without a network.
		string icon = "file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "Images", "promotion.png");
		using (GameRun run = Player("{}", backend: "{ titleData: { Promotion: { list: [ { icon_name: 'app', icon_url: '" + icon + "', platform: [ { platform: 'Android', locale: [ 'Global' ] } ] } ] } } }"))
		{
			Assert.Contains("PopupOption/root", run.Do("tap MenuLobby/btn_option", "wait 0.5", "show"));
			string closed = run.Do("key Escape", "show");
			Assert.DoesNotContain("PopupOption", closed);
			Assert.Contains("MenuLobby/btn_start: sprite", closed);
			// My info opened over the options replaces them: one back key closes it and the next one leaves the menu.
			Assert.DoesNotContain("Popups/", run.Do("tap MenuLobby/btn_option", "wait 0.5", "tap MenuLobby/btn_myinfo", "wait 0.5", "key Escape", "show"));
			// Pet menu with pet2 picked: a single Escape leaves the menu for the lobby.
			run.Do("tap MenuLobby/btn_pet", "tap btn_pet2");
			Assert.Contains("MenuLobby/btn_start: sprite", run.Do("key Escape", "show"));
			// Escape in the bare lobby asks to quit, with the promotion list and its loaded icon
			// shown beside the question.
			string ask = run.Do("key Escape", "wait 0.5", "show");
			Assert.Contains("NoticePopup/root/lb_message: label \"Quit the game?\"", ask);
			Assert.Contains("Promotion/panel/m_ListView/item_0/tex_icon: texture promotion", ask);
			string goOn = run.Do("tap NoticePopup/root/btn_no", "show");
			Assert.DoesNotContain("Quit the game?", goOn);
			Assert.DoesNotContain("Promotion/panel", goOn);
			// Do stops at the first command for which Execute returns false, so the show command's
			// missing echo shows that "yes" ended the session.
			Assert.DoesNotContain("> show", run.Do("key Escape", "tap NoticePopup/root/btn_yes", "show"));
		}
	}

	[Fact]
	public void TitleDataAsksForANewVersionBansListedPlayersAndShowsTheCouponButton()
	{
		// A Version above the app's own, which the options show as "Ver 1", brings the update
		// notice at once, and its OK returns to the title.
		using (GameRun run = Player("{}", backend: "{ titleData: { Version: '2' } }"))
		{
			Assert.Contains("lb_message: label \"A new version is out. Please update.\"", run.Do("show"));
			Assert.Contains("scene: SceneTitle", run.Do("tap NoticePopup/root/btn_ok", "wait 3", "show"));
		}
		// A video order without its kind keeps the order there was: the title comes back whole.
		using (GameRun run = Player("{}", backend: "{ titleData: { Version: '2', Video: { } } }"))
			Assert.Contains("SceneTitle/root/btn_start", run.Do("tap NoticePopup/root/btn_ok", "wait 3", "show"));
		// With the player's own id banned, the lobby gives way to the block notice.
		using (GameRun run = Player("{ star: 5 }", backend: "{ titleData: { BanList: { playFabIds: [ '{id}' ] } } }"))
		{
			int version = (int)run.Save()["save_version"];
			string ban = run.Do("show");
			Assert.Contains("lb_message: label \"This account is blocked.\"", ban);
			Assert.DoesNotContain("MenuLobby/btn_start", ban);
			run.Do("pause", "quit");
			// An unchanged save_version after pause and quit shows that the ban stops saving.
			Assert.Equal(version, (int)run.Save()["save_version"]);
		}
		// The coupon button shows only when the title data has a Coupon entry; the next run has
		// none.
		using (GameRun run = Player("{}", backend: "{ titleData: { Coupon: { HAPPY: 10 } } }"))
			Assert.Contains("PopupOption/btn_coupon", run.Do("tap MenuLobby/btn_option", "wait 0.5", "show"));
		using (GameRun run = Player("{}"))
			Assert.DoesNotContain("PopupOption/btn_coupon", run.Do("tap MenuLobby/btn_option", "wait 0.5", "show"));
	}

	[Fact]
	public void TitleNewsForThisPlatformIsShownOnceOrOnceADay()
	{
		// News 7 has Show 1 and no platform; 8 has Show 0 and this run's platform; 9 is for
		// another platform and must never show.
		string news = "{ news: [ { newsId: '7', timestamp: '2026-01-01T00:00:00Z', title: { Show: 1 }, body: 'Festival!' },"
			+ " { newsId: '8', timestamp: '2026-01-01T00:00:00Z', title: { Show: 0, Platform: 'LinuxPlayer' }, body: 'Daily tip' },"
			+ " { newsId: '9', timestamp: '2026-01-01T00:00:00Z', title: { Show: 1, Platform: 'IPhonePlayer' }, body: 'Phones only' } ] }";
		string folder;
		using (GameRun run = Player("{}", backend: news))
		{
			Assert.Contains("NoticePopup/root/lb_message: label \"Festival!\"", run.Do("wait 1", "show"));
			string next = run.Do("tap NoticePopup/root/btn_ok", "wait 1", "show");
			Assert.Contains("NoticePopup/root/lb_message: label \"Daily tip\"", next);
			Assert.DoesNotContain("Phones only", run.Do("tap NoticePopup/root/btn_ok", "wait 1", "show"));
			run.Do("quit");
			folder = run.Folder;
		}
		// The same folder reached again through the title shows no notice, since both news items
		// count as seen.
		using (GameRun run = new GameRun(folder).Start())
			Assert.DoesNotContain("NoticePopup/root/lb_message", run.Do("wait 8", "tap btn_start", "wait 6", "show"));
		// A day later the daily notice's key for that day is an old one: it shows again, the other does not.
		string path = Path.Combine(folder, "data", "prefs.json");
		string prefs = File.ReadAllText(path);
		// Any saved key made of two digits, a separator, two digits, a separator, four digits and
		// "_8" is rewritten to a fixed long-past day, which makes news 8's seen key stale.
		File.WriteAllText(path, Regex.Replace(prefs, "\"\\d\\d\\W\\d\\d\\W\\d{4}_8\"", "\"01/01/2000_8\""));
		using (GameRun run = new GameRun(folder).Start())
		{
			string again = run.Do("wait 8", "tap btn_start", "wait 6", "show");
			Assert.Contains("NoticePopup/root/lb_message: label \"Daily tip\"", again);
			Assert.DoesNotContain("Festival!", again);
		}
	}

	[Fact]
	public void TheTimeAwayIsCreditedAndAnHourOpensTheRewardBox()
	{
		// Moving server_time back 4000 seconds, past an hour, credits time away. Zeroed timers and
		// an empty join_date let the test see what gets filled in.
		using (GameRun run = Player(d => { d["server_time"] = (double)d["server_time"] - 4000; d["reward_time"] = 0; d["total_time"] = 0; d["bestscore"] = 10; d["join_date"] = ""; }))
		{
			string box = run.Do("show");
			Assert.Contains("RewardBoxUI/go_active/btn_reward", box);
			Assert.DoesNotContain("RewardBoxUI/lb_remain_time", box);
			string reward = run.Do("tap RewardBoxUI/go_active/btn_reward", "wait 0.5", "show");
			Assert.Contains("Popups/PopupRewardItem/lb_msg", reward);
			// The box restarts its hour, so its countdown reads just under 60 minutes, or 00:00 if
			// it has not started.
			Assert.Matches("RewardBoxUI/lb_remain_time: label \"(59:5\\d|00:00)\"", run.Do("wait 3", "show"));
			run.Do("quit");
			JObject save = run.Save();
			Assert.True((double)save["total_time"] >= 3600);
			Assert.True((double)save["reward_time"] < 60);
			Assert.NotEqual("", (string)save["join_date"]);
			// The first run held no gems or items, so the sum counts only this box's reward.
			int items = (int)save["gem"] + (int)save["item_auto"] + (int)save["item_x5"] + (int)save["item_booster"] + (int)save["item_10x"];
			Assert.InRange(items, 1, 3);
		}
	}

	[Fact]
	public void TheLuckyPickPlaysAVideoInTheServersOrderAndPaysTheSeedsRow()
	{
		// The order puts Unity Ads first, so its video is the one that plays.
		string video = "{ titleData: { Video: { kind: [ 'UnityAds', 'AppLovin' ] } } }";
		using (GameRun run = Player("{ isLuckyTime: true, lucky_seed: 3, gem: 10 }", "Android", video))
		{
			string pick = run.Do("tap LuckyBoxUI/btn_giftbox", "wait 0.5", "show");
			// The saved lucky seed 3 chooses the row paying 20, so 10 gems become 30.
			Assert.Contains("PopupLuckyPick/select3/lb_count: label \"20\"", pick);
			Assert.Contains("PopupLuckyPick/btn_play", pick);
			Assert.Contains("Unity Ads video shown", run.Do("tap PopupLuckyPick/btn_play"));
			string reward = run.Do("wait 3", "tap PopupLuckyPick/btn_stop", "wait 6", "show");
			Assert.Contains("PopupRewardItem/lb_count: label \"20\"", reward);
			Assert.Contains("StarGemUI/gem: label \"30\"", reward);
			Assert.DoesNotContain("btn_giftbox", reward);
			run.Do("quit");
			JObject save = run.Save();
			Assert.Equal(30, (int)save["gem"]);
			Assert.False((bool)save["isLuckyTime"]);
		}
		using (GameRun run = Player("{ isLuckyTime: false }"))
			Assert.DoesNotContain("btn_giftbox", run.Do("show"));
		// No video here: the pick stays open with the music back at the popups' volume.
		using (GameRun run = Player("{ isLuckyTime: true }", backend: "{ titleData: { Video: { kind: [ 'UnityAds' ] } } }"))
		{
			Assert.Contains("PopupLuckyPick/btn_play", run.Do("tap LuckyBoxUI/btn_giftbox", "wait 0.5", "tap PopupLuckyPick/btn_play", "wait 1", "show"));
			// The music returns to 0.7 once no video played.
			Assert.Equal(0.7f, (float)run.Call("AudioController", "GetCategoryVolume", "BGM"));
		}
	}

	[Fact]
	public void AlarmDotsShowWhatCanBeAfforded()
	{
		// 1000 stars and an owned pet light the dots of every menu those can pay in, but not
		// friends or leaderboard.
		using (GameRun run = Player("{ star: 1000, gem: 0, pet1Level: 1 }"))
		{
			string dots = run.Do("show");
			foreach (string button in new[] { "btn_pet", "btn_artifact", "btn_shop", "btn_levelup" })
				Assert.Contains("MenuLobby/" + button + "/alarm/dot", dots);
			Assert.DoesNotContain("btn_friends/alarm", dots);
			Assert.DoesNotContain("btn_leaderboard/alarm", dots);
			// One fairy level-up spends enough stars to clear the artifact dot, yet leaves enough
			// for the level-up dot.
			string spent = run.Do("tap MenuLobby/btn_levelup", "wait 0.5", "tap MenuLevelUp/btn_levelup", "wait 4", "tap MenuLevelUpResult/btn_back", "wait 3", "show");
			Assert.DoesNotContain("btn_artifact/alarm", spent);
			Assert.Contains("btn_levelup/alarm/dot", spent);
		}
		// With no stars or gems, no dot shows.
		using (GameRun run = Player("{ star: 0, gem: 0 }"))
			Assert.DoesNotContain("alarm/dot", run.Do("show"));
	}
}
