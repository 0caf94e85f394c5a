using UnityEngine;

public class readLeaveMoney: MonoBehaviour {
	
	public UILabel leaveMoney;
	public UILabel levelNum;
	public string _tag;
	GameControl mMain;
	// Use this for initialization
	void Start () {
		mMain = GameObject.Find("GameControl").GetComponent<GameControl>();
	}
	
	// Update is called once per frame
	void Update () {
		// Both labels are rewritten every frame, so they follow any change to money.
		// The fraction is dropped by the int cast before display.
		int rewardSeconds = (int)mMain.GetRewardMoneyTime();
		
		levelNum.text = "" + rewardSeconds;
		leaveMoney.text = "" + Common.GetMoney();
	}
}
