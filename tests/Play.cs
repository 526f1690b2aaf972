using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new run of the game through the host's own scenes and commands, as a player would play it.
/// </summary>
public class Play
{
	public readonly StringWriter log = new StringWriter();
	public string screen;

	/// <summary>Starts the host; by default skips the splash and marks the tutorial as seen.</summary>
	public Play(int seed = 1, bool tutorialSeen = true, bool toStartMenu = true, Action before = null)
	{
		EngineLoop.Reset();
		foreach (Type t in typeof(GameController).Assembly.GetTypes())
			foreach (Type type in new[] { t, t.BaseType })
				if (type != null && !type.ContainsGenericParameters && type.Assembly == t.Assembly)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
						{
							if (f.GetValue(null) is IList list) list.Clear();
							else f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
						}
		Console.SetError(log);
		if (tutorialSeen) PlayerPrefs.SetInt("Tutorial", 0);
		before?.Invoke();
		Host.Start(seed);
		if (toStartMenu) Do("wait 3");
	}

	public string Do(string command) => screen = Host.Do(command);

	public GameController game => UnityEngine.Object.FindObjectOfType<GameController>();

	public Person atDesk => (Person)Get(game, "personAtSecondStop");

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	public void Until(Func<bool> condition, float seconds = 20)
	{
		for (int i = 0; i < seconds * 30 && !condition(); i++) Do("wait 0");
		Assert.True(condition(), "timed out; screen:\n" + screen);
	}

	/// <summary>Waits until the person at the desk can be judged.</summary>
	public Person Next()
	{
		Until(() => game.btnPass.interactable);
		return atDesk;
	}

	public static object Get(object target, string field) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

	public static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

	public static object Call(object target, string method, params object[] args) =>
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
}
