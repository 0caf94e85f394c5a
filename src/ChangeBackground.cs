/*
 * Steps through the configured entries on Left or Right clicks, wrapping at both ends. For the
 * current index it shows the icon, the tips sprite, a page label, and a catch count and price from
 * Common.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour {
	public GameObject button;
	
	public UISprite icon;
	public UISprite tips;
	
	public UILabel page;
	
	public UILabel mNum;
	public UILabel mPrice;
	
	public string[] iconName;
	public string[] iconTips;
	
	/// <summary>
	/// Static, so every instance shares one index, and Start on any instance resets it to 0.
	/// </summary>
	static	int curIndex = 0;
	int   maxIndex;
	
	// Use this for initialization
	void Start () {
		maxIndex = iconTips.Length;
		curIndex = 0;
		
		Change();
	}
	void OnClick(){
	
		if((button.name).Equals("Right")){
			// With 14 tips entries, Right at index 13 wraps to 0 and Left at index 0 wraps to 13.
			if(curIndex<(maxIndex-1)){
				curIndex++;
			}
			else{
					curIndex = 0;
			}
		}
		else
			if((button.name).Equals("Left")){
				if(curIndex>0){
					curIndex--;
				}
				else{
					curIndex =maxIndex-1;
				}
			}
		Change();
	}
	
	void Change(){
		icon.spriteName = iconName[curIndex];
		tips.spriteName = iconTips[curIndex];
		
		page.text=(curIndex+1)+"/14";
		
		tips.MakePixelPerfect();
		
		// Both Common arrays are read at curIndex, so each needs at least maxIndex entries.
		mNum.text = "" + Common.iCatchDeagonsNum[curIndex];
		mPrice.text = "" + Common.DRAGON_MONEYS[curIndex];
		
	}
}
