using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game scene.
[Collection("game")]
public class GameTests : Play {
	static string text(string name) {
		return go(name).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Looked up on every call, so it follows the Chat of whichever game scene enterGame loaded
	/// last.
	/// </summary>
	static Chat chat() {
		return find<Chat>();
	}

	/// <summary>
	/// Rows are siblings of the Chat object, named by message id, so a message without a row gives
	/// null here.
	/// </summary>
	static Transform row(string id) {
		return chat().parent.Find(id);
	}

	/// <summary>
	/// Appends one messages element to the named server's data; user_id, date and premium are fixed
	/// at 2, 11:00 and 0, so only id, channel, user and text vary.
	/// </summary>
	static void addMessage(string server, int id, int channel, string user, string message) {
		edit(root => Play.server(root, server).Add(new XElement("messages", new XAttribute("channel", channel), new XElement("id", id),
			new XElement("user_id", 2), new XElement("user", user), new XElement("date", "11:00"), new XElement("message", message), new XElement("premium", 0))));
	}

	/// <summary>
	/// 2147483000 sits just under int.MaxValue (2147483647); cheating is the reason that the
	/// refusal checks match at the end of the popup.
	/// </summary>
	static void ban(string username) {
		edit(root => {
			player(root, "ro", username).SetAttributeValue("ban_until", 2147483000);
			player(root, "ro", username).SetAttributeValue("ban_reason", "cheating");
		});
	}

	[Fact]
	public void loadThePlayer() {
		// A device whose culture writes a decimal comma.
		CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
		// Under de-DE a culture-sensitive float.Parse reads "320.5" as 3205, so this holds only if
		// the client reads server numbers independent of the culture.
		User usr = enterGame();
		Assert.Equal((2.5f, 320.5f), (User.rating, usr.trucks[0].fuel_left));
		Assert.Equal(("Carpathian Haulage", "25500", "40"), (text("CompanyName"), text("Money"), text("VDPoints")));
		Assert.Equal((1, 1, 1, 1, 1), (usr.trucks.Count, usr.drivers.Count, usr.contracts.Count, usr.usrTrailers.Count, usr.PMs.Count));
		Assert.Equal(new[] { "glass", "wood" }, usr.cargo_list.Select(c => c.marfa));
		Assert.Equal(new[] { "spammer99", "roadhog" }, usr.blockedUsers);
		Assert.Equal((true, false, true, false), (go("AdventCalendarButton") != null, go("VtmButton") != null, go("MobileChat") != null, go("ReactivateChat") != null));
		// A returning player with a company gets neither the first-run screens nor the referral or
		// news popups.
		Assert.False(shown("FirstSettings") || shown("Tutorial") || go("AdReff") != null || go("NewsPopup") != null);
		// With no Version key the newest news id, 2, is stored without a popup; in
		// aNewerNewsComesAsAPopup a kept id of 1 makes news 2 pop up.
		Assert.Equal(2, PlayerPrefs.GetInt("lastNewsID"));
		Assert.Contains("<name>Cluj</name>", PlayerPrefs.GetString("saved_cities"));
	}

	[Fact]
	public void aPlayerWithoutACompanyGetsTheFirstSettings() {
		edit(root => player(root, "ro", "roadhog").Element("user_details").SetElementValue("companyName", ""));
		enterGame("roadhog", "secret2");
		until(() => shown("FirstSettings"));
	}

	[Fact]
	public void aNewPlayerInACityGetsTheTutorialAndTheReferral() {
		enterGame("roadhog", "secret2");
		// The tutorial and the referral panel come together, waited on with a limit of 3.
		until(() => shown("Tutorial") && go("AdReff") != null, 3);
		Assert.Equal((true, false), (go("Step1") != null, go("Step2") != null));
		// The link carries reff=2, which aVisitWithAReferralFillsTheFriend maps back to roadhog;
		// label and input must show the same text.
		Assert.Equal(("http://ro.haulage.example//?reff=2", "http://ro.haulage.example//?reff=2"), (text("LinkAdLabel"), go("LinkAdInput").GetComponent<UIInput>().value));
		Assert.Equal(1, PlayerPrefs.GetInt("adReff"));
	}

	[Fact]
	public void aNewerNewsComesAsAPopup() {
		// The Version key for this build keeps start from clearing prefs
		// (aKnownVersionKeepsThePrefs), so the stored lastNewsID of 1 survives.
		PlayerPrefs.SetInt("Version" + _GLOBAL.versionNumber, 1);
		PlayerPrefs.SetInt("lastNewsID", 1);
		enterGame();
		until(() => go("NewsPopup") != null && shown("NewsPopup"));
		Assert.Equal(("Winter roads", "Snow tires are on sale this week.", "2026-12-01"), (text("NewsTitle"), text("NewsMessage"), text("NewsDate")));
		Assert.Equal(2, PlayerPrefs.GetInt("lastNewsID"));
		run("News.closePopup");
		// Closing destroys the popup rather than only hiding it.
		until(() => go("NewsPopup") == null, 1);
	}

	[Fact]
	public void cataloguesComeFromTheCacheUntilTheServerChanges() {
		enterGame();
		// The rename on the server must not reach the next entry, which still reads Bucuresti from
		// saved_cities.
		edit(root => Play.server(root, "ro").Elements("city").First().SetElementValue("name", "Renamed"));
		User usr = enterGame();
		Assert.Equal("Bucuresti", usr.city[0].name);
		Assert.Equal(2, usr.city.Count);
		// Entering on the eu server replaces the cached catalogue: only Berlin is listed, and
		// saved_cities and lastServer follow eu.
		_GLOBAL.CURRENT_SERVER = "EU";
		usr = enterGame("eurodriver", "secret4", "eu");
		Assert.Equal(new[] { "Berlin" }, usr.city.Select(c => c.name));
		Assert.Contains("Berlin", PlayerPrefs.GetString("saved_cities"));
		Assert.Equal("eu", PlayerPrefs.GetString("lastServer"));
	}

	[Theory]
	[InlineData("banned")]
	[InlineData("no server")]
	public void aRefusedLoadSaysWhy(string why) {
		// The game is loaded first, so the ban or the lost server applies only to the profile
		// reload started below.
		enterGame();
		if (why == "banned") {
			ban("trucker1");
		} else {
			// With every request sent to a proxy on local port 9, the reload is expected to fail
			// and show ServerLost.
			WWW.useProxy("http://127.0.0.1:9");
		}
		run("User.startStoreUserDetails");
		if (why == "banned") {
			until(() => popup().EndsWith(labels.you_are_banned_for2 + "cheating"));
		} else {
			until(() => shown("ServerLost"));
		}
	}

	[Fact]
	public void refreshTheProfileOnly() {
		User usr = enterGame();
		edit(root => player(root, "ro", "trucker1").Element("user_details").SetElementValue("money", 999));
		run("User.startStoreUserDetails");
		until(() => User.money == 999);
		// A few more frames let any later reply land; the lists must still hold what the first
		// load gave.
		frames(0.2f);
		Assert.Equal((1, 1, 2), (usr.trucks.Count, usr.PMs.Count, usr.city.Count));
	}

	[Fact]
	public void dropAContract() {
		User usr = enterGame();
		// 99 matches no contract and changes nothing; 11 removes the only one, both checked
		// without waiting.
		run("User.deleteContract 99");
		Assert.Single(usr.contracts);
		run("User.deleteContract 11");
		Assert.Empty(usr.contracts);
	}

	[Fact]
	public void mapRoutes() {
		enterGame();
		run("User.forceGetMapRequest");
		until(() => shown("SmallPanel"), 1);
		Assert.Equal(("Bucuresti - Cluj", "", "1"), (text("RoutesEU"), text("RoutesUS"), text("ContractsUnderWay")));
	}

	[Fact]
	public void theChatOpensNewestFirstAndPolls() {
		enterGame();
		// The two channel-0 seed messages come newest first, ids 3 and 2; the channel-1 seed
		// message is left out.
		until(() => chat().msg.Count == 2);
		Assert.Equal(new[] { 3, 2 }, chat().msg.Select(m => m.ID));
		Assert.Equal("trucker1: Morning! Heading to Cluj with a load of wood, anyone else on the road ...", text("LastMessage"));
		Assert.True(row("3").Find("Premium").GetComponent<UISprite>().enabled);
		// Message 4 is on channel 1, so 1.6 seconds of polling must neither list it nor play the
		// sound.
		addMessage("ro", 4, 1, "roadhog", "Anyone on one?");
		Assert.DoesNotContain("NewChatSound", printed(() => frames(1.6f)));
		addMessage("ro", 5, 0, "roadhog", "Anyone for coffee?");
		// The next poll fires while the new messages are still on their way.
		string heard = printed(() => {
			// Once a poll's checkNewMsgLoaded is scheduled, a second poll starts on top of it;
			// message 5 must still arrive with the sound and no exception.
			until(() => chat().IsInvoking("checkNewMsgLoaded"), 2);
			chat().checkNewMsgs();
			until(() => row("5") != null, 2);
		});
		Assert.Contains("AudioSource.Play NewChatSound", heard);
		Assert.DoesNotContain("Exception", heard);
		Assert.Null(row("4"));
		Assert.Equal("roadhog: Anyone for coffee?", text("LastMessage"));
		// onChat opens the full chat, toggleChat closes it, and toggleChat then offChat leaves it
		// closed with no list built.
		run("Chat.onChat");
		Assert.True(shown("ChatContent") && shown("ChatHead") && go("ChatMessages") != null);
		run("Chat.toggleChat");
		Assert.False(shown("ChatContent") || shown("ChatHead") || go("ChatMessages") != null);
		run("Chat.toggleChat", "Chat.offChat");
		Assert.False(shown("ChatContent") || go("ChatMessages") != null);
	}

	/// <summary>
	/// Each step in length lifts the newest row by 20, from -170 to -90; 228 and 229 sit on either
	/// side of one step.
	/// </summary>
	[Theory]
	[InlineData(55, -170)]
	[InlineData(118, -150)]
	[InlineData(168, -130)]
	[InlineData(228, -110)]
	[InlineData(229, -90)]
	public void chatRowsAreSizedByLength(int length, float y) {
		addMessage("ro", 9, 0, "roadhog", new string('a', length));
		enterGame();
		until(() => row("9") != null);
		Assert.Equal(y, row("9").localPosition.y);
	}

	[Fact]
	public void sentMessagesAreAddedAndPast70TheChannelReloads() {
		enterGame();
		until(() => chat().msg.Count == 2);
		// An own message shows at once with its premium flag; the server's messages are then
		// removed, so the later reload comes back empty.
		chat().messageSent("10", "12:00", "my own words", true);
		edit(root => Play.server(root, "ro").Elements("messages").Remove());
		Assert.Equal(("trucker1: my own words", true), (text("LastMessage"), row("10").Find("Premium").GetComponent<UISprite>().enabled));
		// If each send adds one row, the count goes from 3 to 71 at id 78 and the loop ends; x <
		// 80 caps it otherwise.
		for (int x = 11; x < 80 && chat().msg.Count <= 70; x++) {
			chat().messageSent(x.ToString(), "12:00", "more", false);
		}
		// Passing 70 reloads the channel from the now empty server, so every row, own ones
		// included, goes.
		until(() => chat().msg.Count == 0);
		Assert.Null(row("10"));
		chat().messageSent("90", "12:01", "first in an empty channel", false);
		Assert.Equal("trucker1: first in an empty channel", text("LastMessage"));
	}

	[Fact]
	public void moderateTheChat() {
		enterGame();
		until(() => row("2") != null);
		// trucker1 may moderate, so rows show Edit and Delete.
		Assert.True(row("2").Find("Edit").gameObject.activeSelf && row("2").Find("Delete").gameObject.activeSelf);
		run("Chat.onChat", "2.editMsg");
		Assert.Equal("Good morning, drivers!", go("EditInput").GetComponent<UIInput>().value);
		// A poll in flight while the edit, the delete or the channel switch is sent.
		run("EditInput = Be kind");
		Program.run("Chat.checkNewMsgs");
		run("Chat.editMsg");
		until(() => go("EditPanel") == null);
		// The edit shows in the row label and in the Chat's list despite the poll sent just
		// before.
		Assert.Equal(("Be kind", "Be kind"), (row("2").Find("Message").GetComponent<UILabel>().text, chat().msg.Find(m => m.ID == 2).message));
		run("3.deleteMsg");
		Assert.NotNull(go("DeletePanel"));
		Program.run("Chat.checkNewMsgs");
		run("Chat.deleteMsg");
		until(() => go("DeletePanel") == null);
		Assert.Null(row("3"));
		// The server data confirms the edit and the deletion of message 3; the channel-1 message
		// is untouched.
		XElement ro = server(XDocument.Load(ServerFixture.data).Root, "ro");
		Assert.Equal(new[] { "Be kind", "Anyone on channel one?" }, ro.Elements("messages").Select(m => (string)m.Element("message")));
		// The newest row is gone: a new message still comes, and can be deleted in turn.
		addMessage("ro", 4, 0, "roadhog", "Still here");
		// With 3 gone, message 4 becomes the newest row; it is still heard and can be deleted.
		until(() => text("LastMessage") == "roadhog: Still here", 2);
		run("4.deleteMsg", "Chat.deleteMsg");
		until(() => go("DeletePanel") == null && row("4") == null);
		ban("trucker1");
		// A banned moderator's delete is refused with the ban reason and row 2 stays.
		run("2.deleteMsg", "Chat.deleteMsg");
		until(() => popup().EndsWith("cheating"));
		Assert.NotNull(row("2"));
	}

	[Fact]
	public void aPlayerWithoutRankCannotModerate() {
		enterGame("roadhog", "secret2");
		until(() => row("2") != null);
		// Without rank the Edit button is hidden, and calling editMsg anyway opens no panel.
		Assert.False(row("2").Find("Edit").gameObject.activeSelf);
		run("Chat.onChat", "2.editMsg");
		Assert.Null(go("EditPanel"));
	}

	[Fact]
	public void chatChannelsOnEu() {
		_GLOBAL.CURRENT_SERVER = "EU";
		enterGame("eurodriver", "secret4", "eu");
		until(() => chat().msg.Count == 1 && chat().msg[0].ID == 2);
		run("Chat.onChat");
		// A channel-0 poll is sent just before switching, yet only channel 1's message 1 is listed
		// after the switch.
		Program.run("Chat.checkNewMsgs");
		run("chatChannels.clickChannel 1 channel");
		until(() => chat().msg.Count == 1 && chat().msg[0].ID == 1);
		// A short row sits at -170, like the 55-letter row in chatRowsAreSizedByLength.
		Assert.Equal(-170, row("1").localPosition.y);
		// The channel is kept in _GLOBAL and PlayerPrefs; the picker marks it green, the other
		// grey, and closes.
		Assert.Equal((1, 1), (_GLOBAL.chatChannel, PlayerPrefs.GetInt("chatChannel")));
		Assert.Equal(new Color(0.072f, 0.816f, 0.0771f), go("1 channel").GetComponent<UISprite>().color);
		Assert.Equal(new Color(0.274f, 0.349f, 0.396f), go("0 channel").GetComponent<UISprite>().color);
		Assert.False(shown("ChannelList"));
	}

	[Fact]
	public void theChannelPickerLeavesOtherServers() {
		enterGame();
		Assert.Null(go("chatChannels"));
		Assert.Equal(0, _GLOBAL.chatChannel);
	}

	[Fact]
	public void aProfileFromTheChat() {
		enterGame();
		until(() => row("2") != null);
		run("Chat.onChat", "2.openProfile");
		// A profile opened from row 2 records user 2 and Chat as where it came from, and the chat
		// closes.
		Assert.Equal((2, "Chat", "2"), (usersInfo.currentUser, usersInfo.currentLocation, text("ProfileUser")));
		Assert.True(shown("Profile") && go("ProfileTab0") != null);
		Assert.False(shown("ChatContent"));
	}

	[Fact]
	public void chatOffAndOn() {
		enterGame();
		until(() => chat().msg.Count == 2);
		run("click ChatOffButton");
		// Off is stored as deactivateChat 1 and swaps MobileChat for ReactivateChat; while off,
		// polling brings nothing.
		Assert.Equal((1, false, true), (PlayerPrefs.GetInt("deactivateChat"), go("MobileChat") != null, go("ReactivateChat") != null));
		addMessage("ro", 4, 0, "roadhog", "Anyone for coffee?");
		frames(1.6f);
		Assert.Equal(2, chat().msg.Count);
		run("ReactivateChat.activate_chat");
		Assert.Equal((0, true, false), (PlayerPrefs.GetInt("deactivateChat"), go("MobileChat") != null, go("ReactivateChat") != null));
		// Reactivating resumes polling, which picks up message 4.
		until(() => chat().msg.Count == 3, 2);
	}

	[Fact]
	public void aStoredChatOffHidesTheChat() {
		PlayerPrefs.SetInt("Version" + _GLOBAL.versionNumber, 1);
		PlayerPrefs.SetInt("deactivateChat", 1);
		// Both keys survive start only because of the Version key, and the stored off state hides
		// the chat on load.
		enterGame();
		Assert.Equal((false, true), (go("MobileChat") != null, go("ReactivateChat") != null));
	}

	[Fact]
	public void theBlacklist() {
		User usr = enterGame();
		run("blacklist.openBlackList");
		Assert.True(shown("BlackListPanel"));
		// Blocked users are listed top down, 43 apart: spammer99 at 198, roadhog at 155.
		Assert.Equal((198f, 155f), (go("spammer99").transform.localPosition.y, go("roadhog").transform.localPosition.y));
		run("roadhog.blockDeleteUser");
		until(() => go("roadhog") == null && popup() == labels.unblocked_user);
		Assert.Equal(new[] { "spammer99" }, usr.blockedUsers);
		run("blacklist.closeBlackList", "blacklist.addToBlacklist roadhog");
		until(() => popup() == labels.blocked_user);
		Assert.Equal((labels.unblock_this_user, new Color(0f, 0.6f, 0f)), (text("BlockUserLabel"), go("PopupText").GetComponent<UILabel>().color));
		// Closing the panel destroyed its rows, so spammer99 has no object after roadhog is
		// blocked from outside it.
		Assert.Null(go("spammer99"));
		// A check before the reply has come.
		Assert.DoesNotContain("Exception", printed(() => {
			// checkDelete runs before the server has answered; it must not throw, and the unblock
			// popup still follows.
			Program.run("blacklist.deleteFromBlacklist spammer99");
			Program.run("blacklist.checkDelete");
		}));
		until(() => popup() == labels.unblocked_user);
		Assert.Equal(labels.block_this_user, text("BlockUserLabel"));
		// The server data ends with only roadhog blocked.
		Assert.Equal(new[] { "roadhog" }, player(XDocument.Load(ServerFixture.data).Root, "ro", "trucker1").Elements("blacklist").Select(b => (string)b.Element("userblocked")));
		ban("trucker1");
		run("blacklist.addToBlacklist someone");
		until(() => popup().EndsWith("cheating"));
	}

	[Fact]
	public void theNews() {
		enterGame();
		run("News.openPanel");
		Assert.True(shown("NewsPanel"));
		UILabel[] titles = UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == "title").ToArray();
		Assert.Equal(new[] { "Winter roads", "Welcome" }, titles.Select(l => l.text));
		// News are listed newest first, 250 apart: 200 and -50.
		Assert.Equal(new[] { 200f, -50f }, titles.Select(l => l.transform.parent.localPosition.y));
		run("News.closePanel");
		until(() => go("NewsPanel") == null, 1);
		Assert.Null(go("newsEach"));
	}

