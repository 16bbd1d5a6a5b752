using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using com.adjust.sdk;
using com.adjust.sdk.purchase;
using SwrveUnity;
using SwrveUnity.ResourceManager;
using Services;

namespace DravaRio
{
	// The DravaRio SDK: one persistent object that starts and ties together device info, the player profile, server time,
	// attribution (Adjust), CRM (Swrve: events, user properties, resources, in-app messages, push), receipts, deep links,
	// device registration, ads, customer support and purchasing.
	public class DravaRioSDK : MonoBehaviour
	{
		public enum ConnectedNetworks
		{
			Facebook,
			GameCenter,
			GooglePlay
		}

		public enum IapStoreActions
		{
			Open,
			Close
		}

		public enum IapTrackingTypes
		{
			VerificationFailed,
			Success,
			SuccessAutoDetermineTestMode
		}

		public enum StateChangeActions
		{
			Resume,
			Pause
		}

		public enum StateChangeReasons
		{
			InAppMessage
		}

		public enum AdEventNames
		{
			Show,
			ShowFailed,
			Reward,
			Close,
			Click
		}

		public enum AdTypes
		{
			RewardedVideo,
			Interstitial,
			Offerwall
		}

		public enum CSEventNames
		{
			Prepare,
			Show,
			SessionBegan,
			SessionEnded
		}

		public enum AppRatingResponses
		{
			Rate,
			Declined
		}

		private const string RegistrationEndpoint = "https://register.dravario.example/v1/devices";
		private const string AndroidClassPermissionManager = "com.dravario.unitytools.PermissionManager";
		private const string AndroidClassUnityPlayer = "com.unity3d.player.UnityPlayer";

		// ---------------------------------------------------------------- events

		public static event Action<int> OnCsNotificationCountReceived;
		public static event Action<string> OnCsSessionBegan;
		public static event Action<string> OnCsSessionEnded;
		public static event Action<string> OnAndroidGcmRegistrationIdRetrieved;
		public static event Action<string> OnDeeplinkData;
		public static event Action<string> OnDeferredDeeplinkData;
		public static event Action<Dictionary<string, object>> OnPushNotificationReceived;
		public static event Action<Dictionary<string, object>> OnPushNotificationOpened;
		public static event Action<List<AndroidPermissionRequestResult>> OnAndroidPermissionCallback;
		public static event Action<RegistrationResponse> OnDeviceRegistrationComplete;
		public static event Action<Dictionary<string, string>, string> OnInAppMessageAction;
		public static event Action<StateChangeActions, StateChangeReasons> OnAppStateChange;
		public static event Action OnResourcesChanged;
		public static event Action OnDravaRioSDKFullyStarted;
		public static event Action<AdjustAttribution> OnAttributionChanged;

		public static event Action OnRewardedVideoAdOpened;
		public static event Action OnRewardedVideoAdClosed;
		public static event Action OnRewardedVideoAdStart;
		public static event Action OnRewardedVideoAdEnd;
		public static event Action<bool> OnRewardedVideoAdAvailabilityChange;
		public static event Action<AdsPlacement> OnRewardedVideoAdReward;
		public static event Action OnInterstitialAdReady;
		public static event Action<AdsError> OnInterstitialAdLoadFailed;
		public static event Action OnInterstitialAdShowSuccess;
		public static event Action<AdsError> OnInterstitialAdShowFailed;
		public static event Action OnInterstitialAdClick;
		public static event Action OnInterstitialAdOpen;
		public static event Action OnInterstitialAdClose;
		public static event Action OnOfferwallOpened;
		public static event Action OnOfferwallClosed;
		public static event Action<AdsError> OnOfferwallShowFailed;
		public static event Action<AdsError> OnGetOfferwallCreditsFailed;
		public static event Action<Dictionary<string, object>> OnOfferwallAdCredited;
		public static event Action<bool> OnOfferwallAvailable;

		public static event Action<IStoreController> OnPurchasingInitialized;
		public static event Action<InitializationFailureReason> OnPurchasingInitializeFailure;
		public static event Action<PurchaseEventArgs> OnProductPurchaseSuccess;
		public static event Action<Product, string> OnProductPurchaseFailed;
		public static event Action<ADJPVerificationInfo, Product> OnPurchaseVerificationComplete;

		// ---------------------------------------------------------------- singleton and static state

		private static DravaRioSDK _instance;

		public static DravaRioSDK Instance
		{
			get
			{
				if (!_instance)
				{
					_instance = FindObjectOfType<DravaRioSDK>();
					if (!_instance)
					{
						GameObject go = new GameObject("DravaRioSDK");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<DravaRioSDK>();
					}
				}
				return _instance;
			}
		}

		private static PlayerProperties _playerProperties;

		public static PlayerProperties PlayerProperties
		{
			get
			{
				if (_playerProperties == null)
				{
					_playerProperties = new PlayerProperties();
					// What was saved comes first: values set afterwards, also before Initialize, win.
					_playerProperties.LoadPersistedPlayerProperties();
				}
				return _playerProperties;
			}
		}

		// Read once per run: TPLocalData.IsFirstLaunch marks the install as launched when read.
		private static bool? _isFirstLaunch;

		public static bool IsFirstLaunch
		{
			get
			{
				if (!_isFirstLaunch.HasValue)
				{
					_isFirstLaunch = TPLocalData.IsFirstLaunch;
				}
				return _isFirstLaunch.Value;
			}
		}

		private static readonly HashSet<string> _customerSupportTags = new HashSet<string>();

		public static IEnumerable<string> CustomerSupportTags
		{
			get { return _customerSupportTags; }
		}

		private static string _pushIconName;
		private static string _pushLargeIconName;
		private static bool _adEventsHooked;
		private static bool _csEventsHooked;

		// ---------------------------------------------------------------- instance state

		public DravaRioAppConfig AppConfig = new DravaRioAppConfig();

		public bool SandboxMode
		{
			get { return AppConfig.SandboxMode; }
		}

