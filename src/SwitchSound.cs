using UnityEngine;

public class SwitchSound : MonoBehaviour {

	/// <summary>
	/// Forwards to the shared audio player.
	/// </summary>
	public void On() {
		MonoSingleton<AudioPlayer>.Instance().On();
	}

	public void Off() {
		MonoSingleton<AudioPlayer>.Instance().Off();
	}
}
