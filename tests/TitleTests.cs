/*
 * Checks the start of the game: the title screen, the back key, sign-in on each platform and a
 * save edited outside the game. Each test drives a GameRun with scripted commands such as "wait",
 * "tap", "key" and "show". It then checks the shown screen, the run's saved prefs or the backend
 * file. Two runs on the same folder stand for a player coming back on the same device.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TitleTests
{
	static string PlayFabId(GameRun run)
	{
		// Pulls the id out of the prefs dump with a regex. If no PlayFabId entry is present,
		// Groups[1].Value is the empty string rather than an error, which is why callers assert it
		// is not "".
		return Regex.Match(run.Prefs(), "\"PlayFabId\": \"(\\w+)\"").Groups[1].Value;
	}

	[Fact]
	public void DesktopStartCreatesThePlayerAndALaterRunLogsTheSamePlayerIn()
	{
		string folder;
		string id;
		using (GameRun run = new GameRun().Start())
		{
			folder = run.Folder;
			// Right after the start tap, before the six-second wait, only the loading overlay is
			// expected.
			Assert.Contains("LoadingUI/root: sprite loading", run.Do("wait 8", "tap btn_start", "show"));
			string shown = run.Do("wait 6", "show");
			Assert.True(shown.Contains("scene: SceneLobby"), shown);
			// The developer secret key is the server's: the client logs in without setting one.
			Assembly game = run.Call("PlayFabManager", "get_Instance").GetType().Assembly;
			// Stubs is loaded through the game's own load context, so the static field read here
			// is the one the game sees and not a separate copy loaded into the test's context.
			Type settings = AssemblyLoadContext.GetLoadContext(game).LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("PlayFab.PlayFabSettings");
			Assert.Null(settings.GetField("DeveloperSecretKey").GetValue(null));
			run.Do("quit");
			// Read after "quit", so the id comes from the prefs written at the end of the run.
			id = PlayFabId(run);
			Assert.NotEqual("", id);
			Assert.Contains("\"" + id + "\"", File.ReadAllText(run.Backend));
		}
		using (GameRun run = new GameRun(folder).Start())
		{
			Assert.Contains("scene: SceneLobby", run.Do("wait 8", "tap btn_start", "wait 6", "show"));
			run.Do("quit");
			Assert.Equal(id, PlayFabId(run));
			// Exactly one "created" entry in the backend shows that the second run logged into the
			// existing player instead of creating a new one.
			Assert.Single(Regex.Matches(File.ReadAllText(run.Backend), "\"created\""));
		}
	}

	[Fact]
	public void BackKeyAsksOnceOnTheTitleNoGoesOnAndYesQuitsFromTheLobby()
	{
		using (GameRun run = new GameRun().Start())
		{
			run.Do("wait 8");
			// Escape is pressed twice in a row, so the check covers a box opened by the first
			// press while the second arrives.
			string asked = run.Do("key Escape", "key Escape", "show");
			Assert.Contains("NoticePopup/root/lb_message: label \"Quit the game?\"", asked);
			// The second back key, pressed while the box is up, queued nothing behind it.
			string after = run.Do("tap NoticePopup/root/btn_no", "show");
			Assert.DoesNotContain("Quit the game", after);
			Assert.Contains("SceneTitle/root/btn_start", after);
			Assert.Contains("scene: SceneLobby", run.Do("tap btn_start", "wait 20", "show"));
			Assert.Contains("Quit the game?", run.Do("key Escape", "show"));
			string quit = run.Do("tap btn_yes", "show");
			// After "yes" the dump lists no scene at all, which is how a quit is seen.
			Assert.DoesNotContain("scene:", quit);
		}
	}

	[Fact]
	public void BackKeyDoesNothingWhileTheSceneLoads()
	{
		using (GameRun run = new GameRun().Start())
		{
			// Two frames after the splash the title is still loading behind the overlay.
			Assert.DoesNotContain("SceneTitle/root", run.Do("wait 3.02", "show"));
			string shown = run.Do("key Escape", "wait 5", "show");
			Assert.Contains("SceneTitle/root/btn_start", shown);
			Assert.DoesNotContain("Quit the game", shown);
		}
	}

	[Fact]
	public void AndroidDeniedAccountsPermissionWarnsAndAsksAgainThenSignsInWithGoogle()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do("wait 8");
			// Only the next permission request is refused, so the retry after the warning
			// succeeds.
			run.Call("PermissionsManager", "DenyNextRequest");
			string denied = run.Do("tap btn_start", "wait 1", "show");
			Assert.Contains("SceneTitle/root/btn_start", denied);
			Assert.Contains("NoticePopup/root/lb_message: label \"Without the account permission", denied);
			string shown = run.Do("tap btn_ok", "wait 6", "show");
			Assert.Contains("Google Play signed in", shown);
			Assert.True(shown.Contains("scene: SceneLobby"), shown);
			run.Do("quit");
			Assert.Contains("\"" + PlayFabId(run) + "\"", File.ReadAllText(run.Backend));
			// The Google sign-in leaves a "google:" id in the backend next to the player.
			Assert.Contains("google:", File.ReadAllText(run.Backend));
		}
	}

	[Fact]
	public void AndroidFailedGoogleSignInFallsBackToTheDeviceLogin()
	{
		using (GameRun run = new GameRun().Start("Android"))
		{
			run.Do("wait 8");
			run.Call("GooglePlayConnection", "FailNextConnect");
			string shown = run.Do("tap btn_start", "wait 6", "show");
			Assert.Contains("Google Play sign-in failed", shown);
			Assert.True(shown.Contains("scene: SceneLobby"), shown);
			run.Do("quit");
			// With Google failing, the backend holds an "android:" device id and no "google:" one.
			Assert.Contains("\"android:", File.ReadAllText(run.Backend));
			Assert.DoesNotContain("google:", File.ReadAllText(run.Backend));
		}
	}

	[Fact]
	public void IPhoneStartLogsInWithGameCenterBeforeTheLoadingTimeOut()
	{
		using (GameRun run = new GameRun().Start("IPhonePlayer"))
		{
			string shown = run.Do("wait 8", "tap btn_start", "wait 5", "show");
			Assert.Contains("Game Center signed in", shown);
			Assert.True(shown.Contains("scene: SceneLobby"), shown);
			run.Do("quit");
			Assert.Contains("\"gamecenter:G:", File.ReadAllText(run.Backend));
			Assert.Contains("\"" + PlayFabId(run) + "\"", File.ReadAllText(run.Backend));
		}
	}

	[Fact]
	public void ASaveEditedOutsideTheGameMarksThePlayerAndGoesBackToTheTitle()
	{
		// The run is built from a save but not started, so its prefs file can be changed on disk
		// before the game reads it.
		GameRun run = GameRun.Returning(save => { });
		string path = Path.Combine(run.Data, "prefs.json");
		JObject prefs = JObject.Parse(File.ReadAllText(path));
		// Only the gem count changes, to 5000. The save is written back as a compact JSON string
		// under REAL_SAVE, matching how the prefs hold it.
		JObject edited = run.Save();
		edited["gem"] = 5000;
		prefs["REAL_SAVE"] = edited.ToString(Newtonsoft.Json.Formatting.None);
		File.WriteAllText(path, prefs.ToString());
		using (run.Start())
		{
			// The game loads, detects the edit and returns to the title instead of staying in the
			// lobby.
			Assert.Contains("scene: SceneTitle", run.Do("wait 8", "tap btn_start", "wait 14", "show"));
			Assert.True((bool)run.Call("KiwiDefines", "get_is_hacking"));
			run.Do("quit");
			Assert.Contains("\"Hacking\": 1", run.Prefs());
			// The pattern has a backslash before the quote because the save sits in the backend as
			// an escaped JSON string. Its absence means the edited gem count was never uploaded.
			Assert.DoesNotContain("gem\\\":5000", File.ReadAllText(run.Backend));
		}
	}
}
