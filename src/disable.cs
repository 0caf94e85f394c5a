using UnityEngine;

public class disable : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides the object and all its children at start.
		gameObject.SetActiveRecursively(false);
		NGUITools.SetActive(gameObject,false);
	}
}
