/*
 * Describes one sprite piece of a character: its slot type and the sex, hair colour and season it
 * suits. It also holds lists of other pieces marked incompatible or grouped with it, plus a hidden
 * prefab reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cloth : MonoBehaviour {

	public enum Type {
		body,
		face,
		hat,
		hair,
		neck,
		glasses,
		beard,
		mustache,
		torso,
		accessory,
		legs,
		shoes,
		/// <summary>
		/// none sits far past the other values, and GetPercentage has no case for it.
		/// </summary>
		none = int.MaxValue
	}

	public enum Sex {
		any,
		male,
		female
	}

	public enum HairColor {
		any,
		blond,
		red,
		brown,
		brunet
	}

	public enum Season {
		any,
		winter,
		spring,
		summer,
		autumn
	}

	public Type type;
	public Sex sex;
	public HairColor hairColor;
	public Season season;
	public SpriteRenderer sr;
	[HideInInspector]
	public Cloth prefab;
	public List<Cloth> incompatible;
	public List<Cloth> group;

	/// <summary>
	/// Maps each slot to a percentage: body, face, torso, legs and shoes get 100, hair 80, and the
	/// rest 50. none and any unmatched value fall back to 100.
	/// </summary>
	public static int GetPercentage(Cloth.Type type) {
		int percent = 100;
		switch (type) {
		case Cloth.Type.body:
			percent = 100;
			break;
		case Cloth.Type.face:
			percent = 100;
			break;
		case Cloth.Type.hat:
			percent = 50;
			break;
		case Cloth.Type.hair:
			percent = 80;
			break;
		case Cloth.Type.neck:
			percent = 50;
			break;
		case Cloth.Type.glasses:
			percent = 50;
			break;
		case Cloth.Type.beard:
			percent = 50;
			break;
		case Cloth.Type.mustache:
			percent = 50;
			break;
		case Cloth.Type.torso:
			percent = 100;
			break;
		case Cloth.Type.accessory:
			percent = 50;
			break;
		case Cloth.Type.legs:
			percent = 100;
			break;
		case Cloth.Type.shoes:
			percent = 100;
			break;
		}
		return percent;
	}
}
