/*
 * Pages through scene choices. Each change moves a marker, swaps sprite names from a table, and
 * hides the start button behind a lock when the player's level is below the page's unlock level.
 * AddPage and DecPage find the neighbouring index, wrapping when mCanCycle is set and otherwise
 * stopping at the ends, then pass it to ChangeBackGround. StartScene saves the current page as the
 * ground index and to PlayerPrefs "index", turns on double money for page 1, and loads gameScenes.
 */
using UnityEngine;

public class ChangePage : MonoBehaviour 
{
	public UISprite		mSelectPoint;
	public UISprite[]	mSprite;
	private int iCurIndex;
	public int mPosition;
	public int mMaxPageCount;
	public bool mCanCycle = true;
	public GameObject mLock;
	public GameObject mStartBtn;
	/// <summary>
	/// Indexed as [mType, sprite slot, page], so mType, mSprite.Length and the page count must all
	/// fall inside the table's dimensions.
	/// </summary>
	readonly string[,,] PAGE_SPRITE_NAME = { 
		{{"scene1","scene2"}, //0-1
		{"jieshao0","jieshao"}, 
		{"yuanshisenlin","moguipingyuan"}, 
		{"ordinary","double" }} //resource name
	}; 
	
	/// <summary>
	/// Minimum game level for each page, read by RefreshGroundLock, so it needs one entry per page
	/// index.
	/// </summary>
	public int[] mOpenLevel;
	public int mType = 0;
	
	// Use this for initialization
	void Start () 
	{
		RefreshLock();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void AddPage()
	{
		int newIndex =iCurIndex + 1;
		if(newIndex >= mMaxPageCount)
		{
			if(mCanCycle == false)
			{				
				return;
			}
			else
			{
				newIndex = 0;
			}
		}
		
		ChangeBackGround(newIndex);
	}
	
	public void DecPage()
	{
		int newIndex = iCurIndex - 1;
		if(newIndex < 0)
		{
			if(mCanCycle == false)
			{				
				return;
			}
			else
			{
				newIndex = mMaxPageCount - 1;
			}
		}
		
		ChangeBackGround(newIndex);
	}
	
	public void ChangeBackGround(int index)
	{
		if(index != iCurIndex)
		{
			iCurIndex = index;
		}
		
		mSelectPoint.transform.localPosition = new Vector3(mPosition+iCurIndex*100,mSelectPoint.transform.localPosition.y,mSelectPoint.transform.localPosition.z);

		for(int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].spriteName = PAGE_SPRITE_NAME[mType, i, iCurIndex];
		}
		
		RefreshGroundLock(index);
	}
	
	public void RefreshLock()
	{
		RefreshGroundLock(iCurIndex);
	}
	
	void RefreshGroundLock( int index )
	{
		// Below the unlock level the lock shows and the start button hides, and the reverse
		// otherwise; a null object is skipped.
		if(Common.GetGameLevel() < mOpenLevel[index])
		{
			if(mLock != null)
			{
				NGUITools.SetActive(mLock,true);
			}
			
			if(mStartBtn != null)
			{
				NGUITools.SetActive(mStartBtn,false);
			}
		}
		else
		{
			if(mLock != null)
			{
				NGUITools.SetActive(mLock,false);
			}
			
			if(mStartBtn != null)
			{
				NGUITools.SetActive(mStartBtn,true);
			}
		}
	}
	
	public void StartScene()
	{
		if(iCurIndex == 1)
		{
			Common.mDoubleMoeny = true;
		}
		else
		{
			Common.mDoubleMoeny = false;
		}
		
		PlayerPrefs.SetInt("index",iCurIndex);
		Common.iCurGroundIndex = iCurIndex;
		Resources.UnloadUnusedAssets() ;
		Common.LoadLevel("gameScenes");
 
	}
}
