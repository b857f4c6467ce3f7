/*
 * Drives Game2Scene through scripted commands (waits, taps, hits, key presses and show) and checks
 * the printed lines, the screens that each show captures, and saved preferences. A test either
 * starts with Play.Fresh, or stores device values with Seen.Device and then calls Play.Run, so the
 * mode, ghost or date chosen before the scene starts decides what appears. Expected values are
 * read from the shown objects, from logged sound and scene lines, and from EncryptedPlayerPrefs or
 * PlayerPrefs.
 */
using System;
using System.Linq;
using Xunit;

public class Game2SceneTests
{
	[Fact]
	public void TheCurtainFadesThenARoundScoresAndEndsAndAPowerUpTakesASpirit()
	{
		// The curtain is shown at 2 s. A round then starts, and the ball turns on the tree, scores
		// once on the pocong head and turns on the tree again. At the result screen powerUp1 is
		// tapped before the second show.
		var lines = Play.Fresh("Game2Scene", "wait 2\nshow\nwait 6\ntap\nwait 0.5\nhit tree\nwait 0.3\nhit pocongHead\nwait 0.3\nhit tree\nwait 3\ntap powerUp1\nwait 0.5\nshow");
		var screens = Seen.Screens(lines);
		// At the first show the curtain is still a black overlay at 0.6 alpha; by the second show
		// it is gone.
		Assert.EndsWith("colour rgba(0, 0, 0, 0.6)", Play.Shown(screens[0], "tirai"));
		Assert.Null(Play.Shown(screens[1], "tirai"));
		// A score of 1 next to a best of 1 means this round set the best. currency0 reads 9, one
		// below the starting 10, because the tapped power-up took one Spirit. The expected
		// best-score text holds a backslash and an n as two characters, not a line break.
		Assert.Equal(new[] { "1", "Use Power Up?", "Best Score\\n1", "9" }, new[] { "score", "powerUpQuestion", "bestScore", "currency0" }.Select(n => Seen.Texts(screens[1], n).Single()));
		// The default of -1 makes a missing key fail the check instead of passing as 0.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("scoreBest", -1));
	}

	[Fact]
	public void TheMusicChangesToItsSecondTrackWhenTheFirstEnds()
	{
		var lines = Play.Fresh("Game2Scene", "wait 59\nshow\nwait 2");
		// minute is the first indented line, which is where the show at 59 s begins. The tape
		// change must be logged after it, and the line right after the change must be the BGMLoop
		// sound.
		int minute = lines.FindIndex(l => l.StartsWith("  ")), change = lines.IndexOf("log: Change Tape: 0");
		Assert.True(change > minute);
		Assert.Equal("sound: BGMLoop", lines[change + 1]);
	}

	[Theory]
	[InlineData(0, true, false)]
	[InlineData(1, false, false)]
	[InlineData(2, false, true)]
	public void EasyBringsTheCopinkAndHardThePocinkOpponent(int mode, bool copink, bool pocink)
	{
		// modeIndex is saved before the run so the scene sees it at start: 0 brings only the
		// copink, 1 neither opponent, 2 only the pocink.
		Seen.Device(("modeIndex", mode.ToString()));
		var lines = Play.Run("Game2Scene", "wait 0.1\nshow");
		Assert.Equal((copink, pocink), (Play.Shown(lines, "copink") != null, Play.Shown(lines, "pocink") != null));
	}

	[Theory]
	[InlineData(0, "sandyHead0")]
	[InlineData(1, "pocongHead")]
	[InlineData(2, "snowyHead0")]
	[InlineData(3, "copinkHead0")]
	[InlineData(4, "pocinkHead0")]
	[InlineData(5, "scrowyHead0")]
	public void ThePocongWearsTheChosenGhostsSkin(int ghost, string head)
	{
		// The spaces around the sprite name in the check stop one head name from matching a longer
		// name that starts the same way.
		Seen.Device(("ghostIndex", ghost.ToString()));
		var lines = Play.Run("Game2Scene", "wait 0.1\nshow");
		Assert.Contains(" sprite " + head + " ", Play.Shown(lines, "pocongHead"));
	}

	/// <summary>
	/// The season comes from the saved date (ddMMyy); the weekday still comes from the device's
	/// clock, so the plain and 13th cases expect what today's weekday gives.
	/// </summary>
	[Theory]
	[InlineData("231015", null)]
	[InlineData("241015", "Halloween")]
	[InlineData("071115", "Halloween")]
	[InlineData("081115", null)]
	[InlineData("060216", null)]
	[InlineData("070216", "Valentine")]
	[InlineData("210216", "Valentine")]
	[InlineData("220216", null)]
	[InlineData("220215", "Imlek")]
	[InlineData("161215", null)]
	[InlineData("171215", "Christmas")]
	[InlineData("140116", "Christmas")]
	[InlineData("150116", null)]
	[InlineData("130516", "13th")]
	public void TheThemeComesFromTheSavedDate(string date, string theme)
	{
		// On a Friday, 231015 expects "log: Friday" and 130516 expects "log: Friday the 13th". On
		// other days they expect no line and "log: The 13th".
		bool friday = DateTime.Now.DayOfWeek == DayOfWeek.Friday;
		if (theme == null) theme = friday ? "Friday" : null;
		else if (theme == "13th") theme = friday ? "Friday the 13th" : "The 13th";
		Seen.Device(("dateIndex", date));
		var lines = Play.Run("Game2Scene", "wait 0.1");
		// Only lines naming one of these themes are compared, so the run must log exactly the
		// expected theme once, or none at all, and no other theme.
		string[] themes = { "Halloween", "Valentine", "Imlek", "Christmas", "Friday the 13th", "The 13th", "Friday" };
		Assert.Equal(theme == null ? new string[0] : new[] { "log: " + theme }, lines.Where(l => themes.Any(t => l == "log: " + t)));
	}

	[Fact]
	public void TheBackKeyAsksNoResumesAndYesGoesBackToSelectSceneStraightToTheFade()
	{
		// Escape at 6 s opens the menu and no closes it. A second escape followed by yes leaves
		// for SelectScene, and 2.7 s later that scene must already be past its logo, with the
		// curtain fully clear.
		var lines = Play.Fresh("Game2Scene", "wait 6\nkey escape\nwait 0.1\nshow\ntap no\nwait 0.5\nshow\nkey escape\ntap yes\nwait 2.7\nshow");
		var screens = Seen.Screens(lines);
		Assert.Equal("Back to Main Menu?", Seen.Texts(screens[0], "menuQuestion").Single());
		Assert.Null(Play.Shown(screens[1], "menu"));
		Assert.Contains("scene: SelectScene", lines);
		Assert.Null(Play.Shown(screens[2], "logo"));
		Assert.EndsWith("colour rgba(0, 0, 0, 0)", Play.Shown(screens[2], "tirai"));
		// isBackFromGame is read from plain PlayerPrefs, not from the encrypted store.
		Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("isBackFromGame", -1));
	}
}
