using UnityEngine;

/// <summary>
/// The game scene's header bar and its popups.
/// </summary>
public class header : MonoBehaviour {
	public UILabel companyName, money, VDPoints;
	public TweenAlpha popup, serverLost;
	public UILabel popupText;

	// Green for a success, red otherwise.
	public void generalPopUp(string text, bool success) {
		popupText.text = text;
		popupText.color = success ? new Color(0f, 0.6f, 0f) : new Color(0.8f, 0f, 0f);
		popup.PlayForward();
	}

	public void serverLostPopUp() {
		serverLost.PlayForward();
	}

	public void updateHeader() {
		companyName.text = User.companyName;
		money.text = User.money.ToString();
		VDPoints.text = User.VDPoints.ToString();
	}
}
