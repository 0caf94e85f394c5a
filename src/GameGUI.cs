/*
 * Runs the game's overlay, mixing Unity's immediate-mode GUI with NGUI objects. Update advances
 * every timer and animation, maps the Escape key to the active screen's close button, and applies
 * purchase results read from static StoreKitEventListener flags. It also moves the slot-machine
 * reels and scores them. OnGUI then draws the slot machine, the floating money numbers and the
 * energy bar from the same fields. OnGUI's lever button starts the reels, stopMachine and Update
 * stop and settle them, and Update pays out once all three rest. Achievements pass through a
 * ten-slot queue so only one banner shows at a time.
 */
using UnityEngine;
using System.Collections;

//游戏的界面是由U3D的GUI系统组成的
public class GameGUI : MonoBehaviour {
	public Texture2D cheng;
	public Texture jianHao;
	public Texture2D[] iGetMoneyNum;
	
	//无背景的按钮、用于DragonsPar界面
	public GUISkin noBgGUIBtn;
	//返回按钮
	public GUISkin backBtn;
	
	private int tujianIndex=0;

	//用于显示获取金币的动画
	private ArrayList iGetMoneyDataList;//金币动画的数据
	/// <summary>
	/// Found by tag in Awake and used for game state, audio and pausing throughout.
	/// </summary>
	private GameControl main;
	
	//没有金币的计时
	private float iNoMoneyTime=0;
	
	//帮助部分的资源
	public Texture[] helpTexture;
	
	//绘制帮助信息的使用的变量
	private float iDrawHelpTime=0;
	/// <summary>
	/// Flips between 0 and 5 every eleventh increment of iDrawHelpTime, giving the help image a
	/// small bobbing offset.
	/// </summary>
	private int iDrawHelpY=0;//帮助提示图片的y位置，用于粗实图片
	public Texture2D iloadingbg;//loading界面的背景
	private float iloadingTime=0;
	private int iloadingIndex=0;//当前那啥时候播放
	private bool isShopTips=false;//判断商店是否弹出提示
	
	//slot 机器相关资料
	public Texture2D[] slotMachineBgs;//slot机器背景及动态组成部分
	public Texture2D[] gans;//slot机器上的杠杆
	public Texture2D[] longs;//slot机器滚动的龙
	public GUISkin slotMachineBtn;
	private int ganIndex;//选中的ganIndex，用于绘制杠杆的动作
	private int slotMachineBgIndex;
	private float iMachineTime;//slot机器滚动
	private float iMachineSuccessTime;//slot机器滚动是否中奖
	private float iMachineSuccessChangeTime=0;//背景显示的计时器
	private float iMachineRunTime;//slot机器执行的时间
	
	//获取到龙相关内容
	public bool isGetDragon=false;
	private float iGetDragonTime=0;
	private float iGetDragonRot=0;
	private int iGetDragonType;
	private float iGetDragonPro=0;
	private int iGetDragonX=0;
	private int iGetDragonY=0;
	private bool iGetDragonEnd=false;
	
	bool isSellDragon=false;
	
	//没有金币相关内容
	private int noMoneyIndex=0;
	/// <summary>
	/// Set to 10 seconds by TipsNoMoney; while it is positive, Update flips noMoneyIndex between 0
	/// and 1 about every 0.2 seconds.
	/// </summary>
	private float noMoneyTipsTime=0;//当时话剧没有金币后，3秒钟不会在出现
	private float noMoneyTipsTimeTmp=0;
	
	//获取成就相关内容
	private int iAchievementIndex;
	private int iAchievementX=0;
	private float iAchievementTime=0f;
	private bool isGetAchievement=false;

	//升级提示的计时
	private float levelupTime;
	private bool isDragon;

	//获取机室的timer
	private bool[] machineRunings=new bool[3];
	/// <summary>
	/// Final icon index of each reel, chosen in stopMachine and compared in Update to score a spin.
	/// </summary>
	private int[] iMachineNums={0,0,0};
	/// <summary>
	/// Scroll offset of each spinning reel, advanced 40 per frame and wrapped at the height of
	/// longs[1].
	/// </summary>
	private int[] iRuningYs={0,0,0};
	/// <summary>
	/// Settle offset of each stopped reel: starts at -250 in stopMachine and climbs to 0, which
	/// marks the reel as resting.
	/// </summary>
	private int[] iNormalYs={0,0,0};
	private float[] iNormalYSpeed=new float[3];
	private float[] iNormalYSpeedTime=new float[3];
	private bool isMachineReady=true;
	/// <summary>
	/// Achievements waiting for the current banner to finish; -1 marks a free slot.
	/// </summary>
	private int[] iAchievementQueue=new int[10];

	//NGUI
	public GardenUISet mGardenUi;
	public GameObject mPauseBtn;
	public GameObject mPauseExitBtn;
	public GameObject mTujianExitBtn;
	public GameObject mShop;
	public GameObject mParkExitBtn;
	public GameObject mSet;
	public GameObject mAbout;
	public GameObject mTeach;
	public GameObject[] mHelpTips;

	//升级提示
	public GameObject mLeveupLbl;
	public GameObject mNoMoney;

	public UIFilledSprite mEnergy;

	//IAP
	public GameObject showResult;
	public UISprite buyedTips;
	public GameObject buyLoding;
	
