/*
 * Each frame, sets sprite order from depth: z of -1.5 gives 15.
 */
using UnityEngine;

public class ApplySortingOrder : MonoBehaviour {
	public SpriteRenderer sr;
	void Update () {
		int sortingOrder = (int)(-transform.position.z * 10);
		sr.sortingOrder = sortingOrder;
	}
}
