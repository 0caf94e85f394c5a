/*
 * Toggle button for background music or sound effects, chosen by _tag. Update keeps the sprite in
 * step with Common's flags. OnClick flips the flag and saves it to PlayerPrefs as 1 or 0. For
 * music it also starts or stops the background audio, on MainMenu when _state is "Menu" and on
 * GameControl otherwise.
 */
using UnityEngine;

public class sound : MonoBehaviour {
	
	public UISprite texture;
	public GameControl main;
	public MainMenu menu;
	
	/// <summary>
	/// Only "music" and "soundEffect" have any effect; with any other value the button does nothing
	/// in Update or OnClick.
	/// </summary>
	public string _tag;
	public string _state;
	
	// Update is called once per frame
	void Update () {
		if(_tag.Equals("music"))
		{
			if(Common.iMusicOpen)
			{
				texture.spriteName = "yx";
			}
			else
			{
				texture.spriteName = "yxan";
			}
		}
		else if(_tag.Equals("soundEffect"))
		{
			if(Common.iMusicEffectOpen)
			{
				texture.spriteName = "sy";
			}
			else
			{
				texture.spriteName = "syan";
			}
		}
	}
	
	void OnClick()
	{
		if(_tag.Equals("music")){
			if(Common.iMusicOpen == true)
			{
				Common.iMusicOpen = false;
				texture.spriteName = "yxan";
				PlayerPrefs.SetInt("iMusicOpen",(Common.iMusicOpen ? 1:0) );
				// Only the reference chosen here is used, so a menu button needs menu set and an
				// in-game button needs main set.
				if(_state.Equals("Menu")){
					menu.StopAudioBg();
				}
				else
					main.StopAudioBg();
			
			}
			else
			{
				Common.iMusicOpen = true;
				PlayerPrefs.SetInt("iMusicOpen",(Common.iMusicOpen ? 1:0) );
				texture.spriteName = "yx";
				if(_state.Equals("Menu")){
					menu.PlayAudioBg();
				}
				else
					main.PlayAudioBg();
			}
		}
		else if(_tag.Equals( "soundEffect"))
		{
			if(Common.iMusicEffectOpen == true)
			{
				Common.iMusicEffectOpen = false;
				PlayerPrefs.SetInt("iMusicEffectOpen",(Common.iMusicEffectOpen ? 1:0) );
				texture.spriteName = "syan";
			}
			else{
				Common.iMusicEffectOpen = true;
				PlayerPrefs.SetInt("iMusicEffectOpen",(Common.iMusicEffectOpen ? 1:0) );
				texture.spriteName = "sy";
			}
		}
	}
}
