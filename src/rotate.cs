/*
 * Spins the object about its z axis at 2000 degrees per second, and reverse flips the direction.
 */
using UnityEngine;

public class rotate : MonoBehaviour {
	public bool reverse;

	void Update () {
		if(reverse) {
			transform.Rotate(Vector3.back * 2000 * Time.deltaTime);
		} else {
			transform.Rotate(Vector3.back * -2000 * Time.deltaTime);
		}
	}
}
