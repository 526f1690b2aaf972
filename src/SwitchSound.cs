/*
 * Forwards on and off calls to the shared AudioPlayer instance.
 */
using UnityEngine;

public class SwitchSound : MonoBehaviour {

	public void On() {
		AudioPlayer.Instance().On();
	}

	public void Off() {
		AudioPlayer.Instance().Off();
	}
}
