/*
 * Hides its own GameObject, then fires any listeners on onDisable.
 */
using UnityEngine;
using UnityEngine.Events;

public class DisableVideoAdBtn : MonoBehaviour {

	public UnityEvent onDisable;

	public void Disable() {
		gameObject.SetActive (false);
		if (onDisable != null) {
			onDisable.Invoke();
		}
	}
}
