/*
 * Turns on the loading object as soon as this component awakes.
 */
using UnityEngine;

public class loadingSceneProgress : MonoBehaviour {
	public GameObject loading;

	void Awake() {
		loading.SetActive(true);
	}
}
