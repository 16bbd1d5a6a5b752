/*
 * Lazily builds and caches a static table that maps English interface text to Simplified Chinese,
 * which a static accessor returns.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public partial class GNLocalizationChineseSimplified : UnityEngine.MonoBehaviour
{
	static Dictionary<string, string> strings;

	public static Dictionary<string, string> localizedStrings() {
		// Only the first call builds the table; later calls return that same instance, so any
		// caller's edits are seen by every later caller.
		if (strings == null) {
			strings = new Dictionary<string, string>() {
				{ "TERRAGENESIS", "TERRAGENESIS" },
				{ "Tap to Start", "点击开始" },
				{ "PLAY", "开始游戏" },
				{ "ARCHIVES", "档案" },
				{ "CONNECT", "联系" },
				{ "THE ARCHIVES", "档案馆" },
				{ "STAY CONNECTED", "保持联系" },
				{ "Are You Sure?", "你确定吗？" },
				{ "Confirm", "确认" },
				{ "Cancel", "取消" },
			};
		}
		return strings;
	}
}
