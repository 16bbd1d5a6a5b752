/*
 * Wraps Unity's JNI bridge to call static Java helpers for the running Android activity: reading
 * app and device strings, signalling readiness to the Java side, registering for push, scheduling
 * and cancelling local notifications, and showing native alert dialogs. Most calls open
 * AndroidJavaClass handles in using blocks so the JNI references are released once the call
 * returns, and many fetch UnityPlayer.currentActivity to pass as the context argument. The string
 * getters share one helper that swallows exceptions, the advertising id getter catches its own,
 * and the remaining native calls let exceptions reach the caller. Some methods return fixed values
 * without any native call. DialogConfig is turned into JSON for alerts, while GameConfigInfo and
 * AndroidNativeInfo only hold values.
 */
using UnityEngine;
using System;
using System.Text;
using DravaRio;

namespace DravaRio
{
    /// <summary>
    /// Holds game settings as public strings; it is marked serializable so Unity's serializer and
    /// JsonUtility can read and write it, and the field names are the serialized keys, so renaming
    /// one changes the key expected in serialized data.
    /// </summary>
    [System.Serializable]
    public class GameConfigInfo
    {
        [SerializeField]
        public string gameName;

        [SerializeField]
        public string gameId;

        [SerializeField]
        public string gameIdAbbr;

        [SerializeField]
        public string systemId;

        [SerializeField]
        public string configKey;
    }

    /// <summary>
    /// Has only static members. Each one finds its Java class and method by the names below, so a
    /// rename on the Java side shows up here only as a runtime exception from the JNI call, not as
    /// a compile error.
    /// </summary>
    public class NativeUtils
    {
        /// <summary>
        /// These only set the initial StringBuilder capacity. The builders grow past it, so they do
        /// not limit the length of returned values.
        /// </summary>
        private const int LENGTH_32  = 32;
        private const int LENGTH_64  = 64;
        private const int LENGTH_256 = 256;

        /// <summary>
        /// Java classes reached over JNI: Unity's player class supplies the current activity, the
        /// advertising client comes from Play services, and the other two are the app's helper
        /// classes.
        /// </summary>
        private const string ANDROID_CLASS_UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
        private const string ANDROID_CLASS_ADVERTISING_ID_CLIENT = "com.google.android.gms.ads.identifier.AdvertisingIdClient";
        private const string ANDROID_CLASS_NATIVE_APP_INFO = "com.dravario.unitytools.NativeAppInfo";
        private const string ANDROID_CLASS_UNITY_SUPPORT = "com.dravario.unitytools.UnitySupport";
        /// <summary>
        /// Static Java method names passed to CallStatic. Each one must match a Java method whose
        /// parameter and return types fit the arguments given here, because the lookup happens at
        /// call time by name and signature.
        /// </summary>
        private const string ANDROID_METHOD_SDK_READY = "setSdkObjectReady";
        private const string ANDROID_METHOD_UNITY_READY = "setUnityIsReady";
        private const string ANDROID_METHOD_TRACKING_READY = "setTrackingIsReady";

        private const string ANDROID_METHOD_GET_ANDROID_ID = "getAndroidId";
        private const string ANDROID_METHOD_GET_PACKAGE_NAME = "getPackageName";
        private const string ANDROID_METHOD_GET_VERSION_NAME = "getVersionName";
        private const string ANDROID_METHOD_GET_VERSION_CODE = "getVersionCode";
        private const string ANDROID_METHOD_CRASH_OUT_OF_RANGE = "crashWithOutOfRange";
        private const string ANDROID_METHOD_SHOW_ALERT = "showAlert";
        private const string ANDROID_METHOD_REGISTER_WITH_GCM = "registerWithGcm";
        private const string ANDRIOD_METHOD_SET_CUSTOM_PUSH_ICON = "setNotificationsIconResourceName";
        private const string ANDRIOD_METHOD_SET_CUSTOM_PUSH_SOUND = "setNotificationsSoundResourceName";
        private const string ANDROID_METHOD_SCHEDULE_LOCAL_NOTIF = "scheduleLocalNotification";
        private const string ANDROID_METHOD_CLEAR_ALL_LOCAL_NOTIFS = "clearAllLocalNotifications";
        private const string ANDROID_METHOD_CANCEL_ALL_LOCAL_NOTIFS = "cancelAllLocalNotifications";
        private const string ANDROID_METHOD_CANCEL_LOCAL_NOTIF = "cancelLocalNotification";
        private const string ANDROID_METHOD_GET_COMPLETE_DEVICE_DATA = "getCompleteDeviceInfo";

