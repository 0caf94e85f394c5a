/*
 * Pushes a rigidbody each physics step along device tilt, or along keyboard axes when simulating,
 * and plays its sound on hard collisions when sound effects are on.
 */
using UnityEngine;

public class gravityMoney : MonoBehaviour 
{
	public bool simulateAccelerometer;
	public float force = 1;

	void FixedUpdate()
	{
		Vector3 dir = Vector3.zero;
		if (simulateAccelerometer)
		{
			dir.x = Input.GetAxis("Horizontal");
			dir.y = Input.GetAxis("Vertical");
			
			//键盘控制方向
			if (Input.GetKey(KeyCode.W)) dir.y = 1;
			if (Input.GetKey(KeyCode.S)) dir.y = -1;
		}
		else
		{
			// Device x and y readings are swapped; a vector longer than 1 is cut to length 1.
			dir.x = Input.acceleration.y;
			dir.y = Input.acceleration.x;
			dir.z = Input.acceleration.z;
			if (dir.sqrMagnitude > 1) // clamp acceleration vector to unit sphere
				dir.Normalize();
		}

		rigidbody.AddForce(dir * force);
	}

	void OnCollisionEnter(Collision collision)
	{
		if(Common.iMusicEffectOpen)
		{ 
			// Sound plays only for impacts with a relative speed of 50 or more.
			if(collision.relativeVelocity.magnitude >= 50)
			{
				audio.Play();
			}
		}
	}
}
