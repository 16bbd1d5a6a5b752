using System.Collections.Generic;
using UnityEngine;

namespace DravaRio
{
	// An attribution/marketing tracker the SDK reports to (AdjustTracker).
	public interface IAttributionTracker
	{
		bool Initialized { get; }
		GameObject GetGameObject();
		void Initialize();
		void TrackAppLaunch();
		void TrackTutorialComplete();
		void TrackIAP(DravaRioSDK.IapTrackingTypes trackingType, double localRevAmount, string currencyIsoCode, string sku, string transactionId);
		void TrackAdEvent(DravaRioSDK.AdEventNames eventEnum, DravaRioSDK.AdTypes adType, string adLocation);
		void TrackCSEvent(DravaRioSDK.CSEventNames eventEnum, Dictionary<string, string> eventData);
		void TrackLevelProgressEvent(string levelName);
		void TrackCustomEvent(string eventName, Dictionary<string, string> eventData);
		void TrackEventWithToken(string token, string eventName, Dictionary<string, string> eventData);
	}

	// The app's keys for the services the SDK starts (Adjust app and event tokens, CRM, ads, customer support).
	[System.Serializable]
	public class DravaRioAppConfig
	{
		public string AdjustAppToken = "2fm9gkqubvpc";
		public string AdjustAppLaunchToken = "c9oq1k";
		public string AdjustTutorialComplete = "p0zn7y";
		public string AdjustIapBuy = "q5kx3d";
		public string AdjustCustomEvent = "uw8t2b";
		public string AdjustAdEvent = "h6jr4m";
		public string AdjustCSEvent = "e1lv9s";
		public string AdjustLevelProgressEvent = "t3ya8f";

		public int SwrveAppId = 4217;
		public string SwrveApiKey = "dravario-sample-swrve-key";
		public string GcmSenderId = "438126597530";

		public string AdNetworkAppKey = "7c1b2e5d";

		public string CustomerSupportApiKey = "dravario-sample-cs-key";
		public string CustomerSupportDomain = "dravario.helpdesk.example";
		public string CustomerSupportAppId = "dravario_platform_20180101";

		public bool SandboxMode = true;
	}
}
