/*
 * Drives the animated login status panel. The do* methods play colour tweens and record the colour
 * in colorPanel, and the toggle methods flip one element's alpha tween and record the shown
 * message in responsePanel. pushPanelUp, often delayed through callGetUP, hides the panel,
 * re-enables login through loginScript.canSendLogin and toggles the recorded message again.
 */
using UnityEngine;

public class loginPanelStates : MonoBehaviour {
	
	public TweenColor orangeToGreen;
	public TweenColor orangeToRed;
	public TweenColor redToOrange;
	
	public TweenAlpha alphaLoginInfo;
	
	public GameObject spinner;
	public GameObject signInText;
	
	public GameObject signedIn;
	public GameObject signedFail;
	public GameObject internetProblem;
	public GameObject banned;
	
	public string colorPanel = "orange";
	public string responsePanel = string.Empty;
	
	public void pushPanelDown() {
		alphaLoginInfo.PlayForward();
	}
	
	public void pushPanelUpForce() {
		loginScript.canSendLogin = true;
		alphaLoginInfo.PlayReverse();
	}
	
	public void pushPanelUp() {
		alphaLoginInfo.PlayReverse();
		// Cancelling a pending callGetUP stops a later delayed call from toggling the message a
		// second time.
		CancelInvoke("pushPanelUp");
		// Below, toggling the recorded message again hides it because Toggle flips the tween;
		// "signed" is not reversed, and responsePanel keeps its value.
		loginScript.canSendLogin = true;
		
		//HAS MESSAGE
		if(responsePanel == "failedUser") {
			toggleSignedFail();
		} else if(responsePanel == "server") {
			toggleInternetProblem();
		} else if(responsePanel == "bannedUser") {
			toggleBanned();
		}
		
	}
	
	public void doOrangeToGreen() {
		orangeToGreen.PlayForward();
		colorPanel = "green";
	}
	
	public void doOrangeToRed() {
		orangeToRed.PlayForward();
		colorPanel = "red";
	}
	
	public void doRedToOrange() {
		redToOrange.PlayForward();
		colorPanel = "orange";
	}
	
	public void toggleWaitingElements() {
		signInText.GetComponent<TweenAlpha>().Toggle();
		spinner.GetComponent<TweenAlpha>().Toggle();
	}
	
	public void toggleSignedIn() {
		signedIn.GetComponent<TweenAlpha>().Toggle();
		responsePanel = "signed";
	}
	
	public void toggleSignedFail() {
		signedFail.GetComponent<TweenAlpha>().Toggle();
		responsePanel = "failedUser";
	}
	
	public void toggleBanned() {
		banned.GetComponent<TweenAlpha>().Toggle();
		responsePanel = "bannedUser";
	}
	public void toggleBanned(string returning) {
		// This works like the overload above but first fills the label from the server reply.
		banned.GetComponent<UILabel>().text = _GLOBAL.bannedMsgLogin(returning);
		banned.GetComponent<TweenAlpha>().Toggle();
		responsePanel = "bannedUser";
	}
	
	public void toggleInternetProblem() {
		internetProblem.GetComponent<TweenAlpha>().Toggle();
		responsePanel = "server";
	}
	
	public void callGetUP(float s = 0.2f) {
		Invoke("pushPanelUp",s);
	}
}
