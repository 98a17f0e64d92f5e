// The host's part: builds the "LoginPanel" and "Game" scenes and the prefabs as Unity would load
// them, every public field wired and every name the game's scripts look up in place.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the LoginPanel and Game scenes and three prefabs out of plain GameObjects and components,
/// and wires each script's public fields to the objects it works on. register stores loginPanel and
/// game as builders under their scene names and adds the prefabs to Resources. Main sets scaling
/// and then calls register before it loads LoginPanel. Most scripts sit on a root object of their
/// own, named after the script, while the visible parts hang under Canvas or UI Root. Program's
/// commands reach these objects through the names given here, and show prints them by their full
/// paths.
/// </summary>
public static class Scenes {
	// The Game scene's UIRoot scaling style, as the build sets it.
	public static UIRoot.Scaling scaling = UIRoot.Scaling.Flexible;

	/// <summary>
	/// Main sets scaling from SCALING before this runs and calls it before loading LoginPanel; the
	/// three prefabs are built right here, once per call, not when a scene loads.
	/// </summary>
	public static void register() {
		SceneManager.builders["LoginPanel"] = loginPanel;
		SceneManager.builders["Game"] = game;
		Resources.add("ChatMessage", chatMessage());
		Resources.add("newsEach", newsEach());
		Resources.add("blockedUserList", blockedUserList());
	}

