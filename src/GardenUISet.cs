/*
 * Drives the garden screen. It shows labels for garden level, population, money and eggs, and
 * picks which of the upgrade, sell, feed and harvest buttons appear. RefreshGardenUI redraws
 * everything and ends by calling RefreshSelectDragon, which updates only the buttons; the action
 * handlers call one or the other after changing the garden or Common's money. The money label also
 * counts toward Common.GetMoney every frame. Awake needs a "GameControl" object to supply the
 * garden data.
 */
using UnityEngine;

public class GardenUISet : MonoBehaviour {
	
	public UILabel	mGLevel;
	public UILabel	mPoplate;
	public UILabel	mMoney;
	public UIButton	mEgg;
	public UILabel mEggNum;
	public UISprite showMax;
	
	public UIImageButton mUpgrade;
	public UIImageButton mSell;
	public UIImageButton mFeed;
	public UIImageButton mHarvest;
	
	public UIPanel mUpgradePanel;
	public UIPanel	noEngh;
  
	public GameObject	mPopShadow;
	
	GameControl mControl;
	GardenData	mGarden;
	/// <summary>
	/// The money value on display starts at 0, so after load the label counts up to the real
	/// balance.
	/// </summary>
	int iMoney;
	
	public GameObject noMoney;
	
	void Awake()
	{
		GameObject obj = GameObject.Find("GameControl");
		mControl = obj.GetComponent<GameControl>();
		mGarden = mControl.GetGardenData();
		iMoney = 0;
		
		showMax.GetComponent<UISprite>().enabled = false;
 	}

	public void RefreshGardenUI()
	{
		if(mGarden == null)
		{
			mGarden = mControl.GetGardenData();
		}
		
		SetButtonActive(mUpgradePanel,false);
		SetButtonActive(noEngh,false);
		
		if(mGLevel != null)
		{
			mGLevel.text = "" + mGarden.GetLevel();
		}
		
		if(mPoplate != null)
		{
			mPoplate.text = mGarden.GetDragonCount()+"/"+mGarden.GetMaxPopulat(); 
		}
		
		if(mMoney != null)
		{
			mMoney.text = Common.GetMoney().ToString();	
		}

		if(mGarden.GetEggCount() > 0)
		{
			SetButtonActive(mEgg,true);
			if(mEggNum != null)
			{
				if(NGUITools.GetActive(mEggNum.gameObject) == false)
				{
					NGUITools.SetActive(mEggNum.gameObject,true);
				}
				mEggNum.text = "X"+ mGarden.GetEggCount();
			}
		}
		else
		{
			SetButtonActive(mEgg,false);
			if(mEggNum != null)
			{
				if(NGUITools.GetActive(mEggNum.gameObject) == true)
				{
					NGUITools.SetActive(mEggNum.gameObject,false);
				}
			}
		}
  
 
  	if (mGarden.GetLevel() >= 2)       {
  
			showMax.GetComponent<UISprite>().enabled = true;
		}
		
		else       
		{
       showMax.GetComponent<UISprite>().enabled = false;
     }
       
  
		RefreshSelectDragon();
	}
	
	public void RefreshSelectDragon()
	{
		// When GetDragon(-1) returns null, sell, feed and harvest are hidden, and upgrade shows
		// only below garden level 2.
		if(mGarden.GetDragon(-1) == null)
		{
			SetButtonActive(mSell,false);
			SetButtonActive(mFeed,false);
			SetButtonActive(mHarvest,false);
			if(mGarden.GetLevel() < 2)
			{
				SetButtonActive(mUpgrade,true);
			}
			else
			{
				SetButtonActive(mUpgrade,false);	
			}
		}
		else
		{
			SetButtonActive(mSell,true);
			GardenDragon.GARDEN_STATE state = mGarden.GetDragon(-1).GetDragonState();
			// BONUS offers only harvest; every other state, HUNGERUY included, offers feed
			// instead.
			if(state == GardenDragon.GARDEN_STATE.BONUS)
			{
				SetButtonActive(mHarvest,true);
				SetButtonActive(mFeed,false);
			}
			else if(state == GardenDragon.GARDEN_STATE.HUNGERUY)
			{
				SetButtonActive(mHarvest,false);
				SetButtonActive(mFeed,true);
			}
			else
			{
				SetButtonActive(mHarvest,false);
				SetButtonActive(mFeed,true);
			}
			SetButtonActive(mUpgrade,false);	
		}
	}
	
