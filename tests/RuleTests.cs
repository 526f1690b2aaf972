using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void Queue_indicator_fills_its_images_and_is_full_only_at_its_count()
	{
		var play = new Play();
		QueueIndicator indicator = play.game.indicator;
		Assert.False(indicator.Set(3));
		Assert.Equal(new[] { "queue_filled", "queue_filled", "queue_filled", "queue_empty" }, indicator.queue.Select(i => i.sprite.name));
		Assert.True(indicator.Set(4));
		Assert.False(indicator.Set(5));
		Assert.Equal(4, indicator.queue.Count(i => i.sprite.name == "queue_filled"));
	}
}
