/*
 * Writes the static currentUser into the label, activates only the tab at the zero-based index,
 * and plays the panel forward.
 */
using UnityEngine;

public class usersInfo : MonoBehaviour {
	public static int currentUser;
	public static string currentLocation;
	public TweenAlpha panel;
	public UILabel userID;
	public GameObject[] tabs;

	public void openPanel(int tab) {
		userID.text = currentUser.ToString();
		for (int x = 0; x < tabs.Length; x++) {
			tabs[x].SetActive(x == tab);
		}
		panel.PlayForward();
	}
}
