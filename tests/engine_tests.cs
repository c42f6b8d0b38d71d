/*
 * Tests that the logo's two-second timer opens help on a first run and the hangar afterwards, and
 * that malformed numeric commands only print the usage.
 */
using UnityEngine;
using Xunit;

public class engine_tests
{
	[Fact]
	public void logo_loads_help_after_two_seconds_on_a_first_run_then_the_hangar()
	{
		play.boot("logo");
		play.run("wait 1.9");
		Assert.Equal("logo", Application.loadedLevelName);
		play.run("wait 0.2");
		Assert.Equal("help", Application.loadedLevelName);
		Assert.Equal(1f, PlayerPrefs.GetFloat("control"));

		play.boot("logo");
		// Set after the logo loads but before its timer fires, so the timer already sees a
		// finished tutorial.
		PlayerPrefs.SetInt("help", 1);
		play.run("wait 2.1");
		Assert.Equal("mainbar", Application.loadedLevelName);
	}

	[Fact]
	public void a_command_with_a_number_that_does_not_parse_prints_the_usage()
	{
		play.boot("logo");
		foreach (string line in new[] { "wait abc", "click ui_do_iap x", "axis 1 y", "touch a b began" }) {
			Assert.StartsWith("commands:", play.run(line));
		}
		Assert.Equal("logo", Application.loadedLevelName);
	}
}
