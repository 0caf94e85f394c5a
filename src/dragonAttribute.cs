/*
 * In Start, fills the dragon detail icon and labels with fixed values rather than with any
 * dragon's data.
 */
using UnityEngine;

public class dragonAttribute : MonoBehaviour {
	
	public UILabel feedTime;
	public UILabel productQuantity;
	public UILabel price;
	public UISprite dragonIcon;
	
	// Use this for initialization
	void Start () {
		dragonIcon.spriteName = "tujianDragon2";
		feedTime.text ="12:62:23";
		productQuantity.text = "3";
		price.text = "250";
	}
}
