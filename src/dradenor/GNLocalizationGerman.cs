using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;

public partial class GNLocalizationGerman : MonoBehaviour {
}
