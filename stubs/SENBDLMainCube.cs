// Stand-in for the bloom asset's script that SENBDLGlobal names.
using UnityEngine;

public class SENBDLMainCube : MonoBehaviour {}
