using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	// The host's part of the Unity player: runs frames, feeds input and prints the screen.
	public static class Host
	{
		public static bool Paced;
		const float SettleSeconds = 0.5f;

		public static void Start(string scene)
		{
			// LANG picks the game's language (Application.systemLanguage); numbers keep one format, as in the Unity player.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			SceneManager.SceneBuilder = Scenes.Build;
			SceneManager.LoadScene(scene);
			Run(SettleSeconds);
		}

		public static void Run(float seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			int frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameStep));
			for (int i = 0; i < frames && !Application.quitRequested; i++) {
				EngineLoop.RunFrame();
				if (Paced) {
					int ahead = (int)((i + 1) * EngineLoop.FrameStep * 1000 - clock.ElapsedMilliseconds);
					if (ahead > 0)
						System.Threading.Thread.Sleep(ahead);
				}
			}
		}

		public static string Execute(string line)
		{
			string[] words = line.Split(' ', 2);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			string result;
			try {
				switch (words[0]) {
				case "show": return Show();
				case "wait": Run(Number(rest)); return "";
				case "click": Input.SimulateMouseClick(0, new Vector3(Screen.width / 2f, Screen.height / 2f, 0)); result = ""; break;
				case "key": Input.SimulateKeyPress((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); result = ""; break;
				case "tap": result = Tap(rest); break;
				case "slide": result = Slide(rest); break;
				case "type": result = Type(rest); break;
				case "drag": result = Drag(rest); break;
				case "swipe": Input.SimulateTouchMove(new Vector2(Number(rest.Split(' ')[0]), Number(rest.Split(' ')[1]))); result = ""; break;
				case "call": result = Call(rest); break;
				case "message": Crm().ShowInAppMessage(rest); result = ""; break;
				case "push": Crm().DeliverPushNotification(Pairs(rest.Split(' ').Skip(1)).ToDictionary(p => p.Key, p => (object)p.Value), rest.Split(' ')[0] == "opened"); result = ""; break;
				case "resource": result = Resource(rest); break;
				default: return "unknown command: " + words[0];
				}
			} catch (Exception e) {
				result = "error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message;
			}
			Run(SettleSeconds);
			return result;
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		// Active objects, depth first, in hierarchy order.
		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in EngineLoop.RootObjects().ToList())
				foreach (GameObject g in Walk(root))
					yield return g;
		}

		static IEnumerable<GameObject> Walk(GameObject g)
		{
			if (!g || !g.activeSelf)
				yield break;
			yield return g;
			for (int i = 0; i < g.transform.childCount; i++)
				foreach (GameObject c in Walk(g.transform.GetChild(i).gameObject))
					yield return c;
		}

		static string TextOf(GameObject g)
		{
			Text t = g.GetComponent<Text>() ?? g.GetComponentInChildren<Text>();
			return t ? t.text : null;
		}

		// By object name or text; a text that only contains the name matches when nothing matches whole.
		static bool Matches(GameObject g, string name, bool part = false)
		{
			Image image = g.GetComponent<Image>();
			if (string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase) || image && image.sprite && string.Equals(image.sprite.name, name, StringComparison.OrdinalIgnoreCase))
				return true;
			string text = TextOf(g);
			return text != null && (part ? text.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 : string.Equals(text.Trim(), name, StringComparison.OrdinalIgnoreCase));
		}

		static string Tap(string args)
		{
			string name = args;
			Vector2? at = null;
			string[] parts = args.Split(' ');
			if (parts.Length >= 3 && float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)
				&& float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) {
				name = string.Join(" ", parts.Take(parts.Length - 2));
				at = new Vector2(x, y);
			}
			List<GameObject> all = ActiveObjects().ToList();
			List<Button> buttons = all.Select(g => g.GetComponent<Button>()).Where(b => b && b.IsInteractable()).ToList();
			Button button = buttons.FirstOrDefault(b => Matches(b.gameObject, name)) ?? buttons.FirstOrDefault(b => Matches(b.gameObject, name, true));
			if (button) {
				button.onClick.Invoke();
				return "";
			}
			foreach (GameObject g in all.Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase))) {
				IPointerClickHandler handler = g.GetComponents<Component>().OfType<IPointerClickHandler>().FirstOrDefault();
				if (handler != null) {
					handler.OnPointerClick(new PointerEventData(EventSystem.current) { position = at ?? new Vector2(Screen.width / 2f, Screen.height / 2f) });
					return "";
				}
			}
			return all.Any(g => g.GetComponent<Button>() && Matches(g, name)) ? "not interactable: " + name : "nothing to tap: " + name;
		}

		static string Slide(string args)
		{
			int space = args.LastIndexOf(' ');
			string name = args.Substring(0, space);
			Slider slider = ActiveObjects().Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase))
				.Select(g => g.GetComponentInChildren<Slider>()).FirstOrDefault(s => s);
			if (!slider)
				return "no slider: " + name;
			slider.value = Number(args.Substring(space + 1));
			return "";
		}

		static string Type(string args)
		{
			List<GameObject> all = ActiveObjects().ToList();
			InputField field = null;
			string text = args;
			foreach (GameObject g in all) {
				InputField f = g.GetComponent<InputField>();
				if (f && (args == g.name || args.StartsWith(g.name + " "))) {
					field = f;
					text = args.Substring(g.name.Length).Trim();
					break;
				}
			}
			if (!field)
				return "no input field in: " + args;
			field.text = text;
			field.onValueChanged.Invoke(text);
			field.onEndEdit.Invoke(text);
			return "";
		}

		static string Drag(string args)
		{
			string[] parts = args.Split(' ');
			string name = string.Join(" ", parts.Take(parts.Length - 2));
			Vector2 delta = new Vector2(Number(parts[parts.Length - 2]), Number(parts[parts.Length - 1]));
			foreach (GameObject g in ActiveObjects().Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase))) {
				IDragHandler handler = g.GetComponents<Component>().OfType<IDragHandler>().FirstOrDefault();
				if (handler != null) {
					Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
					handler.OnDrag(new PointerEventData(EventSystem.current) { position = centre + delta, delta = delta });
					return "";
				}
			}
			return "nothing to drag: " + name;
		}

		static string Call(string args)
		{
			string[] parts = args.Split(' ');
			Component target = null;
			MethodInfo method = null;
			foreach (Component candidate in Scenes.SceneComponents()) {
				method = candidate.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length == parts.Length - 1);
				target = candidate;
				if (method != null)
					break;
			}
			if (method == null)
				return "no method " + parts[0] + " with " + (parts.Length - 1) + " arguments in scene " + Scenes.ActiveScene;
			object[] values = method.GetParameters().Select((p, i) => Convert(parts[i + 1], p.ParameterType)).ToArray();
			object returned = method.Invoke(target, values);
			return method.ReturnType == typeof(void) || returned == null ? "" : returned.ToString();
		}

		// The CRM server's and the device's part, played on the Swrve stand-in of the app's running SDK.
		static SwrveUnity.SwrveSDK Crm()
		{
			return DravaRio.DravaRioSDK.Instance.Crm ?? throw new InvalidOperationException("the CRM has not started");
		}

		static Dictionary<string, string> Pairs(IEnumerable<string> words)
		{
			return words.Where(w => w.Length > 0).Select(w => w.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
		}

		// The server holds the resource, then the app's refresh brings it.
		static string Resource(string args)
		{
			string[] words = args.Split(' ');
			SwrveUnity.SwrveSDK.ServerResources[words[0]] = Pairs(words.Skip(1));
			Crm().RefreshUserResources();
			return "";
		}

		static object Convert(string text, System.Type type)
		{
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		// The screen as text: active objects, indented, with their texts, pictures, 3-D placement, and what can be tapped, slid or typed into.
		public static string Show()
		{
			StringBuilder output = new StringBuilder();
			foreach (GameObject root in EngineLoop.RootObjects().ToList())
				Print(root, 0, output);
			return output.ToString().TrimEnd();
		}

		static string Vector(Vector3 v)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", v.x + 0f, v.y + 0f, v.z + 0f).Replace("-0,", "0,");
		}

		static void Print(GameObject g, int depth, StringBuilder output)
		{
			if (!g || !g.activeSelf)
				return;
			output.Append(new string(' ', depth * 2)).Append(g.name);
			Text text = g.GetComponent<Text>();
			if (text && !string.IsNullOrEmpty(text.text))
				output.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
			Button button = g.GetComponent<Button>();
			if (button)
				output.Append(button.IsInteractable() ? " [tap]" : " [disabled]");
			else if (g.GetComponents<Component>().OfType<IPointerClickHandler>().Any())
				output.Append(" [tap]");
			if (g.GetComponents<Component>().OfType<IDragHandler>().Any())
				output.Append(" [drag]");
			Slider slider = g.GetComponent<Slider>();
			if (slider)
				output.Append(" [slide ").Append(slider.minValue.ToString(CultureInfo.InvariantCulture)).Append("..")
					.Append(slider.maxValue.ToString(CultureInfo.InvariantCulture)).Append(" = ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
			InputField input = g.GetComponent<InputField>();
			if (input)
				output.Append(" [type \"").Append(input.text).Append("\"]");
			if (g.GetComponent<Renderer>())
				output.Append(" (at ").Append(Vector(g.transform.position)).Append(" turned ").Append(Vector(g.transform.eulerAngles)).Append(')');
			Camera camera = g.GetComponent<Camera>();
			if (camera)
				output.Append(string.Format(CultureInfo.InvariantCulture, " (camera size {0:0.###}, fov {1:0.#})", camera.orthographicSize, camera.fieldOfView));
			Image image = g.GetComponent<Image>();
			if (image && image.sprite)
				output.Append(" <").Append(image.sprite.name).Append('>');
			CanvasGroup group = g.GetComponent<CanvasGroup>();
			if (group && group.alpha == 0)
				output.Append(" (faded out)");
			output.Append('\n');
			for (int i = 0; i < g.transform.childCount; i++)
				Print(g.transform.GetChild(i).gameObject, depth + 1, output);
		}
	}
}
