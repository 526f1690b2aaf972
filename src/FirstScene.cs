/*
 * Resets the Restart and Continue flags, preloads scene 1 in the background and lets it activate
 * after three seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstScene : MonoBehaviour {

	AsyncOperation ao;

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt ("Restart", 0);
		PlayerPrefs.SetInt ("Continue", 0);
		ao = SceneManager.LoadSceneAsync(1);
		ao.allowSceneActivation = false;
		Invoke ("Load", 3);
	}
	
	void Load() {
		ao.allowSceneActivation = true;
	}
}
