/*
 * Plays its clip via AudioPlayer on press, reusing that clip's source.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerDownHandler {
	public AudioClip sound;

	public void OnPointerDown (PointerEventData data) {
		AudioPlayer.Instance().Play(sound, false, true);
	}
}
