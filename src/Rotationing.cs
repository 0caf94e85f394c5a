using UnityEngine;

public class Rotationing : MonoBehaviour {
	
	public float iRotate;
	 
	// Update is called once per frame
	void Update () {
		// iRotate is in degrees per second around the object's own up axis.
		transform.RotateAround(transform.position, transform.up, iRotate * Time.deltaTime);
		
		
	}
}
