using System.Runtime.CompilerServices;

public partial class GNLocalizationChineseSimplified : UnityEngine.MonoBehaviour
{
}
