/*
 * Keeps a growing pool of child AudioSources that lasts across scene loads, and gives each Play
 * call either an idle source or, if all are busy, a new one. A global on/off flag mutes every
 * source. The volume each source was asked for is kept so that On can restore it. The flag is
 * stored in PlayerPrefs under musicOffOn and applied again at Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioPlayer : MonoSingleton<AudioPlayer> {

	int currPlayer = 0;
	List<AudioSource> players = new List<AudioSource>();
	bool isOn = true;
	/// <summary>
	/// Requested volume per source, index-aligned with players; kept while muted so On can restore
	/// it.
	/// </summary>
	List<float> volumes = new List<float>();
	/// <summary>
	/// Static so the pool is built once per run; both Start and Play check it, so Play works even
	/// before Start has run.
	/// </summary>
	static bool inited = false;

	void Start () {
		if (!inited) {
			Init ();
		}
	}

	protected override void Init() {
		base.Init ();
		DontDestroyOnLoad (gameObject);
		players.Clear ();
		volumes.Clear ();
		AddPlayer (1);
		currPlayer = 0;
		Debug.Log ("Init Player " + PlayerPrefs.GetInt("musicOffOn", 0));
		if (PlayerPrefs.GetInt ("musicOffOn", 0) == 1) {
			Off ();
		}
		inited = true;
	}

	void AddPlayer(float volume) {
		GameObject go = new GameObject ("Player" + players.Count);
		go.transform.SetParent (transform);
		AudioSource audio = go.AddComponent<AudioSource>();
		players.Add (audio);
		volumes.Add (volume);
		if (isOn) {
			audio.volume = volume;
		} else {
			audio.volume = 0;
		}
	}

	public void Play (AudioClip clip, bool repeat = false, bool samePlayer = false, float volume = 1) {
		if (!inited) {
			Init ();
		}
		// With samePlayer, the first source already holding this clip is restarted instead of
		// starting another, so a repeated sound does not stack.
		if (samePlayer) {
			for (int i = 0; i < players.Count; i++) {
				if (players[i].clip == clip) {
					players[i].Stop ();
					players[i].Play ();
					if (isOn) {
						players[i].volume = volume;
					} else {
						players[i].volume = 0;
					}
					volumes[i] = volume;
					return;
				}
			}
		}
		// Round-robin search from the last used source for an idle one; e.g. with two busy sources
		// and currPlayer 1, cnt goes to 0, then back to 1, so a third source is added at index 2.
		int cnt = currPlayer;
		while (cnt>=0 && cnt<players.Count && players[cnt].isPlaying) {
			cnt++;
			cnt %= players.Count;
			if (cnt == currPlayer) {
				AddPlayer(volume);
				cnt = players.Count-1;
				break;
			}
		}
		currPlayer = cnt;

		players[currPlayer].loop = repeat;
		players [currPlayer].clip = clip;
		players[currPlayer].Play ();
		if (isOn) {
			players[currPlayer].volume = volume;
		} else {
			players[currPlayer].volume = 0;
		}
		volumes[currPlayer] = volume;
	}

	public void Stop (AudioClip clip) {
		for (int i = 0; i < players.Count; i++) {
			if (players[i].clip == clip) {
				players[i].Stop ();
			}
		}
	}
	
	public void Off() {
		isOn = false;
		PlayerPrefs.SetInt ("musicOffOn", 1);
		for (int i = 0; i < players.Count; i++) {
			players[i].volume = 0;
		}
	}
	
	public void On() {
		isOn = true;
		PlayerPrefs.SetInt ("musicOffOn", 0);
		for (int i = 0; i < players.Count; i++) {
			players[i].volume = volumes[i];
		}
	}

	/// <summary>
	/// Flips isOn, then lets On or Off apply it again, so the return value is the new state: true
	/// means sound is on.
	/// </summary>
	public bool Switch() {
		isOn = !isOn;
		if (isOn) {
			On();
			return true;
		} else {
			Off ();
			return false;
		}

	}
}
