// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's fake
// null, end-of-frame Destroy and Instantiate's copy of a prefab.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull && bNull || ReferenceEquals(a, b) && !aNull;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		/// <summary>
		/// Unity's Equals treats a destroyed object as equal to null, as == does; this stub's
		/// Equals compares references only.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj) => EngineLoop.Destroy(obj);

		public static void DontDestroyOnLoad(Object obj)
		{
			// Unity keeps only root objects and warns for a child; this stub marks the child's
			// root instead.
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			// Only components are searched here, so a GameObject type gives null, where Unity also
			// finds game objects.
			foreach (GameObject go in EngineLoop.All())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) return t;
			return null;
		}

		/// <summary>
		/// Copies the original's whole object with its children: new components, public fields copied,
		/// references inside the copy pointing at the copy and lists made anew. The copy is a root.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			foreach (var pair in map)
			{
				if (pair.Key is Transform || pair.Key is GameObject) continue;
				// Only public fields are copied here; Unity also copies private fields marked
				// SerializeField, which stay at their defaults here.
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
			}
			copy.transform.localPosition = source.transform.position;
			EngineLoop.Refresh(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			// Copied children also get "(Clone)" in their names here; Unity adds it only to the
			// copied root.
			var copy = new GameObject(source.name + "(Clone)");
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = Clone(child.gameObject, map);
				EngineLoop.objects.Remove(childCopy);
				childCopy.transform.AttachTo(copy.transform);
			}
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)System.Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			EngineLoop.objects.Add(this);
		}

		internal Component Attach(Component c)
		{
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
				if (components.All(c => !r.type.IsInstanceOfType(c)))
					Attach((Component)System.Activator.CreateInstance(r.type));
			var added = (T)Attach(System.Activator.CreateInstance<T>());
			EngineLoop.Refresh(this);
			return added;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			if (activeInHierarchy)
			{
				found.AddRange(components.Where(c => !c.destroyed).OfType<T>());
				foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			EngineLoop.Refresh(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
	}

	/// <summary>
	/// Its Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy are called by
	/// EngineLoop, found by name whatever their access.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledNow, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs the routine up to its first yield now; the rest runs in the frames after.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			coroutines.Add(c);
			EngineLoop.Step(this, c);
			return c;
		}

		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, EngineLoop.time + time));
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal double until;
		internal long frame;
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => local; set => local = value; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Transform parent => parentTransform;

		Vector3 worldScale => parent == null ? localScale : Scale(localScale, parent.worldScale);

		static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Divide(float a, float b) => b == 0 ? a : a / b;

		/// <summary>World position: the parent's position plus localPosition scaled by the parent's scale.</summary>
		public Vector3 position
		{
			// Parent rotation is ignored here, unlike Unity, where it turns the child's offset.
			get => parent == null ? local : parent.position + Scale(local, parent.worldScale);
			set
			{
				if (parent == null) { local = value; return; }
				Vector3 d = value - parent.position, s = parent.worldScale;
				local = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
			}
		}

		/// <summary>
		/// Moves along world axes; Unity's Translate without a space argument moves along the
		/// object's own axes.
		/// </summary>
		public void Translate(Vector3 translation) => position = position + translation;

		/// <summary>Keeps the world position.</summary>
		public void SetParent(Transform newParent)
		{
			// Only the world position is kept; Unity also keeps world rotation and scale.
			Vector3 world = position;
			if (parent == null) EngineLoop.objects.Remove(gameObject);
			else parent.children.Remove(this);
			if (newParent == null) EngineLoop.objects.Add(gameObject);
			else AttachTo(newParent);
			parentTransform = newParent;
			position = world;
			EngineLoop.Refresh(gameObject);
		}

		internal void AttachTo(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMax;
		public Vector2 sizeDelta;
	}
}
