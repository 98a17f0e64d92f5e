/*
 * Checks the login scene: each test loads LoginPanel or logs in through the test server, sets
 * inputs and calls handlers with run commands, and asserts on the message shown, the scene
 * reached, PlayerPrefs and _GLOBAL. Expected messages are read by name from the static fields of
 * labels, so they follow whichever language selectLanguage applied. Failures are forced by editing
 * the server data or by routing WWW through a proxy on local port 9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The login scene.
[Collection("game")]
public class LoginTests : Play {
	// The text of the labels field of that name.
	static string text(string label) {
		// A name must match a public static field exactly; an unknown one makes GetField return
		// null and GetValue throw.
		return (string)typeof(labels).GetField(label).GetValue(null);
	}

	static string field(string name) {
		// A UnityEngine.UI InputField, where the game scene uses UIInput.
		return go(name).GetComponent<InputField>().text;
	}

	[Fact]
	public void startRestoresSoundIdAndRememberedLogin() {
		PlayerPrefs.SetString("rememberUsername", "trucker1");
		PlayerPrefs.SetString("rememberPass", "secret1");
		PlayerPrefs.SetString("saved_cities", "<all></all>");
		load("LoginPanel");
		Assert.Equal((0.3f, 0.4f), (AudioListener.volume, PlayerPrefs.GetFloat("volume")));
		Assert.True(find<defaultLogic>().soundOn.activeSelf);
		// Without a Version key, start drops saved_cities but keeps the remembered login.
		Assert.False(PlayerPrefs.HasKey("saved_cities"));
		// A new id starting with UNIQ is made and stored; the second load must reuse it.
		Assert.StartsWith("UNIQ", _GLOBAL.uniqueClientID);
		Assert.Equal(_GLOBAL.uniqueClientID, PlayerPrefs.GetString("uniqueClientID"));
		Assert.True(find<loginScript>().rememberMe.isOn);
		Assert.Equal(("trucker1", "secret1"), (find<loginScript>().username.text, find<loginScript>().password.text));
		string id = _GLOBAL.uniqueClientID;
		// A stored volume of 0 starts muted, with the sound-off button showing.
		PlayerPrefs.SetFloat("volume", 0f);
		load("LoginPanel");
		Assert.Equal((0f, true, id), (AudioListener.volume, find<defaultLogic>().soundOff.activeSelf, _GLOBAL.uniqueClientID));
	}

	[Fact]
	public void aKnownVersionKeepsThePrefs() {
		PlayerPrefs.SetInt("Version" + _GLOBAL.versionNumber, 1);
		PlayerPrefs.SetString("saved_cities", "<all></all>");
		load("LoginPanel");
		Assert.True(PlayerPrefs.HasKey("saved_cities"));
	}

	[Fact]
	public void chooseRomanianOnTheRoBuild() {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro");
		// The ro flag sets language and server to ro and applies Romanian labels at once.
		Assert.Equal(("ro", "ro", "Da"), (_GLOBAL._lang, _GLOBAL.server, labels.yes));
		Assert.Null(go("LanguagePanel"));
		Assert.NotNull(go("LoginForm"));
		Assert.Equal("Versiunea 1.3.3", go("Version").GetComponent<Text>().text);
	}

	[Theory]
	[InlineData("RO", "eu", "lastconvoy.world")]
	[InlineData("EU", "ro", "lastconvoy")]
	public void theOtherBuildsFlagOffersTheOtherApp(string build, string flag, string app) {
		_GLOBAL.CURRENT_SERVER = build;
		load("LoginPanel");
		run("languageSelect.selectLanguage " + flag);
		Assert.Null(_GLOBAL._lang);
		Assert.Equal("Go to another app", go("Button1").transform.Find("Text").GetComponent<Text>().text);
		// The printed link ends with the other app's id, and no server question is asked.
		Assert.EndsWith("details?id=net.priderex." + app, printed(() => run("click Button1")).Trim());
		Assert.Null(go("AskForServer"));
	}

	[Theory]
	[InlineData("eu", "eu", "Yes", "US server")]
	[InlineData("us", "us", "Yes", "EU server")]
	[InlineData("de", "eu", "Ja", "US-Server")]
	[InlineData("it", "eu", "Sì", "server US")]
	public void flagsOfTheWorldBuildPickTheirServer(string flag, string server, string yes, string other) {
		_GLOBAL.CURRENT_SERVER = "EU";
		load("LoginPanel");
		run("languageSelect.selectLanguage " + flag);
		// Every flag but us maps to eu; the labels follow the flag's language and name the other
		// server in it.
		Assert.Equal((server, yes), (_GLOBAL.server, labels.yes));
		Assert.Contains(other, labels.WRONG_USER_BUT_OTHER);
		Assert.NotNull(go("LoginForm"));
	}

	[Fact]
	public void logInLoadsTheGameScene() {
		load("LoginPanel");
		// The inputs are set by name before loginLogic; without acceptToS the login stops
		// (notTickingTheTermsStopsTheLogin).
		run("languageSelect.selectLanguage ro", "username = trucker1", "password = secret1", "acceptToS = true", "rememberMe = true", "loginScript.loginLogic");
		until(() => SceneManager.GetActiveScene().name == "Game");
		// RUNNING_PASS holds the md5 of the password; the remembered keys are read with null
		// defaults, so a missing key fails.
		Assert.Equal((1, _GLOBAL.md5("secret1")), (User.RUNNING_ID, User.RUNNING_PASS));
		Assert.Equal(("trucker1", "secret1"), (PlayerPrefs.GetString("rememberUsername", null), PlayerPrefs.GetString("rememberPass", null)));
		until(() => shown("DailyPrize"));
		Assert.Equal("500", go("PrizeAmount").GetComponent<UILabel>().text);
	}

	[Fact]
	public void anOldVersionLogsInWithAWarning() {
		// warning_version 99 is above this build, so login goes on with a warning popup, and the
		// flag is cleared once shown.
		edit(root => root.SetAttributeValue("warning_version", 99));
		enterGame();
		until(() => popup() == labels.old_version_warning);
		Assert.False(_GLOBAL.old_version_warning);
	}

	[Theory]
	[InlineData("trucker1", "wrong", "TRAD_HOME_WRONGUSER_LABEL")]
	[InlineData("outlaw", "secret3", "you_are_banned_for")]
	[InlineData("trucker1", "secret1", "old_vresion_block")]
	[InlineData("trucker1", "secret1", "TRAD_HOME_SRVERR_LABEL")]
	public void aFailedLoginSaysWhy(string username, string password, string label) {
		if (label == "old_vresion_block") {
			edit(root => root.SetAttributeValue("lowest_version", 99));
		} else if (label == "TRAD_HOME_SRVERR_LABEL") {
			WWW.useProxy("http://127.0.0.1:9");
		}
		login(username, password);
		string expected = text(label);
		// StartsWith, since the ban message goes on with its duration and reason.
		until(() => message().StartsWith(expected));
		Assert.Equal("LoginPanel", SceneManager.GetActiveScene().name);
		// Every failure stays on the login scene and allows another try.
		Assert.True(loginScript.canSendLogin);
		Assert.NotNull(go("Buttons"));
		if (label == "you_are_banned_for") {
			Assert.EndsWith(labels.you_are_banned_for2 + "cheating", message());
		}
	}

	[Fact]
	public void notTickingTheTermsStopsTheLogin() {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "username = trucker1", "password = secret1", "loginScript.loginLogic");
		Assert.Equal(labels.must_accept_tos, message());
		Assert.True(loginScript.canSendLogin);
	}

	[Fact]
	public void rememberMeOffForgetsTheLogin() {
		PlayerPrefs.SetString("rememberUsername", "trucker1");
		PlayerPrefs.SetString("rememberPass", "secret1");
		load("LoginPanel");
		// Nothing is typed: the remembered login filled in at start is used, and rememberMe off
		// has deleted both keys by the time loginLogic returns.
		run("languageSelect.selectLanguage ro", "acceptToS = true", "rememberMe = false", "loginScript.loginLogic");
		Assert.False(PlayerPrefs.HasKey("rememberUsername"));
		Assert.False(PlayerPrefs.HasKey("rememberPass"));
		until(() => SceneManager.GetActiveScene().name == "Game");
	}

	[Fact]
	public void aNameOfTheOtherServerOffersToMoveThere() {
		_GLOBAL.CURRENT_SERVER = "EU";
		// twinname is found on us, not eu; accepting switches the server to us and logs in there
		// as id 1.
		login("twinname", "secret5", "eu");
		until(() => go("AskForServer") != null);
		Assert.Equal(labels.WRONG_USER_BUT_OTHER_ACCEPT, go("Button1").transform.Find("Text").GetComponent<Text>().text);
		run("click Button1");
		Assert.Equal("us", _GLOBAL.server);
		until(() => SceneManager.GetActiveScene().name == "Game");
		Assert.Equal(1, User.RUNNING_ID);
	}

	[Fact]
	public void registerAndLogIn() {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "acceptToS = true", "newLoginMsg.swithLoginRegister");
		// Without a referral visit the friend field stays empty and the label prompts for a
		// friend.
		Program.run("registerScript.getReffer");
		Assert.Equal(labels.register_friend, go("FriendLabel").GetComponent<Text>().text);
		frames(0.5f);
		Assert.Equal("", field("regFriend"));
		run("regUsername = newdriver", "regEmail = new@example.com", "regPassword = abcdef", "regConfirm = abcdef", "registerScript.registerLogic");
		until(() => SceneManager.GetActiveScene().name == "Game" && User.LOADED_USER);
		// The new account is id 4 and, having no company, gets FirstSettings.
		Assert.Equal(4, User.RUNNING_ID);
		Assert.Equal("newdriver", User.username);
		until(() => shown("FirstSettings"));
	}

	[Fact]
	public void aVisitWithAReferralFillsTheFriend() {
		// A request with reff=2 comes first; getReffer then fills roadhog, the player with id 2.
		new WWW("http://ro.haulage.example/?reff=2");
		frames(0.3f);
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "newLoginMsg.swithLoginRegister", "registerScript.getReffer");
		until(() => field("regFriend") == "roadhog");
		Assert.Equal("roadhog", go("FriendLabel").GetComponent<Text>().text);
	}

	[Theory]
	[InlineData("newdriver", "abcdef", "abcdeg", "new@example.com", "", "register_password_doesnt_match")]
	[InlineData("abcd", "abcdef", "abcdef", "new@example.com", "", "register_invalid_user_length")]
	[InlineData("newdriver", "abcd", "abcd", "new@example.com", "", "register_password_must_be_between")]
	[InlineData("trucker1", "abcdef", "abcdef", "new@example.com", "", "username_already_taken")]
	[InlineData("newdriver", "abcdef", "abcdef", "roadhog@example.com", "", "register_already_used_email")]
	[InlineData("newdriver", "abcdef", "abcdef", "not-an-address", "", "register_invallid_email")]
	[InlineData("new driver", "abcdef", "abcdef", "new@example.com", "", "register_invalid_user")]
	[InlineData("newdriver", "abcdef", "abcdef", "new@example.com", "nobody99", "register_friend_no_exists")]
	public void aRefusedSignUpSaysWhy(string username, string password, string confirm, string email, string friend, string label) {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "newLoginMsg.swithLoginRegister", "regUsername = " + username, "regEmail = " + email,
			"regPassword = " + password, "regConfirm = " + confirm);
		find<registerScript>().friendInput.text = friend;
		run("registerScript.registerLogic");
		string expected = text(label);
		// RegisterButton must be back as well, so the form can be sent again.
		until(() => message() == expected && go("RegisterButton") != null);
		Assert.NotNull(go("RegisterForm"));
	}

	[Theory]
	[InlineData("ab", "write_user_into_field")]
	[InlineData("trucker1", "password_has_been_send")]
	[InlineData("nobody1", "user_not_found")]
	[InlineData("", "server_fail_error")]
	public void forgotPasswordSaysWhatHappened(string username, string label) {
		// An empty name stands for trucker1 with every request sent through the proxy.
		if (username == "") {
			username = "trucker1";
			WWW.useProxy("http://127.0.0.1:9");
		}
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "username = " + username, "defaultLogic.clickForgotPassword");
		string expected = text(label);
		until(() => message() == expected);
	}

	[Fact]
	public void soundOnAndOff() {
		load("LoginPanel");
		run("defaultLogic.muteUnmute");
		// The default of 1 tells a missing key from a stored 0; unmuting restores 0.4.
		Assert.Equal((0f, 0f, true, false), (AudioListener.volume, PlayerPrefs.GetFloat("volume", 1), go("SoundOff") != null, go("SoundOn") != null));
		run("defaultLogic.muteUnmute");
		Assert.Equal((0.4f, 0.4f, false, true), (AudioListener.volume, PlayerPrefs.GetFloat("volume", 1), go("SoundOff") != null, go("SoundOn") != null));
	}

	[Fact]
	public void loginScreenPanels() {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro", "newLoginMsg.swithLoginRegister");
		Assert.Equal((true, false), (go("RegisterForm") != null, go("LoginForm") != null));
		run("newLoginMsg.swithLoginRegister", "newLoginMsg.reselectLanguage");
		Assert.Equal((true, false, false), (go("LanguagePanel") != null, go("LoginForm") != null, go("RegisterForm") != null));
		find<newLoginMsg>().printLoginMessage("hello");
		Assert.NotNull(go("LoginMessage"));
		// A login message removes itself within a limit of 1.
		until(() => go("LoginMessage") == null, 1);
		find<newLoginMsg>().printAskForServer("Move?", "Yes", "No", "app");
		Assert.Equal(("Move?", "No"), (go("Dialog").transform.Find("Text").GetComponent<Text>().text, go("Button2").transform.Find("Text").GetComponent<Text>().text));
		run("click Button2");
		Assert.Null(go("AskForServer"));
		find<newLoginMsg>().printAskForServer("Move?", "Yes", "No", "app");
		// button1AskForServer opens the link and closes the question, as Button2 did without a
		// link.
		Assert.Contains("OpenURL", printed(() => run("newLoginMsg.button1AskForServer")));
		Assert.Null(go("AskForServer"));
	}

	[Fact]
	public void loginPanelStates() {
		load("LoginPanel");
		loginPanelStates states = find<loginPanelStates>();
		run("loginPanelStates.pushPanelDown", "loginPanelStates.doOrangeToRed", "loginPanelStates.toggleWaitingElements", "loginPanelStates.toggleSignedFail");
		Assert.True(shown("LoginInfo") && shown("SignInText") && shown("StateSpinner") && shown("SignedFail"));
		Assert.Equal(("red", AnimationOrTween.Direction.Forward), (states.colorPanel, states.orangeToRed.direction));
		loginScript.canSendLogin = false;
		// callGetUP hides the info and allows logins again.
		run("loginPanelStates.callGetUP");
		until(() => !shown("LoginInfo"), 1);
		Assert.True(loginScript.canSendLogin);
		Assert.False(shown("SignedFail"));
		run("loginPanelStates.doRedToOrange", "loginPanelStates.toggleSignedIn");
		Assert.Equal(("orange", "signed", true), (states.colorPanel, states.responsePanel, shown("SignedIn")));
		new enLang().applyLanguage("startScene");
		// English labels are applied first; in BANNED|spam|7200|0 the 7200 seconds read as 2 more
		// hours and spam is the reason.
		states.toggleBanned("BANNED|spam|7200|0");
		Assert.Equal(("bannedUser", "You are banned for 2 more hours. Reason: spam", true), (states.responsePanel, go("Banned").GetComponent<UILabel>().text, shown("Banned")));
		run("loginPanelStates.toggleInternetProblem", "loginPanelStates.doOrangeToGreen");
		Assert.Equal(("server", "green", true), (states.responsePanel, states.colorPanel, shown("InternetProblem")));
	}
}
