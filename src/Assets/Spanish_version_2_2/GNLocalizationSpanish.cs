using UnityEngine;

public partial class GNLocalizationSpanish : MonoBehaviour
{
}
