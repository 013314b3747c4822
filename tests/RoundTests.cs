// A round in the game scene, reached as a user does: title -> lobby -> Start -> SceneGame.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RoundTests
{
	// A player whose saved data has the given fields (set in the prefs between two runs), taken into a round after
	// the lobby commands given; backend, if given, edits the backend store (its JSON and this player's id) before.
	static GameRun Player(string save, Action<JObject, string> backend = null, params string[] inLobby)
	{
		// Returning plays a first run from the title to the lobby and quits; this lambda then
		// copies each field of save over that run's saved data before the second run starts.
		GameRun run = GameRun.Returning(data =>
		{
			foreach (JProperty field in JObject.Parse(save).Properties())
				data[field.Name] = field.Value;
			// The version is raised by 10 on top of the copied fields, so the edited save carries
			// a higher save_version than the one the first run wrote.
			data["save_version"] = (int)data["save_version"] + 10;
		}, backend).Start();
		// Same title-to-lobby steps as the first run, with a 12 s wait instead of 14.
		run.Do("wait 8", "tap btn_start", "wait 12");
		// With no lobby commands given, inLobby is an empty array, so nothing runs and nothing
		// prints.
		run.Do(inLobby);
		run.Do("tap MenuLobby/btn_start", "wait 8");
		return run;
	}

	/// <summary>
	/// Reads the value printed after "slider" for the element whose path ends with path:
	/// "…/slider_timer: slider 0.75" gives 0.75. It returns -1 when the slider is not shown.
	/// Invariant culture keeps the '.' a decimal point whatever the machine's locale.
	/// </summary>
	static float Slider(string shown, string path)
	{
		Match m = Regex.Match(shown, "/" + Regex.Escape(path) + ": slider ([0-9.]+)");
		return m.Success ? float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : -1;
	}

	[Fact]
	public void FirstRoundOpensTheGuideWhoseCloseStartsTheRound()
	{
		// A new device, so the first round opens the game guide before any note can be pressed.
		using (GameRun run = new GameRun().Start())
		{
			run.Do("wait 8", "tap btn_start", "wait 12", "tap MenuLobby/btn_start", "wait 8");
			string shown = run.Do("show");
			Assert.True(shown.Contains("popupGameGuide/root/btn_close"), shown);
			Assert.Contains("music: INGAME1", shown);
			// 0.5 is the heal with no pet, artifact or friend; the later tests measure their
			// bonuses against it.
			Assert.Equal("0.5", GameRun.Label(shown, "lb_heal"));
			// Closing the guide and one press starts the round; with no gems and no bonuses, 12 s
			// later its time has run out and the result is up.
			run.Do("tap btn_close", "tap btn_left", "wait 12");
			Assert.Contains("popupGameResult/root/btn_ok", run.Do("show"));
		}
	}

	[Fact]
	public void APressTakesThatSidesFrontNote()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"fairyLevel\":2}"))
		{
			Assert.DoesNotContain("popup", run.Do("show"));
			string[] presses = { "tap btn_left", "tap btn_right", "key LeftArrow", "key RightArrow" };
			// combo and score keep the values from the previous press, so each press is checked
			// against the one before.
			int combo = 0, score = 0, hits = 0, stuns = 0;
			// Three passes over the four inputs: each button and each arrow key is used three
			// times.
			for (int i = 0; i < 12; i++)
			{
				string pressed = run.Do(presses[i % 4]);
				string shown = run.Do("show");
				// Null when the combo label is not on screen, which is how a broken combo shows.
				string lb_combo = GameRun.Label(shown, "comboUI/root/lb_combo");
				if (lb_combo != null)
				{
					// A star: the combo goes on and the score grows by the fairy level.
					Assert.Equal(combo + 1, int.Parse(lb_combo));
					hits++;
				}
				else
				{
					// A cloud or poison breaks the combo; a cloud stuns the buttons: the next press takes nothing.
					Assert.True(pressed.Contains("Vibrate"), pressed);
					if (shown.Contains("cloudTimerUI/slider"))
					{
						// A press during the stun does not vibrate and does not bring the combo
						// back.
						Assert.DoesNotContain("Vibrate", run.Do("tap btn_left"));
						Assert.Null(GameRun.Label(run.Do("show"), "comboUI/root/lb_combo"));
						stuns++;
					}
				}
				// The score is read only 0.7 s after the press.
				run.Do("wait 0.7");
				int now = int.Parse(GameRun.Label(run.Do("show"), "num_score"));
				// fairyLevel is 2, so a star at score 10 reads 12, while a cloud or poison leaves
				// it at 10.
				Assert.Equal(lb_combo != null ? score + 2 : score, now);
				combo = lb_combo == null ? 0 : int.Parse(lb_combo);
				score = now;
			}
			// Start seeded the rolls with 0, so the notes are the same on every run, and this
			// run's notes must include both stars and clouds.
			Assert.True(hits > 0 && stuns > 0, hits + " " + stuns);
		}
	}

	[Fact]
	public void GameOverCreditsTheScoreShowsItOnTheResultAndOkReturnsToTheLobby()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"fairyLevel\":3,\"item_x5\":1,\"isPrivacy\":true}"))
		{
			// Uses the single x5 item in stock; the save checked below shows it spent.
			run.Do("tap tg_x5", "tap btn_start");
			int stars = 0;
			// At fairy level 3 each star adds 3, so score / 3 counts the stars; the loop stops at
			// the first one.
			for (int i = 0; i < 8 && stars == 0; i++)
			{
				run.Do(i % 2 == 0 ? "tap btn_left" : "tap btn_right", "wait 0.7");
				stars = int.Parse(GameRun.Label(run.Do("show"), "num_score")) / 3;
			}
			Assert.Equal(1, stars);
			// No gems, so no rebirth offer: the time runs out into the result.
			run.Do("wait 25");
			string shown = run.Do("show");
			// (1 star x level 3) x 5 + top combo 1 x level 3
			Assert.Equal("18", GameRun.Label(shown, "popupGameResult/root/scoreN"));
			Assert.Equal("(Total combo 1 X Level 3)", GameRun.Label(shown, "lb_bonus"));
			JObject save = run.Save();
			Assert.Equal(18, (long)save["star"]);
			// world_exp was 100 before the round and now holds 100 + 18.
			Assert.Equal(118, (long)save["world_exp"]);
			Assert.Equal(18, (long)save["bestscore"]);
			Assert.Equal(1, (int)save["bestcombo"]);
			Assert.Equal(0, (int)save["item_x5"]);
			Assert.True((bool)save["isLuckyTime"]);
			Assert.Matches("\"TopScore\":\\s*18", File.ReadAllText(run.Backend));
			Assert.Contains("Share: ", run.Do("tap btn_share", "wait 1"));
			run.Do("tap btn_ok", "wait 10");
			Assert.Contains("scene: SceneLobby", run.Do("show"));
		}
	}

	[Fact]
	public void PauseStopsGameTimeUntilContinueAndQuitEndsTheRound()
	{
		using (GameRun run = Player("{\"world_exp\":100}"))
		{
			// A returning player gets no guide, so the first press starts the round; after 2 s of
			// play the pause is opened.
			run.Do("tap btn_left", "wait 2", "tap btn_pause");
			string paused = run.Do("show");
			Assert.Contains("popupPause/root/btn_continue", paused);
			run.Do("wait 20");
			// 20 s spent paused must leave the timer slider exactly where the pause left it.
			Assert.Equal(Slider(paused, "slider_timer"), Slider(run.Do("show"), "slider_timer"));
			// Sent to the background and back, the open pause popup stays and the time stays stopped.
			string back = run.Do("pause", "resume", "wait 2", "show");
			Assert.Contains("popupPause/root/btn_continue", back);
			Assert.Equal(Slider(paused, "slider_timer"), Slider(back, "slider_timer"));
			run.Do("tap btn_continue", "wait 2");
			string resumed = run.Do("show");
			Assert.DoesNotContain("popupPause", resumed);
			// Once play continues, the 2 s of play drain the timer below the paused value.
			Assert.True(Slider(resumed, "slider_timer") < Slider(paused, "slider_timer"));
			run.Do("key Escape");
			Assert.Contains("popupPause", run.Do("show"));
			// Even after a second Escape and a trip to the background, the pause popup is still
			// shown.
			run.Do("key Escape", "pause", "resume");
			Assert.Contains("popupPause", run.Do("show"));
			// The pause that replaced the guide leaves nothing behind: the back key after it pauses again.
			run.Do("tap btn_continue", "tap btn_guide", "pause", "resume", "tap btn_continue", "key Escape");
			Assert.Contains("popupPause", run.Do("show"));
			run.Do("tap btn_quit", "wait 2");
			Assert.Contains("popupGameResult/root/btn_ok", run.Do("show"));
		}
	}

	[Fact]
	public void RebirthSpendsGemsDoublesThePriceAndRefillsTheTimerInFever()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"gem\":2}"))
		{
			// The round starts with half of 20 s, so after 12 s the time is out and 2 gems allow a
			// rebirth offer.
			run.Do("tap btn_left", "wait 12");
			string offer = run.Do("show");
			// lb_gem is the price, 1 gem, and lb_timer the offer's countdown.
			Assert.Equal("1", GameRun.Label(offer, "lb_gem"));
			Assert.NotNull(GameRun.Label(offer, "lb_timer"));
			run.Do("tap btn_buy", "wait 1");
			string reborn = run.Do("show");
			Assert.Equal(1, (int)run.Save()["gem"]);
			Assert.Equal(1f, Slider(reborn, "slider_timer"));
			// "slder_fever" is the path as the game prints it.
			Assert.True(Slider(reborn, "slder_fever") > 0.5f);
			// 20 s more: 5 s of fever that does not drain, then 20 s of time; 1 gem is less than the price 2.
			run.Do("wait 24");
			Assert.DoesNotContain("popupGameResult", run.Do("show"));
			run.Do("wait 3");
			string over = run.Do("show");
			// The rebirth offer is skipped because the 1 gem left is less than the doubled price.
			Assert.DoesNotContain("popupRebirth", over);
			Assert.Contains("popupGameResult/root/btn_ok", over);
		}
	}

	[Fact]
	public void TheRebirthCountRunningOutIsGameOver()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"gem\":5}"))
		{
			// The offer is left untouched: after 5 s its countdown ends the round and no gem is
			// spent.
			run.Do("tap btn_left", "wait 12");
			Assert.Contains("popupRebirth", run.Do("show"));
			run.Do("wait 5");
			string over = run.Do("show");
			Assert.DoesNotContain("popupRebirth", over);
			Assert.Contains("popupGameResult/root/btn_ok", over);
			Assert.Equal(5, (int)run.Save()["gem"]);
		}
	}

	static int Number(string shown, string path)
	{
		// Drops thousands separators: "1,234" becomes 1234.
		return int.Parse(GameRun.Label(shown, path).Replace(",", ""));
	}

	// Runs a quarter second at a time until the shown screen contains text; returns that screen.
	static string WaitFor(GameRun run, string text, int seconds)
	{
		// seconds × 4 quarter-second steps, so 150 gives up to 600 steps; the result is null when
		// the text never appears.
		for (int i = 0; i < seconds * 4; i++)
		{
			string shown = run.Do("wait 0.25", "show");
			if (shown.Contains(text))
				return shown;
		}
		return null;
	}

	[Fact]
	public void ItemSelectStartsFromTheLastChoiceAndStockAndItsAutoCountdownStartsTheRound()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"item_x5\":2,\"item_auto\":2}"))
		{
			// There is no booster in stock, so tapping its toggle leaves it off.
			string select = run.Do("tap tg_booster", "show");
			Assert.Contains("tg_x5: toggle off", select);
			Assert.Contains("tg_auto: toggle off", select);
			Assert.Contains("tg_booster: toggle off", select);
			// The first item select shows no auto-start countdown; only the select after an auto
			// round shows one.
			Assert.DoesNotContain("autoTimer", select);
			run.Do("tap tg_x5", "tap tg_auto", "tap btn_start", "wait 2");
			string playing = run.Do("show");
			Assert.Contains("gameMain/iconX5", playing);
			Assert.Contains("iconAuto/tg_auto: toggle on", playing);
			// Auto plays the notes by itself: 2 s into the round the combo is between 8 and 11.
			Assert.InRange(Number(playing, "lb_combo"), 8, 11);
			// The auto round ends, its result closes itself, the lobby starts the next round.
			string next = WaitFor(run, "popupItemSelect", 150);
			Assert.NotNull(next);
			// The next select starts from the last choice, and both toggles are still on while
			// stock remains.
			Assert.Contains("tg_x5: toggle on", next);
			Assert.Contains("tg_auto: toggle on", next);
			Assert.Contains("autoTimer/slider_timer", next);
			JObject save = run.Save();
			// Each round used one of each item: 2 became 1.
			Assert.Equal(1, (int)save["item_x5"]);
			Assert.Equal(1, (int)save["item_auto"]);
			// No tap: within 6 s the countdown starts the second round by itself.
			run.Do("wait 6");
			string second = run.Do("show");
			Assert.DoesNotContain("popupItemSelect", second);
			Assert.Contains("iconAuto/tg_auto: toggle on", second);
		}
	}

	[Fact]
	public void TheBoosterPlaysAtTripleSpeedUntilCombo100AndFeverStopsTheTimer()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"item_booster\":1}"))
		{
			run.Do("tap tg_booster", "tap btn_start", "wait 3");
			int combo = Number(run.Do("show"), "lb_combo");
			// Triple speed runs the combo to between 40 and 47 in 3 s.
			Assert.InRange(combo, 40, 47);
			// A press while the booster plays leaves the combo unchanged.
			Assert.Equal(combo, Number(run.Do("tap btn_left", "show"), "lb_combo"));
			string fever = run.Do("wait 5", "show");
			Assert.Equal("100", GameRun.Label(fever, "lb_combo"));
			Assert.Contains("note_fever", fever);
			Assert.DoesNotContain("note_cloud", fever);
			string later = run.Do("wait 2", "show");
			Assert.Equal("100", GameRun.Label(later, "lb_combo"));
			// In fever the timer slider does not move over 2 s.
			Assert.Equal(Slider(fever, "slider_timer"), Slider(later, "slider_timer"));
			// Past the booster, a press takes a note again: 100 becomes 101.
			Assert.Equal("101", GameRun.Label(run.Do("tap btn_left", "show"), "lb_combo"));
		}
	}

	[Fact]
	public void PetsAndArtifactsStrengthenTheHealAndSpeedUpAuto()
	{
		// Pet2 +34% and A02 +50% of the 0.5 heal; A09 plays auto every 0.1 s, Pet3 runs it 1.68 times as fast (about 33 in 2 s);
		// A04 and A05 bring double stars and time bonuses.
		using (GameRun run = Player("{\"world_exp\":100,\"item_auto\":1,\"pet2Level\":30,\"pet3Level\":30,\"artifactList\":["
			+ "{\"kind\":1,\"level\":1,\"isEquip\":true},{\"kind\":8,\"level\":1,\"isEquip\":true},"
			+ "{\"kind\":3,\"level\":1,\"isEquip\":true},{\"kind\":4,\"level\":1,\"isEquip\":true}]}"))
		{
			string shown = run.Do("tap tg_auto", "tap btn_start", "wait 2", "show");
			// 0.5 × (1 + 0.34 + 0.50) = 0.92.
			Assert.Equal("0.92", GameRun.Label(shown, "lb_heal"));
			Assert.Contains("artifact_A02: sprite artifact_02-1", shown);
			// 0.1 s / 1.68 ≈ 0.06 s a note, so 2 s gives about 33; the range allows for frame
			// timing.
			Assert.InRange(Number(shown, "lb_combo"), 32, 35);
			Assert.NotNull(WaitFor(run, "note_doublestar", 20));
			Assert.NotNull(WaitFor(run, "note_timebonus", 20));
		}
	}

	[Fact]
	public void Pet1LengthensTheRoundsTime()
	{
		// 20 s + 34%: the round starts with half of 26.8 s.
		using (GameRun run = Player("{\"world_exp\":100,\"pet1Level\":30}"))
		{
			// 26.8 s / 2 = 13.4 s: at 12 s the round is still on, and by 15 s it is over.
			run.Do("tap btn_left", "wait 12");
			Assert.DoesNotContain("popupGameResult", run.Do("show"));
			run.Do("wait 3");
			Assert.Contains("popupGameResult", run.Do("show"));
		}
	}

	[Fact]
	public void FriendsStrengthenTheHeal()
	{
		// Adds two players to the backend store, each listing this player as a friend and listed
		// back in this player's friends.
		Action<JObject, string> twoFriends = (store, me) =>
		{
			JObject players = (JObject)store["players"];
			foreach (string friend in new[] { "00000000000000F1", "00000000000000F2" })
			{
				players[friend] = new JObject { ["displayName"] = friend, ["friends"] = new JObject { [me] = new JArray() } };
				players[me]["friends"][friend] = new JArray();
			}
		};
		// The friends screen is opened and closed in the lobby before the round starts.
		using (GameRun run = Player("{\"world_exp\":100}", twoFriends, "tap MenuLobby/btn_friends", "wait 3", "key Escape", "wait 2"))
			Assert.Equal("0.51", GameRun.Label(run.Do("show"), "lb_heal"));
	}

	[Fact]
	public void A07RebirthsFreeOnceAndA08AndPet4RaiseTheResult()
	{
		using (GameRun run = Player("{\"world_exp\":100,\"item_x5\":1,\"item_auto\":1,\"pet4Level\":30,"
			+ "\"artifactList\":[{\"kind\":6,\"level\":1,\"isEquip\":true},{\"kind\":7,\"level\":1,\"isEquip\":true}]}"))
		{
			run.Do("tap tg_x5", "tap tg_auto", "tap btn_start");
			// The "\n" makes the match exact, so a slider value such as 0.5 does not count as 0.
			string timeUp = WaitFor(run, "slider_timer_danger: slider 0\n", 150);
			Assert.NotNull(timeUp);
			string reborn = run.Do("wait 0.6", "show");
			// 0.6 s later the time is full again and no rebirth popup opened: A07's free rebirth.
			Assert.DoesNotContain("popupRebirth", reborn);
			Assert.Equal(1f, Slider(reborn, "slider_timer"));
			string result = WaitFor(run, "popupGameResult", 150);
			Assert.NotNull(result);
			result = run.Do("wait 4", "show");
			// Auto takes every note: the total is the top combo N; N x 7 + N + 34% of N.
			int n = int.Parse(Regex.Match(GameRun.Label(result, "lb_bonus"), "[0-9]+").Value);
			Assert.Contains("34%", GameRun.Label(result, "lb_bonus"));
			// For a top combo of n = 10: 7 × 10 + 10 + (int)(10 × 0.34f) = 70 + 10 + 3 = 83.
			long score = 7L * n + n + (int)(n * 0.34f);
			Assert.Equal(score, Number(result, "scoreN"));
			Assert.Equal(score, (long)run.Save()["star"]);
		}
	}
}
