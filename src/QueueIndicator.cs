/*
 * Shows a count as a row of images, the first q filled and the rest empty; Set returns true only
 * when every slot is filled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QueueIndicator : MonoBehaviour {

	public List<Image> queue;

	public Sprite empty;
	public Sprite filled;

	void Start() {
		Set(0);
	}

	public bool Set(int q) {
		if (q < 0 || q > queue.Count) return false;

		for (int i = 0; i < queue.Count; i++) {
			queue[i].sprite = empty;
		}

		for (int i = 0; i < q; i++) {
			queue[i].sprite = filled;
		}

		if (q >= queue.Count) return true;

		return false;
	}

}
