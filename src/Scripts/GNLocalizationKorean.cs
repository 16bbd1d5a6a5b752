using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class GNLocalizationKorean : UnityEngine.MonoBehaviour {
	public GNLocalizationKorean() {
	}
}
