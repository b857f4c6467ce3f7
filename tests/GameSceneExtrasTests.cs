/*
 * Exercises what GameScene, and Game2Scene where the two share a behaviour, does around the rounds
 * rather than in play itself. Round and Rounds build round scripts as command text. Play.Fresh,
 * Play.Run or Play.At starts a scene, and Do continues the same running scene. Screens cuts the
 * printed lines into one list per show, so a test can compare states before and after a step. Some
 * tests flip store, Facebook or environment switches for a single run, and others send messages
 * straight to the manager or admob objects with SendMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// GameScene around the rounds: shop, share, leaderboard, screenshot, toggles, rate prompt, free
/// video, themes, low detail and ads, and the rules they rest on.
/// </summary>
public class GameSceneExtrasTests
{
	// Past the intro and the ball's fade-in: a tap on the background starts the first round.
	const string Intro = "wait 15\n";
	// Game2Scene's curtain and the ball's fade-in.
	const string Game2Intro = "wait 8\n";

	/// <summary>
	/// A round that scores the given points: the ball turns on the tree and on the pocong that
	/// many times, then goes past the left edge; the result buttons are up at the end.
	/// </summary>
	static string Round(int points, bool first = true)
	{
		// The first round starts with a tap on the background plus 1.2 s for the ball to arrive;
		// later rounds start with the gameover button. Each point is a tree hit followed by a
		// pocong-head hit. The last tree hit sends the ball off, and 5.5 s lets the result buttons
		// come up. Round(2) is tree, head, tree, head, tree, then the wait.
		return (first ? "tap\nwait 1.2\n" : "tap gameoverButton\n")
			+ string.Concat(Enumerable.Repeat("hit tree\nhit pocongHead\n", points)) + "hit tree\nwait 5.5\n";
	}

	/// <summary>
	/// Each round scores nothing and starts from the result screen, so a first Round must come
	/// before these.
	/// </summary>
	static string Rounds(int count) { return string.Concat(Enumerable.Repeat(Round(0, false), count)); }

	/// <summary>Goes on with the running scene; every line printed since it started.</summary>
	static List<string> Do(string commands)
	{
		foreach (string line in commands.Split('\n')) Example.Host.Command(line);
		return Engine.Lines.ToList();
	}

	/// <summary>The output of each `show`, in order.</summary>
	static List<List<string>> Screens(List<string> lines)
	{
		// Lines before the first camera line are dropped, and unindented lines such as logs and
		// sounds are skipped, so each list holds only one show's object lines.
		var screens = new List<List<string>>();
		foreach (string l in lines)
		{
			if (l.StartsWith("  Main Camera at ")) screens.Add(new List<string>());
			else if (l.StartsWith("  ") && screens.Count > 0) screens[screens.Count - 1].Add(l);
		}
		return screens;
	}

	static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	/// <summary>
	/// Unlike Find, Exists also counts inactive objects.
	/// </summary>
	static bool Exists(string name) { return Engine.Objects.Any(o => o.name == name); }
	/// <summary>
	/// This takes the first object of that name whether or not it is active.
	/// </summary>
	static string Text(string name) { return Engine.Objects.First(o => o.name == name).GetComponent<TextMesh>().text; }
	static int Spirits() { return EncryptedPlayerPrefs.GetInt("spiritCurrency", -1); }
	static GameObject Manager() { return ((GameManagerScript)UnityEngine.Object.FindObjectOfType(typeof(GameManagerScript))).gameObject; }
	/// <summary>
	/// The prompt counts as shown only when the text and both of its buttons are active.
	/// </summary>
	static bool RatePromptShown() { return Find("rateText") != null && Find("rateButton") != null && Find("laterButton") != null; }

	static void Post(int score)
	{
		// The callback fails the test if the post returns any error.
		Facebook.instance.graphRequest("me/scores", HTTPVerb.POST, new Dictionary<string, object> { { "score", score } }, (e, r) => Assert.Null(e));
	}

	static string RemoteScores()
	{
		string json = null;
		// The response comes back as text only if the callback has run before graphRequest
		// returns; otherwise the result is null.
		Facebook.instance.graphRequest("me/scores", HTTPVerb.GET, (e, r) => json = r.ToString());
		return json;
	}

	[Fact]
	public void SpiritCounterOpensTheStorePacksAPackAsksTheStoreAndUnpaidCreditsNothing()
	{
		// Opens the shop from the spirit counter and buys pack1, then closes the shop with a tap.
		// It then reopens the shop and closes it with the back key, and the three shows capture
		// each state.
		var lines = Play.Fresh("GameScene", Intro + "tap spirit\nwait 0.5\nshow\ntap pack1\nwait 1\ntap shop\nwait 0.5\nshow\n"
			+ "tap spirit\nwait 0.5\nkey escape\nwait 0.5\nshow");
		var screens = Screens(lines);
		// The first eight packs' names and descriptions must match the ShopAssets data.
		var packs = new ShopAssets().GetCurrencyPacks();
		for (int i = 0; i < 8; i++)
		{
			Assert.Contains("text \"" + packs[i].Name + "\"", Play.Shown(screens[0], "packName" + i));
			Assert.Contains("text \"" + packs[i].Description + "\"", Play.Shown(screens[0], "packDesc" + i));
		}
		Assert.Contains("log: SOOMLA/UNITY Wants to buy: n_24rb", lines);
		Assert.Contains("store: market answered: not paid", lines);
		// The market answers that the purchase was not paid, so the balance stays at 10.
		Assert.Equal(10, Spirits());
		Assert.Contains("text \"10\"", Play.Shown(screens[1], "currency0"));
		Assert.Null(Play.Shown(screens[1], "shop"));
		Assert.Null(Play.Shown(screens[2], "shop"));
	}

	[Fact]
	public void APaidPackCreditsItsSpiritsToTheSavedBalanceAndTheCounter()
	{
		Play.Fresh("GameScene", Intro + "tap spirit");
		// The switch is reset in finally, so later tests again see a market that does not pay.
		Soomla.Store.Market.PaysForTests = true;
		try { Do("tap pack1\nwait 1"); }
		finally { Soomla.Store.Market.PaysForTests = false; }
		// pack1 adds 66 Spirits to the starting 10.
		Assert.Equal(10 + 66, Spirits());
		Assert.Equal("76", Text("currency0"));
	}

	[Fact]
	public void AnItemIdTheStoreDoesNotKnowIsOnlyLoggedAndCreditsNothing()
	{
		Play.Fresh("GameScene", Intro);
		Soomla.Store.Market.PaysForTests = true;
		List<string> lines;
		try
		{
			// An id the store does not know is only logged: no market request line appears and
			// nothing is credited.
			Manager().SendMessage("BuySpirit", "n_999rb");
			lines = Do("wait 1");
		}
		finally { Soomla.Store.Market.PaysForTests = false; }
		Assert.Contains(lines, l => l.StartsWith("log: SOOMLA/UNITY ") && l.Contains("not found") && l.EndsWith("n_999rb"));
		Assert.DoesNotContain(lines, l => l.StartsWith("store: market"));
		Assert.Equal(10, Spirits());
	}

	// The start of each tier's line, up to the game's name.
	static readonly string[] ShareLines =
	{
		"Look I got {0} in ",
		"Getting better here! Got {0} in ",
		"WOW! I'm awesome! Got {0} in ",
		"Got {0} in ",
		"I'm so close to beating this ",
	};

	[Theory]
	[InlineData(5, 0)]
	[InlineData(6, 1)]
	[InlineData(10, 1)]
	[InlineData(11, 2)]
	[InlineData(20, 2)]
	[InlineData(21, 3)]
	[InlineData(40, 3)]
	[InlineData(41, 4)]
	public void ShareOpensTheFacebookDialogWithTheLineForTheScoresTier(int score, int tier)
	{
		// The scores sit on each side of each tier boundary: up to 5 is tier 0, 6 to 10 tier 1, 11
		// to 20 tier 2, 21 to 40 tier 3, and above 40 tier 4.
		var lines = Play.Fresh("GameScene", Intro + Round(score) + "tap fbButton\nwait 0.5");
		string dialog = lines.Last(l => l.StartsWith("facebook dialog stream.publish: "));
		Assert.Contains("; name=" + string.Format(ShareLines[tier], score), dialog);
		// Only the top tier's line also names the score with ", wait". For the other tiers the
		// check uses an empty string, so it always passes.
		Assert.Contains(tier == 4 ? "got " + score + ", wait" : "", dialog);
	}

	[Fact]
	public void LeaderboardShowsTheSyncedEntriesAndYouAndATapOrTheBackKeyClosesIt()
	{
		// After a 3-point round the leaderboard is opened and closed with a tap, then reopened and
		// closed with escape. That escape must not also raise the back-to-menu question.
		var lines = Play.Fresh("GameScene", Intro + Round(3) + "tap lbButton\nwait 0.5\nshow\ntap leaderBoards\nwait 0.2\nshow\n"
			+ "tap lbButton\nwait 0.5\nshow\nkey escape\nwait 0.2\nshow");
		var screens = Screens(lines);
		Assert.Contains("text \"Player One\"", Play.Shown(screens[0], "userName0"));
		Assert.Contains("text \"3\"", Play.Shown(screens[0], "userScore0"));
		// Row 5 is the player's own row, which shows the round's score.
		Assert.Contains("text \"You\"", Play.Shown(screens[0], "userName5"));
		Assert.Contains("text \"3\"", Play.Shown(screens[0], "userScore5"));
		Assert.Null(Play.Shown(screens[1], "leaderBoards"));
		Assert.NotNull(Play.Shown(screens[2], "leaderBoards"));
		Assert.Null(Play.Shown(screens[3], "leaderBoards"));
		Assert.Null(Play.Shown(screens[3], "yes"));
		// The round's score has reached the account.
		Assert.Contains("\"score\":3", RemoteScores());
	}

	[Fact]
	public void AFacebookErrorIsShownOnScreen()
	{
		// With FB_USER_ID given as empty, the leaderboard button shows the session error instead
		// of the board.
		var lines = Play.At("2015-09-08 12:00:00", "GameScene", Intro + "tap lbButton\nwait 0.5\nshow\n", "FB_USER_ID", "");
		Assert.Contains("text \"Facebook session is not open\"", Play.Shown(lines, "errorLog"));
		Assert.Null(Play.Shown(lines, "leaderBoards"));
	}

	[Fact]
	public void ErrorsAreWrappedEvery30CharactersAndNoLongerAddedPast240()
	{
		Play.Fresh("GameScene", "wait 1");
		GameObject gm = Manager();
		gm.SendMessage("ErrorReturn", new string('a', 40));
		gm.SendMessage("ErrorReturn", new string('b', 45));
		// The 40 a's and 45 b's run on as one 85-character string broken every 30: 30 a's, then 10
		// a's and 20 b's, then 25 b's.
		Assert.Equal(new string('a', 30) + "\n" + new string('a', 10) + new string('b', 20) + "\n" + new string('b', 25), Text("errorLog"));
		gm.SendMessage("ErrorReturn", new string('c', 200));
		string full = Text("errorLog");
		// After the 200 c's the log holds at least 240 characters, so the later error leaves it
		// unchanged.
		Assert.True(full.Length >= 240, full);
		Assert.Contains("ccc", full);
		gm.SendMessage("ErrorReturn", "late");
		Assert.Equal(full, Text("errorLog"));
	}

	// The local best is 7; the account holds the remote score, or none.
	[Theory]
	[InlineData(12, 12, 12)]
	[InlineData(3, 7, 7)]
	[InlineData(-1, 7, 7)]
	public void TheLocalBestAndTheFacebookScoreMeetAtTheHigher(int remote, int best, int posted)
	{
		// A remote 12 beats the local 7, so the local best rises to 12. A remote 3, or no remote
		// score, loses, so 7 is posted. The toast appears only when the remote score was below the
		// best, which includes the case with none.
		Play.NewDevice();
		EncryptedPlayerPrefs.SetInt("scoreBest", 7);
		Play.Run("GameScene", Intro);
		if (remote >= 0) Post(remote);
		var lines = Do("tap lbButton\nwait 0.5");
		Assert.Equal(best, EncryptedPlayerPrefs.GetInt("scoreBest", -1));
		Assert.Equal("Best Score\n" + best, Text("bestScore"));
		Assert.Contains("\"score\":" + posted, RemoteScores());
		Assert.Equal(remote < best, lines.Contains("toast: Update Leaderboard Score"));
		Assert.Equal(best.ToString(), Text("userScore5"));
	}

	[Fact]
	public void PublishPermissionsAreAskedAtMostThreeTimesWhenTheGrantNeverComes()
	{
		Play.Fresh("GameScene", "wait 1");
		// The publish grant never comes. Over 40 s and a 2-point round, reauthorize is requested
		// three times and the score update is never announced.
		FacebookAndroid.RefusesPublishForTests = true;
		var lines = Do("wait 40\n" + Round(2));
		Assert.Equal(3, lines.Count(l => l.StartsWith("facebook: reauthorize ")));
		Assert.DoesNotContain("toast: Update Leaderboard Score", lines);
	}

	[Theory]
	[InlineData("GameScene", Intro)]
	[InlineData("Game2Scene", Game2Intro)]
	public void ScreenshotHidesTheButtonsSavesAPictureAndBringsThemBackBehindAFadingFlash(string scene, string intro)
	{
		string dir = Play.NewDevice();
		// The first show comes right after the tap, while the buttons are hidden. After 1.5 s they
		// are back and the curtain is gone, and exactly one PNG is under Pictures in the device
		// folder.
		var lines = Play.Run(scene, intro + "tap ssButton\nshow\nwait 1.5\nshow");
		var screens = Screens(lines);
		foreach (string button in new[] { "fbButton", "lbButton", "ssButton", "vbButton", "sdButton" })
		{
			Assert.Null(Play.Shown(screens[0], button));
			Assert.NotNull(Play.Shown(screens[1], button));
		}
		Assert.Null(Play.Shown(screens[1], "tirai"));
		Assert.Single(Directory.GetFiles(Path.Combine(dir, "Pictures"), "*.png", SearchOption.AllDirectories));
		Assert.Contains("toast: Saved to Pictures folder", lines);
	}

	[Theory]
	[InlineData("GameScene", Intro)]
	[InlineData("Game2Scene", Game2Intro)]
	public void AScreenshotAfterTheContinueRanOutDoesNotBringItBack(string scene, string intro)
	{
		// Four seconds after a 1-point round the continue offer has run out. The screenshot then
		// restores the gameover button but not the continue button.
		var lines = Play.Fresh(scene, intro + Round(1) + "wait 4\nshow\ntap ssButton\nwait 1.5\nshow");
		var screens = Screens(lines);
		Assert.Null(Play.Shown(screens[0], "continueButton"));
		Assert.Null(Play.Shown(screens[1], "continueButton"));
		Assert.NotNull(Play.Shown(screens[1], "gameoverButton"));
	}

	[Fact]
	public void SoundAndVibrationTogglesAreSavedShownRedAndSilenceTheGame()
	{
		// Both toggles are saved as 0 in plain PlayerPrefs, and the camera's music stops.
		Play.Fresh("GameScene", Intro + "tap sdButton\ntap vbButton\nwait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("isSound", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("isVibrate", 1));
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
		// Only lines from here on are checked, so the intro's sounds do not count.
		int from = Engine.Lines.Count;
		var lines = Do(Round(2) + "show");
		Assert.DoesNotContain(lines.Skip(from), l => l.StartsWith("sound: ") || l == "vibrate");
		Assert.EndsWith("colour red", Play.Shown(lines, "sdButton"));
		Assert.EndsWith("colour red", Play.Shown(lines, "vbButton"));

		// A new run reads the saved toggle and shows the sound button red from the start.
		lines = Play.Run("GameScene", "wait 1\nshow");
		Assert.EndsWith("colour red", Play.Shown(lines, "sdButton"));
		// Tapping both again turns them white, saves 1 for each and restarts the music.
		lines = Do(Intro + "tap sdButton\ntap vbButton\nwait 0.5\nshow");
		Assert.EndsWith("colour white", Play.Shown(lines, "sdButton"));
		Assert.EndsWith("colour white", Play.Shown(lines, "vbButton"));
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("isSound", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("isVibrate", 0));
	}

	[Theory]
	[InlineData("GameScene", Intro)]
	[InlineData("Game2Scene", Game2Intro)]
	public void RatePromptComesEveryTenthRoundUntilRated(string scene, string intro)
	{
		// One scoring round plus eight empty ones make nine rounds with no prompt; the tenth round
		// brings it.
		Play.Fresh(scene, intro + Round(0) + Rounds(8));
		Assert.False(RatePromptShown());
		Do(Rounds(1));
		Assert.True(RatePromptShown());
		// The back key dismisses the prompt; nine more rounds bring nothing, and the twentieth
		// brings it again.
		Do("key escape\nwait 3\n" + Rounds(9));
		Assert.False(RatePromptShown());
		Do(Rounds(1));
		Assert.True(RatePromptShown());
		// Later dismisses the prompt too, but it returns ten rounds on.
		Do("tap laterButton\nwait 3\n" + Rounds(10));
		Assert.True(RatePromptShown());
		// Rate opens the market page and stops the prompt for good, and the time scale is back at
		// 1.
		var lines = Do("tap rateButton\nwait 3\n" + Rounds(10));
		Assert.Contains(lines, l => l.StartsWith("open url: market://details?id="));
		Assert.False(RatePromptShown());
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(false, "toast: You earn 10 free spirit", 20)]
	[InlineData(true, "toast: Watch until finished, to earn free spirit", 10)]
	public void FreeVideoShowsAtARoundsEndOnceCachedAndOnlyAWatchedOneGivesTenSpirits(bool skip, string toast, int spirits)
	{
		Play.NewDevice();
		// POKKT_SKIP makes the video count as skipped and is cleared in finally.
		Environment.SetEnvironmentVariable("POKKT_SKIP", skip ? "1" : null);
		try
		{
			// After 60 s the video is ready when the round ends. A watched video adds 10 Spirits
			// and a skipped one adds none.
			var lines = Play.Run("GameScene", "wait 60\n" + Round(0) + "show\ntap pokktButton\nwait 5");
			Assert.Contains("text \"Free 10\"", Play.Shown(lines, "free10"));
			Assert.Contains(toast, lines);
			Assert.Equal(spirits, Spirits());
			Assert.Equal(spirits.ToString(), Text("currency0"));

			// A later visit learns of the video cached in the first.
			lines = Do("key escape\ntap yes\nwait 4\ntap normal\nwait 64\n" + Round(0) + "show");
			// The last show of the second visit must offer the free video again.
			Assert.Contains("text \"Free 10\"", Play.Shown(Screens(lines).Last(), "free10"));
			// The first visit's handlers left with it: none touches its destroyed object.
			Assert.DoesNotContain(lines, l => l.StartsWith("log: pokkt: event handler failed"));
		}
		finally { Environment.SetEnvironmentVariable("POKKT_SKIP", null); }
	}

	[Theory]
	[InlineData(1, "log: Valentine", "copink love(Clone)", "pocongHead")]
	[InlineData(2, "log: Imlek", "pocink lampion(Clone)", "pocongHead")]
	[InlineData(3, "log: Halloween", "witch pumpkin0", "scrowyHead")]
	public void EachEditionBringsItsTheme(int mode, string log, string shown, string pocongHeadSprite)
	{
		Play.NewDevice();
		// The mode pref picks the edition: 1 Valentine, 2 Imlek, 3 Halloween. Only Halloween
		// changes the pocong's head sprite and shows its own panorama.
		PlayerPrefs.SetInt("mode", mode);
		var lines = Play.Run("GameScene", Intro + "show");
		Assert.Contains(log, lines);
		foreach (string name in shown.Split(' ')) Assert.NotNull(Play.Shown(lines, name));
		Assert.Contains("sprite " + pocongHeadSprite, Play.Shown(lines, "pocongHead"));
		Assert.Equal(mode == 3, Play.Shown(lines, "panoramaHalloween") != null);
	}

	[Fact]
	public void InValentineTheCopinkReturnsTheBallInItsHitPoseWithoutAPoint()
	{
		Play.NewDevice();
		PlayerPrefs.SetInt("mode", 1);
		// In Valentine the copink returns a ball that hits it: its body shows sprite 4 and the
		// score stays 0.
		var lines = Play.Run("GameScene", Intro + "tap\nwait 0.2\nhit tree\nhit copink\nshow");
		Assert.Contains("sprite copinkBody4 ", Play.Shown(lines, "copinkBody"));
		Assert.Equal("0", Text("score"));
	}

	[Theory]
	[InlineData("2015-12-25 20:00:00", "log: Christmas", "xmasTree santa")]
	[InlineData("2015-11-13 13:00:00", "log: Friday the 13th", "cat")]
	[InlineData("2015-10-13 13:00:00", "log: 13th", "cat")]
	[InlineData("2015-11-06 13:00:00", "log: Friday", "cat")]
	public void TheDeviceDateBringsItsTheme(string date, string log, string shown)
	{
		// Play.At sets the device clock: 25 December, Friday 13 November, Tuesday 13 October, and
		// a plain Friday. Rays show only on the plain 13th, and the Christmas panorama only at
		// Christmas.
		var lines = Play.At(date, "GameScene", Intro + "show\n");
		Assert.Contains(log, lines);
		foreach (string name in shown.Split(' ')) Assert.NotNull(Play.Shown(lines, name));
		Assert.Equal(log == "log: 13th", Play.Shown(lines, "ray0") != null || Play.Shown(lines, "ray1") != null);
		Assert.Equal(log == "log: Christmas", Play.Shown(lines, "panoramaChristmas") != null);
	}

	// An ordinary Tuesday: night lights, door and cat at night; by day the house shrinks toward noon.
	[Theory]
	[InlineData("20:00", "houseLight doorLight cat", "", "1.00")]
	[InlineData("09:00", "", "houseLight doorLight cat", "0.60")]
	[InlineData("12:00", "", "house cat", null)]
	public void ThePanoramaFollowsTheHour(string hour, string shown, string hidden, string houseScale)
	{
		// 8 September 2015 is the ordinary Tuesday, and 50 s passes the intro. At 09:00 the house
		// is drawn at 0.6 scale, and at noon the house and cat are hidden.
		var lines = Play.At("2015-09-08 " + hour + ":00", "GameScene", "wait 50\nshow\n");
		foreach (string name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.NotNull(Play.Shown(lines, name));
		foreach (string name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.Null(Play.Shown(lines, name));
		if (houseScale != null) Assert.Contains("scale (" + houseScale + ", " + houseScale, Play.Shown(lines, "house"));
	}

	[Fact]
	public void ASlowDeviceSwitchesToLowDetailAtTheNextRoundsEndAndRemembersIt()
	{
		// At the 17 s show the fps counter is gone but the full panorama is still up. After the
		// next round the low panorama has replaced it and isSetLow is saved as -1.
		var lines = Play.Fresh("GameScene", "fps 20\nwait 17\nshow\n" + Round(0) + "show");
		var screens = Screens(lines);
		Assert.Null(Play.Shown(screens[0], "fps"));
		Assert.NotNull(Play.Shown(screens[0], "panorama"));
		Assert.Null(Play.Shown(screens[0], "panoramaLow"));
		Assert.Null(Play.Shown(screens[1], "panorama"));
		Assert.NotNull(Play.Shown(screens[1], "panoramaLow"));
		Assert.Equal(-1, PlayerPrefs.GetInt("isSetLow", 0));

		// A new run starts in low detail straight away, with no counter.
		lines = Play.Run("GameScene", "wait 0.5\nshow");
		Assert.Null(Play.Shown(lines, "panorama"));
		Assert.NotNull(Play.Shown(lines, "panoramaLow"));
		Assert.Null(Play.Shown(lines, "fps"));
	}

	[Fact]
	public void AFastDeviceDropsTheLowDetailObjectsAndRemembersIt()
	{
		// At 10 s the low-detail objects and the counter still exist. By 17 s isSetLow is saved as
		// 1 and they are gone.
		Play.Fresh("GameScene", "wait 10");
		Assert.True(Exists("panoramaLow") && Exists("fps"));
		Do("wait 7");
		Assert.Equal(1, PlayerPrefs.GetInt("isSetLow", 0));
		Assert.False(Exists("panoramaLow") || Exists("spiritTrail") || Exists("fps"));
		Assert.True(Exists("panorama"));

		Play.Run("GameScene", "wait 0.5");
		Assert.False(Exists("panoramaLow") || Exists("spiritTrail") || Exists("fps"));
	}

	// Sent at once, during the intro, with the frame-rate counter out of the way.
	[Theory]
	[InlineData("0", false, true, false)]
	[InlineData("1", true, false, true)]
	[InlineData("2", true, false, false)]
	[InlineData("3", false, true, false)]
	public void SetPanoramaLowQueuesFlashesSwitchesOrDrops(string mode, bool low, bool panorama, bool flash)
	{
		Play.Fresh("GameScene", "wait 1");
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType(typeof(FPSDisplayScript)));
		Do("wait 0.1");
		// Modes 0 and 3 keep the full panorama, while 1 and 2 switch to the low one. Only mode 1
		// flashes the curtain, and only mode 3 removes the low panorama and the spirit trail.
		Manager().SendMessage("SetPanoramaLow", mode);
		Do("wait 0.5");
		Assert.Equal(low, Find("panoramaLow") != null);
		Assert.Equal(panorama, Exists("panorama"));
		Assert.Equal(mode != "3", Exists("panoramaLow") && Exists("spiritTrail"));
		// The flash is detected by the curtain's red channel, to within 0.01.
		Assert.Equal(flash, Math.Abs(Engine.Objects.First(o => o.name == "tirai").GetComponent<Renderer>().material.color.r - 0.57f) < 0.01f);
	}

	[Fact]
	public void AdsMakeABannerAndRequestAnInterstitialAtStartAndAnswerTheirMessages()
	{
		var lines = Play.Fresh("GameScene", "wait 1");
		// At start the scene makes a bottom smart banner and requests and loads an interstitial.
		Assert.Contains(lines, l => l.StartsWith("ad: banner ") && l.EndsWith(" created (SmartBanner, Bottom)"));
		Assert.Contains("ad: interstitial requested", lines);
		Assert.Contains("ad: interstitial loaded", lines);
		GameObject admob = Engine.Objects.First(o => o.name == "admob");
		// Only lines printed after this point are compared, so the six replies must come in this
		// order with nothing between them.
		int from = Engine.Lines.Count;
		foreach (string message in new[] { "BannerRequest", "BannerShow", "BannerHide", "InterstitialShow", "InterstitialShow", "InterstitialRequest" })
			admob.SendMessage(message);
		Assert.Equal(new[] { "ad: banner loaded", "ad: banner shown", "ad: banner hidden", "ad: interstitial shown", "ad: interstitial requested", "ad: interstitial loaded" },
			Engine.Lines.Skip(from));
	}
}
