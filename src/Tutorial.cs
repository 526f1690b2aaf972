/*
 * Runs a scripted tutorial as a list of steps, each showing a hint and guard sprite, toggling
 * objects and waiting for a tap, a pass, an arrest or a timer. NextAcion advances the step; Pass
 * and Arrest forward to GameController only when the current step allows them, then end the step.
 * Past the last step the tutorial restores disabled objects, destroys its helpers and removes
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	public List<Action> actions;

	[HideInInspector] 
	public Action currAction;

	public List<GameObject> disable;

	public SpriteRenderer guard;

	public Sprite defaultGuardSprite;

	public List<GameObject> toDestroy;

	/// <summary>
	/// Starts at -1 so the first NextAcion shows step 0.
	/// </summary>
	private int actionNum = -1;
	private int counter;
	private bool waiting;
	private float timer;

	public List<Cloth.Sex> genders;

	public void StartTutorial() {
		PlayerPrefs.SetInt("Tutorial", 0);
		for (int i = 0; i < disable.Count; i++) {
			disable[i].SetActive(false);
		}

		// A blank step has type none and timer -1, so taps, passes and arrests are refused and
		// nothing counts down until NextAcion is called.
		currAction = new Action();
	}

	private void HideAction() {
		if (currAction != null) {
			guard.sprite = defaultGuardSprite;
			if (currAction.hint != null) currAction.hint.SetActive(false);
			// Chains straight into the next step, which stays current.
			if (currAction.activateNext)
				NextAcion();
			else
				currAction = null;
		}
	}

	/// <summary>
	/// Leaving a step resets the guard sprite and hides its hint before the next step is shown.
	/// </summary>
	public void NextAcion() {
		actionNum++;
		if (currAction != null) {
			guard.sprite = defaultGuardSprite;
			if (currAction.hint != null) currAction.hint.SetActive(false);
		}
		currAction = null;
		if (actionNum >= actions.Count) FinishTutorial();
		else currAction = actions[actionNum];

		if (currAction != null) {
								
			if (currAction.guardSprite != null) guard.sprite = currAction.guardSprite;
			if (currAction.hint != null) currAction.hint.SetActive(true);
			if (currAction.activate.Count > 0) {
				for (int i = 0; i < currAction.activate.Count; i++) {
					currAction.activate[i].SetActive(true);
				}
			}
			if (currAction.disactivate.Count > 0) {
				for (int i = 0; i < currAction.disactivate.Count; i++) {
					currAction.disactivate[i].SetActive(false);
				}
			}

			timer = currAction.timer;
		} 

		
	}

	public void FinishTutorial() {
		for (int i = 0; i < disable.Count; i++) {
			disable[i].SetActive(true);
		}

		for (int i = 0; i < toDestroy.Count; i++) {
			Destroy(toDestroy[i]);
		}

		GameController.Instance().tutorial = null;

		Destroy(this);
	}

	/// <summary>
	/// The counter is never reset, so only the third call reports a terrorist.
	/// </summary>
	public bool NextIsTerrorist() {
		waiting = true;
		counter++;
		if (counter == 3) return true;
		return false;
	}

	/// <summary>
	/// Returns true when there is no current step or a tap step was advanced, false for any other
	/// step.
	/// </summary>
	public bool PointerDown() {
		if (currAction != null) {
			if (currAction.type == Action.InputType.tap) {
				NextAcion();
				return true;
			} else {
				return false;
			}
		} else {
			return true;
		}
	}

	public void Pass() {

		// Ignored while a step expecting other input is current.
		if (currAction != null && currAction.type != Action.InputType.pass) return;

		GameController.Instance().Pass();
		HideAction();
		waiting = false;
	}

	public void Arrest() {

		if (currAction != null && currAction.type != Action.InputType.arrest) return;

		GameController.Instance().Arrest();
		HideAction();
		waiting = false;
	}
	
	public bool WaitForNext() {
		return waiting;
	}

	void Update() {
		// A step timer above zero advances it after that many seconds; the default -1 never counts
		// down.
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				NextAcion();
			}
		}
	}

	[System.Serializable]
	public class Action {

		public enum ActionType {
			info,
			person
		}

		public enum InputType {
			none,
			tap,
			pass,
			arrest
		}

		public InputType type;
		public GameObject hint;
		public List<GameObject> activate;
		public List<GameObject> disactivate;
		public Sprite guardSprite;

		public float timer = -1;

		public bool activateNext;
	}
	
	/// <summary>
	/// Takes genders in order, removing each; returns any once the list is empty.
	/// </summary>
	public Cloth.Sex GetPersonSex() {
		if (genders.Count == 0) return Cloth.Sex.any;
		Cloth.Sex s = genders[0];
		genders.RemoveAt(0);
		return s;
	}
}
