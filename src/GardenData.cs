/*
 * Keeps the dragon garden's roster: a list of GardenDragon records stored in PlayerPrefs as
 * LitJson text, a queue of egg types held only in memory, a level that sets capacity, and one
 * selected index. InitDragon must run before the other methods touch the list; StartGround calls
 * it when the list is missing. StartGround also takes the selection marker, then attaches
 * GameControl to every dragon before refreshing it. Hatch, collect, feed and sell change a
 * dragon's record, and Save then writes the list, a timestamp and the level back.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using LitJson;


public class GardenData
{
	/// <summary>
	/// Highest zero-based level; with a capacity of (iLevel+1)*2 this caps the garden at 6 dragons.
	/// </summary>
	public const int MAX_LEVEL = 2;		// 最高级别

	int iLevel;	// 幼龙岛级别
	List<GardenDragon> iDragonList;
	ArrayList iEggList;
	int iSaveTime;

	/// <summary>
	/// Index into iDragonList of the selected dragon; -1 means no selection.
	/// </summary>
	int iSelcted = -1;
	GameObject iSelectStar;
	
	public GardenData ()
	{
	}
	
	public void InitDragon()
	{
		iSaveTime = PlayerPrefs.GetInt("GardenDragonTime",-1);
		iLevel =  PlayerPrefs.GetInt("GardenLevel",0);
		
		if(iEggList == null)
		{
			iEggList =  new ArrayList();
		}
		
		string s =  PlayerPrefs.GetString("GardenDragonList");
		// An empty stored list counts as a first run: the garden starts with no dragons and one
		// egg of type 0 waiting to hatch.
		if(string.IsNullOrEmpty(s))
		{
			//first
			iDragonList =  new List<GardenDragon>();

			AddEgg(0);
		}
		else
		{
			iDragonList =  JsonMapper.ToObject<List<GardenDragon>>(s);
		}
	}

	public void StartGround(GameObject selStar, GameControl main)
	{
		if(iDragonList == null)
		{
			InitDragon();
		}
		
		iSelectStar = selStar;
		// Time value used across the garden code: ToFileTime ticks divided into whole seconds,
		// shifted down by a fixed constant and cast to int.
		int now =  (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
		for(int i = 0; i < iDragonList.Count; ++i)
		{
			iDragonList[i].SetMainControl(main);
			iDragonList[i].RefreshDragonState(now, i);
		}
	}

	public int EggToDragon(GameControl main)
	{
		// Returns the new dragon's index, -1 when eggs wait but the garden is full ((iLevel+1)*2,
		// e.g. 4 at level 1), or -2 when no egg is queued; both failure cases clear the selection.
		if( iEggList.Count > 0 )
		{
			// 还能放多少龙
			if(iDragonList.Count < ((iLevel+1)*2))
			{
				int now =  (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
				GardenDragon d =  new GardenDragon();

				// All three timestamps start at hatch time, so RefreshDragonState sees a freshly
				// fed dragon with no bonus due.
				d.mBirthTime = now;
				d.mBonusTime = now;
				d.mLastFoodTime =  now;
				d.mType = (int)iEggList[0];

				// Eggs hatch first in, first out.
				iEggList.RemoveAt(0);
				iDragonList.Add(d);

				int index = iDragonList.Count-1;
				iDragonList[index].SetMainControl(main);
				iDragonList[index].RefreshDragonState(now, index);
				SelectDragon(index);
				Save();

				return index;
			}
			Deselected();
			return -1;
		}
		
		Deselected();
		return -2;
	}

	public void ExitGround()
	{
		// Only the scene objects are destroyed; the records stay in iDragonList so StartGround can
		// rebuild them.
		RemoveAllDragon();
		iSelcted = -1;

		// Detach the marker so it no longer hangs under a dragon model.
		iSelectStar.transform.parent = null;
		NGUITools.SetActive(iSelectStar,false);
	}
	
	public Dragon.DRAGON_TYPE AddEgg(int type)
	{
		// A negative type picks a random egg; the integer Range excludes 11, giving 0 to 10.
		if(type < 0)
		{
			type = UnityEngine.Random.Range(0, 11);
		}

		if(iEggList == null)
		{
			iEggList =  new ArrayList();
		}
		iEggList.Add(type);
		
		return (Dragon.DRAGON_TYPE)type;
	}
	
	public void Save()
	{
		if(iDragonList != null)
		{
			string save =  JsonMapper.ToJson(iDragonList);
			PlayerPrefs.SetString("GardenDragonList",save);
			iSaveTime = (int)((DateTime.Now.ToFileTime()/10000000) - 12992832000);
			PlayerPrefs.SetInt("GardenDragonTime",iSaveTime);

			PlayerPrefs.SetInt("GardenLevel", iLevel);
		}
	}

	public void RemoveDragonAtIndex(int index)
	{
		if(index >= 0 && index < iDragonList.Count)
		{
			iDragonList[index].DestroyMe();
			
			iDragonList.RemoveAt(index);

			// The remaining dragons shift down, so each one and its icons are renumbered to match
			// its new list position.
			for(int i = 0; i < iDragonList.Count; ++i)
			{
				iDragonList[i].SetIndex(i);
			}
		}
	}

	public void RemoveAllDragon()
	{
		for(int i = 0; i < iDragonList.Count; ++i)
		{
			iDragonList[i].DestroyMe();
		}
	}

	public void SelectDragon(int index)
	{
		if(index >= 0 && index < iDragonList.Count )
		{
			// Reselecting the current dragon does nothing; an out-of-range index clears the
			// selection.
			if(index != iSelcted)
			{
				iSelcted = index;
				iDragonList[iSelcted].BeSeleted(iSelectStar);
			}
		}
		else
		{
			Deselected();
		}
	}
	
	public void Deselected()
	{
		if(iSelcted >= 0 && iSelcted < iDragonList.Count)
		{
			if(iSelectStar != null)
			{
				NGUITools.SetActive(iSelectStar,false);
			}
			iDragonList[iSelcted].DeSeleted();
			iSelcted = -1;
		}
	}

	public int AddDragonMoney(int index)
	{
		// A negative index means act on the selected dragon; with no selection nothing happens and
		// 0 is returned.
		if(index < 0)
		{
			index = iSelcted;
		}
		
		if(index < 0)
		{
			return 0;
		}

		int money =  iDragonList[index].DoGetMoney(index);

		// Acting on a dragon other than the selected one clears the selection.
		if(index != iSelcted)
		{
			Deselected();
		}

		Save();
		return money;
	}
	
	public int FeedDragon(int index)
	{
		if(index < 0)
		{
			index = iSelcted;
		}
		
		if(index < 0)
		{
			return 0;
		}
		// Returns DoFeed's result: 0 when Common reports no money, else 1; the garden is saved
		// either way.
		int money =  iDragonList[index].DoFeed(index);
		if(index != iSelcted)
		{
			Deselected();
		}

		Save();
		return money;
	}
	
	public int SellDragon()
	{
		int price = 0;

		if(iSelcted >= 0 && iSelcted < iDragonList.Count)
		{
			price =  iDragonList[iSelcted].GetPrice();
			// The price is read before removal, because removal destroys the dragon's objects and
			// drops its record.
			RemoveDragonAtIndex(iSelcted);
			iSelcted = -1;
			Save();
		}
		return price;
	}

	public int GetLevel()
	{
		// Reported one-based: stored level 0 is returned as 1.
		return iLevel+1;
	}

	public bool LevelUp()
	{
		if(iLevel < MAX_LEVEL)
		{
			iLevel++;
			// The level is written at once, without waiting for Save.
			PlayerPrefs.SetInt("GardenLevel", iLevel);
			return true;
		}

		return false;
	}

	public int GetDragonCount()
	{
		return iDragonList.Count;
	}

	public int GetMaxPopulat()
	{
		return (iLevel+1)*2;
	}

	public int GetEggCount()
	{
		return iEggList.Count;
	}

	public GardenDragon GetDragon(int index)
	{
		// An out-of-range index falls back to the selection, and to null if that is empty too.
		if(index < 0 || index >= iDragonList.Count)
		{
			index = iSelcted;
		}
		if(index < 0 || index >= iDragonList.Count)
		{
			return null;
		}
		return iDragonList[index];
	}
}
