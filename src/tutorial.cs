using UnityEngine;

public class tutorial : MonoBehaviour {
	public TweenAlpha mainPanel;
	public GameObject[] steps;

	public void openMainPanel() {
		mainPanel.PlayForward();
	}

	// Steps are numbered from 1; only the given one is shown.
	public void openPanel(int step) {
		for (int x = 0; x < steps.Length; x++) {
			steps[x].SetActive(x == step - 1);
		}
	}
}
