/*
 * Holds one clue: icon, sex, excluded cloth types, cloth and group.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sign : MonoBehaviour {

	public Sprite icon;
	
	public Cloth.Sex sex;
	
	public List<Cloth.Type> exclude;

	public Cloth cloth;

	public List<Cloth> group;

}
