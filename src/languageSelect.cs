/*
 * Chooses and applies the UI language and game server. Flag clicks go through selectLanguage,
 * which may open a server-mismatch dialog on newLoginMsg instead; otherwise it writes
 * _GLOBAL._lang and _GLOBAL.server and calls langApply. langApply dispatches to one of four
 * language components, then refreshes the version label on the start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class languageSelect : MonoBehaviour {
	public enLang en;
	public roLang ro;
	public deLang de;
	public itLang it;
	
	private string lastFlagClicked;
	
	private WWW response;
	
	public bool checkWebSite(string search) {
		string[] path = Application.absoluteURL.Split('/');
		
		for(int i = 0; i < path.Length; i++) {
			if(path[i].ToLower().Equals(search)) {
				return true;
			}
		}
		return false;
	}
	
	public string whichWebsite() {
		if(checkWebSite("eu.truckgame.example") || checkWebSite("truckgame.example") || checkWebSite("www.truckgame.example")) { //eu
			return "eu";
		}else if(checkWebSite("us.truckgame.example")) { //us
			return "us";
		} else { //unknow, take to default
			return "unknown";
		}
	}
	
	public void Start() {
		if(_GLOBAL._lang == null) {
			// On LoginPanel with no language chosen yet, nothing is applied, and the choice is
			// left to the flag buttons.
			if(SceneManager.GetActiveScene().name != "LoginPanel") {
				_GLOBAL._lang = "ro";
			}
		}
		
		if(_GLOBAL._lang !=null) {
			langApply(_GLOBAL._lang,"gameScene");
		}
	}
	
	public void selectOtherLanguage(string lang) {
		_GLOBAL._lang = lang;
		_GLOBAL.server = lang;
		langApply(lang,"startScene");
	}
	
	public void selectLanguage(GameObject langObj) {
		lastFlagClicked = langObj.name;
		//MESAJE PENTRU ALTE SERVERE
		if(langObj.name != "ro" && _GLOBAL.CURRENT_SERVER == "RO") {
			// The "app" location makes the dialog's first button call downloadAnOtherApp.
			GameObject.FindObjectOfType<newLoginMsg>().printAskForServer("This app game is just for testing the future updates. So, to access this server you have to download an other app.","Go to another app","Remain here","app");
			return;
		} else if (langObj.name == "ro" && _GLOBAL.CURRENT_SERVER !="RO") {
			GameObject.FindObjectOfType<newLoginMsg>().printAskForServer("This Roumanian server is just for testing the future updates. So, to access this server you have to download an other app.","Go to another app","Remain here","app");
			return;
		}
		
		_GLOBAL._lang = langObj.name;
		// de and it share the eu server; any other flag name is used as the server name directly.
		if(langObj.name == "de" | langObj.name == "it") {
			_GLOBAL.server = "eu";
		} else {
			_GLOBAL.server = langObj.name;
		}
		GameObject.FindObjectOfType<newLoginMsg>().selectLanguage();
		langApply(langObj.name,"startScene");
	}
	
	public void clickOnGoToAnotherWebsite() {
	}
	
	public void downloadAnOtherApp() {
		if(_GLOBAL.CURRENT_SERVER == "RO") {
			Application.OpenURL("https://play.google.com/store/apps/details?id=net.priderex.lastconvoy.world");
		} else {
			Application.OpenURL("https://play.google.com/store/apps/details?id=net.priderex.lastconvoy");
		}
	}
	
	private void langApply(string lang, string targetTranslate) {
		switch(lang) {
			// eu and us both use the English component; an unlisted code applies no translation
			// but still runs afterSelectActions.
			case "eu":
			case "us":
				en.applyLanguage(targetTranslate);
				break;
			case "ro":
				ro.applyLanguage(targetTranslate);
				break;
			case "de":
				de.applyLanguage(targetTranslate);
				break;
			case "it":
				it.applyLanguage(targetTranslate);
				break;
		}
		afterSelectActions(targetTranslate);
		// This runs after the general English pass, and only for US start scenes.
		if(lang == "us" && targetTranslate == "startScene") {
			en.usaCustomLoginLang();
		}
	}
	
	//doar scena de start
	private void afterSelectActions(string target) {
		if(target == "startScene") {
			GameObject.FindObjectOfType<defaultLogic>().version.text = labels.version + _GLOBAL.version;
		}
	}
}
