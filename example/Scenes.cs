/*
 * Builds the two scenes in code. Register puts Splash and Game into the build settings as
 * builders, which the scene manager runs when it loads each index. Game creates the objects and
 * fills GameController, the generator, the menus and the tutorial with the objects and lists they
 * reference. Obj, Points, SpriteObject and the UI helpers build single objects, and Asset caches
 * sprites, clips and materials by name so every load of a scene gets the same instances.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the build settings, built in code as the Unity inspector would wire them, with
/// blank placeholder art and silent clips.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Clear comes first, so a second call does not add duplicates; the order of the Add calls
	/// fixes the indices, Splash 0 and Game 1.
	/// </summary>
	public static void Register()
	{
		SceneManager.buildSettings.Clear();
		SceneManager.buildSettings.Add(Splash);
		SceneManager.buildSettings.Add(Game);
	}

	static void Splash()
	{
		Obj("Camera").AddComponent<Camera>();
		Obj("FirstScene").AddComponent<FirstScene>();
	}

	static void Game()
	{
		// The camera sits at z -10, behind the scene objects that sit at z 0.
		Obj("Camera", null, 0, 0, -10).AddComponent<UICamera>().height = 10;
		// Background has zero indents, so it fills the view, and Floor sits inside it with the
		// default indents of 0.1, 0.1, 0.05 and 0.4.
		Element("Floor", Element("Background", null, 0, 0, 0, 0));
		Obj("LayerSorter").AddComponent<LayerSorter>();

		GameController gc = Obj("GameController").AddComponent<GameController>();
		Transform paths = Obj("Paths").transform;
		// Five points one unit apart, from y -4.5 to -0.5; their count also sets the number of
		// queue slots further down.
		gc.pathToFirstStop = Points(paths, (0, -4.5f), (0, -3.5f), (0, -2.5f), (0, -1.5f), (0, -0.5f));
		gc.pathToSecondStop = Points(paths, (0, 0.8f));
		// Both exits start at the second stop, y 0.8: one leads up to y 6, the other left to x -4.
		gc.pathToExit1 = Points(paths, (0, 0.8f), (0, 6));
		gc.pathToExit2 = Points(paths, (0, 0.8f), (-4, 0.8f));
		gc.discontentPoints = Points(paths, (2, -1), (2.3f, -2.5f), (2, -4));
		// A single point is made, and its transform is taken from the one-item list.
		gc.startPos = Points(paths, (0, -6))[0];
		gc.angryMan = Art("angry_man");
		gc.angryWoman = Art("angry_woman");
		// Silent clips whose given length in seconds is what playback timing goes by.
		gc.mainTheme = Clip("theme", 60);
		gc.maleRage = Clip("male_rage", 1.5f);
		gc.femaleRage = Clip("female_rage", 1.5f);
		gc.planeCrush = Clip("plane_crush", 3);
		gc.throwSound = Clip("throw", 0.5f);
		// One click clip is shared by every button that is built below.
		AudioClip click = Clip("click", 0.2f);

		// The guard's renderer gets an ApplySortingOrder pointed at itself, and its Animator
		// becomes gc.guardian.
		SpriteRenderer guard = SpriteObject("Guard", null, Art("guard"), 0, 1.6f, -1.5f);
		guard.gameObject.AddComponent<ApplySortingOrder>().sr = guard;
		gc.guardian = guard.gameObject.AddComponent<Animator>();

		SwitchSound sound = Obj("SwitchSound").AddComponent<SwitchSound>();
		// The assignment stores the menu object in gc and also yields it, so its transform can
		// parent the buttons.
		Transform start = (gc.startMenu = Obj("StartMenu")).transform;
		ButtonObject(start, "Start", click, gc.StartGame);
		ButtonObject(start, "Tutorial", click, gc.StartTutorial);
		// The label is a child of the Type button, not of the menu, and starts as Type 2.
		gc.lblType = Label(ButtonObject(start, "Type", click, gc.SwitchType).transform, "TypeLabel", "Type 2");
		ButtonObject(start, "SoundOn", click, sound.On);
		ButtonObject(start, "SoundOff", click, sound.Off);

		Transform menu = (gc.gameMenu = Obj("GameMenu")).transform;
		gc.btnPass = ButtonObject(menu, "Pass", click, gc.Pass);
		gc.btnArrest = ButtonObject(menu, "Arrest", click, gc.Arrest);
		// The Pause button is kept so the tutorial can disable it together with Pass and Arrest.
		Button pause = ButtonObject(menu, "Pause", click, gc.Pause);
		gc.lblPassed = Label(menu, "Score", "0");
		gc.lblStatus = Label(menu, "Status", "");
		gc.emptySign = Art("sign_empty");
		// All three slots start on the cached empty sprite, the same instance as gc.emptySign.
		gc.signsIcons = new List<Image> { ImageObject(menu, "SignIcon1", gc.emptySign), ImageObject(menu, "SignIcon2", gc.emptySign), ImageObject(menu, "SignIcon3", gc.emptySign) };
		gc.patience1Scale = Bar(menu, "Patience1");
		gc.patience2Scale = Bar(menu, "Patience2");
		gc.indicator = Obj("QueueIndicator", menu).AddComponent<QueueIndicator>();
		gc.indicator.empty = Art("queue_empty");
		gc.indicator.filled = Art("queue_filled");
		gc.indicator.queue = new List<Image>();
		// Starting at 1 gives one slot fewer than the path points: five points make Queue1 to
		// Queue4, with no sprite.
		for (int i = 1; i < gc.pathToFirstStop.Count; i++) gc.indicator.queue.Add(ImageObject(gc.indicator.transform, "Queue" + i, null));

		PersonGenerator generator = Obj("PersonGenerator").AddComponent<PersonGenerator>();
		Transform prefabs = Obj("Prefabs").transform;
		// Deactivating Prefabs makes every template under it inactive in the hierarchy, so the
		// frame loop never starts or updates them.
		prefabs.gameObject.SetActive(false);
		generator.prefab = PersonPrefab(prefabs);
		generator.shadows = new List<Sprite> { Art("shadow1"), Art("shadow2") };
		generator.trackThem = new List<Cloth>();
		// Garments left without a sex, hair colour or season keep the default any.
		generator.clothes = new List<Cloth>
		{
			Garment(prefabs, "body_m", Cloth.Type.body, Cloth.Sex.male),
			Garment(prefabs, "body_f", Cloth.Type.body, Cloth.Sex.female),
			Garment(prefabs, "face_m", Cloth.Type.face, Cloth.Sex.male),
			Garment(prefabs, "face_f", Cloth.Type.face, Cloth.Sex.female),
			Garment(prefabs, "hat_cap", Cloth.Type.hat),
			Garment(prefabs, "hat_beanie", Cloth.Type.hat, season: Cloth.Season.winter),
			Garment(prefabs, "hair_blond_m", Cloth.Type.hair, Cloth.Sex.male, Cloth.HairColor.blond),
			Garment(prefabs, "hair_brunet_m", Cloth.Type.hair, Cloth.Sex.male, Cloth.HairColor.brunet),
			Garment(prefabs, "hair_red_m", Cloth.Type.hair, Cloth.Sex.male, Cloth.HairColor.red),
			Garment(prefabs, "hair_blond_f", Cloth.Type.hair, Cloth.Sex.female, Cloth.HairColor.blond),
			Garment(prefabs, "hair_brown_f", Cloth.Type.hair, Cloth.Sex.female, Cloth.HairColor.brown),
			Garment(prefabs, "hair_curly_red_f", Cloth.Type.hair, Cloth.Sex.female, Cloth.HairColor.red),
			Garment(prefabs, "neck_scarf", Cloth.Type.neck, season: Cloth.Season.winter),
			Garment(prefabs, "neck_tie", Cloth.Type.neck, Cloth.Sex.male),
			Garment(prefabs, "glasses_round", Cloth.Type.glasses),
			Garment(prefabs, "glasses_dark", Cloth.Type.glasses, season: Cloth.Season.summer),
			Garment(prefabs, "beard_red", Cloth.Type.beard, Cloth.Sex.male, Cloth.HairColor.red),
			Garment(prefabs, "beard_brunet", Cloth.Type.beard, Cloth.Sex.male, Cloth.HairColor.brunet),
			Garment(prefabs, "mustache_blond", Cloth.Type.mustache, Cloth.Sex.male, Cloth.HairColor.blond),
			Garment(prefabs, "mustache_brunet", Cloth.Type.mustache, Cloth.Sex.male, Cloth.HairColor.brunet),
			Garment(prefabs, "torso_coat", Cloth.Type.torso, season: Cloth.Season.winter),
			Garment(prefabs, "torso_shirt", Cloth.Type.torso, season: Cloth.Season.summer),
			Garment(prefabs, "torso_sweater", Cloth.Type.torso),
			Garment(prefabs, "accessory_bag", Cloth.Type.accessory),
			Garment(prefabs, "accessory_umbrella", Cloth.Type.accessory, season: Cloth.Season.autumn),
			Garment(prefabs, "legs_shorts", Cloth.Type.legs, season: Cloth.Season.summer),
			Garment(prefabs, "legs_trousers", Cloth.Type.legs),
			Garment(prefabs, "legs_skirt", Cloth.Type.legs, Cloth.Sex.female),
			Garment(prefabs, "shoes_boots", Cloth.Type.shoes, season: Cloth.Season.winter),
			Garment(prefabs, "shoes_sneakers", Cloth.Type.shoes),
		};
		// ToDictionary throws on a repeated name, so every garment name must be unique.
		Dictionary<string, Cloth> w = generator.clothes.ToDictionary(c => c.name);
		// Only the cap's list gets the link; the curly hair's incompatible list stays empty.
		w["hat_cap"].incompatible.Add(w["hair_curly_red_f"]);
		w["glasses_round"].group.AddRange(new[] { w["glasses_round"], w["glasses_dark"] });
		// This must run after the line above has filled the round glasses' group. AddRange copies
		// the items, so both garments end up with separate lists that both hold the same two
		// glasses.
		w["glasses_dark"].group.AddRange(w["glasses_round"].group);

		Transform signs = Obj("Signs", prefabs).transform;
		// A clue takes the garment, a sex and the cloth types to exclude; the red beard clue is
		// male and excludes mustaches.
		gc.signs = new List<Sign>
		{
			Clue(signs, "sign_red_beard", w["beard_red"], Cloth.Sex.male, Cloth.Type.mustache),
			Clue(signs, "sign_blond_woman", w["hair_blond_f"], Cloth.Sex.female),
			Clue(signs, "sign_red_hair", w["hair_red_m"], Cloth.Sex.male),
			Clue(signs, "sign_coat", w["torso_coat"]),
			Clue(signs, "sign_shorts", w["legs_shorts"]),
			Clue(signs, "sign_cap", w["hat_cap"]),
			Clue(signs, "sign_scarf", w["neck_scarf"]),
			Clue(signs, "sign_bag", w["accessory_bag"]),
			Clue(signs, "sign_glasses", null),
		};
		// Index 8 is the glasses clue, which has no garment of its own; reordering the list above
		// would give this group to another sign.
		gc.signs[8].group.AddRange(w["glasses_round"].group);

		FailMenu fail = Obj("FailMenu").AddComponent<FailMenu>();
		// The panel is a child of the FailMenu object, so it takes part in that object's
		// activation.
		Transform failPanel = (fail.failMenu = Obj("FailPanel", fail.transform)).transform;
		fail.white = Art("fail_white");
		fail.red = Art("fail_red");
		fail.back = ImageObject(failPanel, "Back", fail.white);
		fail.word1 = Label(failPanel, "Word1", "");
		fail.word2 = Label(failPanel, "Word2", "");
		fail.sticker1 = ImageObject(failPanel, "Sticker1", Art("sticker_arrest"));
		fail.sticker2 = ImageObject(failPanel, "Sticker2", Art("sticker_plane"));
		fail.sticker3 = ImageObject(failPanel, "Sticker3", Art("sticker_fire"));
		fail.sticker4 = ImageObject(failPanel, "Sticker4", Art("sticker_wanted"));
		fail.placeForPhoto = Obj("Photo", failPanel).transform;
		// The material is cached under maskable in the same way as the art.
		fail.maskableMaterial = Asset("maskable", () => new Material { name = "maskable" });
		fail.lblScore = Label(failPanel, "FailScore", "");
		fail.lblRecord = Label(failPanel, "Record", "New record!");
		fail.btnReplay = ButtonObject(failPanel, "Replay", click, gc.Restart).gameObject;
		Button continueButton = ButtonObject(failPanel, "Continue", click, gc.Continue);
		DisableVideoAdBtn videoAd = continueButton.gameObject.AddComponent<DisableVideoAdBtn>();
		videoAd.onDisable = new UnityEvent();
		// UnityEvent calls listeners in the order they were added, so gc.Continue runs before
		// videoAd.Disable; onDisable starts with no listeners.
		continueButton.onClick.AddListener(videoAd.Disable);
		fail.btnContinue = continueButton.gameObject;
		ButtonObject(failPanel, "Home", click, gc.Home);

		PauseMenu pauseMenu = gc.pauseMenu = Obj("PauseMenu").AddComponent<PauseMenu>();
		Transform pausePanel = (pauseMenu.menu = Obj("PausePanel", pauseMenu.transform)).transform;
		pauseMenu.lblScore = Label(pausePanel, "PauseScore", "");
		ButtonObject(pausePanel, "Resume", click, pauseMenu.Unpause);
		// Unpause is added first, so the game is unpaused before Restart or Home runs.
		ButtonObject(pausePanel, "Restart", click, pauseMenu.Unpause).onClick.AddListener(gc.Restart);
		ButtonObject(pausePanel, "Home", click, pauseMenu.Unpause).onClick.AddListener(gc.Home);

		Tutorial tutorial = gc.tutorial = Obj("Tutorial").AddComponent<Tutorial>();
		GameObject hints = Obj("Hints", tutorial.transform);
		// Each hint is an inactive label under Hints; the Hints object is later listed in
		// toDestroy.
		GameObject welcome = Hint(hints, "HintWelcome", "The signs show the suspect: watch who comes");
		GameObject tap = Hint(hints, "HintTap", "Tap to go on");
		GameObject pass = Hint(hints, "HintPass", "Swipe right to let this one pass");
		GameObject arrest = Hint(hints, "HintArrest", "The suspect! Swipe left to arrest");
		// Only the first step has a timer, 2; the rest keep -1. Both pass steps share one hint
		// object.
		tutorial.actions = new List<Tutorial.Action>
		{
			Step(Tutorial.Action.InputType.none, welcome, 2),
			Step(Tutorial.Action.InputType.tap, tap),
			Step(Tutorial.Action.InputType.pass, pass),
			Step(Tutorial.Action.InputType.pass, pass),
			Step(Tutorial.Action.InputType.arrest, arrest),
		};
		// Index 4 is the arrest step, which gets the pointing guard sprite.
		tutorial.actions[4].guardSprite = Art("guard_point");
		tutorial.guard = guard;
		// Captured now, while the guard still shows its first sprite, so the tutorial has that
		// sprite to go back to.
		tutorial.defaultGuardSprite = guard.sprite;
		tutorial.genders = new List<Cloth.Sex> { Cloth.Sex.male, Cloth.Sex.female, Cloth.Sex.female };
		tutorial.disable = new List<GameObject> { gc.btnPass.gameObject, gc.btnArrest.gameObject, pause.gameObject };
		tutorial.toDestroy = new List<GameObject> { hints };

		GameObject touch = Obj("TouchArea");
		// The Input child is made and stored in the same statement, then given its
		// InputController.
		touch.AddComponent<PassThrough>().child = Obj("Input", touch.transform);
		touch.GetComponent<PassThrough>().child.AddComponent<InputController>();
		Obj("AdsController").AddComponent<AdsController>();
		Obj("UnityAdsExample").AddComponent<UnityAdsExample>();
	}

	static Person PersonPrefab(Transform prefabs)
	{
		Person person = Obj("Person", prefabs).AddComponent<Person>();
		// By the curve's linear evaluation, time 0 gives 0.8, 1 gives 1.2 and 0.5 gives 1.0,
		// clamped outside 0 to 1.
		person.curve = AnimationCurve.Linear(0, 0.8f, 1, 1.2f);
		person.values = new Vector2(-5, 5);
		person.clothes = new List<Cloth>();
		// The shadow starts with no sprite, 0.1 below the person's origin; the generator holds the
		// shadow sprites.
		person.shadow = SpriteObject("Shadow", person.transform, null, 0, -0.1f, 0);
		person.shadow.gameObject.AddComponent<LayeredObject>();
		person.thinks = new List<SpriteRenderer> { SpriteObject("Think", person.transform, Art("think"), 0.5f, 1.5f, 0) };
		person.lightings = new List<SpriteRenderer> { SpriteObject("Lightning", person.transform, Art("lightning"), 0, 1.8f, 0) };
		// The think and lightning renderers start inactive.
		person.thinks[0].gameObject.SetActive(false);
		person.lightings[0].gameObject.SetActive(false);
		return person;
	}

	static Cloth Garment(Transform prefabs, string name, Cloth.Type type, Cloth.Sex sex = Cloth.Sex.any,
		Cloth.HairColor hair = Cloth.HairColor.any, Cloth.Season season = Cloth.Season.any)
	{
		SpriteRenderer sr = SpriteObject(name, prefabs, Art(name), 0, 0, 0);
		// Each cloth type gets its own layer from 10 upward, so the enum's declared order decides
		// which garment draws over which.
		sr.sortingOrder = 10 + (int)type;
		Cloth cloth = sr.gameObject.AddComponent<Cloth>();
		cloth.type = type;
		cloth.sex = sex;
		cloth.hairColor = hair;
		cloth.season = season;
		cloth.sr = sr;
		// The lists are created empty here, so the Add and AddRange calls in Game have a list to
		// fill.
		cloth.incompatible = new List<Cloth>();
		cloth.group = new List<Cloth>();
		return cloth;
	}

	static Sign Clue(Transform signs, string icon, Cloth cloth, Cloth.Sex sex = Cloth.Sex.any, params Cloth.Type[] exclude)
	{
		Sign sign = Obj(icon, signs).AddComponent<Sign>();
		sign.icon = Art(icon);
		sign.cloth = cloth;
		sign.sex = sex;
		// The params array is copied into a new list, so an empty call yields an empty list.
		sign.exclude = new List<Cloth.Type>(exclude);
		sign.group = new List<Cloth>();
		return sign;
	}

	/// <summary>
	/// A timer of -1 marks a step with no timer; activate and disactivate start empty.
	/// </summary>
	static Tutorial.Action Step(Tutorial.Action.InputType type, GameObject hint, float timer = -1) => new Tutorial.Action
	{
		type = type, hint = hint, timer = timer, activate = new List<GameObject>(), disactivate = new List<GameObject>()
	};

	static GameObject Hint(GameObject hints, string name, string text)
	{
		GameObject hint = Label(hints.transform, name, text).gameObject;
		hint.SetActive(false);
		return hint;
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// Parenting comes before the position, so x, y and z are local to the parent, or world
		// coordinates for a root object.
		if (parent != null) go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static List<Transform> Points(Transform parent, params (float x, float y)[] points)
	{
		var list = new List<Transform>();
		foreach (var p in points) list.Add(Obj("Point", parent, p.x, p.y).transform);
		return list;
	}

	/// <summary>The assets, made once and shared by every load of a scene, as Unity's are.</summary>
	static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

	/// <summary>
	/// The first call under a name runs make and stores the result, and later calls return the
	/// stored object. Names must be unique across asset types, because the cast fails when a name
	/// was first cached as another type.
	/// </summary>
	static T Asset<T>(string name, System.Func<T> make) where T : Object =>
		(T)(assets.TryGetValue(name, out Object asset) ? asset : assets[name] = make());

	/// <summary>
	/// A 100 by 100 rect with its pivot at the centre.
	/// </summary>
	static Sprite Art(string name) => Asset(name, () => Sprite.Create(name, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)));

	/// <summary>
	/// Mono at 44100 samples a second, truncated to whole samples: 1.5 seconds gives 66150 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => Asset(name, () => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false));

	static SpriteRenderer SpriteObject(string name, Transform parent, Sprite art, float x, float y, float z)
	{
		SpriteRenderer sr = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
		sr.sprite = art;
		return sr;
	}

	/// <summary>An element anchored on all four sides to its parent, or to the camera view.</summary>
	static UIElement Element(string name, UIElement parent, float left = 0.1f, float right = 0.1f, float bottom = 0.05f, float top = 0.4f)
	{
		UIElement element = Obj(name).AddComponent<UIElement>();
		// The sprite is named after the lowercased element name: Floor gets the sprite floor.
		element.GetComponent<SpriteRenderer>().sprite = Art(name.ToLowerInvariant());
		element.parent = parent;
		element.childrens = new List<UIElement>();
		element.leftAnchor = UIElement.HorizontalAnchor.left;
		element.rightAnchor = UIElement.HorizontalAnchor.right;
		element.bottomAnchor = UIElement.VerticalAnchor.bottom;
		element.topAnchor = UIElement.VerticalAnchor.top;
		element.leftIndent = left;
		element.rightIndent = right;
		element.bottomIndent = bottom;
		element.topIndent = top;
		return element;
	}

	static Button ButtonObject(Transform parent, string name, AudioClip click, UnityAction onClick)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		// onClick gets the action passed in, and a ButtonSound on the same object is given the
		// click clip.
		button.onClick.AddListener(onClick);
		button.gameObject.AddComponent<ButtonSound>().sound = click;
		return button;
	}

	static Text Label(Transform parent, string name, string text)
	{
		Text label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image ImageObject(Transform parent, string name, Sprite sprite)
	{
		Image image = Obj(name, parent).AddComponent<Image>();
		image.sprite = sprite;
		return image;
	}

	static RectTransform Bar(Transform parent, string name)
	{
		// This object is made directly rather than through Obj, so its local position is not set
		// here.
		RectTransform bar = new GameObject(name).AddComponent<RectTransform>();
		bar.SetParent(parent);
		return bar;
	}
}