	/// <summary>
	/// Null buttons are skipped, and a button is toggled only when its active state differs.
	/// </summary>
	void SetButtonActive(MonoBehaviour btn,bool state)
	{
		if(btn != null)
		{
			if(NGUITools.GetActive(btn.gameObject) != state)
			{
				NGUITools.SetActive(btn.gameObject,state);
			}
		}
	}
	
	/// <summary>
	/// Moves 1000 per second toward the balance and clamps so it never overshoots. At 0.02 s per
	/// frame it moves 20, so a gap of 30 closes on the second frame.
	/// </summary>
	void UpdateMoneyLabel(float dTime)
	{
		if(iMoney != Common.GetMoney())
		{
			if(iMoney < Common.GetMoney())
			{
				iMoney += (int)(dTime*1000);
				if(iMoney > Common.GetMoney())
				{
					iMoney = Common.GetMoney();
				}
			}
			else if(iMoney > Common.GetMoney())
			{
				iMoney -= (int)(dTime*1000);
				if(iMoney < Common.GetMoney())
				{
					iMoney = Common.GetMoney();
				}
			}
			mMoney.text = iMoney.ToString();
		}
	}
	
    // Update is called once per frame
    void Update () 
	{
		UpdateMoneyLabel(Time.deltaTime);
 
	}
	
	public void EggBtnClicked()
	{
		
		int result = mGarden.EggToDragon(mControl);
		// A negative result only refreshes the buttons. A result of -1 below level 2 also opens
		// the upgrade panel and its shadow and pauses the game; a successful DoUpgradeByMoney
		// resumes it through continueGame.
		if(result < 0)
		{
			RefreshSelectDragon();
			if(result == -1 && mGarden.GetLevel() < 2)
			{
				if(mPopShadow != null)
				{
					NGUITools.SetActive(mPopShadow,true);
				}
				SetButtonActive(mUpgradePanel,true);
				
				mControl.Pause();
				
		
      }
		}
		else
		{
			RefreshGardenUI();
		}
	}
	
	public void DoUpgradeByMoney()
	{
		// An upgrade costs 2000, taken only after LevelUp returns true; if LevelUp fails, the
		// panel stays open and no money is spent.
		if(Common.GetMoney() >= 2000)
		{
			if(mGarden.LevelUp() == true)
			{
				Common.SellMoney(2000);
				SetButtonActive(mUpgradePanel,false);
				if(mPopShadow != null)
				{
					NGUITools.SetActive(mPopShadow,false);
				}
				
 		  RefreshGardenUI();
				mControl.continueGame();
			}
		}
		else
		{
			SetButtonActive(noEngh,true);
		}
	}	
	
	public void DoFeed()
	{
		int result = mGarden.FeedDragon(-1);
		// A zero result changes nothing; any other result is charged through SellMoney.
		if(result == 0)
		{
			
		}
		else
		{
			Common.SellMoney(result);
			RefreshSelectDragon();
		}
	}
	
	public void DoHarvest()
	{
		int result = mGarden.AddDragonMoney(-1);
		// Only a positive harvest is credited.
		if(result > 0)
		{
			Common.AddMoney(result);
			RefreshSelectDragon();
		}
	}
	
	public void DoSell()
	{
		int result = mGarden.SellDragon();
		// A positive sale is credited and the whole UI is redrawn, so counts and buttons update
		// together.
		if(result > 0)
		{
	 
			Common.AddMoney(result);
 
			RefreshGardenUI();
		}
	}
}
