// Stand-in for the Igaworks Android plug-in (analytics, LiveOps push, Adpopcorn offerwall): calls do nothing
// but LiveOps enableService (prints a line);
// the offerwall prints and closes on the next frame. Pending offerwall rewards are none unless a test adds one
// with the test-only AddPendingReward(rewardKey, quantity); getClientPendingRewardItems reports each through
// OnGetRewardInfo, didGiveRewardItem removes it and answers through OnDidGiveRewardItemRequestResult.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public enum Gender
		{
			MALE
		}

		// campaign key, campaign name, quantity, cv (the reward's id), reward key
		public static Action<string, string, string, string, string> OnGetRewardInfo;
		public static Action<bool, string> OnDidGiveRewardItemRequestResult;
		public static Action OnClosedOfferwallPage;

		private class PendingReward
		{
			public string campaignKey;
			public string campaignName;
			public int quantity;
			public string cv;
			public string rewardKey;
		}

		private static List<PendingReward> pending = new List<PendingReward>();
		private static int nextReward = 1;

		// Test-only: the offerwall server holds a reward of this key and quantity for the player.
		public static void AddPendingReward(string rewardKey, int quantity)
		{
			int n = nextReward++;
			pending.Add(new PendingReward { campaignKey = "campaign" + n, campaignName = "Campaign " + n, quantity = quantity, cv = "cv" + n, rewardKey = rewardKey });
		}

		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void startApplication() { }
			public static void startSession() { }
			public static void endSession() { }
			public static void setUserId(string userId) { }
			public static void setClientRewardEventListener() { }

			public static void getClientPendingRewardItems()
			{
				List<PendingReward> rewards = new List<PendingReward>(pending);
				Engine.Post(() =>
				{
					foreach (PendingReward r in rewards)
					{
						foreach (Action<string, string, string, string, string> h in PluginHandlers.Alive(OnGetRewardInfo))
							h(r.campaignKey, r.campaignName, r.quantity.ToString(), r.cv, r.rewardKey);
					}
				});
			}

			public static void didGiveRewardItem(string cv, string rewardKey)
			{
				bool found = pending.RemoveAll(r => r.cv == cv && r.rewardKey == rewardKey) > 0;
				Engine.Post(() =>
				{
					foreach (Action<bool, string> h in PluginHandlers.Alive(OnDidGiveRewardItemRequestResult))
						h(found, found ? "success" : "no such reward");
				});
			}
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name) { }
			public static void retention(string name) { }
			public static void setAge(int age) { }
			public static void setGender(Gender gender) { }
		}

		public static class LiveOps
		{
			public static void initialize() { }
			public static void pause() { }
			public static void resume() { }
			public static void enableService(bool enable) { Debug.Log("LiveOps push " + (enable ? "on" : "off")); }
			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color) { }
			public static void setTargetingData(string key, string value) { }
		}

		public static class Adpopcorn
		{
			public static void setAdpopcornOfferwallEventListener() { }

			public static void openOfferwall()
			{
				Debug.Log("Offerwall opened");
				Engine.Post(() =>
				{
					foreach (Action h in PluginHandlers.Alive(OnClosedOfferwallPage))
						h();
				});
			}
		}
	}
}
