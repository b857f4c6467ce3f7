/*
 * Seen reads the host's show output, and SelectSceneTests uses it on SelectScene. The tests skip
 * the intro, cycle the six ghosts, and unlock a ghost at the tomb with spirits kept in
 * EncryptedPlayerPrefs. They also check that unlocks persist into a second run on the same device,
 * cycle the mode sign, and save the choice and the date before Game2Scene. The exit menu is
 * checked last.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

/// <summary>Small readers of what the host printed, shared by the SelectScene, Game2Scene and Pay/Pokkt tests.</summary>
static class Seen
{
	/// <summary>Every `show` line for the object, in order.</summary>
	public static List<string> All(List<string> lines, string name)
	{
		// Show lines are indented two spaces and begin with the object's name followed by " at ".
		return lines.Where(l => l.StartsWith("  " + name + " at ")).ToList();
	}

	/// <summary>The text an object showed at each `show`, in order.</summary>
	public static List<string> Texts(List<string> lines, string name)
	{
		// The text starts 7 characters after ` text "` and ends at the last `" colour`, so a line
		// ending `text "Hard" colour ...` yields "Hard".
		return All(lines, name).Select(l => l.Substring(l.IndexOf(" text \"") + 7)).Select(t => t.Substring(0, t.LastIndexOf("\" colour"))).ToList();
	}

	/// <summary>Each `show`'s lines: one starts at a line naming the same object as the first shown.</summary>
	public static List<List<string>> Screens(List<string> lines)
	{
		// Each show is cut into its own list, keyed on the first object that show printed.
		var screens = new List<List<string>>();
		string first = null;
		foreach (string l in lines.Where(l => l.StartsWith("  ")))
		{
			// The name keeps " at ", so "  logo at " never matches a longer name such as "
			// logoBack at ".
			string name = l.Substring(0, l.IndexOf(" at ") + 4);
			// The first indented line opens the first screen and fixes its name; any later line
			// with that name starts a new screen.
			if (screens.Count == 0 || name == first) { first = name; screens.Add(new List<string>()); }
			screens.Last().Add(l);
		}
		return screens;
	}

	/// <summary>
	/// A fresh device with some plain prefs already saved.
	/// </summary>
	public static void Device(params (string key, string value)[] prefs)
	{
		Play.NewDevice();
		// These are plain prefs; spirit counts go through EncryptedPlayerPrefs instead.
		foreach (var p in prefs) UnityEngine.PlayerPrefs.SetString(p.key, p.value);
	}
}

public class SelectSceneTests
{
	/// <summary>
	/// Waits past the first second, taps to skip the intro, then waits for the fade to finish.
	/// </summary>
	const string Skip = "wait 2\ntap\nwait 3\n";

	[Theory]
	[InlineData("0.5", false)]
	[InlineData("2", true)]
	public void ATapAfterTheFirstSecondSkipsTheIntroToTheFade(string tapAt, bool skipped)
	{
		// A tap at 0.5 s is ignored and the logo stays, while a tap at 2 s removes it and leaves
		// tirai fully transparent.
		var lines = Play.Fresh("SelectScene", "wait " + tapAt + "\ntap\nwait 3\nshow");
		Assert.Equal(skipped, Play.Shown(lines, "logo") == null);
		Assert.Equal(skipped, Play.Shown(lines, "tirai").EndsWith("colour rgba(0, 0, 0, 0)"));
	}

	[Fact]
	public void ArrowsCycleTheSixGhostsBothWaysOnReleaseAndALockedOneShowsItsCost()
	{
		var lines = Play.Fresh("SelectScene", Skip + "press arrowRight\nshow\nrelease arrowRight\nshow\ntap arrowLeft\ntap arrowLeft\nshow\ntap arrowRight\nshow");
		// A press alone keeps Krampus, and the release moves to Coponk. Two lefts go back through
		// Krampus and wrap to Scrowy, the last ghost, and one right wraps back to Krampus.
		Assert.Equal(new[] { "Krampus", "Coponk", "Scrowy", "Krampus" }, Seen.Texts(lines, "ghostName"));
		Assert.Equal("250 to unlock", Seen.Texts(lines, "unlockCost").Single());
		Assert.Equal(new[] { false, false, true, false }, Seen.Screens(lines).Select(s => Play.Shown(s, "ghostLock") != null));
		// A fresh device starts with 10 spirits, saved encrypted.
		Assert.Equal("10", Seen.Texts(lines, "spiritCount")[0]);
		Assert.Equal(10, EncryptedPlayerPrefs.GetInt("spiritCurrency", -1));
	}

	[Theory]
	[InlineData(99, false)]
	[InlineData(100, true)]
	public void TheTombUnlocksAGhostWithAtLeastItsCostAndShakesTheLockWithLess(int spirits, bool unlocks)
	{
		// Frosty, two rights from the start, costs 100, so 99 falls one short and 100 leaves
		// exactly 0.
		Seen.Device();
		EncryptedPlayerPrefs.SetInt("spiritCurrency", spirits);
		const string frosty = Skip + "tap arrowRight\ntap arrowRight\n";
		var lines = Play.Run("SelectScene", frosty + "tap tomb\nwait 1.5\nshow");
		Assert.Contains(unlocks ? "sound: selectAudio4" : "sound: selectAudio3", lines);
		Assert.Equal(unlocks ? 0 : spirits, EncryptedPlayerPrefs.GetInt("spiritCurrency", -1));

		// Run keeps the device, so this second run shows whether the unlock and the spending were
		// saved.
		var next = Play.Run("SelectScene", frosty + "show");
		Assert.Equal("Frosty", Seen.Texts(next, "ghostName").Last());
		Assert.Equal(unlocks, Play.Shown(next, "ghostLock") == null);
		Assert.Equal(unlocks ? null : "100 to unlock", Seen.Texts(next, "unlockCost").LastOrDefault());
		Assert.Equal((unlocks ? 0 : spirits).ToString(), Seen.Texts(next, "spiritCount").Last());
	}

	[Fact]
	public void AnArrowTappedWhileTheLockFallsShowsTheNextGhostStillLocked()
	{
		Seen.Device();
		EncryptedPlayerPrefs.SetInt("spiritCurrency", 100);
		// The arrow tapped 0.1 s after the tomb moves on to Copink, which shows its lock and no
		// glow.
		var lines = Play.Run("SelectScene", Skip + "tap arrowRight\ntap arrowRight\ntap tomb\nwait 0.1\ntap arrowRight\nwait 2\nshow");
		Assert.Equal("Copink", Seen.Texts(lines, "ghostName").Single());
		Assert.NotNull(Play.Shown(lines, "ghostLock"));
		Assert.Null(Play.Shown(lines, "ghostGlow"));
	}

	[Fact]
	public void TheSignCyclesEasyNormalHardOnPress()
	{
		var lines = Play.Fresh("SelectScene", Skip + "show\npress modeSign\nshow\nrelease modeSign\ntap modeSign\nshow\ntap modeSign\nshow");
		// The sign acts on press, unlike the arrows: Normal, then Hard on press, nothing on
		// release, then Easy and Normal on the two taps.
		Assert.Equal(new[] { "Normal", "Hard", "Easy", "Normal" }, Seen.Texts(lines, "modeName"));
	}

	[Fact]
	public void AnUnlockedGhostsTombSavesTheChoiceAndTheDateAndTheGhostFliesUpToGame2Scene()
	{
		// The data folder is passed to Play.At as a name-value pair, so the test can read
		// playerprefs.json afterwards.
		string device = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		var lines = Play.At("2015-11-13 20:00:00", "SelectScene", Skip + "tap arrowRight\npress modeSign\nrelease modeSign\ntap tomb\nwait 0.2\nshow\nwait 3\n", "GAME_DATA", device);
		// Splitting on '(' and ',' leaves the y position third, so "  ghost at (0.00, 2.50, ..."
		// gives " 2.50", above 2, once the ghost has risen.
		Assert.True(float.Parse(Play.Shown(lines, "ghost").Split('(', ',')[2], System.Globalization.CultureInfo.InvariantCulture) > 2);
		var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(device, "playerprefs.json")));
		// One right gives ghost 1, one press moves mode 1 to 2, and dateIndex is the faked date as
		// two-digit day, month and year.
		Assert.Equal(("1", "2", "131115"), (prefs["ghostIndex"], prefs["modeIndex"], prefs["dateIndex"]));
		var game = lines.SkipWhile(l => l != "scene: Game2Scene").ToList();
		Assert.Contains("log: Friday the 13th", game);
	}

	[Fact]
	public void TheBackKeyAsksToExitNoResumesAndYesQuits()
	{
		var lines = Play.Fresh("SelectScene", Skip + "key escape\nwait 0.1\nshow\ntap no\nshow\nkey escape\ntap yes");
		Assert.Equal("Exit Game?", Seen.Texts(lines, "menuQuestion").Single());
		// The menu is on the first screen only; "tap no" removes it.
		Assert.Equal(new[] { true, false }, Seen.Screens(lines).Select(s => Play.Shown(s, "menu") != null));
		Assert.Equal("quit", lines.Last());
	}
}
