/*
 * Drives ModeScene through the Play helpers with typed commands and checks what the host printed
 * and what it saved to prefs. Tapping an edition loads GameScene in that edition and stores its
 * index. A press released on the other edition does nothing. The back key opens a localized exit
 * menu, where "no" closes it and "yes" quits. A separate process under a faked date checks the
 * seasonal pop-up.
 */
using System.Linq;
using Xunit;

public class ModeSceneTests
{
	[Fact]
	public void ChoosingAnEditionSavesItAndLoadsTheGameInThatEdition()
	{
		var lines = Play.Fresh("ModeScene", "wait 4\ntap valentine\nwait 1");
		// SkipWhile keeps only the output from the scene switch onward, so the log check counts
		// lines printed inside GameScene.
		var game = lines.SkipWhile(l => l != "scene: GameScene").ToList();
		Assert.NotEmpty(game);
		Assert.Contains("log: Valentine", game);
		// The -1 default tells an unset pref apart from a saved choice; the valentine edition is
		// stored as 1.
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("mode", -1));
	}

	[Fact]
	public void APressReleasedOnAnotherEditionChoosesNothing()
	{
		var lines = Play.Fresh("ModeScene", "wait 4\npress valentine\nrelease normal\nwait 1");
		Assert.DoesNotContain("scene: GameScene", lines);
		Assert.DoesNotContain(lines, l => l == "log: Valentine" || l == "log: Normal");
		Assert.Equal(-1, UnityEngine.PlayerPrefs.GetInt("mode", -1));
	}

	[Theory]
	[InlineData("en_US.UTF-8", "Exit Game?", "Yes", "No")]
	[InlineData("id_ID.UTF-8", "Akhiri Permainan?", "Ya", "Tidak")]
	public void BackKeyAsksToExitNoResumesAndYesQuits(string lang, string question, string yes, string no)
	{
		Play.NewDevice();
		// This must come after NewDevice, which resets LANG to en_US, and Run does not touch it,
		// so the menu sees this language.
		System.Environment.SetEnvironmentVariable("LANG", lang);
		try
		{
			var lines = Play.Run("ModeScene", "wait 4\nkey escape\nwait 0.1\nshow\ntap no\nwait 0.1\nshow\nkey escape\ntap yes\nwait 1");
			// LastIndexOf finds the camera line of the last show, so Take keeps the first show,
			// when the menu was open, and Skip keeps the show after "tap no".
			int second = lines.LastIndexOf("  Main Camera at (0.00, 2.00, -10.00) scale (1.00, 1.00, 1.00)");
			var menu = lines.Take(second).ToList();
			Assert.Contains("text \"" + question + "\"", Play.Shown(menu, "menuQuestion"));
			Assert.Contains("text \"" + yes + "\"", Play.Shown(menu, "yesText"));
			Assert.Contains("text \"" + no + "\"", Play.Shown(menu, "noText"));
			Assert.DoesNotContain(lines.Skip(second), l => l.StartsWith("  menu at "));
			Assert.Equal("quit", lines.Last());
			Assert.DoesNotContain("scene: GameScene", lines);
		}
		finally { System.Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8"); }
	}

	[Fact]
	public void RamadhanPopUpShowsInEarlyJulyAndATapClosesIt()
	{
		// Play.At runs the scene in its own process under faketime, so the pop-up sees the given
		// date.
		var lines = Play.At("2015-07-10 20:00:00", "ModeScene", "wait 3\nshow\ntap popUp\nwait 1\nshow\n");
		int second = lines.LastIndexOf("  Main Camera at (0.00, 2.00, -10.00) scale (1.00, 1.00, 1.00)");
		Assert.Contains(lines.Take(second), l => l.StartsWith("  popUp at "));
		Assert.DoesNotContain(lines.Skip(second), l => l.StartsWith("  popUp at "));
	}
}