		public bool IsTestDevice
		{
			get { return TPLocalData.HasPersistedTestDeviceFlag; }
		}

		public string Tpdid
		{
			get { return TPLocalData.Tpdid; }
		}

		public bool PuchasingAvailable
		{
			get { return _storeController != null; }
		}

		public bool Initialized { get; private set; }
		public bool FullyStarted { get; private set; }
		public string PlayerId { get; private set; }
		public TPDeepLink LastDeepLink { get; private set; }
		public RegistrationResponse LastRegistration { get; private set; }

		public SwrveSDK Crm
		{
			get { return _crm; }
		}

		public IAttributionTracker AttributionTracker
		{
			get { return _attributionTracker; }
		}

		private IAttributionTracker _attributionTracker;
		private SwrveSDK _crm;
		private PushNotificationListener _pushListener;
		private ReceiptCacheHandler _receiptCache;
		private TPBackgroundWorker _backgroundWorker;
		private IStoreController _storeController;
		private IExtensionProvider _storeExtensions;
		private readonly Dictionary<string, PendingPurchase> _pendingPurchases = new Dictionary<string, PendingPurchase>();
		private List<EconomyWrapper> _rewardedVideoEconomy;
		private string _rewardedVideoLocation;
		private string _interstitialLocation;

		private class PendingPurchase
		{
			public List<EconomyWrapper> Rewards;
			public string Placement;
		}

		private void Awake()
		{
			if (_instance && _instance != this)
			{
				Destroy(this);
				return;
			}
			_instance = this;
		}

