// Stand-in for the Unity engine: the frame loop that Unity runs for the game, here driven by the host
// one frame a call: lifecycle calls, coroutines, Invoke, end-of-frame destroys and scene loads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>The root objects of the scene and of the objects kept across loads.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
		internal static double time, realTime;
		static long frame;
		internal static KeyCode pressed = KeyCode.None;

		/// <summary>Every live object, parents before their children.</summary>
		public static IEnumerable<GameObject> All() => objects.ToList().SelectMany(Tree);

		static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		/// <summary>Presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) => pressed = key;

		/// <summary>Runs one frame of the given unscaled length.</summary>
		public static void RunFrame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			realTime += seconds;
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live) if (b.enabledNow) Call(b, "Update");
			foreach (MonoBehaviour b in live)
				foreach (Coroutine c in b.coroutines.ToList())
					if (c.frame < frame && c.until <= time + 1e-6 && b.coroutines.Contains(c)) Step(b, c);
			foreach (var due in invokes.Where(i => i.at <= time + 1e-6).ToList())
			{
				invokes.Remove(due);
				if (!due.owner.destroyed) Call(due.owner, due.method);
			}
			// Components added during this frame get their LateUpdate too, after their Start.
			foreach (MonoBehaviour b in Live()) if (b.enabledNow) Call(b, "LateUpdate");
			pressed = KeyCode.None;
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			SceneManager.LoadPending();
		}

		/// <summary>The components active in the hierarchy, each started once first.</summary>
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = All().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started).ToList())
			{
				if (!b.enabledNow) continue;
				b.started = true;
				Call(b, "Start");
			}
			return live;
		}

		/// <summary>Drops every object, key, preference and timer, as a new run of the game.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			toDestroy.Clear();
			invokes.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			time = realTime = 0;
			SceneManager.Reset();
		}

		internal static void Destroy(Object o)
		{
			if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in objects.Where(go => !go.keptOnLoad).ToList()) DestroyNow(go);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			List<Component> parts = go == null ? new List<Component> { (Component)o }
				: Tree(go).SelectMany(g => g.components).ToList();
			foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>()) SetEnabled(b, false);
			foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
			foreach (Component c in parts) c.destroyed = true;
			if (go == null)
			{
				((Component)o).gameObject.components.Remove((Component)o);
				return;
			}
			foreach (GameObject g in Tree(go)) g.destroyed = true;
			if (go.transform.parent == null) objects.Remove(go);
			else go.transform.parent.children.Remove(go.transform);
		}

		/// <summary>Brings each behaviour under the object in step with whether it is active: Awake
		/// and OnEnable, or OnDisable.</summary>
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject go in Tree(root).ToList())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed) SetEnabled(b, go.activeInHierarchy);
		}

		static void SetEnabled(MonoBehaviour b, bool on)
		{
			if (b.enabledNow == on) return;
			b.enabledNow = on;
			if (on && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (on) Call(b, "OnEnable");
			else
			{
				b.coroutines.Clear();
				Call(b, "OnDisable");
			}
		}

		internal static void Step(MonoBehaviour b, Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				b.coroutines.Remove(c);
				return;
			}
			c.frame = frame;
			c.until = c.routine.Current is WaitForSeconds w ? time + w.seconds : time;
		}

		static void Call(MonoBehaviour b, string name)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (System.Type t = b.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				methods[key] = m;
			}
			m?.Invoke(b, null);
		}
	}
}
