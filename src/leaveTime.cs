/*
 * Every frame, shows the level counting from one, fills a bar with level-time progress, and picks
 * a title sprite from level thresholds.
 */
using UnityEngine;

public class leaveTime : MonoBehaviour {
 	public UIFilledSprite mBlood;
 	public UISprite		mTitle;
 	public UILabel		mLevelNum;
 	
	public int[]		mNameGet;
	
	// Update is called once per frame
	void Update () {
		int level = Common.GetGameLevel()+1;
		mLevelNum.text = "" + level;
		
		float rate = Common.GetGameLevelTime() / Common.GetCurGameLevelUPNeedTime();
		mBlood.fillAmount = rate;	
		
		// Scans from the highest threshold down; with {5,10}, level 11 gives call3, level 7 gives
		// call2 and level 5 gives call1.
		for(int i = mNameGet.Length-1; i >= 0; i--)
		{
			if(level > mNameGet[i])
			{
				mTitle.spriteName = "call"+(i+2);
				return;
			}
		}
		mTitle.spriteName = "call1";
	}
}
