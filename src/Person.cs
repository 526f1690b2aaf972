/*
 * Moves a character along a queue of waypoints, each with its own speed, and resizes it from its
 * vertical position so it looks nearer or farther away. GoTo replaces the queue and jumps to its
 * first point, while AddToPath appends to it. Update drives Move, and Move asks DefineDir for a
 * direction. DefineDir takes waypoints and their speeds off the front of both lists together. When
 * the queue runs out, it reports to GameController and may also queue the next step or destroy the
 * object. Other methods adjust draw order, swap the body sprite or show extra sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class Person : MonoBehaviour
{
	public enum Sex { none, male, female }
	public Sex sex;

	public float speed = 1.0f;
	/// <summary>
	/// Parallel to velocities: entry i of each describes the same waypoint, and both are consumed
	/// from index 0.
	/// </summary>
	List<Transform> path;
	List<float> velocities;

	public AnimationCurve curve;
	public Vector2 values;
	float v;
	Vector3 scale;

	Transform targetPoint;

	public List<Cloth> clothes;
	public SpriteRenderer shadow;
	[HideInInspector] public bool isTerrorist;
	[HideInInspector] public bool destroy;
	[HideInInspector] public bool enqueue;
	[HideInInspector] public bool discontented;
	[HideInInspector] public bool passed;

	public List<SpriteRenderer> thinks;
	public List<SpriteRenderer> lightings;

	void Start()
	{
		scale = transform.localScale;
		// Maps height onto the curve input: with values (-4, 4), a y of 0 gives 4/8 = 0.5, y = 4
		// gives 0 and y = -4 gives 1.
		v = (values.y - transform.position.y) / (values.y - values.x);
		scale.x = curve.Evaluate(v);
		scale.y = scale.x;

		transform.localScale = scale;
	}

	void Update()
	{
		if (path != null && path.Count > 0)
		{
			Move();
		}
	}

	public void Move()
	{
		Vector2 dir = DefineDir();
		transform.Translate(speed * dir * Time.deltaTime);

		v = (values.y - transform.position.y) / (values.y - values.x);
		scale.x = curve.Evaluate(v);
		scale.y = scale.x;
		transform.localScale = scale;
	}

	Vector2 DefineDir()
	{
		if (path == null || path.Count < 1)
		{
			return Vector2.zero;
		}

		Transform t = path[0];
		// Speed is set here before Move translates, so each segment uses its own velocity.
		speed = velocities[0];

		Vector2 to = t.position;
		Vector2 from = transform.position;

		float dist = Vector2.Distance(to, from);
		float n = speed * Time.deltaTime;
		// If this frame's step would overshoot, snap onto the waypoint instead of moving past it
		// and oscillating.
		if (dist < n)
		{
			Vector3 v = transform.position;
			v.x = t.position.x;
			v.y = t.position.y;
			transform.position = v;
			path.RemoveAt(0);
			velocities.RemoveAt(0);

			if (path.Count == 0)
			{
				GameController.Instance().ReachedDestination(this);
				if (enqueue)
				{
					GameController.Instance().Enqueue();
					enqueue = false;
				}
				if (destroy)
				{
					Destroy(gameObject);
				}
			}
			// The frame spent snapping produces no further movement.
			return Vector2.zero;
		}
		return (to - from).normalized;
	}

	public void GoTo(List<Transform> path, List<float> velocities)
	{
		// Both lists are stored before checking, so the early returns keep them but leave position
		// and speed unchanged.
		this.path = path;
		this.velocities = velocities;

		if (path == null || path.Count == 0)
		{
			return;
		}
		if (velocities == null || velocities.Count != path.Count)
		{
			return;
		}

		transform.position = path[0].position;
		speed = velocities[0];
	}

	public void GoForeground(int l = 0)
	{
		for (int i = 0; i < clothes.Count; i++)
		{
			SpriteRenderer sr = clothes[i].sr;
			// Raises draw order by 20 + 20·l, so l = 1 adds 40.
			sr.sortingOrder += 20 + l * 20;
		}
		for (int i = 0; i < thinks.Count; i++)
		{
			SpriteRenderer sr = thinks[i];
			sr.sortingOrder += 20 + l * 20;
		}
		for (int i = 0; i < lightings.Count; i++)
		{
			SpriteRenderer sr = lightings[i];
			sr.sortingOrder += 20 + l * 20;
		}
		shadow.gameObject.SetActive(false);
		// Marks the object to be destroyed once its path is finished.
		destroy = true;
	}

	public void AddToPath(Transform t, float v)
	{
		if (path == null)
		{
			path = new List<Transform>();
		}
		if (velocities == null)
		{
			velocities = new List<float>();
		}
		path.Add(t);
		velocities.Add(v);
	}

	public void AddToPath(List<Transform> add, List<float> vel)
	{
		if (path == null)
		{
			path = new List<Transform>();
		}
		if (velocities == null)
		{
			velocities = new List<float>();
		}
		path.AddRange(add);
		velocities.AddRange(vel);
	}

	/// <summary>
	/// Destroys worn cloth objects, empties the path and restores the shadow and sex so the object
	/// can be dressed again.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < clothes.Count; i++)
		{
			Destroy(clothes[i].gameObject);
		}
		clothes.Clear();
		if (path != null)
		{
			path.Clear();
		}
		if (velocities != null)
		{
			velocities.Clear();
		}
		shadow.gameObject.SetActive(true);
		sex = Sex.none;
	}

	public void BecomeAngry(Sprite angryMan, Sprite angryWoman)
	{
		Sprite s = angryMan;
		if (sex == Sex.female)
		{
			s = angryWoman;
		}
		for (int i = 0; i < clothes.Count; i++)
		{
			if (clothes[i].type == Cloth.Type.body)
			{
				clothes[i].sr.sprite = s;
			}
		}
	}

	public void ShowThink()
	{
		if (thinks.Count <= 0)
		{
			return;
		}
		thinks[Random.Range(0, thinks.Count)].gameObject.SetActive(true);
	}

	public void ShowLightings()
	{
		for (int i = 0; i < lightings.Count; i++)
		{
			lightings[i].gameObject.SetActive(true);
		}
	}
}