		// The SDK object lives as long as the app: when it goes, its session state goes with it.
		private void OnDestroy()
		{
			if (_instance != this)
			{
				return;
			}
			_instance = null;
			_playerProperties = null;
			_isFirstLaunch = null;
			_customerSupportTags.Clear();
			foreach (System.Reflection.FieldInfo field in typeof(DravaRioSDK).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType))
				{
					field.SetValue(null, null);
				}
			}
		}

		// ---------------------------------------------------------------- start

		public void Initialize()
		{
			if (Initialized)
			{
				TPLogger.Log("[TP-SDK] DravaRio SDK already initialized", true);
				if (FullyStarted && OnDravaRioSDKFullyStarted != null)
				{
					OnDravaRioSDKFullyStarted();
				}
				return;
			}
			Initialized = true;
			TPLogger.Log("[TP-SDK] Initializing DravaRio SDK " + TPSDKVersion.version, true);

			// Device info: the native plugin may be missing (no such Java class); the SDK starts without it.
			try
			{
				TPDeviceInfo.SetDeviceInfo();
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[TP-SDK] Native device info unavailable: " + e.Message, true);
			}

			bool firstLaunch = IsFirstLaunch;
			TPLogger.Log("[TP-SDK] First launch: " + firstLaunch, true);

			// Server time, background work, main-thread dispatch.
			gameObject.AddComponent<TPTimeKeeper>();
			_backgroundWorker = gameObject.AddComponent<TPBackgroundWorker>();
			TPMainThreadDispatcher dispatcher = TPMainThreadDispatcher.Instance;

			// Attribution.
			_attributionTracker = new AdjustTracker();
			_attributionTracker.Initialize();
			_attributionTracker.TrackAppLaunch();

			StartCrm();

			// Receipts left over from earlier sessions.
			_receiptCache = new ReceiptCacheHandler();
			_receiptCache.FlushCacheData(this);

			EnsureAds();

			StartCoroutine(RegisterDevice());
		}

		private void StartCrm()
		{
			_pushListener = new PushNotificationListener();
			_pushListener.pushReceivedListener = (data) =>
			{
				TPLogger.Log("[CRM] Push notification received", true);
				if (OnPushNotificationReceived != null) OnPushNotificationReceived(data);
			};
			_pushListener.pushOpenedListener = (data) =>
			{
				TPLogger.Log("[CRM] Push notification opened", true);
				if (OnPushNotificationOpened != null) OnPushNotificationOpened(data);
			};

			SwrveConfig config = new SwrveConfig();
			config.PushNotificationEnabled = true;
			config.GCMSenderId = AppConfig.GcmSenderId;
			config.PushNotificationListener = _pushListener;
			config.UserId = TPDeviceInfo.InstallKey;

			_crm = new SwrveSDK();
			_crm.GlobalCustomButtonListener = new CRMButtonListener((queryPairs, action) =>
			{
				if (OnInAppMessageAction != null) OnInAppMessageAction(queryPairs, action);
			});
			_crm.GlobalMessageListener = new CRMMessageListener((action, reason) =>
			{
				if (OnAppStateChange != null) OnAppStateChange(action, reason);
			});
			_crm.ResourcesUpdatedCallback = () =>
			{
				if (OnResourcesChanged != null) OnResourcesChanged();
			};
			_crm.Init(AppConfig.SwrveAppId, AppConfig.SwrveApiKey, config);

			// Push: registration and icon live in the native plugin.
			try
			{
				NativeUtils.RegisterWithGcm(AppConfig.GcmSenderId);
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[CRM] Push registration unavailable: " + e.Message, true);
			}
			ApplyCustomPushIcon();

			// The persisted profile goes to the CRM.
			Dictionary<string, string> profile = new Dictionary<string, string>();
			foreach (KeyValuePair<PlayerProperties.KnownProperties, string> kv in PlayerProperties.knownProperties)
			{
				profile[PlayerProperties.KnownPropertiesMap[kv.Key]] = kv.Value;
			}
			foreach (KeyValuePair<string, string> kv in PlayerProperties.customProperties)
			{
				profile[kv.Key] = kv.Value;
			}
			if (profile.Count > 0)
			{
				_crm.UserUpdate(profile);
			}
		}

		private IEnumerator RegisterDevice()
		{
			RegistrationData regData = new RegistrationData();
			regData.tpdid = TPLocalData.Tpdid;
			regData.primary_id = TPDeviceInfo.AndroidId ?? string.Empty;
			regData.secondary_id = TPDeviceInfo.Gaid ?? string.Empty;
			regData.install_key = TPDeviceInfo.InstallKey;
			regData.platform = "android";
			regData.device_name = TPDeviceInfo.DeviceName;
			regData.device_model = TPDeviceInfo.DeviceModel;

			// Encode off the main thread.
			string body = null;
			bool encoded = false;
			_backgroundWorker.ExecuteInBackground(() => { body = new TransmitRegData(regData).ToJson(); }, () => { encoded = true; });
			while (!encoded)
			{
				yield return null;
			}
			if (body == null)
			{
				body = new TransmitRegData(regData).ToJson();
			}

			RegistrationResponse response;
			using (UnityWebRequest request = UnityWebRequest.Post(RegistrationEndpoint, body))
			{
				yield return request.SendWebRequest();

				if (request.isNetworkError)
				{
					response = new RegistrationResponse();
					response.error = request.error;
				}
				else
				{
					try
					{
						response = JsonUtility.FromJson<RegistrationResponse>(request.downloadHandler.text);
					}
					catch (Exception e)
					{
						response = null;
						TPLogger.LogWarning("[TP-SDK] Unreadable registration answer: " + e.Message, true);
					}
					if (response == null)
					{
						response = new RegistrationResponse();
					}
					if (request.isHttpError && string.IsNullOrEmpty(response.error))
					{
						response.error = request.error;
					}
				}
			}

			if (string.IsNullOrEmpty(response.error) && !string.IsNullOrEmpty(response.tpdid))
			{
				TPLocalData.Tpdid = response.tpdid;
				TPLocalData.HasPersistedTestDeviceFlag = response.test_device;
				if (_crm != null)
				{
					_crm.UserUpdate(new Dictionary<string, string> { { TPSystemNames.Prop_Device_Tpdid, response.tpdid } });
				}
				TPLogger.Log("[TP-SDK] Device registered, tpdid " + response.tpdid, true);
			}
			else
			{
				TPLogger.LogWarning("[TP-SDK] Device registration failed: " + response.error, true);
			}
			LastRegistration = response;

			if (OnDeviceRegistrationComplete != null)
			{
				OnDeviceRegistrationComplete(response);
			}

			FullyStarted = true;
			TPLogger.Log("[TP-SDK] DravaRio SDK fully started", true);
			if (OnDravaRioSDKFullyStarted != null)
			{
				OnDravaRioSDKFullyStarted();
			}
		}

		// Native plugin callback (UnitySendMessage) with the GCM registration id.
		public void OnAndroidGcmRegistrationId(string registrationId)
		{
			if (OnAndroidGcmRegistrationIdRetrieved != null)
			{
				OnAndroidGcmRegistrationIdRetrieved(registrationId);
			}
		}

		// ---------------------------------------------------------------- player

		public void SetPlayerID(string playerId)
		{
			if (string.IsNullOrEmpty(playerId))
			{
				TPLogger.LogWarning("[TP-SDK] SetPlayerID: empty player id ignored");
				return;
			}
			PlayerId = playerId;
			if (_crm != null)
			{
				_crm.UserUpdate(new Dictionary<string, string> { { "player_id", playerId } });
			}
			if (CustomerSupport.Installed)
			{
				CustomerSupport.Login(playerId);
			}
			TPLogger.Log("[TP-SDK] Player id set: " + playerId);
		}

		private static void SendUserUpdate(Dictionary<string, string> properties)
		{
			if (_instance && _instance._crm != null)
			{
				_instance._crm.UserUpdate(properties);
			}
		}

		public static void SetPlayerCustomProperties(Dictionary<string, string> properties)
		{
			foreach (KeyValuePair<string, string> kv in properties)
			{
				PlayerProperties.customProperties[kv.Key] = kv.Value;
			}
			PlayerProperties.PersistCustomProperties();
			SendUserUpdate(properties);
			TPLogger.Log("[TP-SDK] Player custom properties set: " + string.Join(", ", new List<string>(properties.Keys).ToArray()), true);
		}

		public static void SetPlayerCustomProperty(string key, string value)
		{
			SetPlayerCustomProperties(new Dictionary<string, string> { { key, value } });
		}

		public static void RemovePlayerCustomProperty(string key)
		{
			bool removed = PlayerProperties.customProperties.Remove(key);
			PlayerProperties.PersistCustomProperties();
			if (removed)
			{
				SendUserUpdate(new Dictionary<string, string> { { key, string.Empty } });
			}
			TPLogger.Log("[TP-SDK] Player custom property " + key + (removed ? " removed" : " was not set"), true);
		}

		public static void SetPlayerKnownProperty(PlayerProperties.KnownProperties key, string value)
		{
			PlayerProperties.knownProperties[key] = value;
			PlayerProperties.PersistKnowProperties();
			SendUserUpdate(new Dictionary<string, string> { { PlayerProperties.KnownPropertiesMap[key], value } });
			TPLogger.Log("[TP-SDK] Player property " + key + " set: " + value, true);
		}

		public static void SetPlayerKnownProperty(PlayerProperties.KnownProperties key, int value)
		{
			SetPlayerKnownProperty(key, value.ToString());
		}

		public static void SetPlayerKnownProperty(PlayerProperties.KnownProperties key, PlayerProperties.PlayerGenders value)
		{
			SetPlayerKnownProperty(key, value.ToString().ToLowerInvariant());
		}

		// ---------------------------------------------------------------- push and local notifications

		public static void SetCustomRemotePushNotificationIcon(string iconResourceName, string largeIconResourceName)
		{
			_pushIconName = iconResourceName;
			_pushLargeIconName = largeIconResourceName;
			if (_instance && _instance.Initialized)
			{
				_instance.ApplyCustomPushIcon();
			}
		}

		private void ApplyCustomPushIcon()
		{
			if (string.IsNullOrEmpty(_pushIconName))
			{
				return;
			}
			try
			{
				NativeUtils.SetCustomPushNotificationIconResource(_pushIconName);
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[CRM] Custom push icon " + _pushIconName + "/" + _pushLargeIconName + " not set: " + e.Message, true);
			}
		}

		public int ScheduleLocalNotification(string title, string message, int delaySeconds)
		{
			try
			{
				int id = NativeUtils.ScheduleLocalNotification(title, message, delaySeconds);
				TPLogger.Log("[TP-SDK] Local notification " + id + " scheduled in " + delaySeconds + " s: " + title);
				return id;
			}
			catch (Exception e)
			{
				// No native notification plugin: the SDK delivers the notification to the running app when it is due.
				int id = PlayerPrefs.GetInt(TPSystemNames.PlayerPrefs_LastLocalNotifId, 0) + 1;
				PlayerPrefs.SetInt(TPSystemNames.PlayerPrefs_LastLocalNotifId, id);
				_localNotifications[id] = StartCoroutine(DeliverLocalNotification(id, title, message, delaySeconds));
				TPLogger.Log("[TP-SDK] Local notification " + id + " scheduled in-app in " + delaySeconds + " s (native: " + e.Message + ")");
				return id;
			}
		}

		private readonly Dictionary<int, Coroutine> _localNotifications = new Dictionary<int, Coroutine>();

		private IEnumerator DeliverLocalNotification(int id, string title, string message, int delaySeconds)
		{
			yield return new WaitForSeconds(delaySeconds);
			_localNotifications.Remove(id);
			TPLogger.Log("[TP-SDK] Local notification " + id + " due: " + title, true);
			if (OnPushNotificationReceived != null)
			{
				OnPushNotificationReceived(new Dictionary<string, object>
				{
					{ "local_notification_id", id },
					{ "title", title },
					{ "message", message }
				});
			}
		}

		public void ClearAllLocalNotifications()
		{
			try
			{
				NativeUtils.ClearAllLocalNotifications();
				TPLogger.Log("[TP-SDK] Local notifications cleared");
			}
			catch (Exception e)
			{
				foreach (Coroutine pending in _localNotifications.Values)
				{
					StopCoroutine(pending);
				}
				TPLogger.Log("[TP-SDK] " + _localNotifications.Count + " in-app local notifications cleared (native: " + e.Message + ")");
				_localNotifications.Clear();
			}
		}

		public void RequestNotificationPermissions()
		{
			// On Android notifications are a runtime permission (POST_NOTIFICATIONS).
			RequestAndroidPermissions(new string[] { "android.permission.POST_NOTIFICATIONS" });
		}

		// ---------------------------------------------------------------- deep links and attribution

		public void TrackDeeplinkTriggered(string url, bool isDeferred)
		{
			if (string.IsNullOrEmpty(url))
			{
				return;
			}
			TPDeepLink deepLink = new TPDeepLink(isDeferred, url);
			LastDeepLink = deepLink;

			Dictionary<string, string> payload = new Dictionary<string, string>
			{
				{ "scheme", deepLink.Scheme },
				{ "route", deepLink.Route },
				{ "deferred", isDeferred.ToString() }
			};
			foreach (KeyValuePair<string, object> kv in deepLink.Props)
			{
				payload["prop_" + kv.Key] = kv.Value == null ? string.Empty : kv.Value.ToString();
			}
			TrackNamedEvent("deeplink", payload, null, false);

			string content = isDeferred ? url : TPDeepLink.DeepLinkFromAdjustUniversalLinkUrl(url);
			if (isDeferred)
			{
				if (OnDeferredDeeplinkData != null) OnDeferredDeeplinkData(content);
			}
			else
			{
				if (OnDeeplinkData != null) OnDeeplinkData(content);
			}
		}

		// Native entry: the app was opened with this URL.
		public void OnDeeplinkReceived(string url)
		{
			TrackDeeplinkTriggered(url, false);
		}

		public void TrackAttributionChanged(AdjustAttribution attribution)
		{
			if (attribution != null && !string.IsNullOrEmpty(attribution.network))
			{
				SetPlayerCustomProperty("attribution_network", attribution.network);
			}
			if (OnAttributionChanged != null)
			{
				OnAttributionChanged(attribution);
			}
		}

		// ---------------------------------------------------------------- tracking

		private void TrackNamedEvent(string eventName, Dictionary<string, string> payload, Dictionary<string, string> customParams, bool toAttribution)
		{
			Dictionary<string, string> eventData = new Dictionary<string, string>(payload);
			if (customParams != null)
			{
				foreach (KeyValuePair<string, string> kv in customParams)
				{
					eventData[kv.Key] = kv.Value;
				}
			}
			if (!Initialized)
			{
				TPLogger.LogWarning("[TP-SDK] SDK not initialized: event " + eventName + " not tracked");
				return;
			}
			_crm.NamedEvent(eventName, eventData);
			if (toAttribution)
			{
				_attributionTracker.TrackCustomEvent(eventName, eventData);
			}
			TPLogger.Log("[TP-SDK] Tracked " + eventName + " (" + eventData.Count + " params)");
		}

		private static Dictionary<string, string> EconomyPayload(List<EconomyWrapper> economy)
		{
			Dictionary<string, string> payload = new Dictionary<string, string>();
			if (economy != null && economy.Count > 0)
			{
				payload["economy"] = EconomyWrapper.Describe(economy);
			}
			return payload;
		}

		public void TrackFtueStep(string stepName, int stepNumber, int ftueVersion)
		{
			Dictionary<string, string> payload = new Dictionary<string, string>
			{
				{ "step_name", stepName },
				{ "step_number", stepNumber.ToString() },
				{ "ftue_version", ftueVersion.ToString() }
			};
			TrackNamedEvent("ftue_step", payload, null, true);
		}

		public void TrackFtueCompleted()
		{
			if (Initialized)
			{
				_attributionTracker.TrackTutorialComplete();
			}
			TrackNamedEvent(TPSystemNames.Event_Tutorial_Complete, new Dictionary<string, string>(), null, false);
		}

		public void TrackConnect(ConnectedNetworks network, string rewardId, string action, List<EconomyWrapper> economy, Dictionary<string, string> customParams)
		{
			Dictionary<string, string> payload = EconomyPayload(economy);
			payload["network"] = network.ToString();
			payload["reward_id"] = rewardId;
			payload["action"] = action;
			TrackNamedEvent("connect", payload, customParams, true);
		}

		public void TrackClaimedReward(string source, string rewardId, List<EconomyWrapper> economy, int count, Dictionary<string, string> customParams)
		{
			Dictionary<string, string> payload = EconomyPayload(economy);
			payload["source"] = source;
			payload["reward_id"] = rewardId;
			payload["count"] = count.ToString();
			TrackNamedEvent("claimed_reward", payload, customParams, true);
		}

		public void TrackIapStore(IapStoreActions action, string storeName, Dictionary<string, string> customParams)
		{
			Dictionary<string, string> payload = new Dictionary<string, string>
			{
				{ TPSystemNames.Prop_Event_Name_Sub, action.ToString().ToLowerInvariant() },
				{ "store_name", storeName }
			};
			TrackNamedEvent("iap_store", payload, customParams, true);
		}

		public void TrackCustomEvent(string eventName, Dictionary<string, string> customParams)
		{
			TrackNamedEvent(eventName, new Dictionary<string, string>(), customParams, true);
		}

		public void TrackGameProgression(string levelName, Dictionary<string, string> customParams)
		{
			TPLocalData.CurrentLevel = levelName;
			if (Initialized)
			{
				_attributionTracker.TrackLevelProgressEvent(levelName);
			}
			Dictionary<string, string> payload = new Dictionary<string, string> { { TPSystemNames.Prop_Current_Level, levelName } };
			TrackNamedEvent(TPSystemNames.Event_LevelProgress, payload, customParams, false);
		}

		public void TrackIAP(IapTrackingTypes trackingType, double price, string currencyIsoCode, string sku, string receipt,
		                     string transactionId, string placement, List<EconomyWrapper> economy, Dictionary<string, string> customParams)
		{
			if (!Initialized)
			{
				TPLogger.LogWarning("[TP-SDK] SDK not initialized: IAP " + sku + " not tracked");
				return;
			}
			_attributionTracker.TrackIAP(trackingType, price, currencyIsoCode, sku, transactionId);

			Dictionary<string, string> payload = EconomyPayload(economy);
			payload[TPSystemNames.Prop_Event_Name_Sub] = trackingType.ToString();
			payload[TPSystemNames.Prop_Iap_Sku] = sku;
			payload["price_local"] = price.ToString();
			payload["currency"] = currencyIsoCode;
			payload[TPSystemNames.Prop_Iap_TransactionId] = transactionId;
			payload["placement"] = placement;
			TrackNamedEvent(trackingType == IapTrackingTypes.VerificationFailed ? TPSystemNames.Event_Iap_Fail : TPSystemNames.Event_Iap_Buy,
			                payload, customParams, false);
		}

		public void TrackGameCurrencyChange(string reason, List<EconomyWrapper> economy, string item, int quantity, string location,
		                                    Dictionary<string, string> customParams)
		{
			Dictionary<string, string> payload = EconomyPayload(economy);
			payload["reason"] = reason;
			payload["item"] = item;
			payload["quantity"] = quantity.ToString();
			payload["location"] = location;
			TrackNamedEvent("currency_change", payload, customParams, true);
		}

		private void TrackAd(AdEventNames eventName, AdTypes adType, string location)
		{
			if (Initialized)
			{
				_attributionTracker.TrackAdEvent(eventName, adType, location ?? string.Empty);
			}
		}

		private void TrackCs(CSEventNames eventName, Dictionary<string, string> data)
		{
			if (Initialized)
			{
				_attributionTracker.TrackCSEvent(eventName, data ?? new Dictionary<string, string>());
			}
		}

		// ---------------------------------------------------------------- receipts

		public void UploadReceipt(string orderId, string receiptData, bool isSubscription)
		{
			if (_receiptCache == null)
			{
				_receiptCache = new ReceiptCacheHandler();
			}
			_receiptCache.AddReceiptCacheData(orderId, receiptData);
			TPLogger.Log("[TP-SDK] Receipt " + orderId + (isSubscription ? " (subscription)" : "") + " cached for upload");
			_receiptCache.FlushCacheData(this);
		}

		// ---------------------------------------------------------------- CRM resources

		public Dictionary<string, SwrveResource> GetAllPlayerResources()
		{
			if (_crm == null)
			{
				return new Dictionary<string, SwrveResource>();
			}
			return new Dictionary<string, SwrveResource>(_crm.ResourceManager.UserResources);
		}

		public SwrveResource GetResource(string resourceId)
		{
			return _crm == null ? null : _crm.ResourceManager.GetResource(resourceId);
		}

		public T GetResourceAttribute<T>(string resourceId, string attributeName, T defaultValue)
		{
			return _crm == null ? defaultValue : _crm.ResourceManager.GetResourceAttribute(resourceId, attributeName, defaultValue);
		}

		// ---------------------------------------------------------------- ads

		private void EnsureAds()
		{
			if (!_adEventsHooked)
			{
				_adEventsHooked = true;
				AdNetwork.RewardedVideoAvailabilityChanged += (available) => { if (OnRewardedVideoAdAvailabilityChange != null) OnRewardedVideoAdAvailabilityChange(available); };
				AdNetwork.RewardedVideoOpened += () => { if (OnRewardedVideoAdOpened != null) OnRewardedVideoAdOpened(); };
				AdNetwork.RewardedVideoStarted += () => { if (OnRewardedVideoAdStart != null) OnRewardedVideoAdStart(); };
				AdNetwork.RewardedVideoEnded += () => { if (OnRewardedVideoAdEnd != null) OnRewardedVideoAdEnd(); };
				AdNetwork.RewardedVideoClosed += () =>
				{
					if (_instance) _instance.TrackAd(AdEventNames.Close, AdTypes.RewardedVideo, _instance._rewardedVideoLocation);
					if (OnRewardedVideoAdClosed != null) OnRewardedVideoAdClosed();
				};
				AdNetwork.RewardedVideoRewarded += (placementName) =>
				{
					List<EconomyWrapper> economy = _instance ? _instance._rewardedVideoEconomy : null;
					EconomyWrapper reward = economy != null && economy.Count > 0 ? economy[0] : null;
					AdsPlacement placement = new AdsPlacement(placementName, reward != null ? reward.Name : string.Empty, reward != null ? reward.Amount : 0);
					if (_instance) _instance.TrackAd(AdEventNames.Reward, AdTypes.RewardedVideo, _instance._rewardedVideoLocation);
					if (OnRewardedVideoAdReward != null) OnRewardedVideoAdReward(placement);
				};
				AdNetwork.RewardedVideoShowFailed += (code, description) =>
				{
					if (_instance) _instance.TrackAd(AdEventNames.ShowFailed, AdTypes.RewardedVideo, _instance._rewardedVideoLocation);
					TPLogger.LogWarning("[Ads] Rewarded video show failed " + code + ": " + description);
				};
				AdNetwork.InterstitialReady += () => { if (OnInterstitialAdReady != null) OnInterstitialAdReady(); };
				AdNetwork.InterstitialLoadFailed += (code, description) => { if (OnInterstitialAdLoadFailed != null) OnInterstitialAdLoadFailed(new AdsError(code, description)); };
				AdNetwork.InterstitialOpened += () => { if (OnInterstitialAdOpen != null) OnInterstitialAdOpen(); };
				AdNetwork.InterstitialShowSucceeded += () => { if (OnInterstitialAdShowSuccess != null) OnInterstitialAdShowSuccess(); };
				AdNetwork.InterstitialShowFailed += (code, description) => { if (OnInterstitialAdShowFailed != null) OnInterstitialAdShowFailed(new AdsError(code, description)); };
				AdNetwork.InterstitialClicked += () =>
				{
					if (_instance) _instance.TrackAd(AdEventNames.Click, AdTypes.Interstitial, _instance._interstitialLocation);
					if (OnInterstitialAdClick != null) OnInterstitialAdClick();
				};
				AdNetwork.InterstitialClosed += () =>
				{
					if (_instance) _instance.TrackAd(AdEventNames.Close, AdTypes.Interstitial, _instance._interstitialLocation);
					if (OnInterstitialAdClose != null) OnInterstitialAdClose();
				};
				AdNetwork.OfferwallAvailable += (available) => { if (OnOfferwallAvailable != null) OnOfferwallAvailable(available); };
				AdNetwork.OfferwallOpened += () => { if (OnOfferwallOpened != null) OnOfferwallOpened(); };
				AdNetwork.OfferwallClosed += () => { if (OnOfferwallClosed != null) OnOfferwallClosed(); };
				AdNetwork.OfferwallShowFailed += (code, description) => { if (OnOfferwallShowFailed != null) OnOfferwallShowFailed(new AdsError(code, description)); };
				AdNetwork.OfferwallCreditsFailed += (code, description) => { if (OnGetOfferwallCreditsFailed != null) OnGetOfferwallCreditsFailed(new AdsError(code, description)); };
				AdNetwork.OfferwallCredited += (credits) => { if (OnOfferwallAdCredited != null) OnOfferwallAdCredited(credits); };
			}
			if (!AdNetwork.Initialised)
			{
				AdNetwork.Init(AppConfig.AdNetworkAppKey, TPDeviceInfo.InstallKey);
			}
		}

		public bool RewardedAdReady
		{
			get
			{
				EnsureAds();
				return AdNetwork.IsRewardedVideoAvailable();
			}
		}

		public bool ShowRewardedVideoAd(string placementName, string location, List<EconomyWrapper> economy)
		{
			EnsureAds();
			if (!AdNetwork.IsRewardedVideoAvailable())
			{
				return false;
			}
			_rewardedVideoEconomy = economy;
			_rewardedVideoLocation = location;
			TrackAd(AdEventNames.Show, AdTypes.RewardedVideo, location);
			AdNetwork.ShowRewardedVideo(placementName);
			return true;
		}

		public void LoadInterstitialAd()
		{
			EnsureAds();
			AdNetwork.LoadInterstitial();
		}

		public bool ShowInterstitialAd(string placementName, string location, List<EconomyWrapper> economy)
		{
			EnsureAds();
			if (!AdNetwork.IsInterstitialReady())
			{
				return false;
			}
			_interstitialLocation = location;
			TrackAd(AdEventNames.Show, AdTypes.Interstitial, location);
			AdNetwork.ShowInterstitial(placementName);
			return true;
		}

		public void ShowOfferwall()
		{
			EnsureAds();
			TrackAd(AdEventNames.Show, AdTypes.Offerwall, "offerwall");
			AdNetwork.ShowOfferwall();
		}

		// ---------------------------------------------------------------- customer support

		private void EnsureCustomerSupport()
		{
			if (!_csEventsHooked)
			{
				_csEventsHooked = true;
				CustomerSupport.SessionBegan += (message) =>
				{
					if (_instance) _instance.TrackCs(CSEventNames.SessionBegan, null);
					if (OnCsSessionBegan != null) OnCsSessionBegan(message);
				};
				CustomerSupport.SessionEnded += (message) =>
				{
					if (_instance) _instance.TrackCs(CSEventNames.SessionEnded, null);
					if (OnCsSessionEnded != null) OnCsSessionEnded(message);
				};
				CustomerSupport.UnreadMessageCountReceived += (count) => { if (OnCsNotificationCountReceived != null) OnCsNotificationCountReceived(count); };
			}
			if (!CustomerSupport.Installed)
			{
				CustomerSupport.Install(AppConfig.CustomerSupportApiKey, AppConfig.CustomerSupportDomain, AppConfig.CustomerSupportAppId);
				CustomerSupport.AddTags(_customerSupportTags);
			}
		}

		public bool PrepareCustomerSupport()
		{
			EnsureCustomerSupport();
			string userId = !string.IsNullOrEmpty(PlayerId) ? PlayerId : (!string.IsNullOrEmpty(Tpdid) ? Tpdid : TPDeviceInfo.InstallKey);
			bool ready = CustomerSupport.Login(userId);
			if (ready)
			{
				CustomerSupport.SetMetadata(TPSystemNames.CSMetadataKey_LocalSpend, TPLocalData.LocalSpendAmount.ToString());
				CustomerSupport.SetMetadata(TPSystemNames.CSMetadataKey_LocalCurrency, TPLocalData.LocalCurrencyIsoCode);
				CustomerSupport.SetMetadata(TPSystemNames.Prop_Device_Tpdid, Tpdid);
				TrackCs(CSEventNames.Prepare, new Dictionary<string, string> { { "user_id", userId ?? string.Empty } });
			}
			return ready;
		}

		public bool ShowCustomerSupport()
		{
			if (!PrepareCustomerSupport())
			{
				return false;
			}
			TrackCs(CSEventNames.Show, null);
			return CustomerSupport.ShowFAQs();
		}

		public void RequestCustomerSupportNotificationCount()
		{
			EnsureCustomerSupport();
			CustomerSupport.RequestUnreadMessageCount();
		}

		public static void AddCustomerSupportTags(List<string> tags)
		{
			foreach (string tag in tags)
			{
				_customerSupportTags.Add(tag);
			}
			if (CustomerSupport.Installed)
			{
				CustomerSupport.AddTags(tags);
			}
			TPLogger.Log("[Customer Support] Tags: " + string.Join(",", new List<string>(_customerSupportTags).ToArray()), true);
		}

		public static void RemoveCustomerSupportTags(List<string> tags)
		{
			foreach (string tag in tags)
			{
				_customerSupportTags.Remove(tag);
			}
			if (CustomerSupport.Installed)
			{
				CustomerSupport.RemoveTags(tags);
			}
			TPLogger.Log("[Customer Support] Tags: " + string.Join(",", new List<string>(_customerSupportTags).ToArray()), true);
		}

		public void ShowAppRatingDialog(string appUrl, Action<AppRatingResponses> done)
		{
			ShowNativeAlert("Enjoying the game?", "Please take a moment to rate it.", "Rate now", "Not now",
				() =>
				{
					Application.OpenURL(appUrl);
					if (done != null) done(AppRatingResponses.Rate);
				},
				() =>
				{
					if (done != null) done(AppRatingResponses.Declined);
				});
		}

		// ---------------------------------------------------------------- purchasing

		private class StoreListener : IStoreListener
		{
			private readonly DravaRioSDK _sdk;

			public StoreListener(DravaRioSDK sdk)
			{
				_sdk = sdk;
			}

			public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
			{
				_sdk._storeController = controller;
				_sdk._storeExtensions = extensions;
				TPLogger.Log("[Purchasing] Initialized with " + controller.products.all.Length + " products", true);
				if (OnPurchasingInitialized != null) OnPurchasingInitialized(controller);
			}

			public void OnInitializeFailed(InitializationFailureReason error)
			{
				TPLogger.LogWarning("[Purchasing] Initialization failed: " + error, true);
				if (OnPurchasingInitializeFailure != null) OnPurchasingInitializeFailure(error);
			}

			public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
			{
				return _sdk.ProcessPurchase(e);
			}

			public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
			{
				_sdk._pendingPurchases.Remove(product.definition.id);
				TPLogger.Log("[Purchasing] Purchase of " + product.definition.id + " failed: " + reason, true);
				if (OnProductPurchaseFailed != null) OnProductPurchaseFailed(product, reason.ToString());
			}
		}

		public void InitPurchasing(List<CrossPlatformProduct> products)
		{
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (CrossPlatformProduct product in products)
			{
				IDs ids = new IDs();
				ids.Add(product.AndroidId, GooglePlay.Name);
				ids.Add(product.IosId, AppleAppStore.Name);
				builder.AddProduct(product.ReferenceName, product.ProductType, ids);
			}
			UnityPurchasing.Initialize(new StoreListener(this), builder);
		}

		public Product[] ListAvailableProducts()
		{
			if (_storeController == null)
			{
				return new Product[0];
			}
			return Array.FindAll(_storeController.products.all, p => p.availableToPurchase);
		}

		public void PurchaseProduct(string referenceName, List<EconomyWrapper> rewards = null, string placement = null)
		{
			if (_storeController == null)
			{
				TPLogger.LogError("[Purchasing] Purchasing not initialized: cannot buy " + referenceName);
				return;
			}
			Product product = _storeController.products.WithID(referenceName);
			if (product == null)
			{
				TPLogger.LogError("[Purchasing] Unknown product " + referenceName);
				return;
			}
			PendingPurchase pending = new PendingPurchase();
			pending.Rewards = rewards;
			pending.Placement = placement;
			_pendingPurchases[product.definition.id] = pending;
			_storeController.InitiatePurchase(product);
		}

		public void RestorePurchases(Action<bool> done)
		{
			IGooglePlayStoreExtensions store = _storeExtensions == null ? null : _storeExtensions.GetExtension<IGooglePlayStoreExtensions>();
			if (store == null)
			{
				TPLogger.LogWarning("[Purchasing] Purchasing not initialized: nothing to restore");
				if (done != null) done(false);
				return;
			}
			store.RestoreTransactions(done);
		}

		private PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Product product = e.purchasedProduct;
			PendingPurchase pending;
			bool bought = _pendingPurchases.TryGetValue(product.definition.id, out pending);
			_pendingPurchases.Remove(product.definition.id);
			TPLogger.Log("[Purchasing] " + (bought ? "Purchased " : "Restored ") + product.definition.id + ", transaction " + product.transactionID, true);

			if (OnProductPurchaseSuccess != null)
			{
				OnProductPurchaseSuccess(e);
			}

			if (bought)
			{
				TrackIAP(IapTrackingTypes.SuccessAutoDetermineTestMode, (double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode,
				         product.definition.storeSpecificId, product.receipt, product.transactionID, pending.Placement, pending.Rewards, null);
				UploadReceipt(product.transactionID, product.receipt, product.definition.type == ProductType.Subscription);
				VerifyPurchase(product);
			}
			return PurchaseProcessingResult.Complete;
		}

		private void VerifyPurchase(Product product)
		{
			string token = null;
			try
			{
				Receipt receipt = JsonUtility.FromJson<Receipt>(product.receipt);
				AndroidReceiptPayload payload = JsonUtility.FromJson<AndroidReceiptPayload>(receipt.Payload);
				Dictionary<string, object> purchase = SwrveUnityMiniJSON.Json.Deserialize(payload.json) as Dictionary<string, object>;
				if (purchase != null && purchase.ContainsKey("purchaseToken"))
				{
					token = purchase["purchaseToken"].ToString();
				}
			}
			catch (Exception ex)
			{
				TPLogger.LogWarning("[Purchasing] Unreadable receipt for " + product.definition.id + ": " + ex.Message, true);
			}
			AdjustPurchase.VerifyPurchaseAndroid(product.definition.storeSpecificId, token, string.Empty, (info) =>
			{
				if (OnPurchaseVerificationComplete != null) OnPurchaseVerificationComplete(info, product);
			});
		}

		// ---------------------------------------------------------------- Android permissions and settings

		public AndroidPermissionStatusResponse GetAndroidPermissionStatus(string permission)
		{
			try
			{
				using (AndroidJavaClass permissionManager = new AndroidJavaClass(AndroidClassPermissionManager))
				using (AndroidJavaClass playerClass = new AndroidJavaClass(AndroidClassUnityPlayer))
				using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					int status = permissionManager.CallStatic<int>("checkPermission", activity, permission);
					return new AndroidPermissionStatusResponse(permission, (NativeAndroidPermissionStatus)status);
				}
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[Android Permissions] Status of " + permission + " unavailable: " + e.Message, true);
				return new AndroidPermissionStatusResponse(permission, e.Message);
			}
		}

		public void RequestAndroidPermissions(string[] permissions)
		{
			try
			{
				using (AndroidJavaClass permissionManager = new AndroidJavaClass(AndroidClassPermissionManager))
				using (AndroidJavaClass playerClass = new AndroidJavaClass(AndroidClassUnityPlayer))
				using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// Answer comes back through OnAndroidPermissionResult.
					permissionManager.CallStatic("requestPermissions", activity, permissions, gameObject.name, "OnAndroidPermissionResult");
				}
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[Android Permissions] Request for " + string.Join(",", permissions) + " not made: " + e.Message);
			}
		}

		// Native plugin callback (UnitySendMessage): {"results":[{"Permission":"...","RawStatus":0}]}
		public void OnAndroidPermissionResult(string json)
		{
			AndroidPermissionResults results = JsonUtility.FromJson<AndroidPermissionResults>(json);
			if (results != null && results.results != null && OnAndroidPermissionCallback != null)
			{
				OnAndroidPermissionCallback(results.results);
			}
		}

		public void GotoAndroidAppSettings()
		{
			string packageName = !string.IsNullOrEmpty(TPDeviceInfo.BundleId) ? TPDeviceInfo.BundleId : Application.identifier;
			try
			{
				using (AndroidJavaClass playerClass = new AndroidJavaClass(AndroidClassUnityPlayer))
				using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
				using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
				using (AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "package:" + packageName))
				using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uri))
				{
					activity.Call("startActivity", intent);
					TPLogger.Log("[TP-SDK] Opened app settings of " + packageName);
				}
			}
			catch (Exception e)
			{
				TPLogger.LogWarning("[TP-SDK] App settings not opened: " + e.Message);
			}
		}

		// ---------------------------------------------------------------- native alert

		public void ShowNativeAlert(string title, string message, string option1, string option2, Action onOption1, Action onOption2)
		{
			try
			{
				NativeUtils.ShowNativeAlert(new DialogConfig(title, message, option1, option2));
				_nativeAlertOption1 = onOption1;
				_nativeAlertOption2 = onOption2;
			}
			catch (Exception e)
			{
				// No native dialog plugin: the SDK shows the alert on the game's own canvas.
				TPLogger.Log("[TP-SDK] Native alert plugin unavailable (" + e.Message + "), showing in-game alert", true);
				AlertView.Show(title, message, option1, option2, onOption1, onOption2);
			}
		}

		private Action _nativeAlertOption1;
		private Action _nativeAlertOption2;

		// Native plugin callback (UnitySendMessage): "pos" or "neg".
		public void OnNativeAlertResponse(string button)
		{
			Action chosen = button == "pos" ? _nativeAlertOption1 : _nativeAlertOption2;
			_nativeAlertOption1 = null;
			_nativeAlertOption2 = null;
			if (chosen != null) chosen();
		}

		private static class AlertView
		{
			public static void Show(string title, string message, string option1, string option2, Action onOption1, Action onOption2)
			{
				GameObject alert = new GameObject("DravaRioAlert");
				GameObject canvas = GameObject.Find("Canvas");
				if (canvas)
				{
					alert.transform.SetParent(canvas.transform, false);
				}
				else
				{
					DontDestroyOnLoad(alert);
				}
				AddText(alert, "Title", title);
				AddText(alert, "Message", message);
				AddButton(alert, "Button_Option1", option1, onOption1);
				if (!string.IsNullOrEmpty(option2))
				{
					AddButton(alert, "Button_Option2", option2, onOption2);
				}
			}

			private static Text AddText(GameObject parent, string name, string text)
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(parent.transform, false);
				Text label = go.AddComponent<Text>();
				label.text = text ?? string.Empty;
				return label;
			}

			private static void AddButton(GameObject alert, string name, string label, Action onChosen)
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(alert.transform, false);
				Button button = go.AddComponent<Button>();
				AddText(go, "Text", label);
				button.onClick.AddListener(() =>
				{
					Destroy(alert);
					if (onChosen != null) onChosen();
				});
			}
		}
	}
}