	//slot滚动时，出现的mask
	public GameObject mRollMask;
	/// <summary>
	/// Runs once. InitMachineRes reads Common.gameMode here only, so the reel textures match the
	/// mode set before this component wakes. The money list must exist before any DrawMoney call.
	/// </summary>
	void Awake()
	{
		main=GameObject.FindWithTag("GameController").GetComponent<GameControl>();
		iGetMoneyDataList=new ArrayList(30);
		InitLanguageRes();
		InitMachineRes();
		// Every slot starts as -1 so GetAchievement can find free entries.
		for (int i=0;i<iAchievementQueue.Length;i++){
			iAchievementQueue[i]=-1;
		}
	}
	//每帧执行的动作
	void Update()
	{
		//刷新计时器
		if (noMoneyTipsTime > 0) {
			noMoneyTipsTime -= Time.deltaTime;
			noMoneyTipsTimeTmp += Time.deltaTime;
			if(noMoneyTipsTimeTmp>0.2f){
				noMoneyTipsTimeTmp = 0;
				noMoneyIndex ++;
				if(noMoneyIndex>1){
					noMoneyIndex = 0;
				}
			}
		}

		// While a purchase is pending, the loading sprite shows and the rest of Update is skipped.
		// Animations, Escape handling and achievement banners all wait until the store clears
		// isBuying.
		if (StoreKitEventListener.isBuying) {
			buyLoding.GetComponent<UISprite>().enabled = true;
			return;
		} else {
			buyLoding.GetComponent<UISprite>().enabled = false;
			//如果刚购买成功，显示成功提示
			if (StoreKitEventListener.buyMoneySuccess != -1) {
				if (StoreKitEventListener.buyMoneySuccess == 0) {
					Common.AddMoney (300);
				} else if (StoreKitEventListener.buyMoneySuccess == 1) {
					Common.AddMoney (1000);
				} else if (StoreKitEventListener.buyMoneySuccess == 2) {
					Common.AddMoney (2000);
				} else if (StoreKitEventListener.buyMoneySuccess == 3) {
					Common.AddMoney (4000);
				} else if (StoreKitEventListener.buyMoneySuccess == 4) {
					Common.AddMoney (9000);
				} else if (StoreKitEventListener.buyMoneySuccess == 5) {
					Common.AddMoney (18000);
				}
				buySuccess ();
				// Keeps further buy calls and failure popups blocked until buyedRest clears the
				// flag.
				isShopTips = true;
				StoreKitEventListener.buyMoneySuccess = -1;
				Common.SaveCommon ();
			}
			
			//如果购买失败，显示失败信息
			if (StoreKitEventListener.isBuyMoneyFailed) {
				StoreKitEventListener.isBuyMoneyFailed = false;
				if(!isShopTips){
					buyFaild ();
				}

				//使用机枪
				if (Common.iSuperGunNum > 0) {
					main.PlayerAudio (GameControl.AUDIOS.energy_full);//播发相应的声音
					main.GetGun ().ChangeGun (Gun.GUN_TYPE.SUPER);//换枪
				}
				
			}
			if (StoreKitEventListener.isBuyMoneyCancelled) {
				StoreKitEventListener.isBuyMoneyCancelled = false;
				if (!isShopTips) {
					buyFaild ();
				}

				//使用机枪
				if (Common.iSuperGunNum > 0) {
					main.PlayerAudio (GameControl.AUDIOS.energy_full);//播发相应的声音
					main.GetGun ().ChangeGun (Gun.GUN_TYPE.SUPER);//换枪
				}
			}
		}
		
		
		//刷新获取金钱动画的数据
		for (int i=iGetMoneyDataList.Count-1;i>=0;i--){
			float[] tmp=(float[])iGetMoneyDataList[i];
			float tmptime=tmp[3];
			float tmpy=tmp[2];
			//刷新时间
			if(tmptime>0){
				tmpy--;
				tmptime-=Time.deltaTime;
				if(tmptime<=0){
					tmptime=0;
					iGetMoneyDataList.RemoveAt(i);
					continue;
				}
			}
			//将时间传回
			tmp[2]=tmpy;
			tmp[3]=tmptime;
			iGetMoneyDataList[i]=tmp;
		}
		//没有金钱
		if (iNoMoneyTime > 0) {
			iNoMoneyTime-=Time.deltaTime;
			if(iNoMoneyTime<=0){
				iNoMoneyTime=0;
				NGUITools.SetActive(mNoMoney,false);
			}
		}
		//获取到PZ
		if (isGetDragon) {
			UpdateGetDragon();
		}
		
		
		//绘制帮助的timer
		if (main.isHaveHelp) {
			iDrawHelpTime++;
			if(iDrawHelpTime>10){
				iDrawHelpTime=0;
				if(iDrawHelpY==0){
					iDrawHelpY=5;
				} else {
					iDrawHelpY=0;
				}
			}
		}
		//升级提示
		if (levelupTime > 0) {
			levelupTime-=Time.deltaTime;
			if(levelupTime<=0){
				levelupTime=0;
				NGUITools.SetActive(mLeveupLbl,false);
			}
		}

		// In play states Escape presses the pause button; in each menu state it presses that
		// menu's exit object. RequireReceiver makes Unity log an error if no component on that
		// object handles OnClick.
		switch (main.GetGameState()) {

		case GameControl.GAME_STATE.RUN:
		case GameControl.GAME_STATE.CLEAR_GROUND:
		case GameControl.GAME_STATE.SWITCH_GROUND:
		case GameControl.GAME_STATE.QUEUE:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mPauseBtn.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;

		case GameControl.GAME_STATE.PAUSE:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mPauseExitBtn.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		
		case GameControl.GAME_STATE.TUJIAN:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mTujianExitBtn.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		case GameControl.GAME_STATE.SET:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mSet.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		case GameControl.GAME_STATE.SHOP:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mShop.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		case GameControl.GAME_STATE.ABOUT:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mAbout.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		case GameControl.GAME_STATE.TEACH:
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				mTeach.SendMessage("OnClick",null,SendMessageOptions.RequireReceiver);
			}
			break;
		case GameControl.GAME_STATE.GARDEN:
			if (Input.GetKeyDown (KeyCode.Escape)) {
				// In the garden, a first Escape leaves sell-dragon mode; only a later one exits
				// the garden.
				if(main.isSellDragon){
					main.isSellDragon = false;
				}else{
					mParkExitBtn.SendMessage ("OnClick", null, SendMessageOptions.RequireReceiver);
				}
			} 
			break;
		case GameControl.GAME_STATE.SLOT_MACHINE:
			//在帮助界面点击返回按钮，返回到主界面
			if(main.isHaveHelp){
				if(Application.platform == RuntimePlatform.Android){
					if(Input.GetKeyDown (KeyCode.Escape)){
						main.HelpEnd();
					}
				}
				break;
			}
			if (isGetDragon) {
				break;
			}
			//播放杠杆动的动画
			if(ganIndex!=0){
				ganIndex++;
				if(ganIndex>=gans.Length){
					ganIndex=0;
				}
			}
			// isMachineReady means no reel is spinning or settling, so Escape may leave the
			// machine.
			if(isMachineReady){
				if(Application.platform == RuntimePlatform.Android){
					if (Input.GetKeyDown (KeyCode.Escape)) {
						main.continueGame();
						main.PlayerAudio (GameControl.AUDIOS.button);//播放按钮音效
					}
				}
			} else {
				// After the player stops reel 0, iMachineTime is 1.5. Reel 1 stops when it falls
				// below 1 (0.5 s later) and reel 2 below 0.5 (1 s later).
				if(iMachineTime > 0){
					iMachineTime-=Time.deltaTime;
					if(machineRunings[1] && iMachineTime < 1){
						stopMachine(1);
					}
					if(machineRunings[2] && iMachineTime < 0.5f){
						stopMachine(2);
					}
				}else{
					// Counts time while waiting with the reels spinning and no stop pending; OnGUI
					// shows the lever hint once this reaches 3 seconds.
					iMachineRunTime+=Time.deltaTime;//执行slot机器的timer
					//执行到一定时间
					if(iMachineRunTime>=2){
						iDrawHelpTime++;
						if(iDrawHelpTime>10){
							iDrawHelpTime=0;
							if(iDrawHelpY==0){
								iDrawHelpY=5;
							} else {
								iDrawHelpY=0;
							}
						}
					}
				}
			}
			// tmp stays true only when every reel has stopped and its settle offset has reached 0.
			if (!isMachineReady) {
				bool tmp=true;
				for(int i=0;i<machineRunings.Length;i++){
					if(machineRunings[i]){
						iRuningYs[i]+=40;//绘制速度
						if(iRuningYs[i]>=longs[1].height){
							iRuningYs[i]=0;
						}
						tmp=false;
						continue;
					}
					if(iNormalYs[i]>=0){
						continue;
					}
					tmp=false;
					// The settle speed starts at 400 in stopMachine and is lowered toward a floor
					// of 1; the offset is clamped at 0 once it arrives.
					if(iNormalYSpeed[i]>1){
						iNormalYSpeed[i]-=(int)(10*Time.deltaTime);
						if(iNormalYSpeed[i]<1){
							iNormalYSpeed[i]=1;
						}
					}else{
						iNormalYSpeed[i]=1;
					}
					iNormalYs[i]+=(int)(iNormalYSpeed[i]*Time.deltaTime);
					if(iNormalYs[i]>=0){
						iNormalYs[i]=0;
					}
				}
				// Scoring runs once per spin, because isMachineReady becomes true on this same
				// pass. The money number appears near the bottom-left at x 150 times the screen
				// scale. A spin with no matching pair pays nothing.
				if(tmp){
					
					float tmpScreen=Common.iScreenSize;
					float slotWidth=150*tmpScreen;
					float slotHeight=UnityEngine.Screen.height-50*tmpScreen;
					int tmpType=0;
					//判断获取结果
					if(iMachineNums[0]==iMachineNums[1] && iMachineNums[0]==iMachineNums[2]){//全中
						iMachineSuccessTime=4;
						if(Common.gameMode == Common.GAME_MODE.parks){
							if(iMachineNums[0]==8){
								Common.AddMoney(1000);//奖励1000块钱
								DrawMoney(1000,(int)slotWidth,(int)slotHeight);
								main.PlayerAudio(GameControl.AUDIOS.coin_100);//播放相应音效
							}else if(iMachineNums[0]==12){//是龙蛋
								tmpType=(int)Common.AddGroundEgg(-1);
							} else {
								Common.AddMoney(500);//奖励500块钱
								DrawMoney(500,(int)slotWidth,(int)slotHeight);
								main.PlayerAudio(GameControl.AUDIOS.coin_100);//播放相应音效
							}
						}else{
							// In the other mode icon 0 pays 1000, and icons 1..5 give an egg type
							// from that icon's band. Random.Range excludes its upper bound, so
							// icon 3 yields a type from 8 to 11.
							if(iMachineNums[0]==0){
								Common.AddMoney(1000);//奖励1000块钱
								DrawMoney(1000,(int)slotWidth,(int)slotHeight);
								main.PlayerAudio(GameControl.AUDIOS.coin_100);//播放相应音效
							}else if(iMachineNums[0]>=1){//是龙蛋
								if(iMachineNums[0]==1){
									tmpType=Random.Range(0,4);//一种颜色的绿色龙蛋
								}else if(iMachineNums[0]==2){
									tmpType=Random.Range(4,8);//一种颜色的深青色龙蛋
								}else if(iMachineNums[0]==3){
									tmpType=Random.Range(8,12);//一种颜色的蓝色龙蛋
								}else if(iMachineNums[0]==4){
									tmpType=Random.Range(12,15);//一种颜色的黑色龙蛋
								}else if(iMachineNums[0]==5){
									tmpType=Random.Range(15,17);//一种颜色的金色龙蛋
								}
								Common.AddGroundEgg(tmpType);
							}
						}
					}else if(iMachineNums[0]==iMachineNums[1] || iMachineNums[0]==iMachineNums[2] ||  iMachineNums[1]==iMachineNums[2]){
						if(Common.gameMode == Common.GAME_MODE.parks){
							Common.AddMoney(20);//奖励20块钱
							DrawMoney(20,(int)slotWidth,(int)slotHeight);
						}else{
							if((iMachineNums[0]==iMachineNums[1] && iMachineNums[0]>3) ||
							   (iMachineNums[1]==iMachineNums[2] && iMachineNums[1]>3) ||
							   (iMachineNums[0]==iMachineNums[2] && iMachineNums[0]>3)){
								tmpType=Random.Range(0,10);//稀有等级的系列
								Common.AddGroundEgg(tmpType);
							}else{
								Common.AddMoney(100);//奖励100块钱
								DrawMoney(100,(int)slotWidth,(int)slotHeight);
							}
						}
						iMachineSuccessTime=4;
						main.PlayerAudio(GameControl.AUDIOS.coin_50);//播放相应音效
					}
				}
				isMachineReady=tmp;
			}
			// After a win, swaps slotMachineBgIndex between 0 and 1 every 0.2 seconds until
			// iMachineSuccessTime runs out. In the non-parks mode both textures are the same, so
			// nothing visibly changes.
			if (isMachineReady && iMachineSuccessTime>0) {
				//判断slot机器是否中奖
				iMachineSuccessTime-=Time.deltaTime;
				if(iMachineSuccessTime<0){
					iMachineSuccessTime=0;
				}
				iMachineSuccessChangeTime+=Time.deltaTime;//增加背景显示的时间
				if(iMachineSuccessChangeTime>0.2f){
					iMachineSuccessChangeTime=0;//清空时间
					//变更背景
					if(slotMachineBgIndex==0){
						slotMachineBgIndex=1;
					}else{
						slotMachineBgIndex=0;
					}
				}
			}
			break;
		}
		
