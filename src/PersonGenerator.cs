/*
 * Builds people for the game by instantiating a Person prefab and dressing it with random clothes
 * from a catalog, one roll per clothing type. PregenerateTerrorist is called first: it turns a
 * list of signs into a set of required clothes, dresses a hidden terrorist with them and stores it
 * for GenerateTerrorist. Generate then dresses ordinary people while keeping any of them from
 * wearing the full terrorist set. Both paths share the sex, season, hair color and incompatible
 * fields, reset at the start of each build, and both take shadows from one rotating counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersonGenerator : MonoSingleton<PersonGenerator> {

	public List<Cloth> clothes;
	public List<Sprite> shadows;
	/// <summary>
	/// Index of the next shadow sprite; advanced modulo the list size so shadows repeat in order.
	/// </summary>
	private int shadowCounter;

	public Person prefab;

	/// <summary>
	/// Cloth types ruled out by the terrorist's signs; those types are skipped when filling the
	/// rest of the terrorist's outfit.
	/// </summary>
	List<Cloth.Type> exclude = new List<Cloth.Type>();

	private Cloth.Sex sex;
	private Cloth.HairColor hairColor;
	private Cloth.Season season;

	/// <summary>
	/// Catalog entries ruled out by clothes already worn on the person being built; rebuilt for
	/// each person.
	/// </summary>
	List<Cloth> incompatible = new List<Cloth>();

	List<Cloth> posibleClothes = new List<Cloth>();

	public List<Cloth> trackThem;
	/// <summary>
	/// Catalog clothes the terrorist must wear, one per accepted sign, with no duplicates.
	/// </summary>
	List<Cloth> terroristClothes = new List<Cloth>();
	private Person terrorist;

	/// <summary>
	/// Terrorist clothes the current person has not yet matched during Generate.
	/// </summary>
	List<Cloth> list = new List<Cloth>();

	/// <summary>
	/// A passed person is cleared and reused instead of instantiating a new one; ssex forces the
	/// sex, while any picks male or female with equal odds.
	/// </summary>
	public Person Generate(Person person = null, Cloth.Sex ssex = Cloth.Sex.any) {
		season = Cloth.Season.any;
		hairColor = Cloth.HairColor.any;

		Person p = person;
		if (p == null) {
			p = Instantiate(prefab);
		}
		p.Clear();
		p.isTerrorist = false;

		if (ssex == Cloth.Sex.any) {
			if (Random.Range(0, 100) < 50) {
				sex = Cloth.Sex.male;
				p.sex = Person.Sex.male;
			} else {
				sex = Cloth.Sex.female;
				p.sex = Person.Sex.female;
			}

		} else {
			sex = ssex;
			if (sex == Cloth.Sex.male) {
				p.sex = Person.Sex.male;
			}
			if (sex == Cloth.Sex.female) {
				p.sex = Person.Sex.female;
			}
		}

		// Copies the terrorist set so matches can be crossed off while this person is dressed.
		list.Clear();
		list.AddRange(terroristClothes);

		forbiddenCloth.Clear();
		incompatible.Clear();

		// If only one terrorist cloth is left unmatched, it (or every cloth in its group) is
		// forbidden, so nobody can complete the terrorist's outfit; with a one-item set this holds
		// before anything is worn.
		if (list.Count == 1) {
			if (list[0].group.Count > 0) {
				forbiddenCloth.AddRange(list[0].group);
			} else {
				forbiddenCloth.Add(list[0]);
			}
		}

		posibleClothes.Clear();

		// Casts each index to Cloth.Type, so it relies on the enum values running from 0 to count
		// minus 1; a type is worn only if a 0 to 99 roll falls under its percentage.
		for (int i = 0; i < System.Enum.GetNames(typeof(Cloth.Type)).Length; i++) {

			Cloth.Type type = (Cloth.Type)i;

			if (Random.Range(0, 100) < Cloth.GetPercentage(type)) {
				
				GetPosibleClothes(posibleClothes, type, sex, season, hairColor);
				Cloth cl = WearOn(posibleClothes, p);

				Cloth.Season s = Cloth.Season.any;
				if (cl != null) s = cl.season;
				// The first worn cloth with a specific season fixes the season for later picks;
				// hair color below works the same way.
				if (season == Cloth.Season.any && s != Cloth.Season.any) season = s;


				Cloth.HairColor h = Cloth.HairColor.any;
				if (cl != null) h = cl.hairColor;
				if (hairColor == Cloth.HairColor.any && h != Cloth.HairColor.any) hairColor = h;


				if (cl != null) {

					// A worn cloth crosses off a terrorist cloth either as the exact catalog entry
					// or, failing that, through any member of its group.
					if (list.Contains(cl.prefab)) {
						list.Remove(cl.prefab);
					} 
					else {
						
						if (cl.prefab.group.Count > 0) {
							for (int t = 0; t < cl.prefab.group.Count; t++) {
								if (list.Contains(cl.prefab.group[t])) {
									list.Remove(cl.prefab.group[t]);
								}
							}
						}
					}
				}
	
				// Rechecked after each type, so when a three-item set drops to one left, that last
				// cloth becomes forbidden for the remaining types.
				if (list.Count == 1) {
					if (list[0].group.Count > 0) {
						forbiddenCloth.AddRange(list[0].group);
					} else {
						forbiddenCloth.Add(list[0]);
					}
				}

				if (cl != null) {
					for (int t = 0; t < cl.prefab.incompatible.Count; t++) {
						if (!incompatible.Contains(cl.prefab.incompatible[t])) {
							incompatible.Add(cl.prefab.incompatible[t]);
						}
					}
				}
			}

		}

		// Round-robin: with three shadows, successive people get 0, 1, 2, 0.
		p.shadow.sprite = shadows[shadowCounter];
		shadowCounter = (shadowCounter + 1) % shadows.Count;

		return p;
	}


	/// <summary>
	/// Signs are read in order; one whose sex conflicts with the sex already fixed is skipped, and
	/// one whose cloth type an earlier sign excluded ends the loop at once. The first sign with a
	/// specific sex fixes the terrorist's sex.
	/// </summary>
	public void PregenerateTerrorist(List<Sign> signs) {
		exclude.Clear();
		terroristClothes.Clear();

		sex = Cloth.Sex.any;

		for (int i = 0; i < signs.Count; i++) {
			Sign s = signs[i];
			bool found = false;
			if (sex != Cloth.Sex.any && s.sex != Cloth.Sex.any && s.sex != sex) continue;

			if (s.cloth != null && exclude.Contains(s.cloth.type)) {
				found = true;
				break;
			}

			if (found) continue;

			exclude.AddRange(s.exclude);

			if (sex == Cloth.Sex.any) sex = s.sex;

			if (s.cloth != null && !terroristClothes.Contains(s.cloth)) terroristClothes.Add(s.cloth);


		}

		Person p = Instantiate(prefab);
		p.Clear();
		p.name = "Terrorist";

		if (sex == Cloth.Sex.any) {
			if (Random.Range(0, 100) < 50) {
				sex = Cloth.Sex.male;
				p.sex = Person.Sex.male;
			} else {
				sex = Cloth.Sex.female;
				p.sex = Person.Sex.female;
			}

		} else {
			if (sex == Cloth.Sex.male) {
				p.sex = Person.Sex.male;
			} else {
				p.sex = Person.Sex.female;
			}
		}
			
		season = Cloth.Season.any;
		hairColor = Cloth.HairColor.any;

		p.isTerrorist = true;

		// Local list hiding the field, used as a one-item pick list so WearOn must choose exactly
		// that cloth.
		List<Cloth> list = new List<Cloth>();

		List<Cloth.Type> repeateble = new List<Cloth.Type>();

		incompatible.Clear();

		for (int i = 0; i < terroristClothes.Count; i++) {

			list.Clear();
			list.Add(terroristClothes[i]);

			Cloth cl = WearOn(list, p);

			Cloth.Season s = Cloth.Season.any;
			if (cl != null) s = cl.season;
			if (season == Cloth.Season.any && s != Cloth.Season.any) season = s;
			
			
			Cloth.HairColor h = Cloth.HairColor.any;
			if (cl != null) h = cl.hairColor;
			if (hairColor == Cloth.HairColor.any && h != Cloth.HairColor.any) hairColor = h;

			if (cl != null) {
				for (int t = 0; t < cl.prefab.incompatible.Count; t++) {
					if (!incompatible.Contains(cl.prefab.incompatible[t])) {
						incompatible.Add(cl.prefab.incompatible[t]);
					}
				}
			}

			// Types already filled by a required cloth are not rolled again in the random pass.
			repeateble.Add(terroristClothes[i].type);
		}

		for (int i = 0; i < System.Enum.GetNames(typeof(Cloth.Type)).Length; i++) {

			Cloth.Type type = (Cloth.Type)i;

			if (repeateble.Contains(type)) continue;

			if (exclude.Contains(type)) continue;

			if (Random.Range(0, 100) < Cloth.GetPercentage(type)) {
				
				GetPosibleClothes(list, type, sex, season, hairColor);
				Cloth cl = WearOn(list, p);

				Cloth.Season s = Cloth.Season.any;
				if (cl != null) s = cl.season;
				if (season == Cloth.Season.any && s != Cloth.Season.any) season = s;
				
				
				Cloth.HairColor h = Cloth.HairColor.any;
				if (cl != null) h = cl.hairColor;
				if (hairColor == Cloth.HairColor.any && h != Cloth.HairColor.any) hairColor = h;

				if (cl != null) {
					for (int t = 0; t < cl.prefab.incompatible.Count; t++) {
						if (!incompatible.Contains(cl.prefab.incompatible[t])) {
							incompatible.Add(cl.prefab.incompatible[t]);
						}
					}
				}
			}

		}

		// Kept inactive; GenerateTerrorist hands out this same instance.
		terrorist = p;
		terrorist.isTerrorist = true;
		terrorist.gameObject.SetActive(false);

	}

	/// <summary>
	/// Needs PregenerateTerrorist to have run; returns the stored instance without reactivating it,
	/// only giving it the next shadow.
	/// </summary>
	public Person GenerateTerrorist() {
		if (terrorist.shadow != null) terrorist.shadow.sprite = shadows[shadowCounter];
		shadowCounter = (shadowCounter + 1) % shadows.Count;
		return terrorist;
		
	}

	List<Cloth> forbiddenCloth = new List<Cloth>();

	/// <summary>
	/// Refills list with catalog clothes of the given type that are neither forbidden nor
	/// incompatible; the sex, season and hair color tests treat any on either side as a match.
	/// </summary>
	private void GetPosibleClothes(List<Cloth> list, Cloth.Type type, Cloth.Sex sex, Cloth.Season season, Cloth.HairColor hColor) {
		if (list == null) return;

		list.Clear();

		for (int i = 0; i < clothes.Count; i++) {
			if (clothes[i].type != type) continue;

			if (forbiddenCloth.Contains(clothes[i])) continue;

			if (sex != Cloth.Sex.any && clothes[i].sex != Cloth.Sex.any &&
			    clothes[i].sex != sex) continue;

			if (season != Cloth.Season.any && clothes[i].season != Cloth.Season.any &&
			    clothes[i].season != season) continue;

			if (hColor != Cloth.HairColor.any && clothes[i].hairColor != Cloth.HairColor.any &&
			    clothes[i].hairColor != hairColor) continue;

			if (incompatible.Contains(clothes[i])) continue;

			list.Add(clothes[i]);
		}
	}

	/// <summary>
	/// Picks uniformly, since integer Random.Range excludes its upper bound; returns null on an
	/// empty list, which callers treat as nothing worn.
	/// </summary>
	private Cloth WearOn(List<Cloth> list, Person p) {
		if (list.Count > 0) {
			Cloth prefab = list[Random.Range(0, list.Count)];
			Cloth inst = Instantiate(prefab);
			// Links the instance to its catalog entry, which Generate compares with terrorist
			// clothes and reads incompatible lists from.
			inst.prefab = prefab;

			p.clothes.Add(inst);
			inst.transform.SetParent(p.transform);
			inst.transform.localPosition = Vector3.zero;
			inst.transform.localScale = Vector3.one;

			return inst;
				
		}

		return null;
	}

}
