/*
 * Holds one garden dragon's saved type and timestamps, derives its state from them, and owns the
 * scene objects that show it: a model from GameControl and state icons. SetMainControl must run
 * before any refresh, since it supplies GameControl and allocates the icon slots. DestroyMe
 * releases everything and resets the state to NOTINIT, so the next refresh counts as a change and
 * rebuilds the visuals.
 */
using UnityEngine;
using System;

public class GardenDragon
{
	public enum GARDEN_STATE
	{
		NOTINIT,
		COMMON,
		HUNGERUY,
		BONUS,
	};


	GameControl mMain;

	/// <summary>
	/// These public fields are what GardenData's JsonMapper calls write and read; the other fields
	/// are rebuilt at run time.
	/// </summary>
	public int mType;				// 类型
	public int mBirthTime;			// 出生时间
	public int mLastFoodTime;		// 上次喂食时间
	public int mBonusTime;			// 上次领取奖励时间
	public int mLevel;				// 龙等级

	Dragon iDragon;
	GardenIconBtn[] iGardenIcon;

	GARDEN_STATE iDragonState;
	
	public GardenDragon ()
	{
	}

	public void SetMainControl(GameControl main)
	{
		mMain = main;
		if( iGardenIcon == null)
		{
			iGardenIcon = new GardenIconBtn[3];
		}
	}

	public void RefreshDragonState(int nowTime, int index)
	{
		if(nowTime == -1)
		{
			nowTime = (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
		}
		
		// A feeding lasts 300 seconds. Example: bonus collected at 1000 and fed at 1400 gives
		// 1700, which is 700 past the bonus, so once now passes 1600 the dragon shows BONUS.
		int lastFeedTime = mLastFoodTime + 300;
		GARDEN_STATE oldState = iDragonState;
		iDragonState = GARDEN_STATE.COMMON;
		
		if(lastFeedTime > mBonusTime && (lastFeedTime - mBonusTime) > 600 && nowTime - mBonusTime > 600)
		{
			iDragonState = GARDEN_STATE.BONUS;
			RefreshDragon(index);
		}
		else
		{
			// With no bonus due, the dragon turns hungry once the 300 seconds after feeding run
			// out; visuals are rebuilt here only when the state changes.
			if(lastFeedTime < nowTime )
			{
				iDragonState = GARDEN_STATE.HUNGERUY;
			}
			
			if(oldState != iDragonState)
			{
				RefreshDragon(index);
			}
		}
	}

	private void RefreshDragon(int index)
	{
		if( iDragon == null )
		{
			// The model is created when first needed and kept until DestroyMe.
			iDragon = mMain.AddGroundDragon(mType, index);
		}
		
		for(int i = 0; i < 2; i++)
		{
			// Icon slot i shows state i+2: slot 0 for HUNGERUY and slot 1 for BONUS; COMMON
			// matches neither, so both icons go back to GameControl.
			if((int)iDragonState - 2 == i)
			{
				if( iGardenIcon[i] == null )
				{
					GameObject btn = mMain.GetNewGardenIcon(i, iDragon);
					iGardenIcon[i] = btn.GetComponent<GardenIconBtn>();
					iGardenIcon[i].SetParentDragon(iDragon);
					iGardenIcon[i].SetIndex( index );
				}
			}
			else
			{
				if( iGardenIcon[i] != null )
				{
					iGardenIcon[i].AtUnspawn();
					mMain.RemoveGardenIcon(i, iGardenIcon[i].gameObject);
					iGardenIcon[i] = null;
				}
			}
		}
	}

	public void DestroyMe()
	{
		for(int i = 0; i < 3; i++)
		{
			if( iGardenIcon[i] != null )
			{
				iGardenIcon[i].AtUnspawn();
				mMain.RemoveGardenIcon(i, iGardenIcon[i].gameObject);
				iGardenIcon[i] = null;
			}
		}
		
		if(iDragon != null)
		{
			mMain.RemoveGroundDragon(mType, iDragon.gameObject);
			iDragon = null;
		}

		iDragonState = GARDEN_STATE.NOTINIT;
	}
	
	public void BeSeleted(GameObject selStar)
	{
		if(selStar != null)
		{
			// Relies on the model made by an earlier refresh.
			selStar.transform.parent = iDragon.transform;
			selStar.transform.localPosition = Vector3.zero;
			NGUITools.SetActive(selStar, true);
		}
	}
	
	public void DeSeleted()
	{
	}

	public void SetIndex(int index)
	{
		for(int i = 0; i < 3; i++)
		{
			if( iGardenIcon[i] != null )
			{
				iGardenIcon[i].SetIndex( index );
			}
		}
		if(iDragon != null)
		{
			iDragon.SetIndex(index);
		}
	}
	
	public int DoGetMoney(int index)
	{
		// Collecting restarts the bonus timer, so the next bonus needs another 600 seconds and a
		// feeding more than 300 seconds after this collection.
		mBonusTime = (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
		RefreshDragonState(-1, index);
		
		return 10;
	}
	
	public int DoFeed(int index)
	{
		// Without at least 1 money the feed is refused and 0 is returned, leaving the timestamps
		// unchanged.
		if(Common.GetMoney() < 1)
		{
			return 0;
		}
		mLastFoodTime =  (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
		
		RefreshDragonState(-1, index);

		return 1;
	}
	
	public int GetPrice()
	{
		return 50;
	}

	public GARDEN_STATE GetDragonState()
	{
		return iDragonState;
	}
}