	[Fact]
	public void exitAsksFirst() {
		enterGame();
		run("key Escape");
		Assert.True(shown("MasterPopUp"));
		Assert.Equal((labels.confirm_exit, labels.yes), (text("MasterMessage"), text("MasterDoLabel")));
		_GLOBAL.backPopup();
		Assert.False(shown("MasterPopUp"));
		// With the back source set to garage, Escape does not ask to quit.
		backButton.source = "garage";
		run("key Escape");
		Assert.False(shown("MasterPopUp"));
		backButton.source = "main";
		run("key Escape", "click DO IT");
		Assert.True(Application.quitted);
	}

	/// <summary>
	/// Only 1280x720 at 300 dpi with ConstrainedOnMobiles is a small display, giving SmallMap,
	/// manualHeight 730 and header scale 1.52 by 1.30; every other row gets LargeMap and 1.43 by
	/// 1.24.
	/// </summary>
	[Theory]
	[InlineData(1280, 720, 300, UIRoot.Scaling.ConstrainedOnMobiles, 730, -10, 320, "SmallMap")]
	[InlineData(1024, 768, 160, UIRoot.Scaling.ConstrainedOnMobiles, 840, -150, 320, "LargeMap")]
	[InlineData(1280, 720, 160, UIRoot.Scaling.Flexible, 950, -10, 920, "LargeMap")]
	[InlineData(1920, 1080, 96, UIRoot.Scaling.Flexible, 950, -10, 990, "LargeMap")]
	public void theGameFitsTheScreen(int width, int height, float dpi, UIRoot.Scaling scaling, int manualHeight, int mapLeft, int minimumHeight, string map) {
		(Screen.width, Screen.height, Screen.dpi) = (width, height, dpi);
		// Logs in by setting the id and md5 password directly, without the login scene; a received
		// prize of 100 makes DailyPrize show.
		User.RUNNING_ID = 1;
		User.RUNNING_PASS = _GLOBAL.md5("secret1");
		_GLOBAL.receivedDailyPrize = 100;
		Scenes.scaling = scaling;
		SceneManager.LoadSceneAsync("Game");
		until(() => User.LOADED_USER);
		Assert.Equal((manualHeight, mapLeft, minimumHeight), (find<UIRoot>().manualHeight, go("CompanyMap").GetComponent<UITexture>().leftAnchor.absolute, find<UIRoot>().minimumHeight));
		Assert.Equal(manualHeight == 730 ? new Vector3(1.52f, 1.30f, 1f) : new Vector3(1.43f, 1.24f, 1f), go("HeaderBar").transform.localScale);
		Assert.Equal((map == "SmallMap", map), (_GLOBAL.smallDisplay, new[] { "SmallMap", "LargeMap", "PcMap" }.Single(n => go(n) != null)));
		Assert.True(shown("DailyPrize"));
		// The server clock counts seconds.
		int time = _GLOBAL.serverTime;
		// 1.5 seconds of frames cross one or two whole-second ticks, hence the range 1 to 2.
		frames(1.5f);
		Assert.InRange(_GLOBAL.serverTime - time, 1, 2);
	}

