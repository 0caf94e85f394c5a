/*
 * A GardenIconBtn variant tied to a GardenDragon; each frame it reads that dragon's last feed time
 * and the current time.
 */
using System;
using UnityEngine;

public class GardenProgressBtn : GardenIconBtn
{
	GardenDragon iDragon;

	public GardenProgressBtn ()
	{
	}
	
	void Init(GardenDragon dragon)
	{
		iDragon = dragon;
	}
	
	// Update is called once per frame
	void Update ()
	{
		int start = iDragon.mLastFoodTime;
		int end =  (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
	}
}
