/*
 * On click, raises the gun from the GameControl to the configured level.
 */
using UnityEngine;

public class AddGunLevel : MonoBehaviour {
	
	public GameControl mControl;
	public int mLevel;

	void OnClick()
	{
		mControl.GetGun().ChangeLevel(mLevel);
	}
}
