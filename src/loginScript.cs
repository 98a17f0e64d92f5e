using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loginScript : MonoBehaviour {

	public static bool canSendLogin = true;
	public InputField username;
	public InputField password;
	public Toggle rememberMe;
	public Toggle acceptToS;
	public GameObject spinner;
	public GameObject buttons;
	public GameObject loginGO;
	public GameObject loadingGO;
	
	private WWW response;
	
	public void loginLogic() {
		if(!canSendLogin) { return; }

		string time = System.DateTime.Now.ToString ("HH:mm:ss 'GMT': zz");
		string date = System.DateTime.Now.ToString ("dd-MM-yyyy");
		
		if(!acceptToS.isOn) {
			GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.must_accept_tos);
			return;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("username",username.text);
		form.AddField("password",password.text);
		form.AddField("uniqueClientID",_GLOBAL.uniqueClientID);
		form.AddField("unityVersionNumber",_GLOBAL.versionNumber);
		form.AddField("unityTime", time + " - " + date);
		form.AddField("displaySettings",Screen.width+"x"+Screen.height+" - "+ _GLOBAL.DeviceDiagonalSizeInInches().ToString("N2"));
		
		#if UNITY_IOS
		form.AddField("platform","IOS");
		#elif UNITY_ANDROID
		form.AddField("platform","Android");
		#endif
		#if UNITY_EDITOR
		form.AddField("platform","Android");
		#endif
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if(rememberMe.isOn) {
			PlayerPrefs.SetString("rememberUsername",username.text);
			PlayerPrefs.SetString("rememberPass",password.text);
		} else if(!rememberMe.isOn && PlayerPrefs.HasKey("rememberUsername")) {
			PlayerPrefs.DeleteKey("rememberUsername");
			PlayerPrefs.DeleteKey("rememberPass");
		}
		
		spinner.SetActive(true);
		buttons.SetActive(false);

		canSendLogin = false;
    	response = _GLOBAL.getOnline("login.php",form);
		InvokeRepeating("checkLoginState",0.1f,0.1f);
	}
	
	private void checkLoginState() {
		if(response.isDone) {
			CancelInvoke();
			
			if(response.error != null) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.TRAD_HOME_SRVERR_LABEL);
				spinner.SetActive(false);
				buttons.SetActive(true);
				canSendLogin = true;
				return;
			}
			
			if(response.text.Split('|')[0].Equals("FALSE")) {
				if(response.text.Split('|').Length == 2) {
					GameObject.FindObjectOfType<newLoginMsg>().printAskForServer(labels.WRONG_USER_BUT_OTHER,labels.WRONG_USER_BUT_OTHER_ACCEPT,"Cancel","login");
				} else {
					GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.TRAD_HOME_WRONGUSER_LABEL);
				}
				spinner.SetActive(false);
				buttons.SetActive(true);
				canSendLogin = true;
			} else if(response.text.Split('|')[0].Equals("BANNED")) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(_GLOBAL.bannedMsgLogin(response.text));
				spinner.SetActive(false);
				buttons.SetActive(true);
				canSendLogin = true;
			} else if(response.text.Split('|')[0].Equals("BLOCKED VERSION")) {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.old_vresion_block);
				spinner.SetActive(false);
				buttons.SetActive(true);
				canSendLogin = true;
			} else if(response.text.Split('|')[0].Equals("SUCCESS")
				|| response.text.Split('|')[0].Equals("WARNING VERSION")) {
				if(response.text.Split('|').Length == 3) {
					_GLOBAL.receivedDailyPrize = int.Parse(response.text.Split('|')[2]);	
				}
				
				User.RUNNING_ID = int.Parse(response.text.Split('|')[1]);
				User.RUNNING_PASS = _GLOBAL.md5(password.text);

				loadingGO.SetActive(true);
				loginGO.SetActive(false);
				
				openGameScene();
				if(response.text.Split('|')[0].Equals("WARNING VERSION")) {
					_GLOBAL.old_version_warning = true;
				}
			} else {
				GameObject.FindObjectOfType<newLoginMsg>().printLoginMessage(labels.TRAD_HOME_SRVERR_LABEL);
				spinner.SetActive(false);
				buttons.SetActive(true);
				canSendLogin = true;
			}
		}
	}
	
	public void openGameScene() {
    	SceneManager.LoadSceneAsync("Game");
	}
	
	public void otherServerAccept() {
		canSendLogin = true;
		//swith to other serber
		if(_GLOBAL.server == "us") {
			GameObject.FindObjectOfType<languageSelect>().selectOtherLanguage("eu");
		} else if(_GLOBAL.server == "eu") {
			GameObject.FindObjectOfType<languageSelect>().selectOtherLanguage("us");
		}
		loginLogic();
	}
	
	void Start () {
		if(PlayerPrefs.HasKey("rememberUsername")) {
			rememberMe.isOn = true;
			username.text = PlayerPrefs.GetString("rememberUsername");
			password.text = PlayerPrefs.GetString("rememberPass");
		}
	}

}