	[Theory]
	[InlineData(1024, 768, 160, 1f)]
	[InlineData(800, 480, 160, 0.32f)]
	[InlineData(1920, 1080, 440, 0.65f)]
	[InlineData(2400, 1080, 400, 0.6f)]
	[InlineData(1280, 720, 160, 0.39f)]
	[InlineData(2560, 1440, 160, 0.75f)]
	public void theLoginScreenScales(int width, int height, float dpi, float scale) {
		(Screen.width, Screen.height, Screen.dpi) = (width, height, dpi);
		load("LoginPanel");
		// At 160 dpi, 1280x720 gives 0.39 but 2560x1440 gives 0.75, not twice as much.
		Assert.Equal(scale, go("Canvas").GetComponent<UnityEngine.UI.CanvasScaler>().scaleFactor);
	}

	[Fact]
	public void spinnersTurnAndTheLoadingShows() {
		load("LoginPanel");
		run("languageSelect.selectLanguage ro");
		go("LoginForm").transform.Find("LoginSpinner").gameObject.SetActive(true);
		rotate spinner = find<rotate>();
		frames(0.1f);
		Assert.True(spinner.transform.eulerAngles.z > 0);
		spinner.reverse = true;
		// The angle is reset to 0 first, so the sign shows the direction.
		spinner.transform.eulerAngles = new Vector3();
		frames(0.1f);
		Assert.True(spinner.transform.eulerAngles.z < 0);
		go("Canvas").transform.Find("Loading").gameObject.SetActive(true);
		Engine.frame();
		Assert.NotNull(go("LoadingBar"));
	}
}