	/// <summary>
	/// Parents the new object before setting its active flag; with no parent given it stays at the
	/// scene root.
	/// </summary>
	static GameObject make(string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Returns the added component, not the object, so callers reach the object through .gameObject
	/// or .transform; the new() bound limits T to components with a parameterless constructor.
	/// </summary>
	static T make<T>(string name, Transform parent = null, bool active = true) where T : Component, new() {
		return make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Makes an active child holding a UILabel whose text is empty unless one is given.
	/// </summary>
	static UILabel label(string name, Transform parent, string text = "") {
		UILabel l = make<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>
	/// Same as label, but with a Text component.
	/// </summary>
	static Text text(string name, Transform parent, string value = "") {
		Text t = make<Text>(name, parent);
		t.text = value;
		return t;
	}

	/// <summary>
	/// The delegate binds the target and method by name; Program's click command runs every onClick
	/// delegate of the named object's UIButton, so this sets what a click does.
	/// </summary>
	static UIButton button(string name, Transform parent, MonoBehaviour target, string method) {
		UIButton b = make<UIButton>(name, parent);
		b.onClick.Add(new EventDelegate(target, method));
		return b;
	}

	/// <summary>
	/// Puts languageSelect and all four language scripts on one object and points its en, ro, de
	/// and it fields at them; both scenes call this with a fresh languageSelect object.
	/// </summary>
	static void languages(GameObject g) {
		languageSelect select = g.AddComponent<languageSelect>();
		select.en = g.AddComponent<enLang>();
		select.ro = g.AddComponent<roLang>();
		select.de = g.AddComponent<deLang>();
		select.it = g.AddComponent<itLang>();
	}

	/// <summary>
	/// LoginForm, Loading, LoadingBar, RegisterForm, LoginMessage, AskForServer and both spinners
	/// start inactive, and the scripts' own objects sit at the root outside Canvas.
	/// </summary>
	static void loginPanel() {
		GameObject canvas = make("Canvas");
		// The CanvasScalerMobile and the CanvasScaler it is given share the Canvas object.
		canvas.AddComponent<CanvasScalerMobile>().canvas = canvas.AddComponent<CanvasScaler>();
		Transform ui = canvas.transform;
		languages(make("languageSelect"));

		GameObject langPanel = make("LanguagePanel", ui);
		// Five plain children of LanguagePanel with no components, named after each entry of this
		// list.
		foreach (string flag in new string[] { "ro", "eu", "us", "de", "it" }) {
			make(flag, langPanel.transform);
		}

		GameObject loginForm = make("LoginForm", ui, false);
		loginScript login = make<loginScript>("loginScript");
		login.username = make<InputField>("username", loginForm.transform);
		login.password = make<InputField>("password", loginForm.transform);
		login.rememberMe = make<Toggle>("rememberMe", loginForm.transform);
		login.acceptToS = make<Toggle>("acceptToS", loginForm.transform);
		login.buttons = make("Buttons", loginForm.transform);
		// loginScript keeps the inactive spinner as a GameObject, with its rotate component on it.
		login.spinner = make<rotate>("LoginSpinner", loginForm.transform, false).gameObject;
		login.loginGO = loginForm;
		login.loadingGO = make("Loading", ui, false);
		// loadingSceneProgress sits on Loading itself, and its loading field is the inactive
		// LoadingBar child whose Text reads Loading....
		loadingSceneProgress progress = login.loadingGO.AddComponent<loadingSceneProgress>();
		progress.loading = make("LoadingBar", login.loadingGO.transform, false);
		text("Text", progress.loading.transform, "Loading...");

		GameObject registerForm = make("RegisterForm", ui, false);
		registerScript register = make<registerScript>("registerScript");
		register.username = make<InputField>("regUsername", registerForm.transform);
		register.email = make<InputField>("regEmail", registerForm.transform);
		register.password = make<InputField>("regPassword", registerForm.transform);
		register.cpassword = make<InputField>("regConfirm", registerForm.transform);
		register.friendInput = make<InputField>("regFriend", registerForm.transform);
		// FriendLabel is a Text, not an InputField, and starts empty.
		register.friend = text("FriendLabel", registerForm.transform);
		register.button = make("RegisterButton", registerForm.transform);
		register.spinner = make<rotate>("RegisterSpinner", registerForm.transform, false).gameObject;
		register.login = loginForm;
		register.register = registerForm;

		newLoginMsg msg = make<newLoginMsg>("newLoginMsg");
		msg.langSelectPanel = langPanel;
		msg.loginPanel = loginForm;
		msg.registerPanel = registerForm;
		msg.loginMessage = make("LoginMessage", ui, false);
		// Several objects are named Text; show tells them apart by full path, such as
		// Canvas/LoginMessage/Text.
		text("Text", msg.loginMessage.transform);
		msg.askForServer = make("AskForServer", ui, false);
		Transform dialog = make("Dialog", msg.askForServer.transform).transform;
		text("Text", dialog);
		// Button1 calls newLoginMsg.button1AskForServer and Button2 calls closeAskForServer; each
		// has its own Text child, and both sit under Dialog inside the inactive AskForServer.
		text("Text", button("Button1", dialog, msg, "button1AskForServer").transform);
		text("Text", button("Button2", dialog, msg, "closeAskForServer").transform);

		defaultLogic logic = make<defaultLogic>("defaultLogic");
		logic.version = text("Version", ui);
		// defaultLogic and loginScript share the one username InputField, so text set on it
		// reaches both.
		logic.username = login.username;
		logic.soundOn = make("SoundOn", ui);
		logic.soundOff = make("SoundOff", ui);

		loginPanelStates states = make<loginPanelStates>("loginPanelStates");
		GameObject colorPanel = make("ColorPanel", ui);
		// Three TweenColor components on one ColorPanel object, told apart only by the field that
		// holds each.
		states.orangeToGreen = colorPanel.AddComponent<TweenColor>();
		states.orangeToRed = colorPanel.AddComponent<TweenColor>();
		states.redToOrange = colorPanel.AddComponent<TweenColor>();
		// LoginInfo carries a TweenAlpha and is the parent of the spinner and every state label
		// below.
		states.alphaLoginInfo = make<TweenAlpha>("LoginInfo", ui);
		Transform info = states.alphaLoginInfo.transform;
		states.spinner = make<TweenAlpha>("StateSpinner", info).gameObject;
		// Each state label gets a TweenAlpha on its own object, and the field keeps that object
		// rather than the label.
		states.signInText = label("SignInText", info, "Signing in...").gameObject.AddComponent<TweenAlpha>().gameObject;
		states.signedIn = label("SignedIn", info, "Signed in").gameObject.AddComponent<TweenAlpha>().gameObject;
		states.signedFail = label("SignedFail", info, "Sign in failed").gameObject.AddComponent<TweenAlpha>().gameObject;
		states.internetProblem = label("InternetProblem", info, "No connection").gameObject.AddComponent<TweenAlpha>().gameObject;
		// Built like the other state labels but in two statements, and it starts with no text.
		states.banned = label("Banned", info).gameObject;
		states.banned.AddComponent<TweenAlpha>();
	}

	/// <summary>
	/// Builds the Game scene under a UIRoot named UI Root; NewsPopup, NewsPanel, AdReff,
	/// LoginMessage, NewMessageIcon, EditPanel, DeletePanel, the tutorial steps and the profile
	/// tabs start inactive.
	/// </summary>
	static void game() {
		UIRoot root = make<UIRoot>("UI Root");
		// Read when the scene is built, so the SCALING value Main set before loading applies; a
		// later change to scaling only affects the next build.
		root.scalingStyle = scaling;
		Transform ui = root.transform;
		languages(make("languageSelect"));
		make<settings>("settings");
		backButton back = make<backButton>("backButton");
		// backButton's theClass field points back at this same component.
		back.theClass = back;

		TweenAlpha master = make<TweenAlpha>("MasterPopUp", ui);
		label("MasterMessage", master.transform);
		label("MasterDoLabel", master.transform);
		make<UIButton>("DO IT", master.transform);

		header head = make<header>("header");
		GameObject headerBar = make("HeaderBar", ui);
		head.companyName = label("CompanyName", headerBar.transform);
		head.money = label("Money", headerBar.transform);
		head.VDPoints = label("VDPoints", headerBar.transform);
		head.popup = make<TweenAlpha>("Popup", ui);
		head.popupText = label("PopupText", head.popup.transform);
		head.serverLost = make<TweenAlpha>("ServerLost", ui);
		label("ServerLostText", head.serverLost.transform, "The connection to the server was lost.");

		dailyPrize prize = make<dailyPrize>("dailyPrize");
		prize.panel = make<TweenAlpha>("DailyPrize", ui);
		prize.amount = label("PrizeAmount", prize.panel.transform);

		// _GLOBAL's instance fields get the root, the prize script and several map and bar
		// objects; CURRENT_SERVER is static and is set in Main instead.
		_GLOBAL global = make<_GLOBAL>("_GLOBAL");
		global.uiRoot = root;
		global.prize = prize;
		global.headerBar = headerBar;
		global.exitButton = make("ExitButton", ui);
		global.smallMap = make("SmallMap", ui);
		global.largeMap = make("LargeMap", ui);
		global.pcMap = make("PcMap", ui);
		global.companyMap = make<UITexture>("CompanyMap", ui).gameObject;
		// A second LoginMessage, separate from the LoginPanel scene's, and inactive here too.
		global.loginMessage = make("LoginMessage", ui, false);

		User usr = make<User>("User");
		firstSettingsPanel first = make<firstSettingsPanel>("firstSettingsPanel");
		first.panel = make<TweenAlpha>("FirstSettings", ui);
		// User reaches the first-settings, news, map controller and reactivate-chat objects
		// through the fields set here and below.
		usr.fsp = first;
		usr.adReff = make("AdReff", ui, false);
		usr.linkAdInput = make<UIInput>("LinkAdInput", usr.adReff.transform);
		usr.linkAdLabel = label("LinkAdLabel", usr.adReff.transform);
		usr.pcChat = make("PcChat", ui);
		usr.mobileChat = make("MobileChat", ui);
		usr.adventCalendarButton = make("AdventCalendarButton", ui);
		usr.vtmButton = make("VtmButton", ui);

		News news = make<News>("News");
		usr.newsCtrl = news;
		news.newsPopup = make<TweenAlpha>("NewsPopup", ui, false);
		news.newsTitle = label("NewsTitle", news.newsPopup.transform);
		news.newsMsg = label("NewsMessage", news.newsPopup.transform);
		news.newsDate = label("NewsDate", news.newsPopup.transform);
		news.panel = make<TweenAlpha>("NewsPanel", ui, false);
		news.parent = make("NewsList", news.panel.transform).transform;

		mapController eu = make<mapController>("mapControllerEU");
		mapController us = make<mapController>("mapControllerUS");
		// Both controllers share one User, so checkNewRoute on either reads the same contracts and
		// city list but writes into its own label under LargeMap.
		eu.usr = us.usr = usr;
		eu.routes = label("RoutesEU", global.largeMap.transform);
		us.routes = label("RoutesUS", global.largeMap.transform);
		usr.mapControllerObjEU = eu;
		usr.mapControllerObjUS = us;
		smallPanel small = make<smallPanel>("smallPanel");
		small.usr = usr;
		small.panel = make<TweenAlpha>("SmallPanel", ui);
		small.contracts = label("ContractsUnderWay", small.panel.transform);

		tutorial tut = make<tutorial>("tutorial");
		tut.mainPanel = make<TweenAlpha>("Tutorial", ui);
		// Three inactive steps under Tutorial, Step1 to Step3 at indexes 0 to 2.
		tut.steps = new GameObject[] { make("Step1", tut.mainPanel.transform, false), make("Step2", tut.mainPanel.transform, false), make("Step3", tut.mainPanel.transform, false) };

		privateMessages pms = make<privateMessages>("privateMessages");
		pms.usr = usr;
		pms.blockUser = label("BlockUserLabel", ui, "Block this user");
		pms.newMessageIcon = make("NewMessageIcon", ui, false);

		usersInfo info = make<usersInfo>("usersInfo");
		info.panel = make<TweenAlpha>("Profile", ui);
		info.userID = label("ProfileUser", info.panel.transform);
		info.tabs = new GameObject[] { make("ProfileTab0", info.panel.transform, false), make("ProfileTab1", info.panel.transform, false) };

		Chat chat = make<Chat>("Chat");
		Transform mobile = usr.mobileChat.transform;
		chat.headChat = make<TweenScale>("ChatHead", mobile);
		chat.lastMsgLabel = label("LastMessage", chat.headChat.transform);
		chat.contentChat = make<TweenAlpha>("ChatContent", mobile);
		chat.scrollMsgs = make("ChatMessages", chat.contentChat.transform);
		chat.scrollPanel = make<UIPanel>("ChatScroll", chat.scrollMsgs.transform);
		chat.scrollView = make<UIScrollView>("ChatView", chat.scrollPanel.transform);
		// Chat rows hang five levels below MobileChat, through ChatContent, ChatMessages,
		// ChatScroll and ChatView, and parent points at the last level, ChatRows.
		chat.parent = make("ChatRows", chat.scrollView.transform).transform;
		chat.chatTransform = chat.contentChat.transform;
		chat.rootTransform = ui;
		chat.editPanel = make("EditPanel", ui, false);
		chat.editInput = make<UIInput>("EditInput", chat.editPanel.transform);
		// One EditLabel is both the UIInput's label and chat.editMsgLabel, so both fields refer to
		// the same object.
		chat.editMsgLabel = chat.editInput.label = label("EditLabel", chat.editInput.transform);
		chat.deletePanel = make("DeletePanel", ui, false);

		chatChannels channels = make<chatChannels>("chatChannels");
		// ChannelList hangs under the chatChannels object itself, not under UI Root, and holds
		// three sprites named 0 channel, 1 channel and 2 channel.
		channels.channelList = make<TweenAlpha>("ChannelList", channels.transform);
		channels.channels = new UISprite[3];
		for (int x = 0; x < 3; x++) {
			channels.channels[x] = make<UISprite>(x + " channel", channels.channelList.transform);
		}

		// The deactivateChat script sits on an object named ReactivateChat under UI Root, and User
		// keeps that object; ChatOffButton's click calls deactivate_chat on it.
		deactivateChat off = make<deactivateChat>("ReactivateChat", ui);
		off.pcChat = usr.pcChat;
		off.mobileChat = usr.mobileChat;
		usr.reactivateChat = off.gameObject;
		button("ChatOffButton", ui, off, "deactivate_chat");

		blacklist black = make<blacklist>("blacklist");
		black.usr = usr;
		black.blackListPanel = make<TweenAlpha>("BlackListPanel", ui);
		black.parent = make("BlackListRows", black.blackListPanel.transform).transform;

		AudioManager audio = make<AudioManager>("AudioManager");
		audio.newPM = make<AudioSource>("NewPMSound", audio.transform);
		audio.newChat = make<AudioSource>("NewChatSound", audio.transform);
	}

	/// <summary>
	/// Builds the chat row prefab: a UISprite root carrying chatMessageEach, whose GOs array lists
	/// the buddy, date, message and premium objects in that order.
	/// </summary>
	static GameObject chatMessage() {
		UISprite row = make<UISprite>("ChatMessage");
		chatMessageEach each = row.gameObject.AddComponent<chatMessageEach>();
		each.buddy = label("Buddy", row.transform);
		each.msgDate = label("Date", row.transform);
		each.message = label("Message", row.transform);
		each.premiumIcon = make<UISprite>("Premium", row.transform);
		// Only the sprite component is disabled; its object stays active, while Edit and Delete
		// are the inactive ones.
		each.premiumIcon.enabled = false;
		each.edit = make("Edit", row.transform, false);
		each.delete = make("Delete", row.transform, false);
		each.GOs = new GameObject[] { each.buddy.gameObject, each.msgDate.gameObject, each.message.gameObject, each.premiumIcon.gameObject };
		return row.gameObject;
	}

	/// <summary>
	/// A bare item with no script, holding three labels named title, message and date.
	/// </summary>
	static GameObject newsEach() {
		GameObject item = make("newsEach");
		label("title", item.transform);
		label("message", item.transform);
		label("date", item.transform);
		return item;
	}

	/// <summary>
	/// A blacklistEach row with a User label, a Delete object that has no button component, and an
	/// inactive Spinner.
	/// </summary>
	static GameObject blockedUserList() {
		blacklistEach each = make<blacklistEach>("blockedUserList");
		each.userblocked = label("User", each.transform);
		each.deleteButton = make("Delete", each.transform);
		each.spinner = make("Spinner", each.transform, false);
		return each.gameObject;
	}
}
