/*
 * Runs one in-scene round of a dragon-shooting game from a single MonoBehaviour. Update dispatches
 * on iGameState: RUN spawns random dragon teams, CLEAR_GROUND speeds the remaining dragons off,
 * SWITCH_GROUND slides the next background in, and QUEUE releases scripted rows of dragons before
 * returning to RUN. Dragons, bullets, money pickups and garden icons come from a GamePool built in
 * Awake; dragons and bullets are tracked in ArrayLists that every Update sweeps for entries
 * flagged for deletion. Persistent progress such as money, energy, level, help steps, ground index
 * and garden data lives in the static Common class, which this class reads, writes and saves at
 * pause, shop, slot machine and help end. Help screens, pause and menu states freeze play through
 * Time.timeScale = 0, and CanControl tells callers whether player input should act.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Values run 0 to 5 from RUN to TUJIAN, then SHOP is forced to 7, so 6 has no name and GARDEN
	/// through TEACH are 8 to 13. Update handles only some states; the others (PAUSE, TUJIAN, SHOP,
	/// EXIT, ABOUT, SET, TEACH) run only the shared tail of Update.
	/// </summary>
	public enum GAME_STATE 
	{
		RUN,CLEAR_GROUND,SWITCH_GROUND,QUEUE,PAUSE,TUJIAN,
		SHOP = 7,
		GARDEN,
		EXIT,
		SLOT_MACHINE,
		ABOUT,
		SET,
		TEACH
	}
	/// <summary>
	/// Created in LoadRes; owns every pooled dragon, bullet, money and garden icon instance,
	/// indexed by kind.
	/// </summary>
	private GamePool gamePool;
	
	/// <summary>
	/// Current state; Update branches on it and CanControl checks it.
	/// </summary>
	private GameControl.GAME_STATE iGameState;
	
	public GameObject[] iDragonPrbs;
	/// <summary>
	/// Live battle dragons added by AddDragon; UpdateDragon returns those whose NeedDel is true to
	/// the pool. Garden dragons from AddGroundDragon are not kept here.
	/// </summary>
	private ArrayList	iDragonList;		 
	/// <summary>
	/// Seconds accumulated toward the next spawn attempt in AddDragonLogic.
	/// </summary>
	private float 		iDragonRefreshTime;
	
	public GameObject[] iBulletPrbs;
	private ArrayList	iBulletList;	
	
	public GameObject[] iExplosionPrbs;
	
	
	public GameObject[] iMoneyPrbs;
	private ArrayList	iMoneyList;
	
	private Gun iGun;
	
	private GameGUI iGameGUI;
	
	/// <summary>
	/// Countdown in seconds for the low-balance money gift, reset to 30 after each payout.
	/// </summary>
	private float iRewardMoneyTime;
	
	/// <summary>
	/// Explosions still to fire in the level-up burst; UpdateLevelUP spends one every 0.1 s.
	/// </summary>
	private int iLevelUPExplosionNum = 0;
	private float iLevelUPExplosionTime = 0;
	
	/// <summary>
	/// Indexed by (int)AUDIOS, so the clips must be assigned in the same order as the enum members.
	/// </summary>
	public AudioClip[] iAudio;
	public enum AUDIOS{button,pause,level_up,energy_full,no_coin,no_money,light_ready,shoot_light,
		coin_normal,coin_40,coin_50,coin_100,buy_coin,get_coin,gun_level,light,scene_change,gun_shoot,gun_hit,bg,get_money,sell_money,
		slot_machine_start,slot_machine_stop,dragon0,dragon1,dragon2,dragon3,dragon4}
	/// <summary>
	/// One source per clip, created in Awake; PlayerAudio takes any idle one, so at most
	/// iAudio.Length effects overlap.
	/// </summary>
	private AudioSource[] iAudioSource;
	private AudioSource iAudioSourceBg;
		
	#region 场景切换	
	/// <summary>
	/// Indexed by Common.iCurGroundIndex; SwitchGround wraps the index from 4 back to 0, so four
	/// entries are used. The switch animation moves these objects directly, not the mBackground
	/// copy made in LoadRes.
	/// </summary>
	public GameObject[] mGrounds;
	private GameObject mBackground;
	/// <summary>
	/// Ground that slides in during SWITCH_GROUND; it becomes the current ground when the slide
	/// ends.
	/// </summary>
	private int iSwitchGroundIndex;
	/// <summary>
	/// Seconds spent in RUN since the last switch; only SwitchGroundTime advances it.
	/// </summary>
	private float iSwitchGroundTime;
	#endregion
	
	
	private GameObject iCamera;
	
	/// <summary>
	/// Used two ways: as an 8 s countdown during CLEAR_GROUND and as a 3 s row timer during QUEUE.
	/// </summary>
	private float iDragonQueueTime;
	private int iDragonQueueIndex;
	/// <summary>
	/// List of int[] rows of dragon types from Common.GetDragonQueue; iDragonQueueIndex is the next
	/// row to release.
	/// </summary>
	private ArrayList iDragonQueue;
	
	/// <summary>
	/// Queue side: false releases rows from x = 50, true replays them from x = -50.
	/// UpdateDragonQueue runs the right pass first and the left pass second.
	/// </summary>
	private bool isLeft = false;
	
	/// <summary>
	/// State remembered by Pause, ToSlotMachine, ToGarden and ToShop; continueGame restores it.
	/// </summary>
	private GameControl.GAME_STATE iGameStateTmp;

	private bool isNoFire;//是否可以开炮;
	
	/// <summary>
	/// Local copy of the tutorial step; it is written back to Common.iHelpIndex whenever it
	/// advances.
	/// </summary>
	public int iHelpIndex;
	private float iHelpTime;
	/// <summary>
	/// Shots since the last reset, raised by AddFireNum; the shot-count help steps clear it when
	/// they fire.
	/// </summary>
	private int iFireNum;

	public bool isSellDragon = false;

	public bool isHaveHelp;

	/// <summary>
	/// When true, UpdateHelp ignores input for one frame and clears the flag.
	/// </summary>
	private bool isNoCon;
	/// <summary>
	/// Counted in frames, not seconds, so it still runs down while Time.timeScale is 0 during help.
	/// </summary>
	private int iHelpDealyTime;
	
	
	public GameObject mSelectStar;

	public GameObject mShowPause;
	public GameObject mGardenBack;

	
	/// <summary>
	/// Builds the pools and audio sources before any other script's Start can call in, starts in
	/// RUN, and starts the Super-mode countdown.
	/// </summary>
	void Awake () {
		LoadRes();

		// Both lookups need objects tagged Gun and GameGUI in the scene; if either is missing,
		// GetComponent is called on null and Awake throws.
		iGun = GameObject.FindWithTag("Gun").GetComponent<Gun>();
		iGameGUI = GameObject.FindWithTag("GameGUI").GetComponent<GameGUI>();
		
		iRewardMoneyTime = 30f;
		
		iAudioSource = new AudioSource[iAudio.Length];
		
		for(int i=0;i<iAudio.Length;i++)
		{
			iAudioSource[i] = gameObject.AddComponent<AudioSource>(); 		
			iAudioSource[i].playOnAwake = false;
		}
		
		// Background music gets its own looping source outside iAudioSource, so effects cannot
		// take it over.
		iAudioSourceBg = gameObject.AddComponent<AudioSource>();
		iAudioSourceBg.playOnAwake = false;
		iAudioSourceBg.Stop();
		iAudioSourceBg.loop = true;
		iAudioSourceBg.clip = iAudio[(int)AUDIOS.bg];
		
		
		iGameState = GameControl.GAME_STATE.RUN;
		
		iCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(Common.iMusicOpen)
		{
			PlayAudioBg();
		}
		
		// Time.timeScale is global and survives scene loads, and Pause and help leave it at 0, so
		// it is reset here.
		Time.timeScale = 1;
			
		iHelpIndex 		= Common.iHelpIndex;
		
		// Super mode gets a fixed play time that UpdateSuperTime counts down; other modes start at
		// TIME_0.
		if(Common.gameMode == Common.GAME_MODE.Super)
		{
			Common.iSuperSenceTime 	= Common.SUPER_SENCE_TIME;
		}
		else
		{
			Common.iSuperSenceTime 	= Common.TIME_0;
		}
		
	}
	
	/// <summary>
	/// Runs after every Awake, so iGun is set. On entry, a gun at full energy or a stored super gun
	/// count switches straight to the super gun.
	/// </summary>
	void Start()
	{
		if(Common.gameMode == Common.GAME_MODE.Super)
		{
			
		}
		
		ADBEvent.addAdView();
		iAdbTime = 0;
		
		NGUITools.SetActive(mShowPause,false);
		
		// 3500 is the same energy threshold CatchDragon uses, and it applies only while the gun is
		// NORMAL.
		if(Common.GetEnergy()>= 3500)
		{
			if(iGun.GetGunType() == Gun.GUN_TYPE.NORMAL)
			{
				EnergyFull();
			}
		}
		
		if(Common.iSuperGunNum>0)
		{
			PlayerAudio(AUDIOS.energy_full);
			iGun.ChangeGun(Gun.GUN_TYPE.SUPER);
		}
		
		if(Common.gameMode == Common.GAME_MODE.Super)
		{
			GetGun().ChangeLevel(-1);
		}
	}
	
	public void PlayAudioBg()
	{
		iAudioSourceBg.Play();
	}
	
	public void StopAudioBg()
	{
		iAudioSourceBg.Stop();
	}
	
	/// <summary>
	/// Pools are preloaded with 5 instances per dragon kind, 3 per bullet kind and 10 per money
	/// kind. The ArrayList sizes are only initial capacities and grow as needed.
	/// </summary>
	private void LoadRes()
	{
		GameObject gamePoolObj = new GameObject();
		gamePool = gamePoolObj.AddComponent<GamePool>();
		//---------------DragonPool---------------
		int[] numKind = new int[iDragonPrbs.Length];
		for(int i=0;i<numKind.Length;i++)
		{
			numKind[i] = 5;	
		}
		
		gamePool.LoadDragon(iDragonPrbs,numKind);
		
		iDragonList = new ArrayList(50);
		
		// mGardenBtn is the public field declared further down; it is set in the inspector, so it
		// is ready in Awake.
		gamePool.LoadGardenIcon(mGardenBtn);
		
		//---------------BullectPool---------------
		numKind = new int[iBulletPrbs.Length];
		for(int i=0;i<numKind.Length;i++)
		{
			numKind[i] = 3;	
		}
		gamePool.LoadBullet(iBulletPrbs,numKind);
		
		iBulletList = new ArrayList(10);

	
		//---------------MoneyPool---------------
		numKind = new int[iMoneyPrbs.Length];
		for(int i=0;i<numKind.Length;i++)
		{
			numKind[i] = 10;	
		}
		gamePool.LoadMoney(iMoneyPrbs,numKind);
		
		iMoneyList = new ArrayList(10);
		
		#region 背景
		
		// The current ground prefab is instantiated at the origin, turned 180 degrees about Y.
		Quaternion rot = Quaternion.Euler(new Vector3(0,-180,0));
		mBackground 	= Instantiate(mGrounds[Common.iCurGroundIndex],new Vector3(0,0,0),rot) as GameObject;
		
		#endregion
	}
	
	
	private float iAdbTime;
	private void UpdateAdbEvent()
	{
		iAdbTime +=Time.deltaTime;
		if(iAdbTime >= 0.5f)
		{
			iAdbTime = 0;
		}
		
	}

	
	/// <summary>
	/// Subtracts each frame's scaled time from the TimeSpan. At or below zero it saves Common,
	/// restores timeScale and loads mainMenu. It is called only in RUN, CLEAR_GROUND, QUEUE and
	/// SLOT_MACHINE, so the clock stops during a ground switch, in the garden and in menus.
	/// </summary>
	private void UpdateSuperTime()
	{
		if(Common.gameMode == Common.GAME_MODE.Super)
		{
			
			Common.iSuperSenceTime = Common.iSuperSenceTime.Subtract(System.TimeSpan.FromSeconds(Time.deltaTime));
			if(Common.iSuperSenceTime <= Common.TIME_0)
			{
				Common.SaveCommon();
				Time.timeScale = 1;
				Common.LoadLevel("mainMenu");
				return ;
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// The state-specific branch runs first. The tail runs in every state: help input, sweeping
	/// deleted dragons and bullets, the money gift, the level timer (except in the slot machine)
	/// and level-up explosions. When paused, deltaTime is 0, so the timers hold but the sweeps
	/// still run.
	/// </summary>
	void Update () {
		if(iGameState == GameControl.GAME_STATE.RUN)
		{
			AddDragonLogic();
			SwitchGroundTime();
			CulHelp();
			UpdateAdbEvent();
			UpdateSuperTime();
		}
		else if(iGameState == GameControl.GAME_STATE.CLEAR_GROUND)
		{
			UpdateClearGround();
			UpdateSuperTime();
		}
		else if(iGameState == GameControl.GAME_STATE.SWITCH_GROUND)
		{
			UpdateSwitchGroud();
		}
		else if(iGameState == GameControl.GAME_STATE.QUEUE)
		{
			
			UpdateDragonQueue();
			CulHelp();
			UpdateAdbEvent();
			UpdateSuperTime();
		}else if(iGameState == GameControl.GAME_STATE.GARDEN)
		{
			UpdateGroundDragon();
		}else if(iGameState == GameControl.GAME_STATE.SLOT_MACHINE)
		{
			UpdateSuperTime();
		}
		// Help input is polled in any state because ToHelp can be reached from RUN, QUEUE,
		// CLEAR_GROUND and menu states alike.
		if(isHaveHelp)
		{
			UpdateHelp();
		}
		
		
		UpdateDragon();
		UpdateBullet();
		UpdateRewardMoney();
		if(iGameState != GameControl.GAME_STATE.SLOT_MACHINE)
		{
			UpdateGameTime();
		}
		UpdateLevelUP();
	}

	#region 子弹逻辑
	/// <summary>
	/// aType selects the bullet pool kind. ReStart resets a recycled instance, and the bullet is
	/// tracked until its NeedDel makes UpdateBullet return it.
	/// </summary>
	public Bullet AddBullet(int aType, Vector3 aPosiont, Quaternion aQuaternion)
	{
		GameObject bullet = gamePool.SpawnmyBullet(aType, aPosiont, aQuaternion);
		Bullet aBullet  = bullet.GetComponent<Bullet>();
		aBullet.ReStart();
		iBulletList.Add(aBullet);
		return aBullet;
	}
	
	private void RemoveBullet(Bullet aBullet)
	{
		// The type returned by GetBulletType must match the index used at spawn, or the object
		// goes back to the wrong pool.
		gamePool.UnspawnmyBullet((int)aBullet.GetBulletType(),aBullet.gameObject);
		iBulletList.Remove(aBullet);
	}
	
	
	private void UpdateBullet()
	{
		// Walks backward so removing element i does not shift an unvisited element into its slot.
		for (int i = iBulletList.Count - 1; i >= 0; --i )
		{
			Bullet bullet = (Bullet)iBulletList[i];
			if( bullet .NeedDel() )
			{
				RemoveBullet(bullet);
			}
		}
	}
	#endregion
	
	#region 爆炸逻辑
	/// <summary>
	/// The prefab is chosen by level (UpdateLevelUP passes 7). Explosions are instantiated fresh,
	/// not pooled, and are not tracked in any list.
	/// </summary>
	public Explosion AddExplosion(Explosion.EXPLOSION_TYPE aType,int level,Vector3 aPosiont,Quaternion aQuaternion)
	{
		GameObject explosion= (GameObject)Instantiate(iExplosionPrbs[level] ,aPosiont ,aQuaternion);
		Explosion aExplosion  = explosion.GetComponent<Explosion>();
		aExplosion.ReStart();
		return aExplosion;		
	}
	#endregion
	
	#region 龙逻辑
	/// <summary>
	/// Spawns a pooled dragon, resets it and registers it for sweeping. A random animation start in
	/// 0 to 1 keeps members of the same team out of step.
	/// </summary>
	private Dragon AddDragon(Dragon.DRAGON_TYPE aType, Vector3 aPosiont, Quaternion aQuaternion)
	{
		GameObject dragon = gamePool.SpawnmyDragon((int)aType,aPosiont,aQuaternion);
		Dragon aDragon  = dragon.GetComponent<Dragon>();
		aDragon.ReStart();
		
		iDragonList.Add(aDragon);
		aDragon.SetAnimationStartTime(Random.Range(0f,1f));
		return aDragon;		
	}
	
	
	public GameObject GetNewGardenIcon(int type,Dragon pDragon)
	{
		// The icon is placed at the dragon's position plus its mIconPostion offset, tilted -5
		// degrees on X and turned 180 on Y.
		Vector3 pos = pDragon.gameObject.transform.position+pDragon.mIconPostion;
		Quaternion rot = Quaternion.Euler(new Vector3(-5,-180,0));
		return gamePool.SpawnGardenIcon(type, pos, rot);
	}
	
	public void RemoveGardenIcon(int type,GameObject icon)
	{
		gamePool.UnspawnGardenIcon(type,icon);
	}
	
	private void RemoveDragon(Dragon aDragon)
	{
        gamePool.UnspawnmyDragon((int)aDragon.GetDragonType(),aDragon.gameObject);
		iDragonList.Remove(aDragon);
	}
	private void UpdateDragon()
	{
		for (int i = iDragonList.Count - 1; i >= 0; --i )
		{
			Dragon dragon = (Dragon)iDragonList[i];
			if( dragon .NeedDel() )
			{
				RemoveDragon(dragon);
			}
		}
	}
	/// <summary>
	/// Counts live dragons of one type; Super mode uses it to cap each type at 3.
	/// </summary>
	private int GetCurDragonTypeNum(Dragon.DRAGON_TYPE type)
	{
		int num = 0;
	
		for (int i = iDragonList.Count - 1; i >= 0; --i )
		{
			Dragon dragon = (Dragon)iDragonList[i];
			if( dragon .GetDragonType() == type )
			{
				num ++;
			}
		}
		return num;
	}
	
	/// <summary>
	/// One spawn attempt every 2 s, 1.5 s with double money, or 3 s in Super mode. Each attempt
	/// picks a type by weight, a team size, an entry side and a target, then calls AddDragonTeam.
	/// </summary>
	private void AddDragonLogic()
	{
		iDragonRefreshTime += Time.deltaTime;
		
		float timeTmp = 2f;
		if(Common.gameMode == Common.GAME_MODE.General)
		{
			if(Common.mDoubleMoeny == true)
			{
				timeTmp = 1.5f;
			}
		}
		else
		{
			timeTmp = 3f;
		}
		if(iDragonRefreshTime>timeTmp)
		{
			iDragonRefreshTime = 0;
			
			float num = 0;
			int ran = 0;
			// General mode draws from types 0 to 10, or 0 to 13 with double money; Super mode
			// draws from 15 to 19. The end of the range is exclusive.
			int rangeBegin = 0;int rangeEnd = 11;
			if(Common.gameMode == Common.GAME_MODE.General)
			{
				rangeBegin = 0;
				if(Common.mDoubleMoeny == true)
				{
					rangeEnd = 14;
				}
				else
				{
					rangeEnd = 11;
				}
			}
			else
			{
				rangeBegin = 15;
				rangeEnd = 20;
			}
			float appearPreDragonSum = 0;
			for (int i = rangeBegin; i <rangeEnd ; ++i)
			{
				appearPreDragonSum += Common.DRAGON_APPEAR_PRE[i];
			}
			
			
			// This is a weighted pick. For example, with weights 1, 2 and 3 (sum 6) and k = 2.5:
			// the interval [0,1] misses, num becomes 1, then [1,3] contains 2.5, so the second
			// type is chosen.
			float k = Random.Range(0f,appearPreDragonSum);
			for (int i = rangeBegin; i < rangeEnd; ++i )
			{
				if(k>=num && k<=num+Common.DRAGON_APPEAR_PRE[i])
				{
					ran = i;
					break;
				}
				num += Common.DRAGON_APPEAR_PRE[i];
			}
			if(Common.gameMode==Common.GAME_MODE.General)
			{
			}
			else
			{
				// In Super mode, a fourth dragon of a type is refused. The timer is set to 2, so
				// against the 3 s period the next attempt comes 1 s later.
				if(GetCurDragonTypeNum((Dragon.DRAGON_TYPE)ran)>=3)
				{
					iDragonRefreshTime = 2f;
					return;
				}
			}
			
			
			// The integer Random.Range excludes its maximum, so the +1 makes DRAGON_APPEAR_NUM2 a
			// possible team size.
			int ranNum = UnityEngine.Random.Range(Common.DRAGON_APPEAR_NUM1[ran],Common.DRAGON_APPEAR_NUM2[ran]+1);
			
			
			Vector3 ranPosOrg = new Vector3(0,0,0);
			// Each of sides 1 to 4 is chosen with equal chance.
			float dirRan1 = Random.Range(0f,4f);
			if(dirRan1<1)
			{
				ranPosOrg = GetSideRandomPos(1);
			}else if(dirRan1<2)
			{
				ranPosOrg = GetSideRandomPos(2);
			}else if(dirRan1<3)
			{
				ranPosOrg = GetSideRandomPos(3);
			}else if(dirRan1<4)
			{
				ranPosOrg = GetSideRandomPos(4);
			}
			float dirRan;
			Vector3 ranPosAim = new Vector3(0,0,0);
			
			if(Common.gameMode == Common.GAME_MODE.Super)
			{
				// Integer Random.Range gives x in -20..19 and z in -20..4, a point near the middle
				// of the field.
				ranPosAim.x = Random.Range(-20,20);
				ranPosAim.z = Random.Range(-20,5); 
			}
			else
			{
				// Outside Super mode, the target depends on the quadrant of the origin, with two
				// candidate sides each at even odds.
				if(ranPosOrg.x>0 && ranPosOrg.z>0)
				{
					dirRan = Random.Range(0f,2f);
					if(dirRan<1)
					{
						ranPosAim = GetSideRandomPos(1);
					}else 
					{
						ranPosAim = GetSideRandomPos(3);
					}
				}else if(ranPosOrg.x<0 && ranPosOrg.z>0)
				{
					dirRan = Random.Range(0f,2f);
					if(dirRan<1)
					{
						ranPosAim = GetSideRandomPos(1);
					}else
					{
						ranPosAim = GetSideRandomPos(4);
					}
				}else if(ranPosOrg.x<0 && ranPosOrg.z<0)
				{
					dirRan = Random.Range(0f,2f);
					if(dirRan<1)
					{
						ranPosAim = GetSideRandomPos(2);
					}else
					{
						ranPosAim = GetSideRandomPos(6);
					}
				}else if(ranPosOrg.x>0 && ranPosOrg.z<0)
				{
					dirRan = Random.Range(0f,2f);
					if(dirRan<1)
					{
						ranPosAim = GetSideRandomPos(2);
					}else
					{
						ranPosAim = GetSideRandomPos(5);
					}
				}
				
				// Types 10 and 11 override the path and cross horizontally between the narrow left
				// and right strips, sides 5 and 6.
				if(ran>9 && ran<12)
				{
					dirRan = Random.Range(0f,2f);
					if(dirRan<1)
					{
						ranPosOrg = GetSideRandomPos(5);
						ranPosAim = GetSideRandomPos(6);
					}else
					{
						ranPosOrg = GetSideRandomPos(6);
						ranPosAim = GetSideRandomPos(5);
					}
				}
			}
			
			
			AddDragonTeam(ran,ranPosOrg,ranPosAim,ranNum);
			
		}
		
	}
	/// <summary>
	/// Maps a side code to a random point. 1: x in ±30..55, z -50..-40. 2: x -55..55, z 20..30. 3:
	/// left strip x -55..-45, z -40..40. 4: right strip x 45..55. 5 and 6: the same left and right
	/// strips but with z limited to -10..10. Any other code returns the origin.
	/// </summary>
	private Vector3 GetSideRandomPos(int type)
	{
		Vector3 ranPos = new Vector3(0,0,0);
		if(type ==1)
		{
			float dirRan = Random.Range(0f,2f);
			if(dirRan < 1)
			{
				ranPos.x = Random.Range(-55f, -30f); 
			}else
			{
				ranPos.x = Random.Range(30f,55f);
			}
			ranPos.z = Random.Range(-50f, -40f);
		}else if(type ==2)
		{
			ranPos.x = Random.Range(-55f, 55f); 
			ranPos.z = Random.Range(20f,30f);
		}else if(type ==3)
		{
			ranPos.x = Random.Range(-55f, -45f);
			ranPos.z = Random.Range(-40f,40f); 
		}else if(type ==4)
		{
			ranPos.x = Random.Range(45f, 55f); 
			ranPos.z = Random.Range(-40f,40f);
		}else if(type ==5)
		{
			
			ranPos.x = Random.Range(-55f, -45f); 
			ranPos.z = Random.Range(-10f,10f);
		}else if(type ==6)
		{
			ranPos.x = Random.Range(45f, 55f); 
			ranPos.z = Random.Range(-10f,10f);
		}
		
		return ranPos;
	}
	
	/// <summary>
	/// All members spawn at org facing aim, then are shifted by deviation (3 units) into a
	/// formation. Translate works in local space by default, so offsets follow each dragon's
	/// heading. A team of 1, or more than 7, stays stacked on one point.
	/// </summary>
	private void AddDragonTeam(int type,Vector3 org,Vector3 aim,int num)
	{
		float deviation = 3;
		
		Dragon[] dragonTeam = new Dragon[num];
		for (int i = 0; i < num; ++i )
		{
			dragonTeam[i] = AddDragon((Dragon.DRAGON_TYPE)type,
				org,
				Quaternion.Euler(new Vector3(0,0,0))
				);
			dragonTeam[i].transform.LookAt(aim);
		}
		
		if(num == 1)
		{
			
		}else if(num == 2)
		{
			
			dragonTeam[0].transform.Translate(deviation, 0, 0);
			
			dragonTeam[1].transform.Translate(-deviation, 0, 0);
			
		}else if(num == 3)
		{
			
			dragonTeam[0].transform.Translate(0, 0, deviation);
			
			dragonTeam[1].transform.Translate(deviation, 0, 0);
			
			dragonTeam[2].transform.Translate(-deviation, 0, 0);
			
		}else if(num == 4)
		{
			
			dragonTeam[0].transform.Translate(0, 0, deviation);
			
			dragonTeam[1].transform.Translate(deviation, 0, 0);
			
			dragonTeam[2].transform.Translate(-deviation, 0, 0);
			
			dragonTeam[3].transform.Translate(0, 0, -deviation);
			
		}else if(num == 5)
		{
			
			// For five dragons, member 0 stays at the centre and the other four form a cross
			// around it.
			dragonTeam[1].transform.Translate(deviation, 0, 0);
			
			dragonTeam[2].transform.Translate(-deviation, 0, 0);
			
			dragonTeam[3].transform.Translate(0, 0, -deviation);

            dragonTeam[4].transform.Translate(0, 0, deviation);
			
		}else if(num == 6)
		{
			
			dragonTeam[0].transform.Translate(deviation, 0, deviation);
			
			dragonTeam[1].transform.Translate(-deviation, 0, deviation);
			
			dragonTeam[2].transform.Translate(deviation, 0, 0);
			
			
			dragonTeam[3].transform.Translate(-deviation, 0, 0);
			
			
			dragonTeam[4].transform.Translate(deviation, 0, -deviation);
			
			dragonTeam[5].transform.Translate(-deviation, 0, -deviation);
			
		}else if(num == 7)
		{
			// Here member 0 is shifted 2 units right, not by deviation, and the other six form two
			// side columns.
			dragonTeam[0].transform.Translate(2f, 0, 0);
			
			dragonTeam[1].transform.Translate(deviation, 0, deviation);
			
			dragonTeam[2].transform.Translate(-deviation, 0, deviation);
			
			
			dragonTeam[3].transform.Translate(deviation, 0, 0);
			
			dragonTeam[4].transform.Translate(-deviation, 0, 0);
			
			dragonTeam[5].transform.Translate(deviation, 0, -deviation);
			
			dragonTeam[6].transform.Translate(-deviation, 0, -deviation);
			
		}

	}
	
	private void AddMoneyOnDragon(Dragon dragon)
	{
		
		// On ground 2, values of 10 or more get a 10% integer bonus: 30 becomes 33. The sound is
		// chosen after the bonus. Values below 40, exactly 40, 50 or 60, and 100 or more each have
		// a clip; any other value plays no coin sound.
		int money = dragon.GetMoney();
		if(Common.iCurGroundIndex == 2 && money>= 10)
		{
			money += money/10;
		}
		
		
		if(money < 40)
		{
			PlayerAudio(AUDIOS.coin_normal);
		}else if(money == 40)
		{
			PlayerAudio(AUDIOS.coin_40);
		}else if(money == 50)
		{
			PlayerAudio(AUDIOS.coin_50);
		}else if(money == 60)
		{
			PlayerAudio(AUDIOS.coin_50);
		}else if(money >= 100)
		{
			PlayerAudio(AUDIOS.coin_100);
		}
		// Double money doubles the value after the sound is chosen; the shift by 1 multiplies by
		// 2, so 33 becomes 66.
		if(Common.mDoubleMoeny)
		{
			money <<= 1;
		}
		// Screen y counts from the bottom while the GUI counts from the top, hence Screen.height -
		// pos.y.
		Vector3 pos = Camera.main.WorldToScreenPoint(dragon.transform.position);
		iGameGUI.DrawMoney(money,(int)pos.x,(int)(Screen.height - pos.y));
		Money aMoney = AddMoney(Money.MONEY_TYPE.NORMAL,dragon.transform.position,Quaternion.Euler(new Vector3(0,0,0)));
		aMoney.SetMoney(money);
	}

	//分数金钱
	private void AddMoney(int money,Vector3 pos)
	{
		// This overload credits Common directly instead of dropping a pickup, and picks the sound
		// by ranges: below 40, 40 to 49, 50 to 99, then 100 or more. pos is taken as a screen
		// point.
		if(money < 40)
		{
			PlayerAudio(AUDIOS.coin_normal);
		}else if(money < 50)
		{
			PlayerAudio(AUDIOS.coin_40);
		}else if(money < 60)
		{
			PlayerAudio(AUDIOS.coin_50);
		}else if(money < 100)
		{
			PlayerAudio(AUDIOS.coin_50);
		}else
		{
			PlayerAudio(AUDIOS.coin_100);
		}
		
		iGameGUI.DrawMoney(money,(int)pos.x,(int)(Screen.height - pos.y));
		Common.AddMoney(money);
	}
	
	/// <summary>
	/// Adds energy (plus 1 extra on ground 1) and switches to the super gun at 3500. It flags the
	/// dragon for the next sweep, drops its money, may award an egg, and updates catch statistics.
	/// </summary>
	public void CatchDragon(Dragon dragon)
	{
		Common.AddEnergy(dragon.GetEnergy());
		//泥鳅一有能量
		if(Common.iCurGroundIndex == 1)
		{
			Common.AddEnergy(1);
		}
		
		if(iGun.GetGunType()==Gun.GUN_TYPE.NORMAL && Common.GetEnergy()>= 3500)
		{
			EnergyFull();
		}
		dragon.SetNeedDel(true);
		AddMoneyOnDragon(dragon);
		
		if(dragon.GetDragonType() == Dragon.DRAGON_TYPE.BA_WANG_LONG || dragon.GetDragonType() == Dragon.DRAGON_TYPE.KONG_ZHUA_LONG)
		{
			// Integer range 0..99, so the check below succeeds 50 times in 100.
			int ran = Random.Range(0,100);
			if(ran < 50)
			{
				AddGroundEgg();
			}
		}
		
		Common.iCatchDeagonsNum[(int)dragon.GetDragonType()]++;
		Common.iCatchDeagonsTotalNum++;
		// A new total record marks the total-catch leaderboard entry for sending.
		if(Common.iCatchDeagonsTotalNum>Common.iCatchDeagonsTotalNumRecord)
		{
            Common.iCatchDeagonsTotalNumRecord = Common.iCatchDeagonsTotalNum;
            Common.iNeedSendScores[(int)CenterData.BoardType.CatchDragonNumTotal] = true;
		}
	}
	public Gun GetGun()
	{
		return iGun;
	}
	
	public int GetBulletListCount()
	{
		return iBulletList.Count;
	}
   #endregion
   
   #region 金钱
   /// <summary>
   /// Unlike dragons and bullets, money is not swept in Update; a pickup leaves iMoneyList only
   /// through RemoveMoney.
   /// </summary>
   private Money AddMoney(Money.MONEY_TYPE aType,Vector3 aPosiont,Quaternion aQuaternion)
	{
		GameObject money = gamePool.SpawnmyMoney((int)aType, aPosiont, aQuaternion);
		Money aMoney = money.GetComponent<Money>();
		aMoney.ReStart();
		iMoneyList.Add(aMoney);
		return aMoney;		
	}
	
	public void RemoveMoney(Money aMoney)
	{
		gamePool.UnspawnmyMoney((int)aMoney.GetMoneyType(),aMoney.gameObject);
		iMoneyList.Remove(aMoney);
	}
	
	private void UpdateRewardMoney()
	{
		// The gift runs only while the balance is under 200: every 30 s it adds 5. At 200 or more
		// the countdown holds its value rather than resetting.
		if(Common.GetMoney()<200)
		{
			iRewardMoneyTime -= Time.deltaTime;
			if(iRewardMoneyTime<=0)
			{
				iRewardMoneyTime = 30;
				Common.AddMoney(5);
			}
		}
	}
	
	public float GetRewardMoneyTime()
	{
		return iRewardMoneyTime;
	}
	
	public void NoMoney()
	{
		iGameGUI.NoMoney();
		PlayerAudio(AUDIOS.no_money);
	}
	
	#endregion
	
	#region 游戏等级
	private void UpdateGameTime()
	{
		// The level stops rising at 100. On level up the timer resets to 0, and any overshoot past
		// the required time is dropped.
		if(Common.GetGameLevel()<100)
		{
			Common.AddGameLevelTime(Time.deltaTime);
			if(Common.GetGameLevelTime()>=Common.GetCurGameLevelUPNeedTime())
			{
				Common.SetGameLevelTime(0);
				GameLevelUP();
			}
		}
	}
	private void GameLevelUP()
	{
		Common.SetGameLevel(Common.GetGameLevel()+1);
		// Integer Random.Range gives 10 to 24 explosions.
		iLevelUPExplosionNum = Random.Range(10,25);
		iGameGUI.LevelUP();
		PlayerAudio(AUDIOS.level_up);

		ShowOpenUrl4LevelUp();

	}

	private void ShowOpenUrl4LevelUp()
	{
	}
	
	/// <summary>
	/// Fires at most one explosion per frame, once 0.1 s has gathered, at a random screen point
	/// projected through Gun.GetFireAim. For example, 15 explosions take about 1.5 s.
	/// </summary>
	private void UpdateLevelUP()
	{
		if(iLevelUPExplosionNum>0)
		{
			iLevelUPExplosionTime+=Time.deltaTime;
			if(iLevelUPExplosionTime>=0.1f)
			{
				iLevelUPExplosionTime = 0;
				
				int ranX = Random.Range(0,Screen.width);
				int ranY = Random.Range(0,Screen.height);
				
				Vector3 aim = Gun.GetFireAim(Camera.main.ScreenPointToRay(new Vector3(ranX,ranY)));
				
				Explosion aExplosion = AddExplosion(Explosion.EXPLOSION_TYPE.NORMAL,7,aim,transform.rotation);
				aExplosion.SetHitRate(Common.GetLevelHitRate(6));
				aExplosion.SetLevel(6);
				PlayerAudio(AUDIOS.gun_hit);
				iLevelUPExplosionNum--;
			}
		}
	}
	#endregion

	#region 超级炮
	/// <summary>
	/// Switches to the super gun and shows the super gun help the first time only; ToHelp marks it
	/// finished.
	/// </summary>
	private void EnergyFull()
	{
		PlayerAudio(AUDIOS.energy_full);
		iGun.ChangeGun(Gun.GUN_TYPE.SUPER);	
		
		if(!Common.iHelpFin[(int)help_desc.HelpType.SUPER_GUN])
		{
			ToHelp((int)help_desc.HelpType.SUPER_GUN);
		}

	}
   #endregion
   
   #region 音效
	/// <summary>
	/// Does nothing when effects are off. bg and light_ready loop and keep their source busy until
	/// stopped. If every source is playing, the sound is dropped.
	/// </summary>
	public void PlayerAudio(AUDIOS type)
	{
		if(Common.iMusicEffectOpen)
		{
			AudioSource aAudioSource = GetNoPlayerAudio(); 
			if(aAudioSource)
			{
				aAudioSource.Stop();

				if(type == AUDIOS.bg || type == AUDIOS.light_ready)
				{
					aAudioSource.loop = true;
				}else
				{
					aAudioSource.loop = false;
				}
				
				aAudioSource.clip = iAudio[(int)type];
				aAudioSource.Play();
			}else
			{
			}
		}
	}
	

	/// <summary>
	/// Returns the first idle source, or null when all are busy.
	/// </summary>
	private AudioSource GetNoPlayerAudio()
	{
		for(int i=0; i<iAudioSource.Length; i++)
		{
			if(!iAudioSource[i].isPlaying)
			{
				return iAudioSource[i];
			}
		}
		return null;
	}

	#endregion

	#region 切换战斗场景
	private void SwitchGroundTime()
	{
		iSwitchGroundTime +=Time.deltaTime;
		// After 300 s in RUN the scene changes. Remaining dragons speed up fivefold to clear out,
		// with at most 8 s of waiting before the next ground slides in.
		if(iSwitchGroundTime>= 300f)
		{
			iSwitchGroundTime = 0;
			ClearGround();
		}
	}
	private void ClearGround()
	{
		iGameState = GameControl.GAME_STATE.CLEAR_GROUND;
		// Starts the 8 s limit; ToDragonQueue later resets the same field to 0 for row timing.
		iDragonQueueTime=8f;
		
		for (int i = iDragonList.Count - 1; i >= 0; --i )
		{
			Dragon dragon = (Dragon)iDragonList[i];
			// Unity's bool conversion also skips destroyed objects that are still listed.
			if(dragon)
				dragon.SetCurSpeed(dragon.GetCurSpeed()*5);
		}	
		
	}
	private void UpdateClearGround()
	{
		// The clear-out ends in SwitchGround, called once: when every dragon has gone, or when
		// the 8 s run out.
		if(iDragonList.Count<1)
		{
			SwitchGround();
			return;
		}
		iDragonQueueTime-=Time.deltaTime;
		if(iDragonQueueTime<0)
		{
			SwitchGround();
		}
	}
	private void SwitchGround()
    {
        // Next ground in the cycle 0, 1, 2, 3, 0.
        iSwitchGroundIndex = Common.iCurGroundIndex + 1;

        if(iSwitchGroundIndex == 4)
        {
            iSwitchGroundIndex = 0;
        }
		
		iGameState = GameControl.GAME_STATE.SWITCH_GROUND;

		// The incoming ground is raised 0.2 on y; UpdateSwitchGroud lowers it by the same 0.2 when
		// it lands.
		mGrounds[iSwitchGroundIndex].transform.position = new Vector3(mGrounds[iSwitchGroundIndex].transform.position.x,
													mGrounds[iSwitchGroundIndex].transform.position.y+0.2f,
													mGrounds[iSwitchGroundIndex].transform.position.z);
	}
	
	private void UpdateSwitchGroud()
	{
		
		// Both grounds slide toward -x at 200 units per second, so about 3.3 units per frame at 60
		// fps.
		float x1 = mGrounds[iSwitchGroundIndex].transform.position.x-200*Time.deltaTime;
		float x2 = mGrounds[Common.iCurGroundIndex].transform.position.x-200*Time.deltaTime;
		float y = mGrounds[iSwitchGroundIndex].transform.position.y;
		mGrounds[iSwitchGroundIndex].transform.position = new Vector3(x1,
			y,
			mGrounds[iSwitchGroundIndex].transform.position.z);
		
		mGrounds[Common.iCurGroundIndex].transform.position = new Vector3(x2,
			mGrounds[Common.iCurGroundIndex].transform.position.y,
			mGrounds[Common.iCurGroundIndex].transform.position.z);

		
		// Once the incoming ground reaches x = 0 it is snapped there, the old ground is parked at
		// x = 99.1, the index is committed and the queue phase starts.
		if(x1<=0)
		{
			x1 = 0;
			y-=0.2f;
			x2 = 99.1f;
			
			mGrounds[iSwitchGroundIndex].transform.position = new Vector3(x1,
				y,
				mGrounds[iSwitchGroundIndex].transform.position.z);
			
			mGrounds[Common.iCurGroundIndex].transform.position = new Vector3(x2,
				mGrounds[Common.iCurGroundIndex].transform.position.y,
				mGrounds[Common.iCurGroundIndex].transform.position.z);

			
			Common.iCurGroundIndex = iSwitchGroundIndex;
			
			ToDragonQueue();
		}
	}

	#endregion

	#region 龙队列
	
	private void ToDragonQueue()
	{
		// General mode picks one of layouts 0 to 4, since the integer maximum is exclusive; Super
		// mode always uses layout 5.
		int ran = UnityEngine.Random.Range(0,5);
		if(Common.gameMode == Common.GAME_MODE.General)
		{
		}else
		{
			ran = 5;
		}
		
		iDragonQueue = Common.GetDragonQueue(ran);
		iDragonQueueTime=0;
		iDragonQueueIndex=0;
		iGameState = GameControl.GAME_STATE.QUEUE;
	}
	
	/// <summary>
	/// Every 3 s, releases the next row across the field. Each member's z is -15 plus its slot
	/// offset from GetDragonQueuePos(rowLength - 1).
	/// </summary>
	private void UpdateDragonQueue()
	{
		iDragonQueueTime+=Time.deltaTime;
		if(iDragonQueueTime>3f)
		{
			iDragonQueueTime=0;
			if(iDragonQueueIndex<iDragonQueue.Count)
			{
				int[] queueItem = (int[])iDragonQueue[iDragonQueueIndex];
				if(queueItem.Length>0)
				{
					float[] queuePos = Common.GetDragonQueuePos(queueItem.Length-1) ;
					float orgX=0;
					float aimZ=0;
					if(isLeft)
					{
						orgX = -50;
						aimZ = 90;
					}else
					{
						orgX = 50;
						aimZ = -90;
					}
					for (int i = 0; i < queueItem.Length; i++)
					{
						Dragon dragon = AddDragon((Dragon.DRAGON_TYPE)queueItem[i], new Vector3(orgX,0,-15+queuePos[i]), 
						                          Quaternion.Euler(new Vector3(0,aimZ,0)));
						// Queue dragons move at a fixed speed of 5 and cannot run away, so each
						// row crosses the whole field.
						dragon.SetCurSpeed(5f);
                        dragon.SetCanRunAway(false);
					}
				}
				iDragonQueueIndex++;
			}
			
			
			// The check ignores how many rows remain, so any tick with an empty field ends the
			// pass. The first empty tick restarts the rows from the left, and the second returns
			// to RUN.
			if(iDragonList.Count<1)
			{
				if(!isLeft)
				{
					iDragonQueueIndex=0;
					isLeft = true;
				}else
				{
					iGameState = GameControl.GAME_STATE.RUN;
					isLeft = false;
				}
			}
		}
		
	}
	#endregion
	#region 当前游戏状态
	/// <summary>
	/// Calling it again while paused does nothing, so iGameStateTmp keeps the state from before the
	/// first pause.
	/// </summary>
	public void Pause()
	{
		if( iGameState != GameControl.GAME_STATE.PAUSE)
		{
			Time.timeScale = 0;
			iGameStateTmp = iGameState;
			iGameState = GameControl.GAME_STATE.PAUSE;
			Common.SaveCommon();
			if(Common.iMusicOpen)
			{
				iAudioSourceBg.Pause();
			}
		}
	}
	
	public void continueGame()
	{
		Time.timeScale = 1;
		iGameState = iGameStateTmp;
		// Reloads the saved Common data written by Pause, ToShop or ToSlotMachine.
		Common.ReadCommon();
		
		if(Common.iMusicOpen)
		{
			iAudioSourceBg.Play();
		}
	}
	
	/// <summary>
	/// Forces RUN whatever state was saved and does not reload Common; GardenToMainGame uses it.
	/// </summary>
	public void continueNormalGame()
	{
		Time.timeScale = 1; 
		iGameState = GameControl.GAME_STATE.RUN;
		
		if(Common.iMusicOpen)
		{
			iAudioSourceBg.Play();
		}
	}
	
	private void continueGardenGame()
	{
		Time.timeScale = 1;
		iGameState = GameControl.GAME_STATE.GARDEN;
		if(Common.iMusicOpen)
		{
			iAudioSourceBg.Play();
		}
	}

    //暂停
    private void GameStatePause()
    {
        // These setters freeze time and change state without saving iGameStateTmp, so a later
        // continueGame returns to whatever state was last saved.
        Time.timeScale = 0;
        SetGameState(GameControl.GAME_STATE.PAUSE);
    }

    private void GameStateSet()
    {
        Time.timeScale = 0;
        SetGameState(GameControl.GAME_STATE.SET);

    }

    private void GameStateAbout()
    {
        Time.timeScale = 0;
        SetGameState(GameControl.GAME_STATE.ABOUT);
    }

    private void GameStateTeach()
    {
        Time.timeScale = 0;
        SetGameState(GameControl.GAME_STATE.TEACH);
    }
	
	public GameControl.GAME_STATE GetGameState()
	{
		return iGameState;
	}
	
	/// <summary>
	/// Only assigns the state; it does not touch timeScale or iGameStateTmp.
	/// </summary>
	public void SetGameState(GameControl.GAME_STATE s)
	{
		iGameState = s;
	}

	public bool GetIsNoFire()
	{
		return isNoFire;
	}

	public void SetIsNoFire(bool b)
	{
		isNoFire = b;
	}

	/// <summary>
	/// True only in RUN, CLEAR_GROUND, SWITCH_GROUND, QUEUE or the unnamed value 6, with no help
	/// showing and the GUI's isGetDragon false.
	/// </summary>
	public bool CanControl()
	{
		
		if(this.GetGameState() != GameControl.GAME_STATE.PAUSE &&
			this.GetGameState() != GameControl.GAME_STATE.TUJIAN &&
			!this.isHaveHelp &&
			this.GetGameState() != GameControl.GAME_STATE.SHOP &&
			this.GetGameState() != GameControl.GAME_STATE.GARDEN &&
			this.GetGameState() != GameControl.GAME_STATE.EXIT &&
			this.GetGameState() != GameControl.GAME_STATE.SET &&
			this.GetGameState() != GameControl.GAME_STATE.ABOUT &&
			this.GetGameState() != GameControl.GAME_STATE.TEACH &&
			this.GetGameState() != GameControl.GAME_STATE.SLOT_MACHINE &&
			!this.iGameGUI.isGetDragon )
		{
			return true;
		}
		return false;
	}
	
	#endregion
	
	#region 帮助
	private void ToHelp(int index)
	{
		
		// No help is shown in the garden or the slot machine; ToHelp itself does not look at
		// iHelpIndex, so any help type can be shown as long as the caller passes its index.
		if(iGameState!=GameControl.GAME_STATE.GARDEN && iGameState!=GameControl.GAME_STATE.SLOT_MACHINE)
		{
			// The step is marked finished before it is shown, so it never repeats. Time stops, and
			// UpdateHelp waits 100 frames before a release can close it.
			Common.iHelpFin[index] = true;
			isHaveHelp = true;
			iHelpDealyTime = 100;
			iHelpIndex = index;
			Time.timeScale = 0;
			Debug.Log("ToHelp: "+index);
			iGameGUI.ShowHelp(index);
		}
	}
	
	
	
	/// <summary>
	/// Advances the tutorial. The step in Common.iHelpIndex waits for its trigger: 5 s of play, a
	/// shot count (3, 10, 5, 10 or 5), or the named dragon near the centre. Nothing runs in Super
	/// mode or while a help is open.
	/// </summary>
	private void CulHelp()
	{
		if(isHaveHelp)
		{
			return;
		}
		if(Common.gameMode == Common.GAME_MODE.Super)
		{
			return;
		}
		
		if(Common.iHelpFin == null)
		{
			return;
		}
		if(!Common.iHelpFin[(int)help_desc.HelpType.FIRST_HELP] && Common.iHelpIndex == (int)help_desc.HelpType.FIRST_HELP)
		{
			// Counts scaled time, so it does not grow while paused.
			iHelpTime+=Time.deltaTime;
			
			if(iHelpTime>5f)
			{
				iHelpTime = 0;
				ToHelp((int)help_desc.HelpType.FIRST_HELP);
			}
		}
		if(!Common.iHelpFin[(int)help_desc.HelpType.THIRD_FIRE] && Common.iHelpIndex==(int)help_desc.HelpType.THIRD_FIRE && iFireNum>=3)
		{
			iFireNum = 0;
			ToHelp((int)help_desc.HelpType.THIRD_FIRE);
		}
		
		if(!Common.iHelpFin[(int)help_desc.HelpType.FIRTEEN_FIRE] && Common.iHelpIndex==(int)help_desc.HelpType.FIRTEEN_FIRE && iFireNum>=10)
		{
			iFireNum = 0;
			ToHelp((int)help_desc.HelpType.FIRTEEN_FIRE);
		}
		
		if(!Common.iHelpFin[(int)help_desc.HelpType.NINE_FIRE] && Common.iHelpIndex==(int)help_desc.HelpType.NINE_FIRE && iFireNum>=5)
		{
			iFireNum = 0;
			ToHelp((int)help_desc.HelpType.NINE_FIRE);
		}
		
		if(Common.iHelpIndex == (int)help_desc.HelpType.SUPER_GUN)
		{
			if(!Common.iHelpFin[(int)help_desc.HelpType.SUPER_GUN])
			{
				if(iFireNum>=10)
				{
					iFireNum = 0;
					ToHelp((int)help_desc.HelpType.SUPER_GUN);
				}
			}else
			{
				if(!isHaveHelp)
				{
					iHelpIndex++;
					Common.iHelpIndex = iHelpIndex;
				}
			}
		}
		
		if(!Common.iHelpFin[(int)help_desc.HelpType.BA_WANG_LONG_FIRE] 
		   && Common.iHelpIndex==(int)help_desc.HelpType.BA_WANG_LONG_FIRE 
		   && isHaveBaiWangLong())
		{
			iFireNum = 0;
			ToHelp((int)help_desc.HelpType.BA_WANG_LONG_FIRE);
		}
		
		// COURT, SELL_DRAGON and MACHINE form an else-if chain, so at most one of them is handled
		// per frame.
		if(Common.iHelpIndex == (int)help_desc.HelpType.COURT)
		{
			if(!Common.iHelpFin[(int)help_desc.HelpType.COURT])
			{
				if(iFireNum>=5)
				{
					iFireNum = 0;
					ToHelp((int)help_desc.HelpType.COURT);
				}
			}else
			{
				if(!isHaveHelp)
				{
					iHelpIndex++;
					Common.iHelpIndex = iHelpIndex;
				}
			}
		}else
		
		if(iHelpIndex==(int)help_desc.HelpType.SELL_DRAGON)
		{
			if(!Common.iHelpFin[(int)help_desc.HelpType.SELL_DRAGON])
			{
				if(iFireNum>=5)
				{
					iFireNum = 0;
					ToHelp((int)help_desc.HelpType.SELL_DRAGON);
				}
			}else
			{
				if(!isHaveHelp)
				{
					iHelpIndex++;
					Common.iHelpIndex = iHelpIndex;
				}
			}
		}else
		
		if(iHelpIndex==(int)help_desc.HelpType.MACHINE)
		{
			if(!Common.iHelpFin[(int)help_desc.HelpType.MACHINE])
			{
				if(iFireNum>=5)
				{
					iFireNum = 0;
					ToHelp((int)help_desc.HelpType.MACHINE);
				}
			}else
			{
				if(!isHaveHelp)
				{
					iHelpIndex++;
					Common.iHelpIndex = iHelpIndex;
				}
			}
		}
	}
	
	/// <summary>
	/// After the optional skipped frame and the 100-frame delay (about 1.7 s at 60 fps), a release
	/// closes the help: touch ended or canceled on iPhone and Android, mouse button up elsewhere.
	/// Pressing or holding does not close it.
	/// </summary>
	private void UpdateHelp()
	{
		
		if(isNoCon)
		{
			isNoCon = false;
			return ;
		}
		iHelpDealyTime --;
		if(iHelpDealyTime<=0)
		{
			iHelpDealyTime = 0;
		}
		if(iHelpDealyTime>0)
		{
			return ;
		}
		if( Common.Sys_RP == RuntimePlatform.IPhonePlayer || Common.Sys_RP == RuntimePlatform.Android )
		{
		if (Input.touchCount > 0)
		{
			Touch myTouch = Input.GetTouch(0);
			if ((myTouch.phase == TouchPhase.Began) || (myTouch.phase == TouchPhase.Stationary)) 
			{
			}
			else if ((myTouch.phase == TouchPhase.Ended) || (myTouch.phase == TouchPhase.Canceled)) 
			{
				HelpEnd();
			}
			else if (myTouch.phase == TouchPhase.Moved )
			{
				
			}
		}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
            {
			}
            else if(Input.GetMouseButtonUp(0))
            {
                HelpEnd();
            }
			else if(Input.GetMouseButton(0))
			{
				
			}
		}
		
	}

	//隐藏脚本信息
	public void HelpEnd()
	{
		Time.timeScale = 1;
		iGameGUI.HideHelp(iHelpIndex);
		// Only steps below COURT advance here; the later steps advance in CulHelp once they are
		// finished.
		if(iHelpIndex<(int)help_desc.HelpType.COURT)
		{
			iHelpIndex++;
			Common.iHelpIndex = iHelpIndex;
		}
		Common.SaveCommon();
		isHaveHelp = false;
		
		SetIsNoFire(true);
		
		if(iHelpIndex == (int)help_desc.HelpType.BA_WANG_LONG_FIRE)
		{
			Debug.Log("iHelpIndex" + iHelpIndex);
		
		}
		// Reaching the MACHINE step with SUPER_MACHINE unfinished makes UpdateHelp skip its next
		// frame.
		if(iHelpIndex == (int)help_desc.HelpType.MACHINE)
		{
			Debug.Log("iHelpIndex" + iHelpIndex);
			
			if(!Common.iHelpFin[(int)help_desc.HelpType.SUPER_MACHINE])
			{
				isNoCon = true;
			}
		}
	}

	#endregion
	
	#region 开炮频率
	/// <summary>
	/// Drives the shot-count triggers in CulHelp.
	/// </summary>
	public void AddFireNum()
	{
		iFireNum++;
	}
	#endregion
	
	//---------------------------玩家界面相关--------------------------
	#region 老虎机
	public void ToSlotMachine()
	{
		// Saves state and Common but leaves timeScale unchanged. If the mode's machine help is
		// unfinished, the next help frame is skipped.
		iGameStateTmp = iGameState;
		iGameState = GameControl.GAME_STATE.SLOT_MACHINE;
		Common.SaveCommon();
		
		if(Common.gameMode == Common.GAME_MODE.General)
		{	
			if(!Common.iHelpFin[(int)help_desc.HelpType.MACHINE])
			{
				isNoCon = true;
			}
		}else
		{
			if(!Common.iHelpFin[(int)help_desc.HelpType.SUPER_MACHINE])
			{
				isNoCon = true;
			}
		}
	}
	#endregion
	
	#region 龙院
	public GameObject[] mGardenBtn;
	/// <summary>
	/// Does nothing if already in the garden. Otherwise it moves the camera to the garden view
	/// (position 0,10,-61, turned 180 degrees, field of view 25) and hands control to
	/// Common.StartGarden.
	/// </summary>
	public void ToGarden()
	{
		if(iGameState == GameControl.GAME_STATE.GARDEN )
		{
			return;
		}
		
		iGameStateTmp = iGameState;
		iGameState = GameControl.GAME_STATE.GARDEN;
		
		iCamera.transform.position = new Vector3(0,10,-61);
		iCamera.transform.eulerAngles = new Vector3(5,180,0);
		Camera cameraTmp = iCamera.GetComponent<Camera>();
		NGUITools.SetActive(mGardenBack,true);
		cameraTmp.fieldOfView = 25;
		
		Common.StartGarden(mSelectStar,this);
		
		if(!Common.iHelpFin[(int)help_desc.HelpType.COURT])
		{
			isNoCon = true;
		}
	}
	
	/// <summary>
	/// Leaves only when no help is open and no sale is in progress. It returns to RUN, not to the
	/// saved state, and restores the battle camera (0,35,-50.1, pitch 45, field of view 40).
	/// </summary>
	public void GardenToMainGame()
	{
		if(iGameState != GameControl.GAME_STATE.GARDEN )
		{
			return;
		}
		if(!isHaveHelp && !isSellDragon)
		{
			Common.ExitGarden();
			continueNormalGame();
			SetIsNoFire(true);
			iCamera.transform.position = new Vector3(0,35,-50.1f);
			iCamera.transform.eulerAngles = new Vector3(45,0,0);
			Camera cameraTmp = iCamera.GetComponent<Camera>();
			cameraTmp.fieldOfView = 40;
			NGUITools.SetActive(mGardenBack,false);
		}
	}
	#endregion
	
	#region 商店
	
	/// <summary>
	/// Unlike Pause, the shop keeps time running; SHOP only limits Update to its shared tail.
	/// </summary>
	public void ToShop()
	{
		iGameStateTmp = iGameState;
		iGameState = GameControl.GAME_STATE.SHOP;
		Common.SaveCommon();
		Time.timeScale = 1;
	}
	#endregion
	
	//---------------------------广告相关--------------------------
	#region 广告
	public void ExitAdView()
	{
		Debug.Log("isAdView  :    "+ADBEvent.getAdView());
		ADBEvent.exitAdView();
	}

	#endregion
	
	//---------------------------龙院相关--------------------------
	#region 龙院
	public GameObject GetCamera()
	{
		return iCamera;
	}
	
	public void AddGroundEgg()
	{
		// Forwards -1 to Common.AddGroundEgg.
		Common.AddGroundEgg(-1);
	}
	
	/// <summary>
	/// Garden dragons are pooled but not added to iDragonList, so UpdateDragon never sweeps them;
	/// RemoveGroundDragon returns them. They appear at x -30..30, z -130..-70, with a random yaw.
	/// </summary>
	public Dragon AddGroundDragon(int type,int index)
	{
		GameObject dragon;
		
		float ranX = Random.Range(-30f,30f);
		float ranZ = Random.Range(-30f,30f);
		
		float ranRot = Random.Range(0f,360f);
		
		Vector3 pos = new Vector3(ranX,0,ranZ-100);
		
		
		Quaternion rot = Quaternion.Euler(new Vector3(0,ranRot,0));
		dragon = gamePool.SpawnmyDragon(type, pos, rot);
		Dragon aDragon  = dragon.GetComponent<Dragon>();
		aDragon.ReStart();
		aDragon.InitGroundDragon(index);
		return aDragon;
	}
	
	/// <summary>
	/// Handles garden taps only when no sale is in progress. A press in the bottom 80 * iScreenSize
	/// pixels is ignored; screen y counts from the bottom.
	/// </summary>
	private void UpdateGroundDragon()
	{
		
		if(isSellDragon == false)
		{
			if( Common.Sys_RP == RuntimePlatform.IPhonePlayer || Common.Sys_RP == RuntimePlatform.Android)
			{
				if (Input.touchCount > 0)
		{
			Touch myTouch = Input.GetTouch(0);
			if ((myTouch.phase == TouchPhase.Began) || (myTouch.phase == TouchPhase.Stationary)) 
			{
				if(Input.mousePosition.y>80f*Common.iScreenSize)
					{
						
						Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
						GetMoneyOnBtn(ray);
					}
			}   
		}
			}
			else
			{
				if (Input.GetMouseButtonDown(0))
				{
					if(Input.mousePosition.y>80f*Common.iScreenSize)
					{
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						GetMoneyOnBtn(ray);
					}
					
				}
	
			}
	
		}
	}

	public void RemoveGroundDragon(int type,GameObject tDragon)
	{
		gamePool.UnspawnmyDragon(type,tDragon);
	}
	
	public GameGUI GetGameGUI()
	{
		return iGameGUI;
	}
	
	private void GetMoneyOnBtn(Ray ray)
	{
		// Hits within 100 units are checked in the order returned. MoneyBtn collects and stops,
		// HungerBtn feeds and keeps scanning, and a collider whose parent is tagged Dragon selects
		// that dragon and stops.
		RaycastHit[] hits = Physics.RaycastAll(ray, 100);
		bool isHit = false;
		if(hits != null && hits.Length>0)
		{
			for (int i = 0; i < hits.Length; ++i )
			{
				if(hits[i].transform.gameObject.tag.Equals("MoneyBtn"))
				{
					GardenIconBtn gardenIconBtn = hits[i].transform.gameObject.GetComponent<GardenIconBtn>();
					int money = Common.AddGroundMoney(gardenIconBtn.GetIndex());
					Common.AddMoney(money);
					isHit = true;
					break;
				}else
				if(hits[i].transform.gameObject.tag.Equals("HungerBtn"))
				{
					GardenIconBtn gardenIconBtn = hits[i].transform.gameObject.GetComponent<GardenIconBtn>();
						int money = Common.FeedGroundDragon(gardenIconBtn.GetIndex());
						Common.SellMoney(money);
						isHit = true;
				}else
				
				if(hits[i].transform.parent != null && hits[i].transform.parent.gameObject.tag.Equals("Dragon"))
				{
					Dragon tDragon = hits[i].transform.parent.gameObject.GetComponent<Dragon>();
					Common.SelectGroundDragon(tDragon.GetIndex());
					isHit = true;
					break;
				}
			}
		}
		// A miss clears the selection with -1, and the GUI is told about the change in every case.
		if(!isHit)
		{
			Common.SelectGroundDragon(-1);
		}
		GetGameGUI().GardenSelectChanged();
	}
	
	public void SellDragon()
	{
		int money = Common.SellGroundDragon();
		Common.AddMoney(money);
	}
	
	public void TipsNoMoney()
	{
		iGameGUI.TipsNoMoney();
	}
	
	public GardenData GetGardenData()
	{
		return Common.GetGardenData();
	}
	
	private bool isHaveBaiWangLong()
	{
		// True when any dragon of that type is within x strictly between -22 and 22; CulHelp uses
		// it as a help trigger.
		for (int i = iDragonList.Count - 1; i >= 0; --i )
		{
			Dragon dragon = (Dragon)iDragonList[i];
			if( dragon .GetDragonType() == Dragon.DRAGON_TYPE.BA_WANG_LONG )
			{
				if(dragon.transform.position.x<22 && dragon.transform.position.x>-22)
				{
					return true;
				}
			}
		}
		return false;
	}
	#endregion
}
