// Stand-in for the ad mediation network the DravaRio SDK shows ads through (rewarded video, interstitial, offerwall; an
// IronSource-style SDK with availability/open/start/end/reward/close events). No ad server is reachable here: after Init an
// ad is available; a shown ad "plays" for AdLengthSeconds of game time and runs its events through to the reward and close,
// as the real network does when the user watches to the end. No event fires by itself beyond what a call starts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
	public static class AdNetwork
	{
		public const int ErrorNotInitialised = 508;
		public const int ErrorNoAdsToShow = 509;
		public const int ErrorShowInProgress = 520;

		// Game time a shown ad plays before it ends.
		public static float AdLengthSeconds = 1f;

		public static string AppKey { get; private set; }
		public static string UserId { get; private set; }
		public static bool Initialised { get; private set; }
		public static bool Showing { get; private set; }
		public static bool InterstitialLoaded { get; private set; }
		public static readonly List<string> ShownPlacements = new List<string>();

		public static event Action<bool> RewardedVideoAvailabilityChanged;
		public static event Action RewardedVideoOpened, RewardedVideoStarted, RewardedVideoEnded, RewardedVideoClosed;
		public static event Action<string> RewardedVideoRewarded;          // placement name
		public static event Action<int, string> RewardedVideoShowFailed;

		public static event Action InterstitialReady, InterstitialOpened, InterstitialShowSucceeded, InterstitialClicked, InterstitialClosed;
		public static event Action<int, string> InterstitialLoadFailed, InterstitialShowFailed;

		public static event Action<bool> OfferwallAvailable;
		public static event Action OfferwallOpened, OfferwallClosed;
		public static event Action<int, string> OfferwallShowFailed, OfferwallCreditsFailed;
		public static event Action<Dictionary<string, object>> OfferwallCredited;

		static AdNetwork()
		{
			StandInRunner.Stopped += () => { Showing = false; InterstitialLoaded = false; };
		}

		public static void Init(string appKey, string userId)
		{
			AppKey = appKey;
			UserId = userId;
			if (Initialised)
				return;
			Initialised = true;
			Debug.Log("[AdNetwork] Initialised with app key " + appKey);
			StandInRunner.Schedule(0f, () =>
			{
				if (RewardedVideoAvailabilityChanged != null) RewardedVideoAvailabilityChanged(IsRewardedVideoAvailable());
				if (OfferwallAvailable != null) OfferwallAvailable(IsOfferwallAvailable());
			});
		}

		public static bool IsRewardedVideoAvailable() { return Initialised && !Showing; }

		public static bool IsInterstitialReady() { return Initialised && InterstitialLoaded && !Showing; }

		public static bool IsOfferwallAvailable() { return Initialised && !Showing; }

		public static void ShowRewardedVideo(string placementName)
		{
			if (!IsRewardedVideoAvailable())
			{
				int code = Initialised ? ErrorShowInProgress : ErrorNotInitialised;
				if (RewardedVideoShowFailed != null) RewardedVideoShowFailed(code, Initialised ? "Show in progress" : "Not initialised");
				return;
			}
			Showing = true;
			ShownPlacements.Add(placementName);
			Debug.Log("[AdNetwork] Playing rewarded video, placement " + placementName);
			if (RewardedVideoAvailabilityChanged != null) RewardedVideoAvailabilityChanged(false);
			if (RewardedVideoOpened != null) RewardedVideoOpened();
			if (RewardedVideoStarted != null) RewardedVideoStarted();
			StandInRunner.Schedule(AdLengthSeconds, () =>
			{
				Showing = false;
				if (RewardedVideoEnded != null) RewardedVideoEnded();
				if (RewardedVideoRewarded != null) RewardedVideoRewarded(placementName);
				if (RewardedVideoClosed != null) RewardedVideoClosed();
				if (RewardedVideoAvailabilityChanged != null) RewardedVideoAvailabilityChanged(IsRewardedVideoAvailable());
			});
		}

		public static void LoadInterstitial()
		{
			if (!Initialised)
			{
				if (InterstitialLoadFailed != null) InterstitialLoadFailed(ErrorNotInitialised, "Not initialised");
				return;
			}
			StandInRunner.Schedule(0f, () =>
			{
				InterstitialLoaded = true;
				if (InterstitialReady != null) InterstitialReady();
			});
		}

		public static void ShowInterstitial(string placementName)
		{
			if (!IsInterstitialReady())
			{
				if (InterstitialShowFailed != null) InterstitialShowFailed(ErrorNoAdsToShow, "No ads to show");
				return;
			}
			Showing = true;
			InterstitialLoaded = false;
			ShownPlacements.Add(placementName);
			Debug.Log("[AdNetwork] Showing interstitial, placement " + placementName);
			if (InterstitialOpened != null) InterstitialOpened();
			if (InterstitialShowSucceeded != null) InterstitialShowSucceeded();
			StandInRunner.Schedule(AdLengthSeconds, () =>
			{
				Showing = false;
				if (InterstitialClosed != null) InterstitialClosed();
			});
		}

		public static void ShowOfferwall()
		{
			if (!IsOfferwallAvailable())
			{
				if (OfferwallShowFailed != null) OfferwallShowFailed(ErrorNoAdsToShow, "Offerwall not available");
				return;
			}
			Showing = true;
			Debug.Log("[AdNetwork] Showing offerwall");
			if (OfferwallOpened != null) OfferwallOpened();
			// The user leaves the wall without completing an offer: nothing is credited.
			StandInRunner.Schedule(AdLengthSeconds, () =>
			{
				Showing = false;
				if (OfferwallClosed != null) OfferwallClosed();
			});
		}
	}
}
