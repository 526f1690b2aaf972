/*
 * Checks the rules the jobs rest on, one at a time: the queue indicator, person and sign
 * generation, input thresholds, patience scoring, a full queue, the stored sound setting and
 * anchor layout. Several tests reach private members such as DefineSigns, time and arested by
 * reflection through Play, and loops repeat seeded random draws so that their branches are
 * covered.
 */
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
		// Set(3) fills the first three of four images and is not full; only a count equal to the
		// image count, 4, returns true, and 5 still fills just four.
		Assert.False(indicator.Set(3));
		Assert.Equal(new[] { "queue_filled", "queue_filled", "queue_filled", "queue_empty" }, indicator.queue.Select(i => i.sprite.name));
		Assert.True(indicator.Set(4));
		Assert.False(indicator.Set(5));
		Assert.Equal(4, indicator.queue.Count(i => i.sprite.name == "queue_filled"));
	}

	[Fact]
	public void Generated_people_never_match_every_clue_unless_suspect_and_keep_season_hair_and_compatibility()
	{
		var play = new Play(seed: 7);
		PersonGenerator generator = Object.FindObjectOfType<PersonGenerator>();
		List<Sign> signs = play.game.signs;
		Sign beard = signs.Single(s => s.icon.name == "sign_red_beard"), coat = signs.Single(s => s.icon.name == "sign_coat");
		Sign glasses = signs.Single(s => s.icon.name == "sign_glasses");
		// The glasses clue is pinned to the first item of its group, so the suspect's clothes can
		// be matched against it.
		glasses.cloth = glasses.group[0];
		generator.PregenerateTerrorist(new List<Sign> { beard, coat, glasses });
		Person suspect = generator.GenerateTerrorist();
		Assert.Equal(Person.Sex.male, suspect.sex);
		// Subset takes the superset first, so every clue cloth must be among the suspect's
		// clothes.
		Assert.Subset(suspect.clothes.Select(c => c.prefab).ToHashSet(), new HashSet<Cloth> { beard.cloth, coat.cloth, glasses.cloth });
		Assert.DoesNotContain(suspect.clothes, c => c.type == Cloth.Type.mustache);
		Cloth cap = generator.clothes.Single(c => c.name == "hat_cap");
		// Across 400 ordinary people, none wears every clue (any glasses of the group count), and
		// each keeps one season, one hair colour, the cap's incompatibilities and its own sex.
		for (int i = 0; i < 400; i++)
		{
			Person p = generator.Generate(null, Cloth.Sex.any);
			List<Cloth> worn = p.clothes.Select(c => c.prefab).ToList();
			bool glassesWorn = worn.Any(c => glasses.group.Contains(c));
			Assert.False(worn.Contains(beard.cloth) && worn.Contains(coat.cloth) && glassesWorn);
			Assert.True(worn.Select(c => c.season).Where(s => s != Cloth.Season.any).Distinct().Count() <= 1);
			Assert.True(worn.Select(c => c.hairColor).Where(h => h != Cloth.HairColor.any).Distinct().Count() <= 1);
			Assert.False(worn.Contains(cap) && worn.Intersect(cap.incompatible).Any());
			Assert.All(worn, c => Assert.True(c.sex == Cloth.Sex.any || (int)c.sex == (int)p.sex));
			Assert.False(p.isTerrorist);
		}
	}

	[Fact]
	public void Sign_draw_never_repeats_a_type_keeps_sex_hair_and_season_and_grows_with_arrests()
	{
		var play = new Play(seed: 3);
		// Pairs of arrests and expected count: up to 3 arrests give one sign, 4 to 15 give two, 16
		// gives three; each case is drawn 40 times.
		foreach ((int arrests, int count) in new[] { (0, 1), (3, 1), (4, 2), (15, 2), (16, 3) })
			for (int draw = 0; draw < 40; draw++)
			{
				Play.Set(play.game, "arested", arrests);
				var drawn = (List<Sign>)Play.Call(play.game, "DefineSigns");
				Assert.Equal(count, drawn.Count);
				Assert.Equal(count, drawn.Select(s => s.cloth.type).Distinct().Count());
				Assert.True(drawn.Select(s => s.cloth.sex).Where(x => x != Cloth.Sex.any).Distinct().Count() <= 1);
				Assert.True(drawn.Select(s => s.cloth.hairColor).Where(x => x != Cloth.HairColor.any).Distinct().Count() <= 1);
				Assert.True(drawn.Select(s => s.cloth.season).Where(x => x != Cloth.Season.any).Distinct().Count() <= 1);
				// The first count icons show the drawn signs in order, and the rest show the empty
				// sign.
				Assert.Equal(drawn.Select(s => s.icon.name), play.game.signsIcons.Take(count).Select(i => i.sprite.name));
				Assert.All(play.game.signsIcons.Skip(count), i => Assert.Equal("sign_empty", i.sprite.name));
			}
	}

	[Fact]
	public void Input_reads_swipes_past_ten_pixels_and_shorter_drags_as_taps_on_either_half_and_nothing_before_a_game()
	{
		var play = new Play();
		InputController input = Object.FindObjectOfType<InputController>();
		// Before a game starts, a pointer down is ignored.
		input.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(100, 0) });
		Assert.False((bool)Play.Get(input, "down"));
		play.Do("click Start");
		// 11 pixels is just past the ten-pixel swipe limit; taps at 0.6 and 0.4 fall on the right
		// and left halves, passing and arresting.
		foreach ((string gesture, bool pass) in new[] { ("swipe 11", true), ("swipe -11", false), ("tap 0.6", true), ("tap 0.4", false) })
		{
			Person person = play.Next();
			while (person.isTerrorist != !pass)
			{
				play.Do(person.isTerrorist ? "left" : "right");
				person = play.Next();
			}
			play.Do(gesture);
			Assert.Equal(pass, person.passed);
			Assert.Contains("Status: Right", play.screen);
		}
		Person next;
		while ((next = play.Next()).isTerrorist) play.Do("left");
		// 600 to 590 is a ten-pixel drag, not past the limit, so it counts as a tap on the right
		// half (600 of 720) and passes.
		input.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(600, 0) });
		input.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(590, 0) });
		Assert.True(next.passed);
	}

	[Fact]
	public void Type_one_patience_follows_its_curve_and_gives_a_double_point_under_half()
	{
		var play = new Play();
		play.Do("click Type");
		play.Do("click Start");
		Person person;
		while ((person = play.Next()).isTerrorist) play.Do("left");
		play.Do("wait 1");
		float t = (float)Play.Get(play.game, "time"), passed = (int)Play.Get(play.game, "totalPassed");
		// Type one's bar is 0.01 × ((5 + passed / 25) × t + 4t²); with no passes and t = 1 that is
		// 0.09.
		Assert.Equal(0.01f * ((5 + passed / 25) * t + 4 * t * t), play.game.patience1Scale.anchorMax.y, 4);
		int score = int.Parse(play.game.lblPassed.text);
		play.Do("right");
		Assert.Equal(score + 2, int.Parse(play.game.lblPassed.text));
		while ((person = play.Next()).isTerrorist) play.Do("left");
		play.Do("wait 3.5");
		// After 3.5 seconds the second bar is between half and full, where a pass scores one.
		Assert.InRange(play.game.patience2Scale.anchorMax.y, 0.5f, 1f);
		score = int.Parse(play.game.lblPassed.text);
		play.Do("right");
		Assert.Equal(score + 1, int.Parse(play.game.lblPassed.text));
	}

	[Fact]
	public void A_full_queue_ends_the_game_with_everyone_discontented()
	{
		var play = new Play();
		play.Do("click Type");
		// With imptSpeed and imptAccel at 0, the game runs for up to a minute until it ends in
		// RAGE with all four queue images filled.
		play.game.imptSpeed = play.game.imptAccel = 0;
		play.Do("click Start");
		play.Until(() => play.screen.Contains("text Word2: RAGE"), 60);
		Assert.Equal(4, play.game.indicator.queue.Count(i => i.sprite.name == "queue_filled"));
		play.Do("wait 0.2");
		Person[] people = EngineLoop.All().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Person>()).Where(p => p != null).ToArray();
		Assert.True(people.Count(p => p.clothes.Any(c => c.sr.sprite.name.StartsWith("angry_")) && p.thinks[0].gameObject.activeSelf) >= 3);
	}

	[Fact]
	public void Sound_switched_off_in_an_earlier_run_starts_silent()
	{
		var play = new Play(before: () => PlayerPrefs.SetInt("musicOffOn", 1));
		// The newline makes this match theme 0 exactly, not 0.2.
		Assert.Contains("sound theme 0\n", play.screen);
	}

	[Fact]
	public void Layout_reads_swapped_anchors_from_the_opposite_edges_and_a_single_anchor_keeps_the_width()
	{
		var play = new Play();
		play.Do("wait 0");
		UIElement floor = EngineLoop.All().Single(go => go.name == "Floor").GetComponent<UIElement>();
		Rect rect = floor.rect;
		// Swapped anchors measure indents from the opposite edges, and the values chosen put the
		// floor back on its old rect.
		floor.leftAnchor = UIElement.HorizontalAnchor.right;
		floor.rightAnchor = UIElement.HorizontalAnchor.left;
		floor.leftIndent = floor.rightIndent = 0.9f;
		floor.bottomAnchor = UIElement.VerticalAnchor.top;
		floor.topAnchor = UIElement.VerticalAnchor.bottom;
		floor.bottomIndent = 0.95f;
		floor.topIndent = 0.6f;
		play.Do("wait 0");
		Assert.Equal(rect.xMin, floor.rect.xMin, 3);
		Assert.Equal(rect.width, floor.rect.width, 3);
		Assert.Equal(rect.yMin, floor.rect.yMin, 3);
		Assert.Equal(rect.height, floor.rect.height, 3);
		floor.leftAnchor = UIElement.HorizontalAnchor.left;
		floor.rightAnchor = UIElement.HorizontalAnchor.none;
		floor.leftIndent = 0.2f;
		play.Do("wait 0");
		// With only the left anchor, raising the indent by 0.1 moves xMin by 0.1 of the 5.625-unit
		// background, 0.5625, and the width is kept.
		Assert.Equal(rect.xMin + 0.1f * 10 * 720 / 1280f, floor.rect.xMin, 3);
		Assert.Equal(rect.width, floor.rect.width, 3);
	}
}
