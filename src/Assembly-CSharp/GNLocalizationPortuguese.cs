using System.Xml.Serialization;
using UnityEngine;

public partial class GNLocalizationPortuguese : MonoBehaviour{}
