using UnityEngine;

public class smallPanel : MonoBehaviour {
	public User usr;
	public TweenAlpha panel;
	public UILabel contracts;

	// Shows the number of contracts under way.
	public void configurePanels() {
		contracts.text = usr.contracts.Count.ToString();
		panel.PlayForward();
	}
}
