using UnityEngine;

public class readLeaveMoney: MonoBehaviour {
	
	public UILabel leaveMoney;
	public UILabel levelNum;
	UILabel lable;
	public string _tag;
	GameControl mMain;
	// Use this for initialization
	void Start () {
		// Both labels are rewritten every frame, so they follow any change to money.
		lable = leaveMoney;
		
		mMain = GameObject.Find("GameControl").GetComponent<GameControl>();
	}
	
	// Update is called once per frame
	void Update () {
		// The fraction is dropped by the int cast before display.
		int iCurrentGardenLevel = (int)mMain.GetRewardMoneyTime();
		
		levelNum.text = "" + iCurrentGardenLevel;
		lable.text = "" + Common.GetMoney();
	}
}
