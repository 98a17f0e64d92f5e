/*
 * Handles the register panel: an optional referrer lookup and the account-creation request.
 * getReffer asks the server once for a referrer name, and getReff polls that reply into the friend
 * label and input. registerLogic validates the fields, sends the form and polls it with
 * checkRegisterState, while canSendRegister blocks a second send. On success the new credentials
 * are copied into loginScript and a login starts at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class registerScript : MonoBehaviour {
	
	public InputField username;
	public InputField email;
	public Text friend;
	public InputField password;
	public InputField cpassword;
	public InputField friendInput;
	public GameObject button;
	public GameObject spinner;
	public GameObject login;
	public GameObject register;
	
	private bool canSendRegister = true;
	private bool checkedForReffer = false;
	
	private WWW response;
	private WWW refferResponse;
	
	public void getReffer() {
		// checkedForReffer is never reset, so the lookup happens once per component lifetime.
		if(checkedForReffer) {
			return;
		}
		friend.text = labels.register_friend;
		checkedForReffer = true;
		
		WWWForm form = new WWWForm();
		form.AddField("get_reffer","true");
		
		refferResponse = _GLOBAL.getOnline("register.php",form);		
		InvokeRepeating("getReff",0.05f,0.05f);
	}
	
	private void getReff() {
		if(refferResponse.isDone) {
			CancelInvoke("getReff");
			// A reply of the form FOUND|name fills both fields with name; any other reply leaves
			// the placeholder label.
			if(refferResponse.text.Split('|')[0] == "FOUND") {
				friend.text = refferResponse.text.Split('|')[1];
				friendInput.text = refferResponse.text.Split('|')[1];
			}
		}
	}
	
	public void registerLogic() {
		if(!canSendRegister) {return;}
		if(password.text != cpassword.text) {
			GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_password_doesnt_match);
			return;
		}
		// Lengths 5 to 20 inclusive pass: a 4-character name is rejected, and a 20-character one
		// is accepted.
		if(username.text.Length < 5 || username.text.Length > 20) {
			GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_invalid_user_length);
			return;
		}
		if(password.text.Length < 5 || password.text.Length > 20) {
			GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_password_must_be_between);
			return;
		}
		
		button.SetActive(false);
		spinner.SetActive(true);
		
		WWWForm form = new WWWForm();
		form.AddField("username",username.text);
		form.AddField("email",email.text);
		form.AddField("password",password.text);
		// The referrer is sent only when the input holds something other than the placeholder text
		// or nothing.
		if(friendInput.text != labels.register_friend && friendInput.text != string.Empty) {
			form.AddField("friend",friendInput.text);
		}

		canSendRegister = false;
    	response = _GLOBAL.getOnline("register.php",form);
		InvokeRepeating("checkRegisterState",0.1f,0.1f);
	}
	
	private void checkRegisterState() {
		if(response.isDone) {
			// The button and the flag are restored on every completion, whatever the reply.
			canSendRegister = true;
			button.SetActive(true);
			spinner.SetActive(false);
			CancelInvoke();
			if(response.error != null) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.server_fail_error);
			} else if(response.text.Equals("USER EXIST")) {
	    		GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.username_already_taken);
			} else if(response.text.Equals("EMAIL EXIST")){
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_already_used_email);
			} else if(response.text.Equals("WRONG EMAIL")) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_invallid_email);
			} else if(response.text.Equals("WRONG USER")) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_invalid_user);
			} else if(response.text.Equals("FRIEND NO EXISTS")) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.register_friend_no_exists);
			} else if(response.text.Split('|')[0].Equals("CREATED")) {
	    		register.SetActive(false);
	    		login.SetActive(true);
	    		GameObject.FindObjectOfType<loginScript>().username.text = username.text;
	    		GameObject.FindObjectOfType<loginScript>().password.text = password.text;
	    		// Turning rememberMe on means loginLogic will save these credentials to
	    		// PlayerPrefs.
	    		GameObject.FindObjectOfType<loginScript>().rememberMe.isOn = true;
	    		GameObject.FindObjectOfType<loginScript>().loginLogic();
			}
		}
	}
}