        /// <summary>
        /// Calls a static Java method on the app-info class with the current activity as its only
        /// argument and returns the string it gives back. On any exception the exception's Message
        /// is returned in place of the value, and nothing is thrown to the caller.
        /// </summary>
        private static string GetNativeAndroidStringValue(string methodName)
        {
            string result = string.Empty;
            try
            {
                using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_NATIVE_APP_INFO))
                {
                    using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                    {
                        // Unity sets currentActivity as a static field on its player class; every
                        // activity-taking call in this class reads it the same way.
                        AndroidJavaObject activity =
                            playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                        result = appClass.CallStatic<string>(methodName, activity);
                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        public static string GetAndroidID()
        {
            StringBuilder buffer = new StringBuilder(LENGTH_32);
            buffer.Append(WWW.EscapeURL(GetNativeAndroidStringValue(ANDROID_METHOD_GET_ANDROID_ID)));
            return buffer.ToString();
        }
        /// <summary>
        /// Returns the helper's device-info string without escaping, unlike the other getters. As
        /// with them, a failure yields the exception message rather than an exception.
        /// </summary>
        public static string GetCompleteAndroidDeviceInfo()
        {

            StringBuilder buffer = new StringBuilder();
            buffer.Append(GetNativeAndroidStringValue(ANDROID_METHOD_GET_COMPLETE_DEVICE_DATA));
            return buffer.ToString();
        }

        public static string GetIosVersion(bool escape = true)
        {
            StringBuilder buffer = new StringBuilder(LENGTH_32);
            return (escape == true) ? WWW.EscapeURL(buffer.ToString()) : buffer.ToString();
        }

        public static string GetIosDeviceFamily(bool escape = true)
        {
            StringBuilder buffer = new StringBuilder( LENGTH_32 );
            return (escape == true) ? WWW.EscapeURL(buffer.ToString()) : buffer.ToString();
        }

        /// <summary>
        /// Sends a no-argument readiness call to the Java side. No result comes back, and no catch
        /// is present, so a missing class or method throws to the caller.
        /// </summary>
        public static void SdkObjectReady(){
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDROID_METHOD_SDK_READY);
            }
        }
        public static void UnityIsReady(){
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDROID_METHOD_UNITY_READY);
            }
        }
        
        /// <summary>
        /// Makes the same kind of no-argument readiness call and then always returns an empty
        /// string, so the return value carries nothing from Java.
        /// </summary>
        public static string TrackingIsReady(){
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDROID_METHOD_TRACKING_READY);
            }
            return string.Empty;
        }
        
        
        /// <summary>
        /// Returns the version name from the native helper. It is URL-escaped unless escape is
        /// false; with false the raw string is returned, including a raw exception message if the
        /// call failed.
        /// </summary>
        public static string GetAppVersion(bool escape = true)
        {
            StringBuilder buffer = new StringBuilder( LENGTH_32 );
            buffer.Append( GetNativeAndroidStringValue( ANDROID_METHOD_GET_VERSION_NAME ) );
            return ( escape == true ) ? WWW.EscapeURL( buffer.ToString() ) : buffer.ToString();
        }

        /// <summary>
        /// Follows the same path as GetAppVersion but for the version code. Because it goes through
        /// the string lookup, the Java getVersionCode helper must return a String.
        /// </summary>
        public static string GetAppBuildNumber(bool escape = true)
        {
            StringBuilder buffer = new StringBuilder( LENGTH_32 );
            buffer.Append( GetNativeAndroidStringValue( ANDROID_METHOD_GET_VERSION_CODE ) );
            return ( escape == true ) ? WWW.EscapeURL( buffer.ToString() ) : buffer.ToString();
        }

        /// <summary>
        /// Returns the package name, with the same escape rule as the version getters.
        /// </summary>
        public static string GetBundleId(bool escape = true){
            StringBuilder buffer = new StringBuilder( LENGTH_64 );
            buffer.Append( GetNativeAndroidStringValue( ANDROID_METHOD_GET_PACKAGE_NAME ) );
            return ( escape == true ) ? WWW.EscapeURL( buffer.ToString() ) : buffer.ToString();
        }

        /// <summary>
        /// Always reports true on this platform without asking the Java side.
        /// </summary>
        public static bool GetPushNotificationsEnabled() {
            return true;
        }
        
        /// <summary>
        /// Always returns false here; no native call is made.
        /// </summary>
        public static bool IsTestflightBuild()
        {
            return false;
        }

        /// <summary>
        /// Calls the Play services advertising client directly on the calling thread, so the caller
        /// waits until the Java call finishes. The id is logged and returned.
        /// </summary>
        public static string GetGoogleAdvertisingIdSynchronous()
        {
            try
            {
                AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER);
                AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaClass clientClass = new AndroidJavaClass(ANDROID_CLASS_ADVERTISING_ID_CLIENT);
                AndroidJavaObject advertisingIdInfo = clientClass.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo",activity);
                // If getAdvertisingIdInfo returns null, or getId returns null, this line throws
                // and the catch below returns an empty string.
                String advertisingId = advertisingIdInfo.Call<String>("getId").ToString();
                Debug.Log("GetGoogleAdvertisingIdSynchronous Got GAID: " + advertisingId);
                return advertisingId;
            }
            catch (Exception e)
            {
                // Every failure ends here with an empty string rather than an exception, including
                // a Play services class that cannot be found.
                Debug.Log("Could not retrieve GAID: " + e.Message);
                return string.Empty;
            }
        }
        
        //----------------------------------------------------------------
        // Need to register with GCM
        //----------------------------------------------------------------
        public static void RegisterWithGcm(string senderId)
        {
            // Passes the sender id straight to the Java registration method. There is no catch, so
            // a missing class or method throws to the caller.
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDROID_METHOD_REGISTER_WITH_GCM, senderId);
            }
        }

        //----------------------------------------------------------------
        // Set Notifcation Resources
        //----------------------------------------------------------------
        public static void SetCustomPushNotificationIconResource(string resourceName){
            // The resource name is forwarded as a plain string. Any check that such a resource
            // exists happens on the Java side, not here.
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDRIOD_METHOD_SET_CUSTOM_PUSH_ICON, resourceName);
            }
        }
        public static void SetCustomPushNotificationSoundResource(string resourceName){
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDRIOD_METHOD_SET_CUSTOM_PUSH_SOUND, resourceName);
            }
        }

        //----------------------------------------------------------------
        // Local Notifications
        //----------------------------------------------------------------
        /*PUBLIC STATIC*/ public static int         ScheduleLocalNotification( string title, string message, int delayInSeconds ) {
            // This stays 0 only if the Java method itself returns 0; a failing call throws instead
            // of falling back to this default.
            int notifId = 0;
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                {
                    // The activity wrapper is disposed too, which releases its JNI reference. The
                    // nested using blocks dispose the activity, then the player class, then the
                    // app class.
                    using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        // The arguments go in the order activity, title, message, delay in
                        // seconds, and their types must match the Java signature. The int returned
                        // is the id to pass later to CancelLocalNotification.
                        notifId = appClass.CallStatic<int>(ANDROID_METHOD_SCHEDULE_LOCAL_NOTIF, activity, title, message, delayInSeconds);
                    }
                }
            }
            return notifId;
        }
        /*PUBLIC STATIC*/ public static void        ClearAllLocalNotifications() {
            // Forwards only the current activity to the clear-all method. How this differs from
            // CancelAllLocalNotifications is decided entirely on the Java side.
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                {
                    using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        appClass.CallStatic(ANDROID_METHOD_CLEAR_ALL_LOCAL_NOTIFS, activity);
                    }
                }
            }
        }

        public static void CancelAllLocalNotifications() {
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                {
                    using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        appClass.CallStatic(ANDROID_METHOD_CANCEL_ALL_LOCAL_NOTIFS, activity);
                    }
                }
            }
        }

        /*PUBLIC STATIC*/ public static void        CancelLocalNotification( int notifId ) {
            // Cancels a single notification using the id that ScheduleLocalNotification returned.
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                {
                    using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        appClass.CallStatic(ANDROID_METHOD_CANCEL_LOCAL_NOTIF, activity, notifId);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the dialog settings into a JSON string and passes it, together with the current
        /// activity, to the Java alert method.
        /// </summary>
        public static void ShowNativeAlert(DialogConfig config) {
            
            // JsonUtility uses DialogConfig's public field names as the JSON keys, so those names
            // are what the Java side receives and cannot be renamed on this side alone.
            string jsonConfig = JsonUtility.ToJson(config);
            using (AndroidJavaClass appClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_SUPPORT))
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass(ANDROID_CLASS_UNITY_PLAYER))
                {
                    using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        appClass.CallStatic(ANDROID_METHOD_SHOW_ALERT, activity, jsonConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a Java object of the support class and calls the crash method on it. Nothing
        /// catches here, so whatever the Java side throws reaches the caller.
        /// </summary>
        public static void ForceNativeException() {
            using (AndroidJavaObject appClass = new AndroidJavaObject(ANDROID_CLASS_UNITY_SUPPORT))
            {
                appClass.CallStatic(ANDROID_METHOD_CRASH_OUT_OF_RANGE);
            }
        }

        public static void RequestReview() {
            
        }
    } // class NativeUtils

    /// <summary>
    /// Settings for ShowNativeAlert. The constructor sets the title, the message and the positive
    /// and negative labels; neutral_btn_label stays null unless it is assigned afterwards.
    /// </summary>
    public class DialogConfig {
        public string title = null;
        public string message = null;
        public string pos_btn_label = null;
        public string neg_btn_label = null;
        public string neutral_btn_label = null;
        public DialogConfig(string dialogTitle, string dialogMessage, string yesBtnLabel, string noBtnLabel){
            title = dialogTitle;
            message = dialogMessage;
            pos_btn_label = yesBtnLabel;
            neg_btn_label = noBtnLabel;
        }
    }

    /// <summary>
    /// Holds app and device values; every field is a string, including versionCode.
    /// </summary>
    public class AndroidNativeInfo
    {
        public string androidId;
        public string packageName;
        public string versionName;
        public string versionCode;
        public string osVersionRelease; // Android specific value
        public string osVersionNumber; // Android specific value
        public string deviceModel;
        public string deviceBrand; // Android specific value
        public string deviceManufacturer;
        public string localeCountry;
        public string localeLanguage;
        public string deviceFamily;
    }
} // namespace DravaRio
