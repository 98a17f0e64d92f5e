/*
 * Checks the static rules of _GLOBAL against fixed expected values: slider colours, load weight,
 * rating thresholds, truck prefixes, ban messages, server addresses, popups and step tracking.
 * Every test class here derives from Play, so before each test its constructor resets the shared
 * statics, including server "ro". Tests that depend on server, serverTime or premium set those
 * values first. One test logs in and checks popups in the Game scene. The tracking test reads a
 * private list through reflection.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The public rules of _GLOBAL.
[Collection("game")]
public class RulesTests : Play {
	[Theory]
	[InlineData(9, 1f, 0f)]
	[InlineData(5, 1f, 0.75f)]
	[InlineData(1, 0.4f, 1f)]
	public void sliderColorGoesFromRedToGreenWithTheTrucksLife(int life, float red, float green) {
		Color c = _GLOBAL.sliderColor(life);
		// Blue is always expected to be 0, so only red and green vary with life.
		Assert.Equal((red, green, 0f), (c.r, c.g, c.b));
	}

	[Fact]
	public void sliderColorIsWhiteOutsideTheScale() {
		Assert.Equal(Color.white, _GLOBAL.sliderColor(0));
	}

	[Fact]
	public void incarcaturaWeighsTheLoadLessTheDamage() {
		// (2000 + 12000 + 90 * 20 + 400 * 15) / 100 * (100 - 20 / 2) / 1000
		Assert.Equal(19.62f, _GLOBAL.incarcatura(12000, 90, 400, 20, 2), 3);
	}

	[Theory]
	[InlineData(1, 20000, 0)]
	[InlineData(2, 100000, 5)]
	[InlineData(3, 500000, 25)]
	[InlineData(4, 1000000, 65)]
	[InlineData(5, 1000000, 150)]
	public void ratingThresholds(int rating, int km, int need) {
		Assert.Equal(km, _GLOBAL.driverRatingKm(rating));
		Assert.Equal(need, _GLOBAL.ratingNeed(rating));
	}

	[Theory]
	[InlineData("us", false, 300, 550)]
	[InlineData("us", true, 350, 600)]
	[InlineData("eu", false, 350, 800)]
	[InlineData("ro", true, 450, 1000)]
	public void ratingDriverKmDependsOnTheServerAndPremium(string server, bool premium, int first, int last) {
		_GLOBAL.server = server;
		_GLOBAL.serverTime = 1000;
		User.drivers_premium = premium ? 2000 : 0;
		Assert.Equal(new[] { first, last, 0 }, new[] { _GLOBAL.ratingDriverKm(1), _GLOBAL.ratingDriverKm(5), _GLOBAL.ratingDriverKm(6) });
		Assert.Equal(new[] { first, last }, new[] { _GLOBAL.ratingDriverKmForcePremium(1, premium), _GLOBAL.ratingDriverKmForcePremium(5, premium) });
	}

	[Theory]
	[InlineData("us", "0", "u")]
	[InlineData("us", "1", "")]
	[InlineData("eu", "1", "u")]
	[InlineData("eu", "0", "")]
	public void truckPrefixMarksTheOtherContinentsTrucks(string server, string special, string prefix) {
		_GLOBAL.server = server;
		Assert.Equal(prefix, _GLOBAL.truckPrefix(special));
	}

	[Fact]
	public void md5IsTheLowerHexDigest() {
		Assert.Equal("e10adc3949ba59abbe56e057f20f883e", _GLOBAL.md5("123456"));
	}

	[Fact]
	public void bannedMessagesCountTheHoursLeft() {
		// English is applied so the messages come out in English.
		new enLang().applyLanguage("startScene");
		_GLOBAL.serverTime = 1000;
		// Both calls see 7000 seconds left, yet report 2 and 3 hours, so their rounding differs.
		Assert.Equal("You are banned for 2 more hours. Reason: spam", _GLOBAL.bannedMsg("BANNED|spam|8000"));
		Assert.Equal("You are banned for 3 more hours. Reason: spam", _GLOBAL.bannedMsgLogin("BANNED|spam|8000|0"));
	}

	[Theory]
	[InlineData("ro", "http://ro.haulage.example/")]
	[InlineData("eu", "http://eu.haulage.example/")]
	[InlineData("us", "http://us.haulage.example/")]
	[InlineData("xx", "")]
	public void addressesFollowTheServer(string server, string site) {
		_GLOBAL.server = server;
		Assert.Equal(site, _GLOBAL.webSite());
		// An unknown server gives an empty site, and the paths stay empty instead of becoming a
		// bare suffix.
		Assert.Equal(site == "" ? "" : site + "_server/v1.3/", _GLOBAL._serverPath());
		Assert.Equal(site == "" ? "" : site + "_server/privateMsgs/", _GLOBAL._serverPathPM());
	}

	[Fact]
	public void errorSuccessAndAskPopupUseTheGameScene() {
		// The popups use objects in the Game scene, so the test logs in first.
		enterGame();
		_GLOBAL.error("bad");
		Assert.Equal(("bad", new Color(0.8f, 0f, 0f)), (popup(), go("PopupText").GetComponent<UILabel>().color));
		_GLOBAL.success("good");
		Assert.Equal(("good", new Color(0f, 0.6f, 0f)), (popup(), go("PopupText").GetComponent<UILabel>().color));
		_GLOBAL.askPopup("Sure?", "Go", "exit", find<backButton>());
		Assert.True(shown("MasterPopUp"));
		Assert.Equal(("Sure?", "Go"), (go("MasterMessage").GetComponent<UILabel>().text, go("MasterDoLabel").GetComponent<UILabel>().text));
		// Clicking runs the "exit" action given to askPopup, which is seen through
		// Application.quitted.
		run("click DO IT");
		Assert.True(Application.quitted);
	}

	[Fact]
	public void saveTrackKeepsEveryStep() {
		_GLOBAL.saveTrack("map");
		_GLOBAL.saveTrack("chat");
		// track is private and static, and Play's constructor doesn't reset it, so it may already
		// hold other tests' entries; only the last two are compared.
		List<tracking> track = (List<tracking>)typeof(_GLOBAL).GetField("track", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		Assert.Equal(new[] { "map", "chat" }, track.GetRange(track.Count - 2, 2).ConvertAll(t => t.location));
	}
}
