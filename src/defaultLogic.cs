/*
 * Sets up saved settings for the login screen and handles the forgot-password and mute buttons.
 * Start applies the stored volume and its icon, creates or loads a persistent client ID into
 * _GLOBAL, and once per version number clears PlayerPrefs while keeping selected keys.
 * clickForgotPassword starts one request and checkForgotPassword polls it, and the two share
 * blockPass so a second request cannot start while one is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class defaultLogic : MonoBehaviour {

	public Text version;
	public InputField username;
	private WWW response;
	
	private bool blockPass = false;
	public GameObject soundOn;
	public GameObject soundOff;

	void Start () {
		AudioListener.volume = PlayerPrefs.GetFloat("volume",0.3f);
		if(AudioListener.volume != 0f) {
			soundOff.SetActive(false);
			soundOn.SetActive(true);
		} else {
			soundOff.SetActive(true);
			soundOn.SetActive(false);
		}
		
		string USER_UNIQ_ID = "";
		//USER UNIQUE CLIENT ID
		if(!PlayerPrefs.HasKey("uniqueClientID")) {
			// Random.Range with ints excludes the upper bound, so each part lies in 0 to
			// 2147483645, giving an ID such as UNIQ123-456.
			USER_UNIQ_ID = "UNIQ" + Random.Range(0,2147483646) + "-" + Random.Range(0,2147483646);
			PlayerPrefs.SetString("uniqueClientID",USER_UNIQ_ID);
		} else {
			USER_UNIQ_ID = PlayerPrefs.GetString("uniqueClientID");
		}
		_GLOBAL.uniqueClientID = USER_UNIQ_ID;
		
		if(!PlayerPrefs.HasKey("Version"+_GLOBAL.versionNumber)) {
			// This is read after the ID step above, so a freshly created ID also survives the
			// DeleteAll below.
			string USER_UNIQ_ID_TEMP = PlayerPrefs.GetString("uniqueClientID");
			string TEMP_USERNAME = PlayerPrefs.GetString("rememberUsername",string.Empty);
			string TEMP_PASS = PlayerPrefs.GetString("rememberPass",string.Empty);
			float volumeSave = PlayerPrefs.GetFloat("volume",0.4f);
			int deactivateChat = PlayerPrefs.GetInt("deactivateChat",0);
			
			PlayerPrefs.DeleteAll();
			
			PlayerPrefs.SetString("uniqueClientID",USER_UNIQ_ID_TEMP);
			PlayerPrefs.SetString("rememberUsername",TEMP_USERNAME);
			PlayerPrefs.SetString("rememberPass",TEMP_PASS);
			PlayerPrefs.SetFloat("volume",volumeSave);
			// Storing the version key makes this wipe run only once until versionNumber changes.
			PlayerPrefs.SetInt("Version"+_GLOBAL.versionNumber,1);
			PlayerPrefs.SetInt("deactivateChat",deactivateChat);
		}
	}
	
	// FORGOT PASSWORD
	public void clickForgotPassword() {
		if(blockPass) {
			return;
		}
		
		if(username.text.Length < 3) {
			GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.write_user_into_field);
			return;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("username",username.text);
		response = _GLOBAL.getOnline("forgotPassword.php",form);
		// Polls every 0.05 s; checkForgotPassword cancels the repeat and clears blockPass once the
		// request is done.
		InvokeRepeating("checkForgotPassword",0.05f,0.05f);
		blockPass = true;
	}
	private void checkForgotPassword() {
		if(response.isDone) {
			CancelInvoke("checkForgotPassword");
			blockPass = false;
			if(response.error != null) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.server_fail_error);
				return;
			}
			// Replies other than SENT or NOT FOUND show no message.
			if(response.text == "SENT") {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.password_has_been_send);
			} else if(response.text == "NOT FOUND") {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.user_not_found);
			}		
		}		
	}
	
	
	public void muteUnmute() {
		if(AudioListener.volume == 0f) {
			AudioListener.volume = 0.4f;
			soundOff.SetActive(false);
			soundOn.SetActive(true);
			PlayerPrefs.SetFloat("volume",0.4f);
		} else {
			AudioListener.volume = 0f;
			soundOff.SetActive(true);
			soundOn.SetActive(false);
			PlayerPrefs.SetFloat("volume",0f);
		}
	}
}
