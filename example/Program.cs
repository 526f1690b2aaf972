/*
 * Runs the game as a console program: Main seeds and loads through Start, prints the screen, then
 * passes each input line to Do until end of input or quit. Do turns a command into simulated
 * input, runs frames and returns Screen's text for every active object. A sceneLoaded handler sets
 * the shared loaded flag, which RunFrames reads to give a new scene its first frame before it is
 * shown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host, in Unity's place: loads the scenes, runs the frames, takes the player's commands and
/// shows the screen as text.
/// </summary>
public static class Host
{
	public const float Frame = 1f / 30;
	static bool loaded;

	/// <summary>
	/// The handler is subscribed once, before any member is used, so every scene load sets loaded.
	/// </summary>
	static Host() => SceneManager.sceneLoaded += scene => loaded = true;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : (int?)null);
		Console.Write(Screen());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.Write(Do(line));
	}

	/// <summary>Registers the scenes and loads scene 0.</summary>
	public static void Start(int? seed)
	{
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		Scenes.Register();
		SceneManager.LoadScene(0);
		RunFrames(1);
	}

	/// <summary>Does what the player did, runs the frame and returns the screen.</summary>
	public static string Do(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		float number = 0;
		// Invariant culture makes 0.5 parse on any locale, and words after the second are ignored.
		bool numeric = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		int frames = 1;
		switch (words.FirstOrDefault())
		{
			// Seconds become frames at 30 a second, on top of the one frame every command runs:
			// wait 0.5 gives 1 + 15 = 16 frames.
			case "wait" when numeric: frames += (int)Math.Round(number * 30); break;
			case "left": EngineLoop.PressKey(KeyCode.LeftArrow); break;
			case "right": EngineLoop.PressKey(KeyCode.RightArrow); break;
			// The number is a fraction of the screen width, pressed and released at one point: tap
			// 0.25 on a width of 800 touches x 200.
			case "tap" when numeric: Touch(number * UnityEngine.Screen.width, number * UnityEngine.Screen.width); break;
			// Starts mid-screen and lets go that many pixels to the right, or to the left when the
			// number is negative.
			case "swipe" when numeric: Touch(UnityEngine.Screen.width / 2f, UnityEngine.Screen.width / 2f + number); break;
			case "click":
				Button button = EngineLoop.All().Where(go => go.activeInHierarchy && go.name == arg)
					.Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
				if (button == null) return $"no button {arg} on screen\n";
				foreach (IPointerDownHandler h in button.GetComponentsInChildren<IPointerDownHandler>())
					h.OnPointerDown(new PointerEventData { position = button.transform.position });
				// The pointer-down handlers run even when the button is off; only onClick waits on
				// interactable.
				if (button.interactable) button.onClick.Invoke();
				break;
			default: return $"unknown command: {command}\n";
		}
		RunFrames(frames);
		return Screen();
	}

	/// <summary>A scene loaded in the last frame runs one frame more, its first, before it is shown.</summary>
	static void RunFrames(int frames)
	{
		// Because loaded is cleared before each frame, the loop runs past the count only when the
		// previous frame loaded a scene: frames 1 with a load runs two frames.
		for (int i = 0; i < frames || loaded; i++)
		{
			loaded = false;
			EngineLoop.RunFrame(Frame);
		}
	}

	/// <summary>Touches the play area at x and lets go at upX, halfway up the screen.</summary>
	static void Touch(float x, float upX)
	{
		// First throws when no TouchArea exists, as on the splash scene.
		GameObject area = EngineLoop.All().First(go => go.name == "TouchArea");
		float y = UnityEngine.Screen.height / 2f;
		area.GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData { position = new Vector2(x, y) });
		area.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData { position = new Vector2(upX, y) });
	}

	public static string Screen()
	{
		var screen = new StringBuilder($"-- scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}\n");
		foreach (GameObject go in EngineLoop.All().Where(go => go.activeInHierarchy))
		{
			if (go.GetComponent<Text>() is Text t) screen.Append($"text {go.name}: {t.text}\n");
			if (go.GetComponent<Image>() is Image i) screen.Append($"image {go.name}: {i.sprite?.name}\n");
			if (go.GetComponent<Button>() is Button b) screen.Append($"button {go.name}{(b.interactable ? "" : " (off)")}\n");
			// A Person line lists the clothes it wears; the else skips its own renderer, and
			// UnderPerson skips its children's.
			if (go.GetComponent<Person>() is Person p)
				screen.Append($"person {go.name} {p.sex} at {go.transform.position}: {string.Join(", ", p.clothes.Where(c => c != null).Select(c => c.sr.sprite.name))}\n");
			else if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.sprite != null && !UnderPerson(go.transform))
				screen.Append($"sprite {go.name}: {r.sprite.name} at {go.transform.position} scale {go.transform.localScale} order {r.sortingOrder}\n");
			if (go.GetComponent<AudioSource>() is AudioSource a && a.isPlaying)
				screen.Append($"sound {a.clip.name} {a.volume:0.##}\n");
		}
		return screen.ToString();
	}

	static bool UnderPerson(Transform t) => t != null && (t.GetComponent<Person>() != null || UnderPerson(t.parent));
}