		// Moves achievements reported through Common into this class's banner and queue, clearing
		// each source slot.
		if (Common.isGetAchievement) {
			Common.isGetAchievement=false;
			for (int i=0;i<Common.iAchievementQueue.Length;i++){
				if(Common.iAchievementQueue[i]!=-1){
					GetAchievement(Common.iAchievementQueue[i]);
					Common.iAchievementQueue[i]=-1;
				}
			}
		}
		// The banner slides in 10 units per frame up to 260, holds for 3 seconds, then replays the
		// queue. The first queued entry starts a new banner and each later one re-queues into the
		// first free slot. Entries therefore move toward the front: [a, b] becomes [b, -1] while a
		// shows.
		if(isGetAchievement){
			if(iAchievementX<260){
				iAchievementX+=10;
				if(iAchievementX>260){
					iAchievementX=260;
				}
			}else{
				iAchievementTime+=Time.deltaTime;
				if(iAchievementTime>=3){
					iAchievementTime=0;
					isGetAchievement=false;
					for (int i=0;i<iAchievementQueue.Length;i++){
						if(iAchievementQueue[i]!=-1){
							MonoBehaviour.print("i:"+i+", iAchievementQueue[i]:"+iAchievementQueue[i]);
							GetAchievement(iAchievementQueue[i]);
							iAchievementQueue[i]=-1;
						}
					}
				}
			}
		}

	}
	
	//打开成就界面
	void OpenAchievement(){
		Debug.Log("open achievement");
		GameCenterCore.ShowAchievements();
	}
	//打开排行榜界面
	void OpenLeaderboard(){
		Debug.Log("open leaderboard");
		GameCenterCore.ShowLeaderboard();
	}
	
	//打开外部链接
	void OpenOutGame(){
		Application.OpenURL("http://lottery.example/tool/choujiang/cj.jsp?userId=123");
	}

	//买钻石失败
	void buyFaild(){

		isShopTips = true;

		NGUITools.SetActive (buyLoding, false);
		buyLoding.GetComponent<UISprite>().enabled = false;
		
		NGUITools.SetActive (showResult, true);
		buyedTips.spriteName = "fail";

	}
	//买钻石成功,显示相应的界面
	void buySuccess(){

		NGUITools.SetActive (buyLoding, false);
		buyLoding.GetComponent<UISprite>().enabled = false;

		NGUITools.SetActive (showResult, true);
		buyedTips.spriteName = "sucess";
	}

	//购买弹出框TOGGLE
	void buyedRest(){
		isShopTips = false;
	}
	
	//购买钻石
	void buy300(){
		buy (0);
	}
	void buy1000(){
		buy (1);
	}
	void buy2000(){
		buy (2);
	}
	void buy4000(){
		buy (3);
	}
	void buy9000(){
		buy (4);
	}
	void buy18000(){
		buy (5);
	}
	
	//获取到成就
	private void GetAchievement(int index){
		if (!isGetAchievement) {
			iAchievementIndex=index;
			iAchievementX=0;
			isGetAchievement=true;
		}else{
			for(int i=0;i<iAchievementQueue.Length;i++){
				if(iAchievementQueue[i]==-1){
					iAchievementQueue[i]=index;
					break;
				}
			}
		}
	}

	//打开图鉴
	public void OpenTujian(){
		main.Pause ();
		main.SetGameState (GameControl.GAME_STATE.TUJIAN);
	}
	public void CloseSelectScenes(){
	}
	//到商店界面
	public void GoToShop(){
		main.Pause ();
	}
	//到Pause界面
	public void GoToPause(){
		if (main.CanControl ()) {
			main.Pause ();
		}
	}
	
	//music开/关调用方法
	void music(){
		if (Common.iMusicOpen) {
			Common.iMusicOpen = false;
			main.StopAudioBg();
		} else {
			Common.iMusicOpen = true;
			main.PlayAudioBg();
		}
		PlayerPrefs.SetInt("iMusicOpen",(Common.iMusicOpen ? 1:0) );
	}
	//音效开/关调用方法
	void musicEffect(){
		if (Common.iMusicEffectOpen) {
			Common.iMusicEffectOpen = false;
		} else {
			Common.iMusicEffectOpen = true;
		}
		PlayerPrefs.SetInt("iMusicEffectOpen",(Common.iMusicEffectOpen ? 1:0) );
	}
	
	/// <summary>
	/// Unity may call OnGUI several times per frame. Timers therefore advance in Update, and OnGUI
	/// changes state only when a button reports a click.
	/// </summary>
	void OnGUI()
	{
		float tmpScreen=Common.iScreenSize;
		if (main.GetGameState () != GameControl.GAME_STATE.GARDEN) {
		}
		if(iNoMoneyTime>0){

		}
		
		GUI.skin=slotMachineBtn;
		//绘制右下角的SET按钮
		int gridGoToSetBtnWidth=(int)(Screen.width-slotMachineBtn.button.normal.background.width * tmpScreen-10*tmpScreen);
		int gridGoToSetBtnHeight=(int)(90 * tmpScreen);
		if(main.CanControl ()){
			if (GUI.Button (new Rect (gridGoToSetBtnWidth, gridGoToSetBtnHeight, slotMachineBtn.button.normal.background.width * tmpScreen, slotMachineBtn.button.normal.background.height * tmpScreen), "")) {
				// Opens the slot machine and shows the roll mask, which the back button later
				// hides.
				main.ToSlotMachine ();
				NGUITools.SetActive(mRollMask,true);
				main.PlayerAudio (GameControl.AUDIOS.button);//播收相应的声音
			}
		} else {
		}
		
		if (main.GetGameState () != GameControl.GAME_STATE.GARDEN) {
		} 
		
		//判断游戏时钟
		switch (main.GetGameState()) {
		case GameControl.GAME_STATE.TUJIAN:
			break;

		case GameControl.GAME_STATE.EXIT:
			break;

		case GameControl.GAME_STATE.SHOP:
			break;
		case GameControl.GAME_STATE.GARDEN:
			break;
		case GameControl.GAME_STATE.SLOT_MACHINE:
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),iloadingbg);
			float tmpScale=0.8f;
			// Centers the machine at 0.8 times the screen scale, raised by 20 scaled units. With a
			// 800-wide background, scale 1 and a 1024 screen, it is 640 wide at x (1024-640)/2 =
			// 192.
			int gridSlotMaxineBtnWith=(int)(Screen.width-slotMachineBgs[0].width*tmpScreen*tmpScale)/2;
			int gridSlotMaxineBtnHeight=(int)((Screen.height-slotMachineBgs[0].height*tmpScreen*tmpScale)/2-20*tmpScreen);
			int gridSlotMaxineBtnSizeWidth=(int)(slotMachineBgs[0].width*tmpScreen*tmpScale);
			int gridSlotMaxineBtnSizeHeight=(int)(slotMachineBgs[0].height*tmpScreen*tmpScale);
			GUI.BeginGroup(new Rect(gridSlotMaxineBtnWith,gridSlotMaxineBtnHeight,gridSlotMaxineBtnSizeWidth,gridSlotMaxineBtnSizeHeight));
			//绘制中奖的数字
			for(int i=0;i<iMachineNums.Length;i++){
				if(Common.gameMode==Common.GAME_MODE.parks){
					if(machineRunings[i]){
						DrawMachineIcon((230+123*i)*tmpScreen*tmpScale,216*tmpScreen*tmpScale,iMachineNums[i],tmpScreen*tmpScale,machineRunings[i],iRuningYs[i]*tmpScreen*tmpScale);
					}else{
						DrawMachineIcon((230+123*i)*tmpScreen*tmpScale,216*tmpScreen*tmpScale,iMachineNums[i],tmpScreen*tmpScale,machineRunings[i],iNormalYs[i]*tmpScreen*tmpScale);
					}
				}else{
					if(machineRunings[i]){
						DrawMachineIcon((90+123*i)*tmpScreen*tmpScale,26*tmpScreen*tmpScale,iMachineNums[i],tmpScreen*tmpScale,machineRunings[i],iRuningYs[i]*tmpScreen*tmpScale);
					}else{
						DrawMachineIcon((90+123*i)*tmpScreen*tmpScale,26*tmpScreen*tmpScale,iMachineNums[i],tmpScreen*tmpScale,machineRunings[i],iNormalYs[i]*tmpScreen*tmpScale);
					}
				}
			}
			//绘制老虎机
			GUI.DrawTexture(new Rect(0,0,gridSlotMaxineBtnSizeWidth,gridSlotMaxineBtnSizeHeight),slotMachineBgs[0]);
			//判断是否中奖
			if(iMachineSuccessTime>0){
				GUI.DrawTexture(new Rect(0,0,gridSlotMaxineBtnSizeWidth,gridSlotMaxineBtnSizeHeight),slotMachineBgs[slotMachineBgIndex]);
			}
			//绘制帮助
			if(iMachineRunTime>=3){
				int gridSlotHelpWidth=(int)(gridSlotMaxineBtnSizeWidth*4/5+15*tmpScreen);
				int gridSlotHelpHeight=(int)(gridSlotMaxineBtnSizeHeight/3+20*tmpScreen);
				GUI.DrawTexture(new Rect(gridSlotHelpWidth+5*tmpScreen,gridSlotHelpHeight+iDrawHelpY-helpTexture[1].height*tmpScreen,helpTexture[1].width*tmpScreen,helpTexture[1].height*tmpScreen),helpTexture[1]);
			}
			
			GUI.EndGroup();
			
			//绘制杠杆
			GUI.skin=noBgGUIBtn;
			int gridGanBtnWidth = gridSlotMaxineBtnWith + gridSlotMaxineBtnSizeWidth*4/5;
			int gridGanBtnHeight=gridSlotMaxineBtnHeight+gridSlotMaxineBtnSizeHeight/3;
			if (Common.gameMode == Common.GAME_MODE.parks) {
			} else {
				gridGanBtnWidth = (int)(gridSlotMaxineBtnWith+ gridSlotMaxineBtnSizeWidth-40*tmpScreen);
				// In the non-parks mode, lever frames 0..3 are raised by their own height and
				// frame 4 is not.
				if(ganIndex>3){
					gridGanBtnHeight = (int)(gridSlotMaxineBtnHeight + gridSlotMaxineBtnSizeHeight-40*tmpScreen);
				} else {
					gridGanBtnHeight = (int)(gridSlotMaxineBtnHeight + gridSlotMaxineBtnSizeHeight-40*tmpScreen-gans[ganIndex].height * tmpScreen);
				}
			}
			
			
			// The lever is drawn even while help is up, but clicks are ignored then. When ready, a
			// pull costs 10 in parks mode or 200 otherwise and does nothing if money is short.
			// While reel 0 spins, a pull stops it and starts the staggered stop of reels 1 and 2.
			if (GUI.Button (new Rect (gridGanBtnWidth, gridGanBtnHeight, gans[ganIndex].width * tmpScreen, gans[ganIndex].height * tmpScreen), gans[ganIndex])&&!main.isHaveHelp) {
				//判断老虎机的状态
				if(isMachineReady && !isGetDragon){
					int price=10;
					if (Common.gameMode == Common.GAME_MODE.parks) {
						price=10;
					}else{
						price=200;
					}
					if(Common.GetMoney ()>=price){
						ganIndex=1;
						machineRunings[0]=true;
						machineRunings[1]=true;
						machineRunings[2]=true;
						iMachineTime=0;
						Common.SellMoney(price);
						DrawMoney(-price,gridSlotMaxineBtnWith+gridSlotMaxineBtnSizeWidth*7/8,(int)(gridSlotMaxineBtnHeight+gridSlotMaxineBtnSizeHeight/2-10*tmpScreen));
						iMachineSuccessTime=0;
						isMachineReady = false;
						main.PlayerAudio(GameControl.AUDIOS.sell_money);//播放相应的声音
						main.PlayerAudio(GameControl.AUDIOS.slot_machine_start);//播放相应的声音
						Common.SaveCommon();
					}
				}else if(machineRunings[0] && !isGetDragon){
					stopMachine(0);
					iMachineTime=1.5f;
					iMachineRunTime=0;
					ganIndex=1;
					main.PlayerAudio(GameControl.AUDIOS.slot_machine_stop);//播放相应的声音
				}
			}
			
			GUI.skin=backBtn;
			//按钮，返回到游戏主界面
			if(isMachineReady && !isGetDragon && GUI.Button (new Rect (Screen.width/2-60*tmpScreen, Screen.height *5/7+30*tmpScreen, 120 * tmpScreen, 50 * tmpScreen), "") && !main.isHaveHelp) {
				main.continueGame ();
				main.SetIsNoFire(true);
				NGUITools.SetActive(mRollMask,false);
				main.PlayerAudio (GameControl.AUDIOS.button);//播放相应的声音
			}
			break;
		}
		
		//绘制获取金钱动画
		for (int i=iGetMoneyDataList.Count-1;i>=0;i--){
			float[] tmp=(float[])iGetMoneyDataList[i];
			float tmptime=tmp[3];
			if(tmptime>0){
				GUI.color=new Color(1,1,1,tmptime/2);
				int tmpnum=(int)tmp[0];
				int tmpx=(int)tmp[1];
				int tmpy=(int)tmp[2];
				if(tmpnum<40){
					//绘制圈
					if(tmpnum<0){
						GUI.DrawTexture(new Rect(tmpx,tmpy-50*tmpScreen,jianHao.width*tmpScreen*0.5f,jianHao.height*tmpScreen*0.5f),jianHao);
					}else{
						GUI.DrawTexture(new Rect(tmpx,tmpy-50*tmpScreen,cheng.width*tmpScreen*0.5f,cheng.height*tmpScreen*0.5f),cheng);
					}
					if(tmpnum<0){
						tmpnum=-tmpnum;
					}
					//绘制数字
					Common.DrawNumber(iGetMoneyNum[0],tmpnum,(int)(tmpx+cheng.width*tmpScreen*0.5f),(int)(tmpy-49*tmpScreen+(cheng.height*0.5f-iGetMoneyNum[0].height)*tmpScreen),true,(int)(25*tmpScreen));
				}else{
					//绘制圈
					GUI.DrawTexture(new Rect(tmpx,tmpy-50*tmpScreen,cheng.width*tmpScreen*0.7f,cheng.height*tmpScreen*0.7f),cheng);
					//绘制数字
					Common.DrawNumberOnSize(iGetMoneyNum[0],tmpnum,(int)(tmpx+cheng.width*tmpScreen*0.7f),(int)(tmpy-49*tmpScreen+(cheng.height*0.7f-iGetMoneyNum[0].height*1.5f)*tmpScreen),true,(int)(25*tmpScreen),1.5f);
				}
				GUI.color=Color.white;
			}
		}
		
		if(isGetDragon){
			DrawGetDragon();
		}
		
		//绘制帮助
		if(main.isHaveHelp){
			DrawHelp();
		}
		
		//是否要获取成就
		if (isGetAchievement) {
		}

		//绘制升级提示
		if (levelupTime > 0) {
			// Alpha goes from 0 at 5 seconds left to 1 at 3 seconds left, and above 1 after that.
			float tmpa=(5.0f-levelupTime)/2;
			GUI.color=new Color(GUI.color.r,GUI.color.g,GUI.color.b,tmpa);
		}

		//血条
		mEnergy.fillAmount = Common.GetEnergy()/3500f;
	}

	public void LevelUP(){
		LevelUP (false);
	}
	
	/// <summary>
	/// Shows the level-up label with a 0.5-second position tween and keeps it for 5 seconds.
	/// </summary>
	public void LevelUP(bool isd){
		NGUITools.SetActive (mLeveupLbl, true);
		UITweener.Begin<TweenPosition> (mLeveupLbl, 0.5f);
		levelupTime = 5f;
		isDragon = isd;
	}
	//停止机器的运行
	private void stopMachine(int index){
		machineRunings[index]=false;
		//随机取一个值，表示最终要显示的数字
		if(Common.gameMode==Common.GAME_MODE.parks){
			iMachineNums[index]=Random.Range(0,13);
		}else{
			iMachineNums[index]=Random.Range(0,6);
		}

		iNormalYs[index]=-250;
		iNormalYSpeed[index]=400;
	}
	
	//购买功能
	private void buy(int id){
		if (!StoreKitEventListener.isBuying && !isShopTips) {
			StoreKitEventListener.isBuying=true;
			NGUITools.SetActive (buyLoding, true);
			ADBEvent.Pay(AliPay.ALYPAY_FIRST_PASS+AliPay.ALYPAY_SECOND_PASS[id]+"_DL",AliPay.ALYPAY_TOTAL_FEE[id]);
		}
	}
	//返回退出
	public bool DrawBackBtn(){
		float tmpScreen=Common.iScreenSize*1.2f;
		GUI.skin=backBtn;
		if (GUI.Button (new Rect (Screen.width/2-backBtn.button.normal.background.width/2 * tmpScreen+5*tmpScreen, Screen.height-52*tmpScreen, backBtn.button.normal.background.width * tmpScreen, backBtn.button.normal.background.height * tmpScreen), "")) {
			return true;
		}
		return false;
	}
	
	//绘制获取成就金钱的动画
	public void DrawMoney(int money,int xt,int yt){
		float[] tmp={0,0,0,0};
		tmp[0]=money;
		tmp[1]=xt;
		tmp[2]=yt;
		tmp[3]=2;
		iGetMoneyDataList.Add(tmp);
	}
	//当金钱不足的时候，提示
	public void NoMoney(){
		iNoMoneyTime=0.2f;
		
		NGUITools.SetActive (mNoMoney, true);
		UITweener.Begin<TweenColor> (mNoMoney, 0.2f);
	}
	
	//显示帮助
	public void ShowHelp(int index){
		NGUITools.SetActive (mHelpTips [index], true);
	}
	//消除帮助
	public void HideHelp(int index){
		NGUITools.SetActive (mHelpTips [index], false);
	}


	//绘制帮助信息
	private void DrawHelp(){
		if ((int)help_desc.HelpType.FIRST_HELP == main.iHelpIndex) {
		}else if((int)help_desc.HelpType.THIRD_FIRE==main.iHelpIndex){
		}else if((int)help_desc.HelpType.FIRTEEN_FIRE==main.iHelpIndex){
		}else if((int)help_desc.HelpType.NINE_FIRE==main.iHelpIndex){
		}else if((int)help_desc.HelpType.SUPER_GUN==main.iHelpIndex){
		}else if((int)help_desc.HelpType.BA_WANG_LONG_FIRE==main.iHelpIndex){
		}
	}
	
	//绘制机器上的ICON
	private	void DrawMachineIcon(float x,float y,float index,float size,bool runing,float offY){
		float tmpWidth=120*size;
		float tmpHeight=150*size;
		float tmpPitch=75*size;
		float offSetY = 0;
		if (Common.gameMode == Common.GAME_MODE.parks) {
		}else{
			tmpPitch=156*size;
			tmpHeight=200*size;
			offSetY=-50*size;
		}
		GUI.BeginGroup(new Rect(x,y,tmpWidth,tmpHeight));
		if(runing){//跑动中
			GUI.DrawTexture(new Rect(4*size,offSetY+tmpPitch/2+offY-longs[1].height*size,longs[1].width*size,longs[1].height*size),longs[1]);
			GUI.DrawTexture(new Rect(4*size,offSetY+tmpPitch/2+offY,longs[1].width*size,longs[1].height*size),longs[1]);
		}else{
			//先取得与index对应的index
			GUI.DrawTexture(new Rect(4*size,offSetY+tmpPitch/2-index*tmpPitch-longs[0].height*size+offY,longs[0].width*size,longs[0].height*size),longs[0]);
			GUI.DrawTexture(new Rect(4*size,offSetY+tmpPitch/2-index*tmpPitch+longs[0].height*size+offY,longs[0].width*size,longs[0].height*size),longs[0]);
			GUI.DrawTexture(new Rect(4*size,offSetY+tmpPitch/2-index*tmpPitch+offY,longs[0].width*size,longs[0].height*size),longs[0]);
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// While isGetDragon is set, Update skips the slot logic and OnGUI ignores the lever and hides
	/// the back button.
	/// </summary>
	public void ToGetDragon(int type){
		iGetDragonPro=0;
		isGetDragon=true;
		iGetDragonRot=0;
		iGetDragonType=type;
		iGetDragonPro=0;
		iGetDragonTime=0;
		iGetDragonX=0;
		iGetDragonY=0;
		iGetDragonEnd=false;
	}
	/// <summary>
	/// In the first phase iGetDragonPro grows from 0 to 1 at one unit per second, then holds for
	/// 0.5 seconds. In the second phase X and Y move by the screen size per second until X reaches
	/// half the screen width minus 80 scaled units, which ends the animation. Rotation advances 50
	/// degrees per second and wraps at 360.
	/// </summary>
	private void UpdateGetDragon(){
		if(iGetDragonEnd==false){//中间动画没有结束
			if(iGetDragonPro<1){
				iGetDragonPro+=1 * Time.deltaTime;
				if(iGetDragonPro>1){
					iGetDragonPro=1;
					iGetDragonTime=0.5f;
				}
			}
			if(iGetDragonTime>0){
				iGetDragonTime-=Time.deltaTime;
				if(iGetDragonTime<=0){//放大结束，中间效果动画开始
					iGetDragonEnd=true;
				}
			}
		}else{
			iGetDragonX+=(int)(Screen.width*Time.deltaTime);
			iGetDragonY+=(int)(Screen.height*Time.deltaTime);
			iGetDragonPro-=(int)(2*Time.deltaTime);
			if(iGetDragonX>=Screen.width/2-80*Common.iScreenSize){
				isGetDragon=false;
			}
		}
		iGetDragonRot+=50 * Time.deltaTime;
		if(iGetDragonRot>=360){
			iGetDragonRot=0;
		}
	}
	private void DrawGetDragon(){

	}
	//无钻石提示
	public void TipsNoMoney(){
		noMoneyTipsTime=10f;
	}
	
	public void HideNoMoney(){
		NGUITools.SetActive (mNoMoney, false);
	}

	
	//根据语言加载所需资源
	private void InitLanguageRes(){
	}
	
	//加载slot机器所需资源
	private void InitMachineRes(){
		string folderName="slotMachineOld";
		if (Common.gameMode == Common.GAME_MODE.parks) {
			folderName="slotMachineOld";
		}else{
			folderName="slotMachineNew";
		}
		//slot机器背景
		slotMachineBgs=new Texture2D[3];
		slotMachineBgs[0]=Resources.Load (folderName+"/bg")as Texture2D;
		if (Common.gameMode == Common.GAME_MODE.parks) {
			slotMachineBgs[1]=Resources.Load(folderName+"/bg1")as Texture2D;
			slotMachineBgs[2]=Resources.Load(folderName+"/bg2")as Texture2D;
		}else{
			slotMachineBgs[1]=slotMachineBgs[0];
			slotMachineBgs[2]=slotMachineBgs[0];
		}
		//杠杆
		gans=new Texture2D[5];
		gans[0]=Resources.Load(folderName+"/gan1")as Texture2D;
		gans[1]=Resources.Load(folderName+"/gan2")as Texture2D;
		gans[2]=Resources.Load(folderName+"/gan3")as Texture2D;
		gans[3]=Resources.Load(folderName+"/gan4")as Texture2D;
		gans[4]=Resources.Load(folderName+"/gan5")as Texture2D;
		//long
		longs=new Texture2D[2];
		longs[0]=Resources.Load(folderName+"/long")as Texture2D;
		longs[1]=Resources.Load(folderName+"/long2")as Texture2D;
	}

	public void GardenSelectChanged(){
		mGardenUi.RefreshSelectDragon ();
	}
}
