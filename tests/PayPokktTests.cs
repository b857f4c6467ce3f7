/*
 * Checks PayScene and PokktScene by setting environment variables before a fresh run and reading
 * the printed lines. The network codes appear in payText, and the store lookup is logged. The
 * video button's status text and colour follow it through caching, download and playback, with
 * POKKT_SKIP choosing whether the video is skipped or completed. A press released off the button
 * only changes its scale.
 */
using System;
using System.Linq;
using Xunit;

public class PayPokktTests
{
	[Fact]
	public void PayButtonShowsTheNetworkCodesAndAsksTheStoreAndTheBackKeyQuits()
	{
		// MCC and MNC are joined with a dash in payText, giving "Trying to buy...310-260.".
		Environment.SetEnvironmentVariable("DEVICE_MCC", "310");
		Environment.SetEnvironmentVariable("DEVICE_MNC", "260");
		try
		{
			var lines = Play.Fresh("PayScene", "tap payButton\nshow\nkey escape");
			Assert.Equal("Trying to buy...310-260.", Seen.Texts(lines, "payText").Single());
			Assert.Contains("log: SOOMLA/UNITY Wants to buy: ", lines);
			// The store does not know the item, so a SOOMLA log containing "not found" follows the
			// buy request.
			Assert.Contains(lines, l => l.StartsWith("log: SOOMLA/UNITY ") && l.Contains("not found"));
			Assert.Equal("quit", lines.Last());
		}
		finally
		{
			// Setting null removes each variable, so later tests run without network codes.
			Environment.SetEnvironmentVariable("DEVICE_MCC", null);
			Environment.SetEnvironmentVariable("DEVICE_MNC", null);
		}
	}

	[Theory]
	[InlineData(null, "Video Complete")]
	[InlineData("1", "Video Skipped")]
	public void VideoButtonCachesTurnsGreenThenPlaysRedAndTheStatusShowsHowItEnded(string skip, string ending)
	{
		// Null leaves POKKT_SKIP unset and the video completes, while "1" makes it end as skipped.
		Environment.SetEnvironmentVariable("POKKT_SKIP", skip);
		try
		{
			var lines = Play.Fresh("PokktScene", "tap videoButton\nshow\nwait 3.5\nshow\ntap videoButton\nshow\nwait 2.5\nshow\nwait 1\nshow");
			var screens = Seen.Screens(lines);
			// Each of the five shows adds one status text, in order; the third show comes right
			// after the second tap, while the status still reads "Video Caching".
			Assert.Equal(new[] { "Video Caching", "Video Download", "Video Caching", ending, "Video Closed" }, Seen.Texts(lines, "status"));
			// The button's colour is the last word of its show line: white while caching, green
			// once downloaded, red while playing.
			Assert.Equal(new[] { "white", "green", "red" }, screens.Take(3).Select(s => Play.Shown(s, "videoButton").Split(' ').Last()));
			Assert.Contains("pokkt: video playing", lines);
		}
		finally
		{
			Environment.SetEnvironmentVariable("POKKT_SKIP", null);
		}
	}

	[Fact]
	public void APressReleasedOffTheVideoButtonOnlyRestoresItsScale()
	{
		// A bare release ends the press away from the button. It grows to 2.20 by 1.10 while held
		// and returns to 2.00 by 1.00 without caching.
		var lines = Play.Fresh("PokktScene", "press videoButton\nshow\nrelease\nwait 4\nshow");
		var screens = Seen.Screens(lines);
		Assert.Contains(" scale (2.20, 1.10, 1.00) ", Play.Shown(screens[0], "videoButton"));
		Assert.Contains(" scale (2.00, 1.00, 1.00) ", Play.Shown(screens[1], "videoButton"));
		Assert.DoesNotContain("pokkt: caching", lines);
		Assert.Equal(new[] { "", "" }, Seen.Texts(lines, "status"));
	}
}
