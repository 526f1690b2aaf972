using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, played through the host's scenes.</summary>
public class JobTests
{
	[Fact]
	public void Splash_opens_the_start_menu_after_three_seconds_with_the_restart_flag_cleared()
	{
		var play = new Play(toStartMenu: false, before: () => PlayerPrefs.SetInt("Restart", 1));
		Assert.Contains("-- scene 0", play.Do("wait 2.8"));
		play.Do("wait 0.2");
		Assert.Contains("-- scene 1", play.screen);
		Assert.Contains("button Start", play.screen);
		Assert.DoesNotContain("text Score", play.screen);
	}

	[Fact]
	public void Start_draws_signs_queues_people_and_wakes_the_buttons_at_the_desk()
	{
		var play = new Play();
		Assert.Contains("button Start", play.screen);
		play.Do("click Start");
		Assert.Contains("button Pass (off)", play.screen);
		Assert.DoesNotContain("image SignIcon1: sign_empty", play.screen);
		Assert.Contains("person ", play.screen);
		play.Next();
		Assert.Contains("button Pass\n", play.Do("wait 0"));
		Assert.Contains("button Arrest\n", play.screen);
	}
}
