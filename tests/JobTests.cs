/*
 * Plays whole jobs of the game through Play, which drives the host with text commands such as
 * wait, click, swipe, tap, left and right, and keeps the last command's output in screen. Each
 * test starts a fresh run and checks the screen text, the Console.Error log, PlayerPrefs, or
 * private fields read by reflection. Play.Next waits until the Pass button is interactable and
 * returns the person at the desk, so tests loop on it, arresting suspects with left and passing
 * innocents with right, until the person they need arrives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, played through the host's scenes.</summary>
public class JobTests
{
	[Fact]
	public void Splash_opens_the_start_menu_after_three_seconds_with_the_restart_and_continue_flags_cleared()
	{
		// toStartMenu false stays on the splash, and before stores the flags and score ahead of
		// Host.Start.
		var play = new Play(toStartMenu: false, before: () =>
		{
			PlayerPrefs.SetInt("Restart", 1);
			PlayerPrefs.SetInt("Continue", 1);
			PlayerPrefs.SetInt("StoredScore", 7);
		});
		// Still the splash at 2.8 seconds; 0.2 more reaches three seconds and scene 1.
		Assert.Contains("-- scene 0", play.Do("wait 2.8"));
		play.Do("wait 0.2");
		Assert.Contains("-- scene 1", play.screen);
		Assert.Contains("button Start", play.screen);
		Assert.DoesNotContain("text Score", play.screen);
		// Score 0 although StoredScore was set to 7.
		Assert.Contains("text Score: 0", play.Do("click Start"));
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
		// The newline tells the awake button apart from "button Pass (off)", which shares its
		// prefix.
		Assert.Contains("button Pass\n", play.Do("wait 0"));
		Assert.Contains("button Arrest\n", play.screen);
	}

	[Fact]
	public void Pass_scores_an_innocent_by_swipe_tap_key_or_button_and_the_suspect_crashes_the_plane()
	{
		var play = new Play();
		play.Do("click Start");
		// Suspects are arrested until each input has passed one innocent; the first suspect after
		// that is passed with the button, ending the loop, and the modulo reuses the inputs for
		// any innocents in between.
		string[] inputs = { "swipe 50", "tap 0.8", "right", "click Pass" };
		int passed = 0;
		while (true)
		{
			Person person = play.Next();
			if (person.isTerrorist && passed < inputs.Length)
			{
				play.Do("left");
				continue;
			}
			int score = int.Parse(play.game.lblPassed.text);
			play.Do(person.isTerrorist ? "click Pass" : inputs[passed++ % inputs.Length]);
			Assert.True(person.passed);
			if (person.isTerrorist) break;
			Assert.Contains("text Status: Right", play.screen);
			Assert.Equal(score + 1, int.Parse(play.game.lblPassed.text));
			// Once judged, the person has left the desk.
			Assert.NotSame(person, play.atDesk);
		}
		Assert.Contains("text Status: Wrong", play.screen);
		Assert.DoesNotContain("PLANE", play.screen);
		// The crash words come later, so frames run for up to five seconds until PLANE shows.
		play.Until(() => play.screen.Contains("text Word1: PLANE"), 5);
		Assert.Contains("text Word2: CRUSH", play.screen);
		Assert.Contains("sound plane_crush", play.screen);
		SpriteRenderer[] photo = Object.FindObjectOfType<FailMenu>().placeForPhoto.GetComponentsInChildren<SpriteRenderer>();
		Assert.Contains(photo, sr => sr.sprite.name.StartsWith("body_") && sr.sortingOrder >= 1000);
	}

	[Fact]
	public void Arrest_of_the_suspect_scores_and_redraws_an_arrest_of_an_innocent_rages()
	{
		var play = new Play();
		play.Do("click Start");
		Person person;
		while (!(person = play.Next()).isTerrorist) play.Do("right");
		var queue = (List<Person>)Play.Get(play.game, "queue");
		// Clothes of everyone behind the desk, kept to check that the arrest destroys them.
		List<Cloth> before = queue.Skip(1).SelectMany(p => p.clothes).ToList();
		PersonGenerator generator = Object.FindObjectOfType<PersonGenerator>();
		object suspect = Play.Get(generator, "terrorist");
		int score = int.Parse(play.game.lblPassed.text);
		play.Do("swipe -50");
		Assert.Contains("text Status: Right", play.screen);
		Assert.Equal(score + 1, int.Parse(play.game.lblPassed.text));
		Assert.NotSame(suspect, Play.Get(generator, "terrorist"));
		// The stub's == makes a destroyed cloth equal null, so every old cloth must be destroyed,
		// while the people still queued wear new ones.
		Assert.All(before, c => Assert.True(c == null));
		Assert.All(queue.Skip(1), p => Assert.NotEmpty(p.clothes));

		while ((person = play.Next()).isTerrorist) play.Do("left");
		play.Do("tap 0.2");
		Assert.Contains("text Status: Wrong", play.screen);
		Assert.Contains(person.sex == Person.Sex.male ? "sound male_rage" : "sound female_rage", play.screen);
		Assert.Contains("text Word1: BAD", play.screen);
		Assert.Contains("text Word2: WORK", play.screen);
		Assert.Contains("image Sticker1", play.screen);
		Assert.StartsWith("angry_", person.clothes[0].sr.sprite.name);
	}

	[Fact]
	public void Patience_fills_while_someone_waits_at_the_desk_and_ends_the_game_in_a_pass_rage()
	{
		var play = new Play();
		play.Do("click Start");
		Person person = play.Next();
		// Near half after 1.5 seconds, so the bar fills in about three; when full, the game ends
		// in PASS RAGE and the bar reads 0.
		play.Do("wait 1.5");
		Assert.InRange(play.game.patience1Scale.anchorMax.y, 0.45f, 0.55f);
		Assert.DoesNotContain("PASS", play.screen);
		play.Do("wait 1.5");
		Assert.Contains("text Word1: PASS", play.screen);
		Assert.Contains("text Word2: RAGE", play.screen);
		Assert.True(person.lightings[0].gameObject.activeSelf);
		Assert.Equal(0, play.game.patience1Scale.anchorMax.y);
	}

	[Fact]
	public void Fail_screen_shows_the_score_a_record_only_when_beaten_and_continue_only_once()
	{
		var play = new Play();
		play.Do("click Start");
		FailOnce(play, 1);
		string score = play.game.lblPassed.text;
		Assert.Contains("text FailScore: Score " + score, play.screen);
		Assert.Contains("text Record: New record!", play.screen);
		Assert.Contains("button Continue", play.screen);
		Assert.DoesNotContain("button Replay", play.screen);
		play.Do("click Continue");
		// After Continue the score is unchanged and, not beating the record, shows no Record line;
		// Replay replaces Continue, which is offered once.
		FailOnce(play, 0);
		Assert.Contains("text FailScore: Score " + score, play.screen);
		Assert.DoesNotContain("text Record", play.screen);
		Assert.Contains("button Replay", play.screen);
		Assert.DoesNotContain("button Continue", play.screen);
	}

	/// <summary>Passes the given number of innocents, then arrests one.</summary>
	static void FailOnce(Play play, int passes)
	{
		while (true)
		{
			Person person = play.Next();
			if (person.isTerrorist) play.Do("left");
			else if (passes-- > 0) play.Do("right");
			else break;
		}
		play.Do("left");
		Assert.Contains("text Word2: WORK", play.screen);
	}

	[Fact]
	public void Continue_keeps_score_and_passes_after_a_video_replay_restarts_and_every_fifth_shows_an_ad()
	{
		var play = new Play();
		play.Do("click Start");
		FailOnce(play, 2);
		string score = play.game.lblPassed.text;
		object passed = Play.Get(play.game, "totalPassed");
		play.Do("click Continue");
		// Debug.Log writes to Console.Error, which Play collects in log.
		Assert.Contains("Ads: rewarded video shown", play.log.ToString());
		Assert.Contains("text Score: " + score, play.screen);
		Assert.DoesNotContain("button Start", play.screen);
		Assert.Equal(passed, Play.Get(play.game, "totalPassed"));
		play.Do("click Pause");
		Assert.Contains("text Score: 0", play.Do("click Restart"));
		Assert.Equal(0, Play.Get(play.game, "totalPassed"));
		FailOnce(play, 0);
		play.Do("click Continue");
		FailOnce(play, 0);
		play.Do("click Replay");
		Assert.Contains("text Score: 0", play.screen);
		Assert.DoesNotContain("button Start", play.screen);
		// The Restart, the Replay and these two restarts make four with no interstitial; Home is
		// the fifth and logs exactly one.
		for (int i = 0; i < 2; i++)
		{
			play.Do("click Pause");
			play.Do("click Restart");
		}
		Assert.DoesNotContain("interstitial", play.log.ToString());
		play.Do("click Pause");
		play.Do("click Home");
		Assert.Single(play.log.ToString().Split('\n'), line => line.Contains("interstitial"));
	}

	[Fact]
	public void Home_goes_back_to_the_start_menu()
	{
		var play = new Play();
		play.Do("click Start");
		FailOnce(play, 1);
		play.Do("click Continue");
		play.Do("click Pause");
		play.Do("click Home");
		Assert.Contains("-- scene 1", play.screen);
		Assert.Contains("button Start", play.screen);
		Assert.DoesNotContain("text Score", play.screen);
		Assert.Equal(0, PlayerPrefs.GetInt("Restart"));
		Assert.Contains("text Score: 0", play.Do("click Start"));
	}

	[Fact]
	public void Pause_stops_time_and_shows_the_score_until_resume()
	{
		var play = new Play();
		play.Do("click Start");
		play.Do("wait 0.2");
		Person person = Object.FindObjectOfType<Person>();
		// Saved to check that the person stops while paused and moves again after Resume.
		Vector3 at = person.transform.position;
		play.Do("click Pause");
		Assert.Contains("time scale 0", play.screen);
		Assert.Contains("text PauseScore: Score 0", play.screen);
		play.Do("wait 2");
		Assert.Equal(at.y, person.transform.position.y);
		play.Do("click Resume");
		Assert.Contains("time scale 1", play.screen);
		Assert.DoesNotContain("PauseScore", play.screen);
		play.Do("wait 0.2");
		Assert.NotEqual(at.y, person.transform.position.y);
	}

	[Fact]
	public void Type_button_switches_between_one_and_two()
	{
		var play = new Play();
		// Each click flips the type; gameType follows the label.
		Assert.Contains("text TypeLabel: Type 1", play.Do("click Type"));
		Assert.Equal(GameController.GameType.one, play.game.gameType);
		Assert.Contains("text TypeLabel: Type 2", play.Do("click Type"));
		Assert.Equal(GameController.GameType.two, play.game.gameType);
	}

	[Fact]
	public void Tutorial_guides_tap_pass_pass_and_arrest_of_the_third_person_then_normal_play_goes_on()
	{
		// Without the seen flag, Start opens the tutorial, which hides the Pass button.
		var play = new Play(tutorialSeen: false);
		play.Do("click Start");
		Assert.DoesNotContain("button Pass", play.screen);
		play.Next();
		// Hints go welcome, then tap after two seconds, then pass after a tap on the left half.
		Assert.Contains("text HintWelcome", play.Do("wait 0"));
		Assert.Contains("text HintTap", play.Do("wait 2"));
		Assert.Contains("text HintPass", play.Do("tap 0.2"));
		for (int i = 0; i < 2; i++)
		{
			Assert.False(play.atDesk.isTerrorist);
			Assert.Contains("text Status: Right", play.Do("swipe 50"));
			Assert.DoesNotContain("text Hint", play.screen);
			play.Next();
			play.Do("wait 0");
		}
		Assert.True(play.atDesk.isTerrorist);
		Assert.Contains("text HintArrest", play.screen);
		// The guard points at the suspect and returns to its plain sprite after the arrest.
		Assert.Equal("guard_point", play.game.tutorial.guard.sprite.name);
		Assert.Contains("text Status: Right", play.Do("swipe -50"));
		Assert.Equal("guard", Object.FindObjectOfType<ApplySortingOrder>().sr.sprite.name);
		play.Next();
		play.Do("wait 0.5");
		// Half a second after the next person arrives, the tutorial is gone and normal play has
		// begun.
		Assert.Null(play.game.tutorial);
		Assert.DoesNotContain("Hint", play.screen);
		Assert.Contains("button Pause", play.screen);
		Assert.Contains("text Score: 0", play.screen);
		Assert.True(play.game.patience1Scale.anchorMax.y > 0);

		play.Do("click Pause");
		play.Do("click Home");
		play.Do("click Tutorial");
		// With activateNext on the third action, HintPass stays up after the first pass and the
		// next person gets HintArrest instead.
		play.game.tutorial.actions[2].activateNext = true;
		play.Next();
		Assert.Contains("text HintWelcome", play.Do("wait 0"));
		play.Do("wait 2");
		play.Do("tap 0.2");
		Assert.Contains("text HintPass", play.Do("swipe 50"));
		play.Next();
		Assert.DoesNotContain("text HintPass", play.Do("wait 0"));
		Assert.Contains("text HintArrest", play.screen);
	}

	[Fact]
	public void Sound_loops_the_theme_switches_off_and_on_restarts_clicks_and_grows_its_pool()
	{
		var play = new Play();
		Assert.Contains("sound theme 0.2", play.Do("wait 61"));
		AudioPlayer player = Object.FindObjectOfType<AudioPlayer>();
		play.Do("click Type");
		play.Do("click Type");
		// screen holds only the last command's output, so the second click must play exactly one
		// click sound.
		Assert.Single(play.screen.Split('\n'), line => line.StartsWith("sound click"));
		play.Do("click SoundOff");
		Assert.All(player.GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0, a.volume));
		Assert.Equal(1, PlayerPrefs.GetInt("musicOffOn"));
		play.Do("click SoundOn");
		Assert.Contains("sound theme 0.2", play.screen);
		Assert.Contains("sound click 1", play.screen);
		// Two pooled sources so far; a played game needs more, so the pool grows.
		Assert.Equal(2, player.GetComponentsInChildren<AudioSource>().Length);
		play.Do("click Start");
		FailOnce(play, 0);
		Assert.True(player.GetComponentsInChildren<AudioSource>().Length >= 3);
	}

	[Fact]
	public void Draw_order_puts_lower_people_in_front_the_guard_by_depth_and_leavers_to_the_front()
	{
		var play = new Play();
		play.Do("click Start");
		play.Until(() => LayeredObject.list.Count >= 3);
		play.Do("wait 0");
		// Each layered transform's parent is a person; sorted by height, a lower person must have
		// the smaller z.
		Person[] people = LayeredObject.list.Select(t => t.parent.GetComponent<Person>()).OrderBy(p => p.transform.position.y).ToArray();
		for (int i = 1; i < people.Length; i++)
			Assert.True(people[i - 1].transform.position.z < people[i].transform.position.z);
		Assert.Equal(15, Object.FindObjectOfType<ApplySortingOrder>().sr.sortingOrder);
		Person person = play.Next();
		// After judging, the clothes move 20 sorting orders forward, and the shadow is hidden and
		// dropped from the layered list.
		int order = person.clothes[0].sr.sortingOrder;
		play.Do(person.isTerrorist ? "left" : "right");
		Assert.Equal(order + 20, person.clothes[0].sr.sortingOrder);
		Assert.False(person.shadow.gameObject.activeSelf);
		Assert.DoesNotContain(person.shadow.transform, LayeredObject.list);
	}

	[Fact]
	public void Layout_places_elements_from_anchors_against_the_camera_and_their_parent_and_reads_back_when_unlocked()
	{
		var play = new Play();
		play.Do("wait 0");
		UIElement[] elements = EngineLoop.All().Select(go => go.GetComponent<UIElement>()).Where(e => e != null).ToArray();
		UIElement background = elements.Single(e => e.name == "Background"), floor = elements.Single(e => e.name == "Floor");
		// The background is 10 units high and, at the stub screen's 720 by 1280, 10 × 720 / 1280 =
		// 5.625 wide.
		Assert.Equal(10, background.rect.height, 3);
		Assert.Equal(10 * 720 / 1280f, background.rect.width, 3);
		Assert.Equal(0.1f * background.rect.width + background.rect.xMin, floor.rect.xMin, 3);
		Assert.Equal(0.55f * 10, floor.rect.height, 3);
		Assert.Same(background.transform, floor.transform.parent);
		// Unlocked, the element reads its indents back from its position: moving right by a tenth
		// of the parent's width adds 0.1 on the left and takes 0.1 on the right.
		floor.unlock = true;
		play.Do("wait 0");
		float left = floor.leftIndent, right = floor.rightIndent;
		floor.transform.position = floor.transform.position + new Vector3(background.rect.width * 0.1f, 0, 0);
		play.Do("wait 0");
		Assert.Equal(left + 0.1f, floor.leftIndent, 3);
		Assert.Equal(right - 0.1f, floor.rightIndent, 3);
	}

	[Fact]
	public void Touch_area_hands_its_pointer_events_on_to_the_input()
	{
		var play = new Play();
		play.Do("click Start");
		Person person = play.Next();
		var area = EngineLoop.All().Single(go => go.name == "TouchArea").GetComponent<PassThrough>();
		InputController input = Object.FindObjectOfType<InputController>();
		// Down at x 100 and up at x 500 is a 400-pixel drag to the right, a swipe that passes the
		// person.
		area.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(100, 100) });
		Assert.True((bool)Play.Get(input, "down"));
		area.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(500, 100) });
		Assert.False((bool)Play.Get(input, "down"));
		Assert.True(person.passed);
	}

	[Fact]
	public void Video_ad_button_hides_itself_and_tells_its_listeners()
	{
		var play = new Play();
		play.Do("click Start");
		FailOnce(play, 0);
		DisableVideoAdBtn button = Object.FindObjectOfType<DisableVideoAdBtn>();
		bool told = false;
		// told is true only if the button is already inactive when onDisable fires.
		button.onDisable.AddListener(() => told = !button.gameObject.activeSelf);
		play.Do("click Continue");
		Assert.True(told);
	}

	[Fact]
	public void Ads_start_with_the_placeholder_ids_in_test_mode()
	{
		var play = new Play();
		Assert.Contains("Ads start: game id YOUR_ANDROID_GAME_ID, test mode True", play.log.ToString());
	}
}
