// The lobby's option, language, admin, coupon, My Info, name and privacy popups, run as a user does from the title.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class OptionsTests
{
	/// <summary>
	/// Same naming as GameRun's default folder, so a test can know the folder before its first run
	/// and reuse it for later runs.
	/// </summary>
	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	// A player taken from the title to the lobby; backend, if given, is the store file's JSON before the start.
	static GameRun Lobby(string backend = null, string platform = "LinuxPlayer", string server = "REAL", string folder = null, string data = null)
	{
		// The folder is created only when a store file must be written first; otherwise the host
		// is left to fill it.
		GameRun run = new GameRun(folder ?? NewFolder());
		if (backend != null)
		{
			Directory.CreateDirectory(run.Folder);
			// Written before Start, so the store holds this title data and these coupons when the
			// host starts.
			File.WriteAllText(run.Backend, backend);
		}
		// A different data folder in the same folder is a second device: it shares backend.json
		// but has its own prefs.
		run.Start(platform, server, data);
		// 14 after the start tap covers a new player's intro and world level-up, as in the lobby
		// tests.
		run.Do("wait 8", "tap btn_start", "wait 14");
		return run;
	}

	// A player who reached the lobby once, then had these saved fields set before starting again.
	static GameRun Player(string save)
	{
		// Merge overwrites only the named save fields; Returning's first run is on LinuxPlayer,
		// and so is this one.
		GameRun run = GameRun.Returning(data => data.Merge(JObject.Parse(save))).Start();
		run.Do("wait 8", "tap btn_start", "wait 14");
		return run;
	}

	static string Notice(string shown)
	{
		// Null when no notice is shown, which lets tests assert that a step produced no notice.
		return GameRun.Label(shown, "NoticePopup/root/lb_message");
	}

	static JObject ServerSave(GameRun run)
	{
		JObject store = JObject.Parse(File.ReadAllText(run.Backend));
		// SelectToken throws when the wildcard matches more than one player, so this expects
		// exactly one player in the store.
		return JObject.Parse((string)store.SelectToken("players.*.data.REAL_SAVE.value"));
	}

	[Fact]
	public void ATitleDataCouponPaysOnceAndABackendCouponPaysItsGems()
	{
		using (GameRun run = Lobby("{\"titleData\":{\"Coupon\":{\"HAPPY\":50}},\"coupons\":{\"BACK30\":[\"coupon30\"]}}"))
		{
			// The code is typed in lower case and still pays HAPPY's 50.
			run.Do("tap MenuLobby/btn_option", "tap PopupOption/btn_coupon", "type PopupCoupon/input_name happy", "tap PopupCoupon/btn_ok", "wait 1");
			string shown = run.Do("show");
			Assert.Equal("Coupon reward!", GameRun.Label(shown, "PopupRewardItem/lb_msg"));
			Assert.Equal("50", GameRun.Label(shown, "StarGemUI/gem"));
			Assert.Equal("[\"HAPPY\"]", run.Save()["use_coupon"].ToString(Newtonsoft.Json.Formatting.None));
			// Used again: asked of the backend, which does not know it.
			run.Do("wait 3", "tap PopupOption/btn_coupon", "type PopupCoupon/input_name HAPPY", "tap PopupCoupon/btn_ok", "wait 1");
			Assert.Equal("No such coupon.", Notice(run.Do("show")));
			run.Do("tap NoticePopup/root/btn_ok", "type PopupCoupon/input_name BACK30", "tap PopupCoupon/btn_ok", "wait 1");
			shown = run.Do("show");
			Assert.Equal("30", GameRun.Label(shown, "PopupRewardItem/lb_count"));
			// BACK30 maps to coupon30, which pays 30: 50 + 30 = 80.
			Assert.Equal("80", GameRun.Label(shown, "StarGemUI/gem"));
		}
	}

	[Fact]
	public void ABackendCouponOfAGemShopSkuGrantsThatPurchaseAndOneOverAThousandGemsNothing()
	{
		using (GameRun run = Lobby("{\"titleData\":{\"Coupon\":{\"HAPPY\":50}},\"coupons\":{\"PACK\":[\"gem_100\"],\"HUGE\":[\"coupon5000\"]}}"))
		{
			// HUGE maps to coupon5000, above a thousand gems, so it pays nothing and shows no
			// notice.
			run.Do("tap MenuLobby/btn_option", "tap PopupOption/btn_coupon", "type PopupCoupon/input_name HUGE", "tap PopupCoupon/btn_ok", "wait 1");
			string shown = run.Do("show");
			Assert.Equal("0", GameRun.Label(shown, "StarGemUI/gem"));
			Assert.Null(Notice(shown));
			// PACK maps to the gem_100 shop SKU and grants that purchase's 100 gems.
			run.Do("type PopupCoupon/input_name PACK", "tap PopupCoupon/btn_ok", "wait 1");
			shown = run.Do("show");
			Assert.Equal("100", GameRun.Label(shown, "PopupRewardItem/lb_count"));
			Assert.Equal("100", GameRun.Label(shown, "StarGemUI/gem"));
		}
	}

	[Fact]
	public void TheFirstNameChangeIsFreeAndShowsEverywhereAndAnotherPlayerCannotTakeTheName()
	{
		// Both devices share this folder and so one backend store, which makes the first device's
		// name visible to the second.
		string folder = NewFolder();
		using (GameRun run = Lobby(folder: folder))
		{
			run.Do("tap MenuLobby/btn_myinfo", "wait 1", "tap PopupMyInfo/btn_buy_display_name", "type PopupNameChange/input_name Alice",
				"tap PopupNameChange/btn_free", "wait 1");
			string shown = run.Do("show");
			Assert.DoesNotContain("PopupNameChange/", shown);
			Assert.Equal("Alice", GameRun.Label(shown, "MenuLobby/lb_display_name"));
			Assert.Equal("Alice", GameRun.Label(shown, "PopupMyInfo/lb_display_name"));
			Assert.Equal("0", GameRun.Label(shown, "StarGemUI/gem"));
			Assert.True((bool)run.Save()["isChangeName"]);
			Assert.Equal("Alice", (string)run.Save()["display_name"]);
			Assert.Equal("Alice", (string)JObject.Parse(File.ReadAllText(run.Backend)).SelectToken("players.*.displayName"));
		}
		// data2 gives the second device its own prefs, so it is a different player asking for the
		// same name.
		using (GameRun other = Lobby(folder: folder, data: Path.Combine(folder, "data2")))
		{
			other.Do("tap MenuLobby/btn_myinfo", "wait 1", "tap PopupMyInfo/btn_buy_display_name", "type PopupNameChange/input_name Alice",
				"tap PopupNameChange/btn_free", "wait 1");
			string shown = other.Do("show");
			Assert.Equal("This name cannot be used.", Notice(shown));
			Assert.Contains("PopupNameChange/btn_free", shown);
		}
	}

	[Fact]
	public void ALaterNameChangeCostsTenGemsAndWithTooFewOffersTheGemTab()
	{
		// isChangeName true makes the free change used, so each change costs 10 of the 15 gems.
		using (GameRun run = Player("{\"isChangeName\":true,\"gem\":15}"))
		{
			string id = (string)JObject.Parse(run.Prefs())["PlayFabId"];
			run.Do("tap MenuLobby/btn_myinfo", "wait 1", "tap PopupMyInfo/btn_buy_display_name");
			// Too short is ignored; a name holding the player's id fails.
			run.Do("type PopupNameChange/input_name Bo", "tap PopupNameChange/btn_change", "wait 1");
			Assert.Null(Notice(run.Do("show")));
			// The prefixed "x" keeps the name long enough, so the refusal comes from the id inside
			// it.
			run.Do("type PopupNameChange/input_name x" + id, "tap PopupNameChange/btn_change", "wait 1");
			Assert.Equal("This name cannot be used.", Notice(run.Do("show")));
			run.Do("tap NoticePopup/root/btn_ok", "type PopupNameChange/input_name Bobby", "tap PopupNameChange/btn_change", "wait 1");
			string shown = run.Do("show");
			Assert.Equal("Bobby", GameRun.Label(shown, "MenuLobby/lb_display_name"));
			Assert.Equal("5", GameRun.Label(shown, "StarGemUI/gem"));
			Assert.Equal(5, (int)run.Save()["gem"]);
			// 5 gems are left after Bobby, so Robert's 10 is not covered.
			run.Do("tap PopupMyInfo/btn_buy_display_name", "type PopupNameChange/input_name Robert", "tap PopupNameChange/btn_change", "wait 1");
			Assert.Equal("Not enough gems. Go to the gem shop?", Notice(run.Do("show")));
			shown = run.Do("tap NoticePopup/root/btn_yes", "wait 1", "show");
			Assert.Contains("MenuShop/tg_gem: toggle on", shown);
			Assert.DoesNotContain("Popups/", shown);
			// The refused change leaves the backend name as Bobby.
			Assert.Equal("Bobby", (string)JObject.Parse(File.ReadAllText(run.Backend)).SelectToken("players.*.displayName"));
		}
	}

	[Fact]
	public void RankingBeforeConsentOpensThePrivacyPopupWhoseAcceptSavesAndOpensTheRanking()
	{
		// A new player has not given consent, so the ranking opens the privacy popup first.
		using (GameRun run = Lobby())
		{
			string shown = run.Do("tap MenuLobby/btn_leaderboard", "wait 1", "show");
			Assert.Contains("PopupPrivacy/btn_ok", shown);
			Assert.DoesNotContain("MenuRanking/", shown);
			run.Do("tap PopupPrivacy/btn_ok", "wait 2");
			shown = run.Do("show");
			Assert.DoesNotContain("PopupPrivacy/", shown);
			Assert.Contains("MenuRanking/btn_back", shown);
			Assert.True((bool)run.Save()["isPrivacy"]);
		}
	}

	[Fact]
	public void OptionTogglesTakeEffectAndAreSavedAndTheButtonsMailOpenAndShare()
	{
		using (GameRun run = Lobby(platform: "Android"))
		{
			// The platform-linked first run offers the free name first.
			run.Do("tap PopupNameChange/btn_close", "tap MenuLobby/btn_option");
			string shown = run.Do("show");
			Assert.Equal("Ver 1", GameRun.Label(shown, "PopupOption/lb_version"));
			Assert.DoesNotContain("PopupOption/btn_reset", shown);
			Assert.DoesNotContain("PopupOption/btn_navercafe", shown);
			// All five toggles go from on to off, and the notification toggle also cancels the
			// reminders and turns push off.
			string said = run.Do("tap PopupOption/btn_music", "tap PopupOption/btn_sfx", "tap PopupOption/btn_vibration",
				"tap PopupOption/btn_notification", "tap PopupOption/btn_quality");
			Assert.Contains("Notifications cancelled", said);
			Assert.Contains("LiveOps push off", said);
			Assert.Equal(0f, (float)run.Call("AudioController", "GetCategoryVolume", "BGM"));
			Assert.Equal(0f, (float)run.Call("AudioController", "GetCategoryVolume", "SFX"));
			JObject prefs = JObject.Parse(run.Prefs());
			// Sound settings go to prefs as ints, while the other toggles go into the saved game.
			Assert.Equal(0, (int)prefs["BGM"]);
			Assert.Equal(0, (int)prefs["SFX"]);
			JObject save = run.Save();
			Assert.False((bool)save["isVibration"]);
			Assert.False((bool)save["isNotification"]);
			Assert.False((bool)save["isHighQuality"]);
			string id = (string)prefs["PlayFabId"];
			Assert.Matches("Mail to .*ID: : " + id, run.Do("tap PopupOption/btn_contact"));
			Assert.Contains("OpenURL https://www.facebook.com/", run.Do("tap PopupOption/btn_facebook"));
			// ShareText is read from this run's game assembly, so it holds this player's id.
			string share = (string)run.Call("KiwiDefines", "ShareText");
			Assert.Contains(id, share);
			Assert.Contains(share + " (image)", run.Do("tap PopupOption/btn_share", "wait 1"));
			// A second tap turns push back on.
			Assert.Contains("LiveOps push on", run.Do("tap PopupOption/btn_notification"));
		}
	}

	[Fact]
	public void OnAlphaTheResetButtonDeletesTheSaveAfterItsYesAndGoesToTheTitleAndTheVersionOpensNoAdmin()
	{
		// On the ALPHA server the save sits under ALPHA_SAVE, and ten version taps do not open the
		// admin panel there.
		using (GameRun run = Lobby(server: "ALPHA"))
		{
			run.Do("tap MenuLobby/btn_option");
			for (int i = 0; i < 10; i++)
				run.Do("tap PopupOption/btn_version");
			Assert.DoesNotContain("AdminUI/root/", run.Do("show"));
			run.Do("tap PopupOption/btn_reset");
			Assert.Equal("Delete all game data on this device?", Notice(run.Do("show")));
			Assert.Contains("ALPHA_SAVE", run.Prefs());
			Assert.Contains("scene: SceneTitle", run.Do("tap NoticePopup/root/btn_yes", "wait 3", "show"));
			run.Do("quit");
			// The save key is gone only once quit has written prefs after "yes".
			Assert.DoesNotContain("ALPHA_SAVE", run.Prefs());
		}
	}

	[Fact]
	public void KoreanRelabelsTheLobbyAndLastsToTheNextRunAndALanguageOutsideTheTableFallsBackToEnglish()
	{
		// One folder across both runs, so the chosen language is still set in the second run's
		// prefs.
		string folder = NewFolder();
		using (GameRun run = Lobby(folder: folder))
		{
			run.Do("tap MenuLobby/btn_option", "tap PopupOption/btn_language", "tap PopupLanguage/btn_Korean");
			Assert.DoesNotContain("PopupLanguage/", run.Do("show"));
			string shown;
			// The Naver cafe button shows only in Korean; it is gone again after Japanese is
			// picked.
			Assert.Contains("OpenURL http://cafe.naver.com/", run.Do("tap PopupOption/btn_navercafe"));
			shown = run.Do("tap PopupOption/btn_close", "tap MenuLobby/btn_myinfo", "wait 1", "show");
			Assert.StartsWith("[A18FCD]플레이 시간[-]", GameRun.Label(shown, "PopupMyInfo/lb_detail"));
		}
		using (GameRun run = new GameRun(folder).Start())
		{
			// Escape at the title asks to quit, already in Korean, before any tap.
			Assert.Equal("게임을 종료할까요?", Notice(run.Do("wait 8", "key Escape", "show")));
			run.Do("tap NoticePopup/root/btn_no", "tap btn_start", "wait 14");
			string shown = run.Do("tap MenuLobby/btn_shop", "wait 1", "show");
			Assert.Equal("보석은 구글 플레이 계정으로 결제됩니다.", GameRun.Label(shown, "MenuShop/lb_tip"));
			run.Do("tap MenuShop/btn_back", "wait 1", "tap MenuLobby/btn_option", "tap PopupOption/btn_language", "tap PopupLanguage/btn_Japanese");
			Assert.DoesNotContain("PopupOption/btn_navercafe", run.Do("show"));
			shown = run.Do("tap PopupOption/btn_close", "tap MenuLobby/btn_shop", "wait 1", "show");
			// Japanese is saved as chosen, but the shop tip falls back to English.
			Assert.Equal("Gems are charged to your Google Play account.", GameRun.Label(shown, "MenuShop/lb_tip"));
			Assert.Equal("Japanese", (string)JObject.Parse(run.Prefs())["GlobalOption_Language"]);
		}
	}

	[Fact]
	public void TenTapsOnTheVersionOpenTheAdminPanelWhoseButtonsWorkAndWhichStopsTheSaves()
	{
		using (GameRun run = Lobby())
		{
			run.Do("tap MenuLobby/btn_option");
			// Nine taps do nothing visible; the tenth opens the panel.
			for (int i = 0; i < 9; i++)
				run.Do("tap PopupOption/btn_version");
			Assert.DoesNotContain("AdminUI/root/", run.Do("show"));
			// Taken before the panel opens, so any save after opening would raise it.
			int version = (int)run.Save()["save_version"];
			Assert.Contains("AdminUI/root/tg_1X: toggle on", run.Do("tap PopupOption/btn_version", "show"));
			run.Do("tap AdminUI/root/tg_5X");
			Assert.Equal(5f, (float)run.Call("UnityEngine.Time", "get_timeScale"));
			run.Do("tap AdminUI/root/tg_1X");
			Assert.Equal(1f, (float)run.Call("UnityEngine.Time", "get_timeScale"));
			Assert.Equal("10,000,000", GameRun.Label(run.Do("tap AdminUI/root/btn_1000", "wait 1", "show"), "StarGemUI/star"));
			// The banner height is set directly, so "no ads" has a nonzero value to clear.
			run.Call("KiwiDefines", "set_banner_height", 50);
			run.Do("tap AdminUI/root/btn_noads");
			Assert.Equal(0, (int)run.Call("KiwiDefines", "get_banner_height"));
			run.Do("tap PopupOption/btn_music", "quit");
			Assert.Equal(version, (int)run.Save()["save_version"]);
			// The admin stars, the music toggle and quit left save_version and stars as they were,
			// so no save was written once the panel opened.
			Assert.Equal(0, (int)run.Save()["star"]);
		}
	}

	[Fact]
	public void WithoutALoginMyInfoOffersTheLoginAndItsNameButtonAsksToSignInFirst()
	{
		GameRun run = new GameRun();
		// Prefs written before Start need the data folder to exist.
		Directory.CreateDirectory(run.Data);
		// A device id the backend refuses: the login at the title fails.
		File.WriteAllText(Path.Combine(run.Data, "prefs.json"), "{\"AndroidDeviceID\": \"\"}");
		using (run.Start())
		{
			run.Do("wait 8", "tap btn_start", "wait 14", "tap MenuLobby/btn_myinfo", "wait 1");
			string shown = run.Do("show");
			Assert.Contains("PopupMyInfo/btn_login:", shown);
			Assert.DoesNotContain("PopupMyInfo/btn_copy_id", shown);
			Assert.DoesNotContain("PopupMyInfo/lb_playfab_id", shown);
			shown = run.Do("tap PopupMyInfo/btn_buy_display_name", "show");
			Assert.Equal("Please sign in first.", Notice(shown));
			Assert.DoesNotContain("PopupNameChange/", run.Do("tap NoticePopup/root/btn_ok", "show"));
		}
	}

	[Fact]
	public void MyInfoCopiesTheIdCloudSavesAndLoadsOnlyANewerServerCopyWhichTheGamesOwnSavesKeep()
	{
		string folder = NewFolder();
		using (GameRun run = Lobby(folder: folder))
		{
			string id = (string)JObject.Parse(run.Prefs())["PlayFabId"];
			run.Do("tap MenuLobby/btn_myinfo", "wait 1");
			Assert.Contains("Clipboard: " + id, run.Do("tap PopupMyInfo/btn_copy_id"));
			string shown = run.Do("show");
			Assert.Equal("Copied.", Notice(shown));
			Assert.Equal("Game ID : " + id, GameRun.Label(shown, "PopupMyInfo/lb_playfab_id"));
			Assert.DoesNotContain("PopupMyInfo/btn_login:", shown);
			// "Yes" confirms the upload; save_version then matches the store's copy, so loading
			// right away finds nothing newer.
			run.Do("tap NoticePopup/root/btn_ok", "tap PopupMyInfo/btn_save_game", "tap NoticePopup/root/btn_yes", "wait 1");
			shown = run.Do("show");
			Assert.Equal("Saved to the server.", Notice(shown));
			Assert.Equal((string)run.Save()["last_save"], GameRun.Label(shown, "PopupMyInfo/lb_savetime"));
			Assert.Equal((int)run.Save()["save_version"], (int)ServerSave(run)["save_version"]);
			run.Do("tap NoticePopup/root/btn_ok", "tap PopupMyInfo/btn_load_game");
			Assert.Equal("This is already the latest data.", Notice(run.Do("show")));
		}
		// Another device of this player saved a newer copy.
		string backend = Path.Combine(folder, "backend.json");
		JObject store = JObject.Parse(File.ReadAllText(backend));
		JToken record = store.SelectToken("players.*.data.REAL_SAVE");
		JObject newer = JObject.Parse((string)record["value"]);
		newer["save_version"] = 999;
		newer["gem"] = 77;
		newer["last_save"] = "01/01/2030 0:00:00";
		record["value"] = newer.ToString(Newtonsoft.Json.Formatting.None);
		File.WriteAllText(backend, store.ToString());
		using (GameRun run = Lobby(folder: folder))
		{
			string shown = run.Do("tap MenuLobby/btn_myinfo", "wait 1", "show");
			Assert.Equal(77, (int)ServerSave(run)["gem"]);
			Assert.Equal("01/01/2030 0:00:00", GameRun.Label(shown, "PopupMyInfo/lb_savetime"));
			// My Info shows the server copy's save time, but the local gems stay 0 until the load
			// is confirmed.
			Assert.Equal("0", GameRun.Label(shown, "StarGemUI/gem"));
			// Loading reloads the lobby scene, which closes My Info and shows the server's 77
			// gems, also written into the local save.
			run.Do("tap PopupMyInfo/btn_load_game", "tap NoticePopup/root/btn_yes", "wait 3");
			shown = run.Do("show");
			Assert.Contains("scene: SceneLobby", shown);
			Assert.DoesNotContain("PopupMyInfo/", shown);
			Assert.Equal("77", GameRun.Label(shown, "StarGemUI/gem"));
			Assert.Equal(77, (int)run.Save()["gem"]);
		}
	}
}
