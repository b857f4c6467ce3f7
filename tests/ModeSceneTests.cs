using System.Linq;
using Xunit;

public class ModeSceneTests
{
	[Fact]
	public void ChoosingAnEditionSavesItAndLoadsTheGameInThatEdition()
	{
		var lines = Play.Fresh("ModeScene", "wait 4\ntap valentine\nwait 1");
		var game = lines.SkipWhile(l => l != "scene: GameScene").ToList();
		Assert.NotEmpty(game);
		Assert.Contains("log: Valentine", game);
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("mode", -1));
	}

	[Fact]
	public void RamadhanPopUpShowsInEarlyJulyAndATapClosesIt()
	{
		var lines = Play.At("2015-07-10 20:00:00", "ModeScene", "wait 3\nshow\ntap popUp\nwait 1\nshow\n");
		int second = lines.LastIndexOf("  Main Camera at (0.00, 2.00, -10.00) scale (1.00, 1.00, 1.00)");
		Assert.Contains(lines.Take(second), l => l.StartsWith("  popUp at "));
		Assert.DoesNotContain(lines.Skip(second), l => l.StartsWith("  popUp at "));
	}
}
