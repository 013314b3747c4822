// The phone paths on the plug-in stand-ins (Android, and iOS where named): store, ads, offerwall, reminders,
// achievements, share and mail.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

public class PhoneTests
{
	// The instance behind a static Instance property of the game or a stand-in.
	static object Instance(GameRun run, string type)
	{
		// Goes through GameRun.Call with the static getter's name, so the type is resolved inside
		// the running game rather than in this test assembly.
		return run.Call(type, "get_Instance");
	}

	static object Invoke(object target, string method, params object[] args)
	{
		// Searches public and non-public instance methods by name only. A missing name gives null
		// and a NullReferenceException, and an overloaded name makes GetMethod throw
		// AmbiguousMatchException.
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
	}

	// From the title of a new player to the lobby, and on to the gem tab of the shop.
	static readonly string[] ToLobby = { "wait 8", "tap btn_start", "wait 12", "tap PopupNameChange/btn_close", "wait 1" };
	/// <summary>
	/// The collection expression spreads ToLobby first, so the shop path repeats the lobby steps
	/// and only adds the shop tap and a two-second wait.
	/// </summary>
	static readonly string[] ToGemShop = [.. ToLobby, "tap StarGemUI/btn_shop", "wait 2"];

	static int Gems(GameRun run)
	{
		// The regex captures the digits inside the quoted label of StarGemUI/gem in the "show"
		// dump. If that label is missing, the group is empty and int.Parse throws FormatException.
		return int.Parse(Regex.Match(run.Do("show"), "StarGemUI/gem: label \"(\\d+)\"").Groups[1].Value);
	}

