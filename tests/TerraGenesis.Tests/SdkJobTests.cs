using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DravaRio;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace TerraGenesis.Tests
{
	// The DravaRio sample app's jobs, run through SampleRunner and DravaRioSDK as the player joins them, and the SDK rules they rest on.
	public class SdkJobTests : PlayerTest
	{
		string StartSample()
		{
			Start("Sample");
			Do("wait 1");
			return Screen();
		}

		[Fact]
		public void StartingTheSdkRegistersTheDeviceAndReportsFullyStarted()
		{
			string screen = StartSample();
			Assert.Contains("SDK version: " + TPSDKVersion.version, screen);
			Assert.Contains("Registration message: Device registered", screen);
			Assert.Contains("all systems go", screen);
			Assert.Contains("Attribution changed", screen);
			Assert.False(string.IsNullOrEmpty(DravaRioSDK.Instance.Tpdid));
		}

		[Fact]
		public void SettingThePlayerIdUnlocksTheNavAndProfilePropertiesPersist()
		{
			StartSample();
			Assert.Contains("EventTracking [disabled]", Screen());
			Do("call OnSetPlayerIdBtn");
			Assert.DoesNotContain("EventTracking [disabled]", Screen());
			Assert.Contains("Setting User ID as: " + DravaRioSDK.Instance.Tpdid, Screen());

			Do("call OnProfileCustomAllianceNameBtn", "call OnSetFirstNameBtn");
			Assert.Contains("alliance_name", PlayerPrefs.GetString("tp.player.profile.custom"));
			Assert.Contains("John", PlayerPrefs.GetString("tp.player.profile.known"));
			Do("call OnProfileRemoveCustomAllianceNameBtn");
			Assert.DoesNotContain("alliance_name", PlayerPrefs.GetString("tp.player.profile.custom"));

			// A new session reads the persisted profile back.
			EngineLoop.Reset();
			PlayerProperties reloaded = new PlayerProperties();
			reloaded.LoadPersistedPlayerProperties();
			Assert.Equal("John", reloaded.knownProperties[PlayerProperties.KnownProperties.FirstName]);
			Assert.Equal("hockey, yo", reloaded.customProperties["favorite_sport"]);
		}

		[Fact]
		public void AdsRunThroughToTheReward()
		{
			StartSample();
			Do("call OnAdsRewardedShowBtn", "wait 2");
			Assert.Contains("[Ads] Rewarded video ad event, placement: SampleTest, reward: 5 cards", Screen());
			Assert.Contains("[Ads] Rewarded video ad closed", Screen());
			Do("call OnAdsInterstitialShowBtn");
			Assert.Contains("[Ads] Interstitial ad not available", Screen());
			Do("call OnAdsInterstitialLoadBtn", "wait 0.2", "call OnAdsInterstitialShowBtn", "wait 2");
			Assert.Contains("[Ads] Interstitial ad successfully shown", Screen());
			Assert.Contains("[Ads] Interstitial ad closed", Screen());
			Assert.True(DravaRioSDK.Instance.RewardedAdReady);
		}

		[Fact]
		public void PurchasesAnswerUnpaid()
		{
			StartSample();
			Do("call OnPurchasingInitializeBtn", "wait 0.2", "call OnPurchasingListProductsBtn");
			Assert.Contains("[Purchasing] Initialization successful!", Screen());
			Assert.Contains("storeSpecificId: apples_10", Screen());
			Do("call OnPurchasingBuy10ApplesBtn", "wait 0.2", "call OnPurchasingBuyPackBtn", "wait 0.2");
			Assert.Contains("Failed to purchase apples_10 with reason: PaymentDeclined", Screen());
			Assert.Contains("Failed to purchase pack with reason: PaymentDeclined", Screen());
			Assert.Empty(StandInStore.OwnedProducts);
		}

		[Fact]
		public void CustomerSupportAndAlertsAnswer()
		{
			StartSample();
			Do("call OnCsShowFaqBtn", "wait 2", "call OnCsGetNotificationCountBtn", "wait 0.2");
			Assert.Contains("Customer support session started", Screen());
			Assert.Contains("Customer support session ended", Screen());
			Assert.Contains("You have 0 new notifications", Screen());
			Do("call OnShowNativeAlertBtn", "tap Yes");
			Assert.Contains("[Native] Native Alert response: Yes", Screen());
			Do("call OnLocalNotifInFiveSecondsBtn", "wait 6");
			Assert.Contains("title:Awesome title 5", Screen());
		}

		[Fact]
		public void TheDeviceAnswersTheAppsInfoAndEventsCarryIt()
		{
			string screen = StartSample();
			string androidId = SystemInfo.deviceUniqueIdentifier.Substring(0, 16);
			Assert.Contains("Bundle ID: " + Application.identifier + "\\n", screen);
			Assert.Contains("Version: " + Application.version + "\\n", screen);
			Assert.Contains("Build number: 10000\\n", screen); // 1.0
			Assert.Contains("Android ID: : " + androidId, screen);

			Do("call OnTrackingFtueCompletedBtn");
			Dictionary<string, string> sent = com.adjust.sdk.Adjust.TrackedEvents.Last().callbackParameters;
			Assert.Equal("tutorial_complete", sent["evtname"]);
			Assert.Equal((Application.version, "10000", androidId), (sent["app_version"], sent["app_version_build"], sent["andi"]));
		}

		[Fact]
		public void PlayerPropertiesSavedInOneLaunchAreThereAtTheNext()
		{
			StartSample();
			Do("call OnProfileCustomAllianceNameBtn", "call OnTrackSuccessIapBtn", "wait 2");
			string epochDiff = DravaRioSDK.PlayerProperties.customProperties["epoch_diff"];

			EngineLoop.Reset(); // the app closes; the next launch on the same install, offline, so the server clock can't renew epoch_diff
			Application.internetReachability = NetworkReachability.NotReachable;
			try { StartSample(); } finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
			Dictionary<string, string> loaded = DravaRioSDK.PlayerProperties.customProperties;
			Assert.Equal("4LLiaNcE n4m3", loaded["alliance_name"]);
			Assert.Equal(epochDiff, loaded["epoch_diff"]);
			Assert.Equal("Organic", loaded["attribution_network"]);
			Do("call OnTrackSuccessIapBtn");
			Assert.Equal("3.98", loaded["local_spend"]);
		}

		[Fact]
		public void CrmMessagesPushAndResourcesFromThePlayerReachTheApp()
		{
			StartSample();
			Do("call OnClearLogBtn", "message terra://colony/open?planet=Mars&colony=Olympus", "message not a url");
			string log = Screen().Replace("\\n", "\n");
			Assert.Contains("preferredAction: Pause, reason: InAppMessage\n[CRM] Received action from in-game message:\nterra://colony/open?planet=Mars&colony=Olympus\n[CRM] In-game action has data:\n - planet:Mars\n - colony:Olympus\n\n[CRM] App state change triggered. preferredAction: Resume", log);
			Assert.Single(Regex.Matches(log, "Received action from in-game message"));

			Do("call OnClearLogBtn", "push received level=12 gift=gems", "push opened campaign=spring");
			Assert.Contains("Received push notification:\\n - level:12\\n - gift:gems\\n\\n[CRM] Opened push notification:\\n - campaign:spring", Screen());

			Do("call OnGetResourceAttributeBtn", "resource languinis_test_1 level_max_time=90", "call OnGetResourceAttributeBtn", "call OnGetAllResourcesBtn");
			Assert.Contains("languinis_test_1': 50\\n[CRM] Resources changed\\n[CRM] Retreived 'level_max_time' value of 'languinis_test_1': 90\\n[CRM] Resource available:\\n - languinis_test_1\\n -- level_max_time:90", Screen());
		}

		[Fact]
		public void LocalSpendCountsOnlyPaidPurchasesAndTagsPayersAndWhales()
		{
			StartSample();
			Do("call OnTrackFailedIapBtn");
			Assert.Equal(0f, TPLocalData.LocalSpendAmount);
			Assert.DoesNotContain("local_payer", DravaRioSDK.CustomerSupportTags);
			Do("call OnTrackSuccessIapBtn");
			Assert.Equal(1.99f, TPLocalData.LocalSpendAmount, 3);
			Assert.Contains("local_payer", DravaRioSDK.CustomerSupportTags);
			DravaRioSDK.Instance.TrackIAP(DravaRioSDK.IapTrackingTypes.Success, 99.0, "USD", "sku", "r", "t", "p", null, null);
			Assert.Contains("local_whale", DravaRioSDK.CustomerSupportTags);
			Assert.Equal("100.99", DravaRioSDK.PlayerProperties.customProperties["local_spend"]);
		}

		[Fact]
		public void DeepLinksParseSchemeRouteAndProps()
		{
			TPDeepLink link = new TPDeepLink(false, "https://app.adj.st/x?adj_deeplink=mygame%3A%2F%2Fshop%2Fitem%3Fid%3D5%26flag");
			Assert.Equal("mygame", link.Scheme);
			Assert.Equal("shop/item", link.Route);
			Assert.Equal("5", link.Props["id"]);
			Assert.Equal("", link.Props["flag"]);
			Assert.False(link.IsDeferred);
		}

		[Fact]
		public void ReceiptsAreCachedThenFlushedToTheBackend()
		{
			StartSample();
			DravaRioSDK.Instance.UploadReceipt("22222-333333-444444", "receipt data", false);
			string cacheFile = System.IO.Path.Combine(DataPath, "DravaRio", "receipt.cache");
			Assert.Contains("22222-333333-444444", System.IO.File.ReadAllText(cacheFile));
			Do("wait 0.2");
			Assert.Contains(Services.DravaRioBackend.Receipts, r => r.Key == "22222-333333-444444");
			Assert.DoesNotContain("22222-333333-444444", System.IO.File.ReadAllText(cacheFile));
		}

		[Fact]
		public void SceneTwoAndBackRestartsTheSampleOnTheRunningSdk()
		{
			StartSample();
			Do("call OnLoadSceneBtn", "wait 0.2");
			Assert.Equal("SceneTwo", ActiveScene());
			Do("call OnLoadMainSceneBtn", "wait 0.2");
			Assert.Equal("Sample", ActiveScene());
			Assert.Contains("all systems go", Screen());
		}
	}
}
