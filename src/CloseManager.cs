using UnityEngine;

/// <summary>
/// No behaviour: both Unity callbacks below are empty.
/// </summary>
public class CloseManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
