// Stand-in for the Adjust Unity SDK (com.adjust.sdk) and the Adjust Purchase SDK (com.adjust.sdk.purchase): Adjust's
// servers are not reachable here. The stand-in keeps what the app hands it (config, tracked events, in Adjust.TrackedEvents)
// and prints each event; attribution is answered as Adjust answers an install no campaign brought in ("Organic"), once per
// install; purchase verification asks the billing stand-in whether it issued the purchase token.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment { Sandbox, Production }

	public enum AdjustLogLevel { Verbose = 1, Debug, Info, Warn, Error, Assert, Suppress }

	public class AdjustConfig
	{
		public string appToken;
		public AdjustEnvironment environment;
		public AdjustLogLevel logLevel = AdjustLogLevel.Info;
		public bool eventBufferingEnabled;
		public Action<AdjustSessionFailure> sessionFailureDelegate;
		public Action<AdjustEventFailure> eventFailureDelegate;
		public Action<AdjustAttribution> attributionChangedDelegate;
		public Action<string> deferredDeeplinkDelegate;

		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
		public void setEventBufferingEnabled(bool enabled) { eventBufferingEnabled = enabled; }
		public void setSessionFailureDelegate(Action<AdjustSessionFailure> d, string sceneName = "Adjust") { sessionFailureDelegate = d; }
		public void setEventFailureDelegate(Action<AdjustEventFailure> d, string sceneName = "Adjust") { eventFailureDelegate = d; }
		public void setAttributionChangedDelegate(Action<AdjustAttribution> d, string sceneName = "Adjust") { attributionChangedDelegate = d; }
		public void setDeferredDeeplinkDelegate(Action<string> d, string sceneName = "Adjust") { deferredDeeplinkDelegate = d; }
	}

	public class AdjustEvent
	{
		public string eventToken;
		public double? revenue;
		public string currency;
		public string transactionId;
		// Adjust keeps callback parameters as a map on the device: a repeated key keeps the last value.
		public Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void addCallbackParameter(string key, string value) { callbackParameters[key] = value; }

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}

		public void setTransactionId(string transactionId) { this.transactionId = transactionId; }

		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, string> kv in callbackParameters)
				parts.Add(kv.Key + "=" + kv.Value);
			string rev = revenue.HasValue ? string.Format(" revenue={0} {1}", revenue.Value, currency) : "";
			return string.Format("token={0}{1} [{2}]", eventToken, rev, string.Join(", ", parts.ToArray()));
		}
	}

	public class AdjustAttribution
	{
		public string trackerToken;
		public string trackerName;
		public string network;
		public string campaign;
		public string adgroup;
		public string creative;
		public string clickLabel;
		public string adid;
	}

	public class AdjustSessionFailure
	{
		public string Adid;
		public string Message;
		public string Timestamp;
		public bool WillRetry;
		public Dictionary<string, object> JsonResponse;

		public string GetJsonResponse()
		{
			return JsonResponse == null ? null : SwrveUnityMiniJSON.Json.Serialize(JsonResponse);
		}
	}

	public class AdjustEventFailure : AdjustSessionFailure
	{
		public string EventToken;
	}

	public static class Adjust
	{
		private const string AttributionPrefsKey = "adjust.standin.attribution_sent";

		public static AdjustConfig Config { get; private set; }
		public static readonly List<AdjustEvent> TrackedEvents = new List<AdjustEvent>();

		public static void start(AdjustConfig adjustConfig)
		{
			if (adjustConfig == null || string.IsNullOrEmpty(adjustConfig.appToken))
			{
				Debug.LogError("[Adjust] Missing app token: Adjust not started");
				return;
			}
			Config = adjustConfig;
			Debug.Log(string.Format("[Adjust] Started: app token {0}, environment {1}", adjustConfig.appToken, adjustConfig.environment));

			// First session of this install: the backend answers with the install's attribution.
			if (PlayerPrefs.GetInt(AttributionPrefsKey, 0) == 0 && adjustConfig.attributionChangedDelegate != null)
			{
				PlayerPrefs.SetInt(AttributionPrefsKey, 1);
				Action<AdjustAttribution> deliver = adjustConfig.attributionChangedDelegate;
				Services.StandInRunner.Schedule(0f, () => deliver(new AdjustAttribution {
					trackerName = "Organic", network = "Organic", campaign = "", adgroup = "", creative = "", clickLabel = "",
					trackerToken = adjustConfig.appToken, adid = Guid.NewGuid().ToString("N") }));
			}
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			if (Config == null)
			{
				Debug.LogError("[Adjust] Adjust not started: event dropped");
				return;
			}
			if (adjustEvent == null || string.IsNullOrEmpty(adjustEvent.eventToken))
			{
				Debug.LogError("[Adjust] Event without token dropped");
				if (adjustEvent != null && Config.eventFailureDelegate != null)
					Config.eventFailureDelegate(new AdjustEventFailure { Message = "Event token missing", EventToken = adjustEvent.eventToken,
						Timestamp = DateTime.UtcNow.ToString("o"), WillRetry = false });
				return;
			}
			TrackedEvents.Add(adjustEvent);
			Debug.Log("[Adjust] trackEvent " + adjustEvent);
		}

		public static void getGoogleAdId(Action<string> onDeviceIdsRead)
		{
			// As the Adjust SDK off Android: the Google advertising id is not available.
			Debug.Log("[Adjust] Google Play Advertising ID is only supported for Android platform.");
		}
	}
}

namespace com.adjust.sdk.purchase
{
	public enum ADJPEnvironment { Sandbox, Production }

	public enum ADJPLogLevel { Verbose = 1, Debug, Info, Warn, Error, Assert }

	public enum ADJPVerificationState { ADJPVerificationStatePassed, ADJPVerificationStateFailed, ADJPVerificationStateUnknown, ADJPVerificationStateNotVerified }

	public class ADJPConfig
	{
		public string appToken;
		public ADJPEnvironment environment;
		public ADJPLogLevel logLevel = ADJPLogLevel.Info;

		public ADJPConfig(string appToken, ADJPEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void SetLogLevel(ADJPLogLevel logLevel) { this.logLevel = logLevel; }
	}

	public class ADJPVerificationInfo
	{
		public ADJPVerificationState VerificationState;
		public int StatusCode;
		public string Message;
	}

	public static class AdjustPurchase
	{
		public static ADJPConfig Config { get; private set; }

		public static void Init(ADJPConfig config)
		{
			Config = config;
			Debug.Log("[AdjustPurchase] Initialised, environment " + config.environment);
		}

		// Asks the store (the billing stand-in) whether it issued this purchase token for this sku.
		public static void VerifyPurchaseAndroid(string itemSku, string itemToken, string developerPayload, Action<ADJPVerificationInfo> callback)
		{
			ADJPVerificationInfo info = new ADJPVerificationInfo();
			if (Config == null)
			{
				info.VerificationState = ADJPVerificationState.ADJPVerificationStateNotVerified;
				info.Message = "Adjust Purchase SDK not initialised";
			}
			else if (UnityEngine.Purchasing.StandInStore.IsIssuedToken(itemSku, itemToken))
			{
				info.VerificationState = ADJPVerificationState.ADJPVerificationStatePassed;
				info.StatusCode = 200;
				info.Message = "Purchase verified";
			}
			else
			{
				info.VerificationState = ADJPVerificationState.ADJPVerificationStateFailed;
				info.StatusCode = 406;
				info.Message = "Purchase token not issued by the store";
			}
			if (callback != null)
				Services.StandInRunner.Schedule(0f, () => callback(info));
		}
	}
}
