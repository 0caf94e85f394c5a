/*
 * On click, closes the ad view, sets timeScale back to 1 and loads the main menu.
 */
using UnityEngine;

public class goMaiMenu : MonoBehaviour {

	public void OnClick () {
	    ADBEvent.exitAdView();	
		Time.timeScale = 1;
		Common.LoadLevel("mainMenu");
	}
	
}
