/*
 * Opening the panel only plays its tween forward; nothing else changes.
 */
using UnityEngine;

public class firstSettingsPanel : MonoBehaviour {
	public TweenAlpha panel;

	public void openPanel() {
		panel.PlayForward();
	}
}
