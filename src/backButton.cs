/*
 * Escape, while the static source is main, opens a confirm popup whose yes button calls exit by
 * name and quits.
 */
using UnityEngine;
public class backButton : MonoBehaviour {
	public static string source = "main";

	public MonoBehaviour theClass;

	public void Update() {
		if(source == "main") {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				confirmExit();
			}
		}
	}

	public void confirmExit() {
		_GLOBAL.askPopup(labels.confirm_exit, labels.yes, "exit", GetComponent<backButton>());
	}

	public void exit() {
		Application.Quit();
	}
}
