/*
 * Moves a selection marker and swaps the background sprite on Left or Right clicks. The shared
 * index is clamped to 0..maxCount-1 and does not wrap. With the tag "selectScenes", the count
 * drops to 1 and each change is saved to PlayerPrefs "index" and Common.iCurGroundIndex. Index 1
 * turns on the double-money flag.
 */
using UnityEngine;

public class ChangeLayer : MonoBehaviour {
  public UIButton button;
  public UISprite selectPoint;
  public string tag;
  public UISprite background;
  public UISprite[] sprite;
  public UILabel[] moneyNumber;
  public int position;
  public string[] backName;
  int maxCount=7;
  string[] backTitle = new string[2]{"yuanshisenlin","moguipingyuan"};
  string[] scenesTips = new string[2]{"jieshao0","jieshao"};
  string[] scenesLevel = new string[2]{"ordinary","double"};
  
  /// <summary>
  /// Static and shared across instances; only a selectScenes Start resets it to 0.
  /// </summary>
  static int curIndex=0;
    // Use this for initialization
	void Start () {
 
   if(tag.Equals("selectScenes"))
			{
			maxCount=1;
   
    PlayerPrefs.SetInt("index",0);
    curIndex = PlayerPrefs.GetInt("index",0);
          Common.iCurGroundIndex = curIndex;
          Common.mDoubleMoeny = false;
      }
      
	}
	void OnClick(){
  
  if((button.name).Equals("Right")){
    if(curIndex<(maxCount-1))
    {
     curIndex++;
    
   }
  }else if((button.name).Equals("Left")){
       if(curIndex>0)
       { 
     curIndex--;
    }
  }
   
 Move();
 
  ChangeBackGround();

   
  }
	
	// Update is called once per frame
	void Update () {
		 
	}
	
	void Move()
	{
			
	  	// Each step moves the marker 100 units to the right of position, so position -50 at index
	  	// 2 gives x = 150.
	  	selectPoint.transform.localPosition = new Vector3(position+curIndex*100,selectPoint.transform.localPosition.y,selectPoint.transform.localPosition.z);
  }
  
  void ChangeBackGround(){
   background.spriteName = backName[curIndex];
   
   if(tag.Equals("selectScenes"))
			{
    if(curIndex ==1){
          Common.mDoubleMoeny = true;
     }else{
          Common.mDoubleMoeny = false;
     } 
   
   PlayerPrefs.SetInt("index",curIndex);
   Common.iCurGroundIndex = curIndex;
   
   }
  }
  
  
}
