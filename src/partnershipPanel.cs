/*
 * Declares a MonoBehaviour type that has no fields or methods of its own.
 */
using UnityEngine;

public class partnershipPanel : MonoBehaviour {
}
