// Stand-in for the Unity engine: sprites, renderers, camera, animator, curves, sounds and the small
// engine types the scripts name. Nothing is drawn and no sound is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rect's corner.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>Blank placeholder art: a named sprite of the given size; pivot is a fraction of it.</summary>
		public static Sprite Create(string name, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { name = name, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	public class Material : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
		public Material material;
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize;
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last played.</summary>
		public string state;
		public void Play(string stateName) => state = stateName;
	}

	public class AnimationCurve
	{
		readonly float[] times, values;

		AnimationCurve(float[] times, float[] values)
		{
			this.times = times;
			this.values = values;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });

		/// <summary>Linear between keys, clamped to the first and last.</summary>
		public float Evaluate(float t)
		{
			if (t <= times[0]) return values[0];
			for (int i = 1; i < times.Length; i++)
				if (t <= times[i]) return values[i - 1] + (values[i] - values[i - 1]) * (t - times[i - 1]) / (times[i] - times[i - 1]);
			return values[values.Length - 1];
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip of the given length.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		bool playing;
		double startedAt;

		/// <summary>True from Play until the clip's length has passed, always while looping.</summary>
		public bool isPlaying => playing && clip != null && (loop || EngineLoop.realTime - startedAt < clip.length);

		public void Play()
		{
			playing = true;
			startedAt = EngineLoop.realTime;
		}

		public void Stop() => playing = false;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation { get; set; } = true;
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) => this.type = type;
	}
}
