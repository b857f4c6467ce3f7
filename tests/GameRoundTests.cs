/*
 * Plays GameScene through scripted commands and inspects live engine objects between steps.
 * Play.Run or Play.Fresh starts the scene with an opening script, and Do feeds more commands
 * through Example.Host to the same running scene. Find, WaitFor and Text look objects up by name,
 * and Find counts only active ones, so a hidden button reads as null. Spirits and the best scores
 * are read straight from EncryptedPlayerPrefs, and Manager reaches GameManagerScript so that
 * SetBestScore and EnoughSpirit can be called directly. Unless a test sets a balance, its Spirit
 * counts assume the starting balance of 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>GameScene: the intro, rounds, continue, power-ups and the back key.</summary>
public class GameRoundTests
{
	// Past the intro and the ball's fade-in, a tap starts a round; a second passes so that the
	// hint is gone and a round's end shows the result buttons.
	const string Start = "wait 15\ntap\nwait 1\n";

	/// <summary>
	/// Each line is one host command. The list returned holds every line printed so far, not just
	/// the new ones, so callers search it from the end or skip a counted prefix.
	/// </summary>
	static List<string> Do(string commands)
	{
		foreach (string line in commands.Split('\n')) Example.Host.Command(line);
		return Engine.Lines.ToList();
	}

	/// <summary>
	/// A name matches only while its object is active in the hierarchy, so a disabled button gives
	/// null.
	/// </summary>
	static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

	/// <summary>
	/// Lets time pass until the button shows at full size (the ball's speed is drawn at random,
	/// and a button grows in from nothing).
	/// </summary>
	static void WaitFor(string name)
	{
		// A scale of at least 1 means the button has finished growing in.
		Func<bool> shown = () => Find(name) != null && Find(name).transform.localScale.x >= 1;
		// This runs at most 100 steps of 0.1 s, which is 10 s of game time, before the assert
		// fails.
		for (int i = 0; i < 100 && !shown(); i++) Example.Host.Command("wait 0.1");
		Assert.True(shown(), name + " shows");
	}

	static string Text(string name)
	{
		// This falls back to an inactive object of that name, so a hidden label's text can still
		// be read.
		GameObject go = Find(name) ?? Engine.Objects.First(o => o.name == name);
		return go.GetComponent<TextMesh>().text;
	}
	static int Spirits() { return EncryptedPlayerPrefs.GetInt("spiritCurrency", -1); }
	static GameManagerScript Manager() { return (GameManagerScript)UnityEngine.Object.FindObjectOfType(typeof(GameManagerScript)); }

	/// <summary>The lines of the last `show`.</summary>
	static List<string> LastScreen(List<string> lines)
	{
		// If no show was printed, FindLastIndex gives -1 and Skip(-1) keeps every line.
		return lines.Skip(lines.FindLastIndex(l => l.StartsWith("  Main Camera at "))).ToList();
	}

	[Fact]
	public void IntroTypesPresentsThenFadesToTheGame()
	{
		var lines = Play.Fresh("GameScene", "wait 4.6\nshow\nwait 1\nshow\nwait 8\nshow");
		// These are the quoted presents texts: part-typed at the show at 4.6 s and complete at the
		// show at 5.6 s.
		var typed = lines.Where(l => l.StartsWith("  presents at ")).Select(l => l.Split('"')[1]).ToList();
		Assert.Equal(2, typed.Count);
		// The full text is 15 characters, so the first capture must be a non-empty, strictly
		// shorter prefix of it.
		Assert.True(typed[0].Length > 0 && typed[0].Length < 15 && "P r e s e n t s".StartsWith(typed[0]), typed[0]);
		Assert.Equal("P r e s e n t s", typed[1]);
		var game = LastScreen(lines);
		// By the last show, at 13.6 s, the title and logo are gone and the game's spirit sprite is
		// up.
		Assert.DoesNotContain(game, l => l.StartsWith("  title at ") || l.StartsWith("  logo at "));
		Assert.Contains(game, l => l.StartsWith("  spiritSprite at "));
	}

	// The ball's sound and the vibration come once, as the ball reaches the pocong; the head's
	// sound follows at each of its three bounces.
	[Theory]
	[InlineData("GameScene", "spiritAudio1", "pocongAudio1")]
	[InlineData("SelectScene", "introSpermAudio", "introHeadAudio")]
	public void TheIntroSoundsTheBallAndVibratesOnceThenTheHeadAtEachBounce(string scene, string ball, string head)
	{
		// Both intros must give this pattern within 14 s: one ball sound, one vibration and three
		// head sounds.
		var lines = Play.Fresh(scene, "wait 14");
		Assert.Single(lines, "sound: " + ball);
		Assert.Single(lines, "vibrate");
		Assert.Equal(3, lines.Count(l => l == "sound: " + head));
	}

	[Theory]
	[InlineData("1.5", false)]
	[InlineData("2.2", true)]
	public void ATapSkipsTheIntroOnlyAfterTheLogoHasFadedIn(string tapAt, bool skipped)
	{
		// A tap at 1.5 s is ignored, so the title still shows 2.5 s later; a tap at 2.2 s skips to
		// the game.
		var screen = LastScreen(Play.Fresh("GameScene", "wait " + tapAt + "\ntap\nwait 2.5\nshow"));
		Assert.Equal(!skipped, screen.Any(l => l.StartsWith("  title at ")));
	}

	[Fact]
	public void ARoundScoresOnThePocongTurnsOnTheTreeAndEndsWithTheBestScoresSaved()
	{
		string[] pocong = { "pocongHead", "pocongBody", "pocongLeg" };
		// This builds ten tree hits with a pocong part between each pair, cycling head, body and
		// leg. That makes nine pocong hits, so the expected score is 9.
		string rally = string.Concat(Enumerable.Range(0, 10).Select(i => "hit tree\n" + (i < 9 ? "hit " + pocong[i % 3] + "\n" : "")));
		Play.NewDevice();
		// The first tap starts the round, and the second lands inside it.
		Play.Run("GameScene", "wait 15\ntap\ntap\nwait 1");
		Assert.True(Find("pocong").GetComponent<Rigidbody2D>().velocity.y > 0, "a tap in a round makes the pocong jump");
		Do(rally);
		Assert.Equal("9", Text("score"));
		Assert.Equal(11, Spirits());
		WaitFor("gameoverButton");
		Assert.Equal("Use Power Up?", Text("powerUpQuestion"));
		Assert.Equal("Best Score\n9", Text("bestScore"));
		Assert.Equal("Today's Best\n9", Text("todayBest"));
		Assert.Equal("11", Text("currency0"));

		// Running the scene again reads the bests back, which shows that they were saved and not
		// only displayed.
		Play.Run("GameScene", "wait 1");
		Assert.Equal("Best Score\n9", Text("bestScore"));
		Assert.Equal("Today's Best\n9", Text("todayBest"));
		Assert.Equal(9, EncryptedPlayerPrefs.GetInt("scoreBest", -1));
	}

	[Fact]
	public void ContinueKeepsTheScoreForTwoThenFourSpiritsAndTooFewOpenTheShop()
	{
		Play.NewDevice();
		Play.Run("GameScene", Start + "hit tree\nhit pocongHead\nhit tree");
		// The first continue costs 2 and leaves 8 of 10; the second costs 4 and leaves 4. Each
		// keeps the score at 1, and another tree hit ends the round again.
		foreach (var (cost, left) in new[] { (2, 8), (4, 4) })
		{
			WaitFor("continueButton");
			Assert.Equal("-" + cost, Text("continueButtonCost"));
			Do("tap continueButton\nwait 1");
			Assert.Equal("1", Text("score"));
			Assert.Equal(left, Spirits());
			Do("hit tree");
		}
		WaitFor("continueButton");
		// The cost has doubled to 8, above the 4 left, so the tap turns the counter red, opens the
		// shop and takes nothing.
		Assert.Equal("-8", Text("continueButtonCost"));
		var lines = Do("tap continueButton\nshow");
		Assert.Contains("colour red", Play.Shown(lines, "spirit"));
		Assert.NotNull(Find("shop"));
		Assert.Equal(4, Spirits());
		// Once the shop is closed the bar drains and the button goes.
		Do("tap shop\nwait 3");
		Assert.Null(Find("continueButton"));
		Assert.NotNull(Find("gameoverButton"));
		Assert.Equal("1", Text("score"));
	}

	[Fact]
	public void PowerUpsTakeASpiritEachAndAreChargedWhenTheRoundStarts()
	{
		Play.NewDevice();
		Play.Run("GameScene", Start + "hit tree");
		WaitFor("gameoverButton");
		// The counter drops from 10 to 7 as the three power-ups are toggled on, but the saved
		// balance stays 10 until the play button starts the round.
		Do("tap powerUp1\nwait 0.6\ntap powerUp2\nwait 0.6\ntap powerUp3\nwait 0.6");
		Assert.Equal("7", Text("currency0"));
		Assert.Equal(10, Spirits());
		Do("tap gameoverButton\nwait 1");
		Assert.Equal(7, Spirits());
		// Each assert checks one power-up's effect: a pocong at scale 1.2, the tiang object, and a
		// slower ball.
		Assert.Equal(1.2f, Find("pocong").transform.localScale.x, 3);
		Assert.NotNull(Find("tiang"));
		// From x = -1.8, a second at 2..4.1 units/s instead of 5.1..7.2.
		Assert.InRange(Find("spiritBall").transform.position.x, 0, 3);
	}

	[Fact]
	public void BackKeyAsksToGoBackToTheMenuNoResumesAndYesLoadsModeScene()
	{
		// Escape half a second into the round pauses it: the ball's x is the same at the first two
		// shows and changes after no.
		var lines = Play.Fresh("GameScene", "wait 15\ntap\nwait 0.5\nkey escape\nshow\nwait 0.5\nshow\ntap no\nwait 0.5\nshow");
		var xs = lines.Where(l => l.StartsWith("  spiritBall at ")).ToList();
		Assert.Equal(xs[0], xs[1]);
		Assert.NotEqual(xs[1], xs[2]);
		// Only lines before the third spiritBall line are searched, which covers the two shows
		// where the menu is up.
		Assert.Contains("text \"Back to Main Menu?\"", Play.Shown(lines.Take(lines.IndexOf(xs[2])).ToList(), "menuQuestion"));
		Assert.Null(Find("menu"));
		lines = Do("key escape\ntap yes\nwait 0.1");
		// In GameScene, yes loads ModeScene, while Game2Scene's yes leads to SelectScene.
		Assert.Equal("scene: ModeScene", lines.Last(l => l.StartsWith("scene: ")));
	}

	[Theory]
	[InlineData(-1, -1, 2)]
	[InlineData(3, 3, 2)]
	[InlineData(10, 3, 2)]
	[InlineData(3, 10, 1)]
	[InlineData(10, 10, 0)]
	public void SetBestScoreSaysWhichBestImproved(int best, int today, int expected)
	{
		// A value of -1 leaves that best unsaved. The result for a score of 5 is 2 when today's
		// best improves, 1 when only the all-time best improves, and 0 when neither does. So 3/3
		// gives 2, 10/3 gives 2 and 3/10 gives 1.
		Play.NewDevice();
		// Saving today's date keeps the stored today's best from being treated as belonging to
		// another day.
		EncryptedPlayerPrefs.SetString("todayDate", DateTime.Now.ToString("yyyyMMdd"));
		if (best >= 0) EncryptedPlayerPrefs.SetInt("scoreBest", best);
		if (today >= 0) EncryptedPlayerPrefs.SetInt("scoreToday", today);
		Play.Run("GameScene", "wait 0.1");
		Assert.Equal(expected, Manager().SetBestScore(5));
		Assert.Equal(Math.Max(best, 5), EncryptedPlayerPrefs.GetInt("scoreBest", -1));
		Assert.Equal(Math.Max(today, 5), EncryptedPlayerPrefs.GetInt("scoreToday", -1));
	}

	[Fact]
	public void AContinueWithAPowerUpPaysTheOldCostPlusOneAndPlayAgainResetsTheCost()
	{
		Play.NewDevice();
		Play.Run("GameScene", Start + "hit tree\nhit pocongHead\nhit tree");
		WaitFor("continueButton");
		Do("tap continueButton\nwait 1\nhit tree");
		WaitFor("continueButton");
		Do("tap powerUp1\ntap continueButton\nwait 1");
		// The first continue leaves 8. The second costs 4 plus 1 for the toggled power-up, which
		// leaves 3.
		Assert.Equal(8 - 4 - 1, Spirits());
		Do("hit tree");
		WaitFor("continueButton");
		Assert.Equal("-8", Text("continueButtonCost"));
		Do("tap gameoverButton\nwait 0.1");
		Assert.Equal("0", Text("score"));
		// Play again resets the score to 0 and the continue cost to 2, and takes no Spirits.
		Assert.Equal("-2", Text("continueButtonCost"));
		Assert.Equal(3, Spirits());
	}

	// Two Spirits pay a continue but not a power-up toggled with it: the shop opens, nothing is taken.
	[Theory]
	[InlineData("GameScene", "wait 15\n")]
	[InlineData("Game2Scene", "wait 8\n")]
	public void AContinueWithAPowerUpNeedsASpiritMoreThanItsCost(string scene, string intro)
	{
		Play.NewDevice();
		EncryptedPlayerPrefs.SetInt("spiritCurrency", 2);
		Play.Run(scene, intro + "tap\nwait 1\nhit tree\nhit pocongHead\nhit tree");
		WaitFor("continueButton");
		// Two Spirits would pay a continue costing 2, but with powerUp1 toggled on, 3 are needed.
		Do("tap powerUp1\nwait 0.6\ntap continueButton\nwait 0.1");
		Assert.NotNull(Find("shop"));
		Assert.Equal(2, Spirits());
		Assert.NotNull(Find("continueButton"));
	}

	[Theory]
	[InlineData(2, 5, 0)]
	[InlineData(2, -3, 5)]
	[InlineData(2, 0, 2)]
	public void EnoughSpiritTakesFromTheSavedBalanceNeverBelowZero(int balance, int amount, int expected)
	{
		Play.NewDevice();
		EncryptedPlayerPrefs.SetInt("spiritCurrency", balance);
		Play.Run("GameScene", "wait 0.1");
		// From a balance of 2, an amount of 5 clamps the balance at 0, -3 adds up to 5, and 0
		// leaves 2. The counter must match the saved value.
		Manager().EnoughSpirit(amount);
		Do("wait 0.6");
		Assert.Equal(expected, Spirits());
		Assert.Equal(expected.ToString(), Text("currency0"));
	}

	[Theory]
	[InlineData("gameoverButton", "continueButton")]
	[InlineData("continueButton", "gameoverButton")]
	[InlineData("powerUp1", "powerUp2")]
	public void APressReleasedOnAnotherButtonDoesNothing(string press, string release)
	{
		Play.NewDevice();
		Play.Run("GameScene", Start + "hit tree\nhit pocongHead\nhit tree");
		WaitFor("continueButton");
		// press and release are separate commands. Releasing over a different button counts as no
		// tap, so nothing is charged, the score stays 1, and no tiang appears.
		Do("press " + press + "\nrelease " + release + "\nwait 0.6");
		Assert.Equal(10, Spirits());
		Assert.Equal("10", Text("currency0"));
		Assert.Equal("1", Text("score"));
		Assert.NotNull(Find("gameoverButton"));
		Assert.Null(Find("tiang"));
	}
}
