using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	// Builds a scene as Unity would load it: a Canvas, a Main Camera, a Directional Light and a GameObject named after the
	// scene holding the MonoBehaviour of that name, whose public Canvas, Camera and Light fields are wired to them.
	public static class Scenes
	{
		static readonly Assembly Game = typeof(MainMenu).Assembly;

		// The SDK sample scenes: the runner class, and the objects under "Canvas" that their code finds by path, with the
		// handler a button calls where the sample has one.
		static readonly string[] SampleObjects = {
			"DebugPanel/ScrollView/Text-Debug:Text",
			"Nav/EventTracking:Button", "Nav/CustomerSupport:Button", "Nav/Ads:Button", "Nav/Purchasing:Button",
			"Nav/AndroidPermissions:Button", "Nav/Notifications:Button", "Nav/Resources:Button", "Nav/Other:Button",
			"ContentContainer/Init", "ContentContainer/EventTracking", "ContentContainer/CustomerSupport",
			"ContentContainer/Ads/Container_Interstitial/Grid_Ads_Interstitials/Button_2_Show:Button:OnAdsInterstitialShowBtn",
			"ContentContainer/Purchasing/Container/Button_List_Products:Button:OnPurchasingListProductsBtn", "ContentContainer/Purchasing/Container/Button_Buy_10_Apples:Button:OnPurchasingBuy10ApplesBtn",
			"ContentContainer/Purchasing/Container/Button_Buy_20_Apples:Button:OnPurchasingBuy20ApplesBtn", "ContentContainer/Purchasing/Container/Button_Buy_30_Apples:Button:OnPurchasingBuy30ApplesBtn",
			"ContentContainer/Purchasing/Container/Button_Buy_Subscription:Button:OnPurchasingBuySubscriptionBtn", "ContentContainer/Purchasing/Container/Button_Buy_Pack:Button:OnPurchasingBuyPackBtn",
			"ContentContainer/AndroidPermissions/Container/Button_Status_Write_External_Storage:Button:OnAndroidPermissionsStatusBtn",
			"ContentContainer/AndroidPermissions/Container/Button_Request_Write_External_Storage:Button:OnAndroidPermissionsRequestBtn",
			"ContentContainer/Notifications/Container/Button_Set_Custom_Push_Icon:Button",
			"ContentContainer/Resources", "ContentContainer/PlayerProfile/Container/Button_Google_Play_ID:Button:OnProfileSetGooglePlayIdBtn",
			"ContentContainer/Other/Container/Button_Goto_App_Settings:Button:OnOtherGotoAppSettingsBtn",
		};

		// Objects that a game scene holds besides the usual four, which its code finds by name or reads from a public field.
		static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]> {
			{ "OrbitSelectionViewController", new[] { "Background Image", "sunSphere:Sphere", "saturnRings" } },
			{ "GameViewController", new[] { "Background Image", "pointLight:Light" } },
			{ "FromOrbitViewController", new[] { "subOrbiter", "skybox" } },
		};

		public static string ActiveScene = "";

		public static void Build(string name)
		{
			ActiveScene = name;
			GameObject canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
			GameObject camera = new GameObject("Main Camera", typeof(Camera));
			GameObject light = new GameObject("Directional Light", typeof(Light));
			string runner = name == "Sample" ? "SampleRunner" : name == "SceneTwo" ? "SceneTwoRunner" : name;
			Type type = Game.GetType(runner);
			if (type == null) {
				Debug.LogError("No scene named " + name);
				return;
			}
			if (name == "Sample") {
				foreach (string entry in SampleObjects)
					Add(canvas.transform, entry.Split(':'));
				canvas.AddComponent<NavHandler>();
			}
			GameObject holder = new GameObject(name);
			holder.SetActive(false);
			Component component = holder.AddComponent(type);
			Dictionary<string, GameObject> extras = new Dictionary<string, GameObject>();
			foreach (string entry in SceneObjects.ContainsKey(name) ? SceneObjects[name] : new string[0]) {
				string[] parts = entry.Split(':');
				GameObject extra = parts.Length > 1 && parts[1] == "Sphere" ? GameObject.CreatePrimitive(PrimitiveType.Sphere) : new GameObject();
				extra.name = parts[0];
				if (parts.Length > 1 && parts[1] == "Light")
					extra.AddComponent<Light>();
				extras[parts[0]] = extra;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (field.FieldType == typeof(GameObject) && extras.ContainsKey(field.Name))
					field.SetValue(component, extras[field.Name]);
				else if (field.FieldType == typeof(Canvas))
					field.SetValue(component, canvas.GetComponent<Canvas>());
				else if (field.FieldType == typeof(Camera))
					field.SetValue(component, camera.GetComponent<Camera>());
				else if (field.FieldType == typeof(Light))
					field.SetValue(component, light.GetComponent<Light>());
				else if (typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType && field.GetValue(component) == null)
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
			}
			holder.SetActive(true);
		}

		static void Add(Transform parent, string[] entry)
		{
			foreach (string part in entry[0].Split('/')) {
				Transform child = parent.Find(part);
				if (child == null) {
					child = new GameObject(part).transform;
					child.SetParent(parent);
				}
				parent = child;
			}
			if (entry.Length > 1 && entry[1] == "Button")
				new GameObject("Text", typeof(Text)).transform.SetParent(parent);
			if (entry.Length > 1)
				parent.gameObject.AddComponent(entry[1] == "Button" ? typeof(Button) : typeof(Text));
			if (entry.Length > 1 && entry[1] == "Button")
				parent.GetComponentInChildren<Text>().text = parent.name.Replace("Button_", "").Replace('_', ' ');
			if (entry.Length > 2) {
				string handler = entry[2];
				parent.GetComponent<Button>().onClick.AddListener(() => typeof(SampleRunner).GetMethod(handler).Invoke(UnityEngine.Object.FindObjectOfType<SampleRunner>(), null));
			}
			if (entry[0].StartsWith("Nav/")) {
				string handler = "On" + parent.name + "Btn";
				Transform canvas = parent.parent.parent;
				parent.GetComponent<Button>().onClick.AddListener(() => typeof(NavHandler).GetMethod(handler).Invoke(canvas.GetComponent<NavHandler>(), null));
			}
		}

		// The components a button wired in the scene can call: the scene's own, then those on the Canvas (the sample's NavHandler).
		public static Component[] SceneComponents()
		{
			GameObject holder = EngineLoop.RootObjects().FirstOrDefault(g => g && g.name == ActiveScene);
			GameObject canvas = EngineLoop.RootObjects().FirstOrDefault(g => g && g.name == "Canvas");
			return (holder ? holder.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
				.Concat(canvas ? canvas.GetComponents<MonoBehaviour>() : new MonoBehaviour[0]).ToArray();
		}
	}
}