	// The store's key pair; the game checks signatures against its public half.
	static RSA StoreKey(GameRun run)
	{
		// A fresh 2048-bit key on every call, so no two runs share a signing key.
		RSA rsa = RSA.Create(2048);
		object settings = Instance(run, "AndroidNativeSettings");
		// Only the public half goes into the settings, as base64 SubjectPublicKeyInfo. The
		// returned RSA keeps the private half, which the purchase helpers use to sign.
		settings.GetType().GetField("base64EncodedPublicKey").SetValue(settings, Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()));
		return rsa;
	}

	static GameRun WithTitleData(string titleData)
	{
		// Folder and backend file are made before Start, so the game finds the title data on its
		// first read.
		GameRun run = new GameRun();
		Directory.CreateDirectory(run.Folder);
		// The argument is pasted in without escaping, so it must itself be valid JSON.
		File.WriteAllText(run.Backend, "{\"titleData\":" + titleData + "}");
		return run;
	}

	// Sets a field of this device's UserData.Instance (ObscuredInt and the like by their implicit conversion).
	static void SetUser(GameRun run, string field, object value)
	{
		object user = run.Call("UserData", "get_Instance");
		FieldInfo f = user.GetType().GetField(field);
		// Converts only when the value is not already of the field's type. For example, an int 5
		// for an ObscuredInt field goes through op_Implicit(int). A type with no such operator
		// makes GetMethod return null and the Invoke throw.
		if (!f.FieldType.IsInstanceOfType(value))
			value = f.FieldType.GetMethod("op_Implicit", new[] { value.GetType() }).Invoke(null, new[] { value });
		f.SetValue(user, value);
	}

	// A component of the active GameObject of that name.
	static object Component(GameRun run, string name, string type)
	{
		object go = run.Call("UnityEngine.GameObject", "Find", name);
		// The type is searched first in GameObject's assembly, then in the assembly that holds
		// Kiwi_Common's type, since a component may come from either.
		Type t = go.GetType().Assembly.GetType(type) ?? Instance(run, "Kiwi_Common").GetType().Assembly.GetType(type);
		return go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { t });
	}

	static object Member(object target, string name)
	{
		FieldInfo f = target.GetType().GetField(name);
		// Public fields are tried first, then public properties, so Unity members such as
		// activeSelf can be read too. A name that is neither throws NullReferenceException.
		return f != null ? f.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
	}

	// A player back on this device after setting up the first run's profile.
	static GameRun Returning(GameRun first)
	{
		string folder = first.Folder;
		// The folder is read before Dispose, so the next run reuses the first run's saved data.
		// The new run always starts as Android.
		first.Dispose();
		return new GameRun(folder).Start("Android");
	}

	static int Count(string text, string part)
	{
		// Regex.Escape makes the part match as plain text, and matches never overlap.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void GemShopShowsStorePricesAndGrantsOnlyWhatIsPaid()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do(ToGemShop);
			string shop = run.Do("show");
			// The buy row shows the price given by the store's product, here $4.99.
			Assert.Contains("sv_gem/gem2/lb_cash: label \"$4.99\"", shop);
			Assert.DoesNotContain("gem2/btn_complete", shop);

			// The store answers unpaid: nothing granted, the loading overlay gone.
			Assert.Contains("Purchase cancelled gem_550", run.Do("tap gem2/btn_buy", "wait 1"));
			Assert.Equal(0, Gems(run));
			Assert.False((bool)run.Call("LoadingUI", "get_isActive"));

			RSA key = StoreKey(run);
			// Arms only the next purchase to be paid and signed with this key, which is why it is
			// called again before the second buy.
			run.Call("AndroidInAppPurchaseManager", "PayNextPurchase", key);
			Assert.Contains("Purchase consumed gem_550", run.Do("tap gem2/btn_buy", "wait 1"));
			Assert.Equal(550, Gems(run));

			run.Call("AndroidInAppPurchaseManager", "PayNextPurchase", key);
			string banner = run.Do("tap gem5/btn_buy", "wait 1", "show");
			// The gem5 row grants no gems: paying for it destroys the banner and swaps the buy
			// button for a completed mark.
			Assert.Contains("Banner 1 destroyed", banner);
			Assert.Contains("gem5/btn_complete:", banner);
			Assert.DoesNotContain("gem5/btn_buy:", banner);
			Assert.Equal(550, Gems(run));

			// The like row opens its page and grants its gems once.
			Assert.Contains("OpenURL https://www.facebook.com/", run.Do("tap gem6/btn_buy", "wait 1"));
			// The like row adds 10 gems, taking 550 to 560.
			Assert.Equal(560, Gems(run));
			// The button is gone after the first tap, so a second tap finds nothing and the count
			// stays at 560.
			Assert.Contains("no such object", run.Do("tap gem6/btn_buy"));
			Assert.Equal(560, Gems(run));
		}
	}

	[Fact]
	public void RestoreGrantsAnOwnedPurchaseOnceAndOnlyWithAValidSignature()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do(ToGemShop);
			// The key is set before any owned purchase exists, so the restore checks signatures
			// against this key's public half.
			RSA key = StoreKey(run);

			// The returned purchase is kept so the very same signed record can be delivered again
			// below.
			object purchase = run.Call("AndroidInAppPurchaseManager", "AddOwnedPurchase", "gem_100", key);
			Assert.Contains("Purchase consumed gem_100", run.Do("tap btn_restore", "wait 1"));
			Assert.Equal(100, Gems(run));

			// The store delivers the same signature again: a notice, no second grant.
			object client = run.Call("AndroidInAppPurchaseManager", "get_Client");
			object inventory = client.GetType().GetProperty("Inventory").GetValue(client);
			((IList)inventory.GetType().GetField("Purchases").GetValue(inventory)).Add(purchase);
			Assert.Contains("This purchase was already received.", run.Do("tap btn_restore", "wait 1", "show"));
			Assert.Equal(100, Gems(run));

			// Signed by another key: neither granted nor consumed.
			run.Call("AndroidInAppPurchaseManager", "AddOwnedPurchase", "gem_550", RSA.Create(2048));
			Assert.DoesNotContain("Purchase consumed", run.Do("tap btn_restore", "wait 1"));
			Assert.Equal(100, Gems(run));
		}
	}

	[Fact]
	public void LobbyBannerShowsFromFairyLevelFiveUnlessItsRemovalWasBought()
	{
		// Not in a using block, because Returning disposes this run.
		GameRun first = new GameRun().Start("Android");
		// A new player is below fairy level 5, so the first lobby shows no banner.
		Assert.DoesNotContain("Banner 1 shown", first.Do(ToLobby));
		SetUser(first, "fairyLevel", 5);
		GameRun second = Returning(first);
		// The returning player has a name already, so the name popup step of ToLobby is left out.
		string lobby = second.Do("wait 8", "tap btn_start", "wait 12");
		Assert.Contains("Banner 1 refreshed", lobby);
		Assert.Contains("Banner 1 shown", lobby);
		// With a banner shown, the height is 100 and the anchor is shifted down by the same
		// amount, to -100 on y.
		Assert.Equal(100, (int)second.Call("KiwiDefines", "get_banner_height"));
		Assert.Equal(-100f, (float)Member(Member(Component(second, "BannerAnchor", "UIAnchor"), "pixelOffset"), "y"));
		Assert.True((bool)Member(Member(Component(second, "BannerPos", "BannerPos"), "bg"), "activeSelf"));

		SetUser(second, "isNoBanner", true);
		using (GameRun run = Returning(second))
		{
			Assert.DoesNotContain("Banner 1 shown", run.Do("wait 8", "tap btn_start", "wait 12"));
			// With the removal bought, the height drops to 0 and the banner background stays
			// hidden.
			Assert.Equal(0, (int)run.Call("KiwiDefines", "get_banner_height"));
			Assert.False((bool)Member(Member(Component(run, "BannerPos", "BannerPos"), "bg"), "activeSelf"));

			// A newer cloud copy without the removal is loaded: the lobby refreshes a new banner, not the destroyed one.
			JObject store = JObject.Parse(File.ReadAllText(run.Backend));
			// The wildcard finds the REAL_SAVE record under whichever player id the backend holds.
			// Its value is a JSON string, so it is parsed, edited and serialized back compactly.
			JToken record = store.SelectToken("players.*.data.REAL_SAVE");
			JObject newer = JObject.Parse((string)record["value"]);
			newer["isNoBanner"] = false;
			newer["fairyLevel"] = 5;
			// A higher save_version and a later last_save make this copy newer than the one on the
			// device, so loading it brings back fairyLevel 5 without the removal.
			newer["save_version"] = 999;
			newer["last_save"] = "01/01/2030 0:00:00";
			record["value"] = newer.ToString(Newtonsoft.Json.Formatting.None);
			File.WriteAllText(run.Backend, store.ToString());
			string load = run.Do("tap MenuLobby/btn_myinfo", "wait 1", "tap PopupMyInfo/btn_load_game", "tap NoticePopup/root/btn_yes", "wait 3");
			// After the load, the info popup is closed.
			Assert.DoesNotContain("PopupMyInfo/", run.Do("show"));
			Assert.DoesNotContain("Banner 1 refreshed", load);
		}
	}

	[Fact]
	public void LuckyPickShowsAnInterstitialAboutOneTimeInThreeToPlayersWhoNeverBought()
	{
		GameRun first = new GameRun().Start("Android");
		first.Do(ToLobby);
		SetUser(first, "isLuckyTime", true);
		using (GameRun run = Returning(first))
		{
			run.Do("wait 8", "tap btn_start", "wait 12");
			string opened = "";
			// 30 opens at one chance in three would give about 10 ads. The range 4 to 17 leaves
			// room for random draws.
			for (int i = 0; i < 30; i++)
				opened += run.Do("tap LuckyBoxUI/btn_giftbox", "wait 0.2", "tap PopupLuckyPick/btn_close", "wait 0.2");
			Assert.DoesNotContain("no such object", opened);
			Assert.InRange(Count(opened, "Interstitial ad shown"), 4, 17);

			// Set in the running game, so the next 10 opens happen for a player who has bought.
			SetUser(run, "isPurchase", true);
			opened = "";
			for (int i = 0; i < 10; i++)
				opened += run.Do("tap LuckyBoxUI/btn_giftbox", "wait 0.2", "tap PopupLuckyPick/btn_close", "wait 0.2");
			Assert.Equal(0, Count(opened, "Interstitial ad shown"));
			Assert.DoesNotContain("no such object", opened);
		}
	}

	// A seed whose first UnityEngine.Random.Range(0, 3) draw is 0 (or is not).
	static int SeedDrawingZero(bool zero)
	{
		int seed = 1;
		// Counts up from seed 1 until a System.Random seeded with it gives a first Next(0, 3)
		// result that matches the requested case.
		while ((new System.Random(seed).Next(0, 3) == 0) != zero)
			seed++;
		return seed;
	}

	[Fact]
	public void GameResultSharesTheScreenAndLeavesWithAnInterstitialWhenTheDrawSaysSo()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do(ToLobby);
			// Plays one stage: closes the guide, taps left and waits 60 seconds for the result
			// popup.
			run.Do("tap MenuLobby/btn_start", "wait 8", "tap popupGameGuide/root/btn_close", "wait 5", "tap btn_left", "wait 60");
			object result = Component(run, "popupGameResult", "PopupGameResult");
			string shared = run.Do("tap popupGameResult/root/btn_share");
			// Storage permission is requested as soon as share is tapped, before the image appears
			// a second later.
			Assert.Contains("Permissions requested: WRITE_EXTERNAL_STORAGE", shared);
			// The logo is visible while the capture is pending.
			Assert.True((bool)Member(Member(result, "go_fastar"), "activeSelf"));
			Assert.Contains("(image)", run.Do("wait 1"));
			// SharePhotoComplete hides the logo shown for the capture.
			Assert.False((bool)Member(Member(result, "go_fastar"), "activeSelf"));

			// Seeds Unity's generator, so the next Range(0, 3) draw made by the OK button is 0,
			// the case that shows an interstitial.
			run.Call("UnityEngine.Random", "InitState", SeedDrawingZero(true));
			Assert.Contains("Interstitial ad shown", run.Do("tap popupGameResult/root/btn_ok", "wait 1"));
		}
	}

	[Fact]
	public void RewardedVideoSkipsNetworksThatAreNotReadyAndAnswersFalseWhenNoneIs()
	{
		// No platform is given, so this runs as desktop.
		using (GameRun run = new GameRun().Start())
		{
			run.Do("wait 8");
			object common = Instance(run, "Kiwi_Common");
			bool? answer = null;
			// The answer stays null until PlayVideo reports back, so an unanswered call fails both
			// asserts.
			Action<bool> caller = finished => answer = finished;

			// Unity Ads has no app id for a desktop, so it is never ready there: the next in the order plays.
			run.Call("ServerData", "SetVideo", "{\"kind\":[\"UnityAds\",\"AppLovin\",\"AdColony\"]}");
			// The output length is noted first, so only text produced by this video request is
			// checked.
			int from = run.Output.Length;
			Invoke(common, "PlayVideo", caller);
			run.Do("wait 1");
			string shown = run.Output.Substring(from);
			Assert.Contains("AppLovin rewarded video shown", shown);
			// Once one network plays, the later entries in the list are not tried.
			Assert.DoesNotContain("AdColony video shown", shown);
			Assert.True(answer);

			answer = null;
			run.Call("ServerData", "SetVideo", "{\"kind\":[\"UnityAds\"]}");
			Invoke(common, "PlayVideo", caller);
			// No wait here: when no listed network is ready, the false answer comes back during
			// the call.
			Assert.False(answer);
		}
	}

	[Fact]
	public void FreeGemsComeFromTheOfferwallOncePerRewardKey()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do(ToGemShop);
			Assert.Contains("MenuShop/btn_freegem", run.Do("show"));
			// Queues a reward under key reward-1 for 30 gems, to be found when the offerwall is
			// opened.
			run.Call("IgaworksUnityAOS.IgaworksUnityPluginAOS", "AddPendingReward", "reward-1", 30);
			Assert.Contains("Offerwall opened", run.Do("tap MenuShop/btn_freegem", "wait 2"));
			Assert.Contains("PopupRewardItem/lb_msg: label \"Free gems!\"", run.Do("show"));
			Assert.Equal(30, Gems(run));

			// The same reward key again (found on resume): not granted twice, but still marked given.
			run.Call("IgaworksUnityAOS.IgaworksUnityPluginAOS", "AddPendingReward", "reward-1", 30);
			// Pausing and resuming makes the game look for rewards again, and it finds the
			// duplicate key.
			run.Do("wait 3", "pause", "resume", "wait 2");
			Assert.Equal(30, Gems(run));
			Type plugin = run.Call("AndroidInAppPurchaseManager", "get_Client").GetType().Assembly.GetType("IgaworksUnityAOS.IgaworksUnityPluginAOS");
			// The list is empty, so the duplicate was taken off the queue even though no gems were
			// added.
			Assert.Empty((IList)plugin.GetField("pending", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		}
	}

	[Fact]
	public void RemindersFollowTheRankTimerTheUnusedCouponAndTheNotificationOptionOnIOS()
	{
		// The title data lists two coupons, HAPPY and LOVE.
		using (GameRun run = WithTitleData("{\"Coupon\":{\"HAPPY\":10,\"LOVE\":10}}").Start("IPhonePlayer"))
		{
			run.Do(ToLobby);
			SetUser(run, "rank_reward_remain_time", 100f);
			((IList)run.Call("UserData", "get_Instance").GetType().GetField("use_coupon").GetValue(run.Call("UserData", "get_Instance"))).Add("HAPPY");
			string paused = run.Do("pause");
			// The rank reminder fires after the remaining 100 seconds. The coupon reminder waits
			// 86400 seconds, one day.
			Assert.Contains("Notification scheduled 2 The ranking reward is ready. in 100s", paused);
			Assert.Contains("Notification scheduled 3 Use the coupon LOVE for a gift! in 86400s", paused);
			Assert.DoesNotContain("Notification scheduled 4", paused);
			run.Do("resume");

			// Notifications turned off in the options: nothing is scheduled.
			run.Do("tap MenuLobby/btn_option", "wait 1", "tap PopupOption/btn_notification", "wait 1");
			Assert.DoesNotContain("Notification scheduled", run.Do("pause"));
		}
	}

	[Fact]
	public void GooglePlayAchievementsUnlockOnceWhenTheirThresholdIsMet()
	{
		GameRun first = new GameRun().Start("Android");
		first.Do(ToLobby);
		// Values chosen so achievements 01, 03, 04 and 17 meet their thresholds while 12 and 18 do
		// not.
		SetUser(first, "bestcombo", 100);
		SetUser(first, "world_level", 3);
		using (GameRun run = Returning(first))
		{
			run.Do("wait 8", "tap btn_start", "wait 12");
			// Opening the friends refreshes the achievements again.
			run.Do("tap MenuLobby/btn_friends", "wait 1", "tap PopupPrivacy/btn_ok", "wait 2", "tap MenuFriends/btn_back", "wait 1");
			foreach (string id in new[] { "01", "03", "04", "17" })
				Assert.Equal(1, Count(run.Output, "Achievement unlocked ACHIEVEMENT_ID_" + id));
			foreach (string id in new[] { "12", "18" })
				Assert.DoesNotContain("Achievement unlocked ACHIEVEMENT_ID_" + id, run.Output);
			string list = run.Do("tap MenuLobby/btn_achievement");
			Assert.Contains("Google Play achievements UI", list);
			Assert.DoesNotContain("Game Center", list);
		}
	}

	[Fact]
	public void OnIOSAchievementsGoToGameCenterOnly()
	{
		using (GameRun run = new GameRun().Start("IPhonePlayer"))
		{
			run.Do(ToLobby);
			string list = run.Do("tap MenuLobby/btn_achievement", "wait 1");
			Assert.Contains("Game Center achievements UI", list);
			Assert.DoesNotContain("Google Play", list);
		}
	}

	[Fact]
	public void ShareAsksForStorageFirstAndMailCarriesTheDeviceDetails()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do(ToLobby);
			run.Do("tap MenuLobby/btn_option", "wait 1");
			string shared = run.Do("tap PopupOption/btn_share", "wait 1");
			int asked = shared.IndexOf("Permissions requested: WRITE_EXTERNAL_STORAGE");
			// The permission request must appear at or after index 0 and no later than the share
			// text. If either text is missing, IndexOf returns -1 and the range check fails.
			Assert.InRange(asked, 0, shared.IndexOf("Share: Star Fairy Play with me! My ID is "));
			Assert.Contains("(image)", shared);
			// The ID at the end must be 16 upper-case hex digits.
			Assert.Matches("Mail to gamehelp@mail.example: \\[Star Fairy\\] \\[Locale : English, Version : 1, OS : Android, ID: : [0-9A-F]{16}\\]", run.Do("tap PopupOption/btn_contact"));
		}
	}
}
