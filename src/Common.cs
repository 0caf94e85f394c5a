using UnityEngine;
using System.Collections;

/// <summary>
/// The game's shared state and tables: money, energy, game level, catch counts, the tutorial,
/// achievements, the garden, saving with PlayerPrefs and scene loading.
/// </summary>
public static class Common
{
	public enum GAME_MODE
	{
		NORMAL,
		General,
		Super,
		parks,
	};

	// The game's data fits General mode: it spawns dragon types 0..10, or 0..13 with double
	// money. Nothing in the game changes it.
	public static GAME_MODE gameMode = GAME_MODE.General;

	#region 玩家数据
	private static int iMoney = 200;
	private static int iEnergy;
	private static int iGameLevel;
	private static float iGameLevelTime;

	public static int iSuperGunNum;
	public static int[] iCatchDeagonsNum = new int[14];			// one slot per Dragon.DRAGON_TYPE
	public static int iCatchDeagonsTotalNum;
	public static int iCatchDeagonsTotalNumRecord;
	public static bool[] iNeedSendScores = new bool[System.Enum.GetValues(typeof(CenterData.BoardType)).Length];

	public static int iHelpIndex = (int)help_desc.HelpType.FIRST_HELP;
	public static bool[] iHelpFin = new bool[11];				// one slot per HelpType index 0..10

	public static bool iMusicOpen = true;
	public static bool iMusicEffectOpen = true;

	public static int iCurGroundIndex;
	public static bool mDoubleMoeny;
	public static int iOffMoney;
	public static float iScreenSize = 1f;
	public static RuntimePlatform Sys_RP = Application.platform;
	public static string iNextScenes = "mainMenu";

	public static readonly System.TimeSpan TIME_0 = System.TimeSpan.Zero;
	public static readonly System.TimeSpan SUPER_SENCE_TIME = System.TimeSpan.FromMinutes(3);
	public static System.TimeSpan iSuperSenceTime = TIME_0;

	private static bool[] iAchievementFin = new bool[10];
	public static int[] iAchievementQueue = { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	public static bool isGetAchievement;
	private static int iHitDragonNum;

	private static GardenData iGardenData;
	#endregion

	#region 数据表
	// Per dragon type 0..13: bigger dragons appear less, come in smaller teams, take more hits
	// and pay more.
	public static readonly int[] DRAGON_APPEAR_PRE = { 20, 18, 16, 14, 12, 10, 8, 7, 6, 5, 3, 2, 2, 1 };
	public static readonly int[] DRAGON_APPEAR_NUM1 = { 3, 3, 2, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	public static readonly int[] DRAGON_APPEAR_NUM2 = { 7, 6, 5, 5, 4, 4, 3, 3, 2, 2, 1, 1, 1, 1 };
	// In General mode this is the number of hits a dragon takes.
	public static readonly int[] DRAGON_HIT_RATE = { 1, 1, 2, 2, 3, 3, 4, 4, 5, 6, 10, 12, 14, 16 };
	// Speed of a dragon that flees after a hit.
	public static readonly float[] DRAGON_FELL_SPEED = { 12f, 12f, 11f, 11f, 10f, 10f, 9f, 9f, 8f, 8f, 7f, 7f, 6f, 6f };
	public static readonly int[] DRAGON_MONEYS = { 2, 3, 4, 5, 6, 8, 10, 12, 15, 20, 40, 50, 60, 100 };

	// Per bullet level 0..7: the distance a bullet flies before it bursts, and the blast's
	// diameter.
	public static readonly float[] iLevelRange = { 40f, 45f, 50f, 55f, 60f, 65f, 70f, 80f };
	public static readonly float[] iExplosionRadius = { 6f, 7f, 8f, 9f, 10f, 11f, 12f, 14f };

	// The parades, as rows of dragon types; a row is launched every 3 s.
	private static readonly int[][][] DRAGON_QUEUE = {
		new int[][]{ new int[]{0,0,0,0,0}, new int[]{1,1,1,1,1}, new int[]{2,2,2,2}, new int[]{3,3,3}, new int[]{0,1,2,1,0} },
		new int[][]{ new int[]{4,4,4}, new int[]{5,5,5}, new int[]{6,6}, new int[]{7,7}, new int[]{4,5,6,5,4} },
		new int[][]{ new int[]{0,0,0,0,0}, new int[]{8,9}, new int[]{1,1,1,1,1}, new int[]{9,8}, new int[]{10} },
		new int[][]{ new int[]{3,3,3,3}, new int[]{6,7,6}, new int[]{10}, new int[]{6,7,6}, new int[]{3,3,3,3} },
		new int[][]{ new int[]{2,4,6,4,2}, new int[]{1,3,5,3,1}, new int[]{0,2,4,2,0}, new int[]{8,8,8}, new int[]{9} },
		new int[][]{ new int[]{0,1,2,3,4}, new int[]{5,6,7,8}, new int[]{9,10} },
	};
	#endregion

	#region 金钱
	// Money, energy and the game level are saved as soon as they change, because
	// GameControl.continueGame reads the save back after the pause, the shop and the slot
	// machine.
	public static int GetMoney()
	{
		return iMoney;
	}

	public static void AddMoney(int money)
	{
		iMoney += money;
		SaveMoney();
	}

	public static void SellMoney(int money)
	{
		// The balance never goes below 0, though a doubled shot can cost more than the check.
		iMoney -= money;
		if(iMoney < 0)
		{
			iMoney = 0;
		}
		SaveMoney();
	}

	private static void SaveMoney()
	{
		PlayerPrefs.SetInt("iMoney", iMoney);
		PlayerPrefs.SetInt("iSaveTime", GetNowTime());
	}
	#endregion

	#region 能量
	public static int GetEnergy()
	{
		return iEnergy;
	}

	public static void AddEnergy(int energy)
	{
		// 3500 is full energy.
		SetEnergy(System.Math.Min(iEnergy + energy, 3500));
	}

	public static void SetEnergy(int energy)
	{
		iEnergy = energy;
		PlayerPrefs.SetInt("iEnergy", iEnergy);
	}
	#endregion

	#region 游戏等级
	// Level 0 is shown as 1.
	public static int GetGameLevel()
	{
		return iGameLevel;
	}

	public static void SetGameLevel(int level)
	{
		iGameLevel = level;
		PlayerPrefs.SetInt("iGameLevel", iGameLevel);
	}

	public static float GetGameLevelTime()
	{
		return iGameLevelTime;
	}

	public static void SetGameLevelTime(float time)
	{
		iGameLevelTime = time;
		PlayerPrefs.SetFloat("iGameLevelTime", iGameLevelTime);
	}

	public static void AddGameLevelTime(float time)
	{
		// Called every frame, so it is only saved by SaveCommon.
		iGameLevelTime += time;
	}

	public static float GetCurGameLevelUPNeedTime()
	{
		// Seconds of play to leave the current level: one minute more for each level.
		return 60f * (iGameLevel + 1);
	}
	#endregion

	#region 子弹等级
	public static float GetLevelHitRate(int level)
	{
		// Only NORMAL mode reads it: a higher level hits harder.
		return level + 1;
	}

	public static int GetLevelNeedMoney(int level)
	{
		return level + 1;
	}
	#endregion

	#region 龙队列
	public static ArrayList GetDragonQueue(int index)
	{
		return new ArrayList(DRAGON_QUEUE[index]);
	}

	public static float[] GetDragonQueuePos(int n)
	{
		// The n+1 dragons of a row stand 8 apart, centred on 15 (z 0 once placed at -15).
		float[] pos = new float[n + 1];
		for(int i = 0; i <= n; i++)
		{
			pos[i] = 15f + (i - n / 2f) * 8f;
		}
		return pos;
	}
	#endregion

	#region 存档
	public static void init()
	{
		iMusicOpen = PlayerPrefs.GetInt("iMusicOpen", 1) == 1;
		iMusicEffectOpen = PlayerPrefs.GetInt("iMusicEffectOpen", 1) == 1;
		ReadCommon();

		// Offline award: 1 coin for each whole minute since the last save, at most 500; none at a
		// first start.
		iOffMoney = 0;
		if(PlayerPrefs.HasKey("iSaveTime"))
		{
			int minutes = (GetNowTime() - PlayerPrefs.GetInt("iSaveTime")) / 60;
			iOffMoney = System.Math.Max(0, System.Math.Min(minutes, 500));
		}

		Sys_RP = Application.platform;
		SetScreenSize();
	}

	public static void SaveCommon()
	{
		PlayerPrefs.SetInt("iMoney", iMoney);
		PlayerPrefs.SetInt("iEnergy", iEnergy);
		PlayerPrefs.SetInt("iGameLevel", iGameLevel);
		PlayerPrefs.SetFloat("iGameLevelTime", iGameLevelTime);
		PlayerPrefs.SetInt("iSuperGunNum", iSuperGunNum);
		for(int i = 0; i < iCatchDeagonsNum.Length; i++)
		{
			PlayerPrefs.SetInt("iCatchDeagonsNum" + i, iCatchDeagonsNum[i]);
		}
		PlayerPrefs.SetInt("iCatchDeagonsTotalNum", iCatchDeagonsTotalNum);
		PlayerPrefs.SetInt("iCatchDeagonsTotalNumRecord", iCatchDeagonsTotalNumRecord);
		PlayerPrefs.SetInt("iHelpIndex", iHelpIndex);
		for(int i = 0; i < iHelpFin.Length; i++)
		{
			PlayerPrefs.SetInt("iHelpFin" + i, iHelpFin[i] ? 1 : 0);
		}
		PlayerPrefs.SetInt("iMusicOpen", iMusicOpen ? 1 : 0);
		PlayerPrefs.SetInt("iMusicEffectOpen", iMusicEffectOpen ? 1 : 0);
		PlayerPrefs.SetInt("iSaveTime", GetNowTime());
		// A flagged leaderboard gets its score sent once.
		if(iNeedSendScores[(int)CenterData.BoardType.CatchDragonNumTotal])
		{
			GameCenterCore.ReportScore(CenterData.BoardType.CatchDragonNumTotal.ToString(), iCatchDeagonsTotalNumRecord);
			iNeedSendScores[(int)CenterData.BoardType.CatchDragonNumTotal] = false;
		}
	}

	public static void ReadCommon()
	{
		iMoney = PlayerPrefs.GetInt("iMoney", 200);
		iEnergy = PlayerPrefs.GetInt("iEnergy", 0);
		iGameLevel = PlayerPrefs.GetInt("iGameLevel", 0);
		iGameLevelTime = PlayerPrefs.GetFloat("iGameLevelTime", 0);
		iSuperGunNum = PlayerPrefs.GetInt("iSuperGunNum", 0);
		for(int i = 0; i < iCatchDeagonsNum.Length; i++)
		{
			iCatchDeagonsNum[i] = PlayerPrefs.GetInt("iCatchDeagonsNum" + i, 0);
		}
		iCatchDeagonsTotalNum = PlayerPrefs.GetInt("iCatchDeagonsTotalNum", 0);
		iCatchDeagonsTotalNumRecord = PlayerPrefs.GetInt("iCatchDeagonsTotalNumRecord", 0);
		iHelpIndex = PlayerPrefs.GetInt("iHelpIndex", (int)help_desc.HelpType.FIRST_HELP);
		for(int i = 0; i < iHelpFin.Length; i++)
		{
			iHelpFin[i] = PlayerPrefs.GetInt("iHelpFin" + i, 0) == 1;
		}
		for(int i = 0; i < iAchievementFin.Length; i++)
		{
			iAchievementFin[i] = PlayerPrefs.GetInt("iAchievementFin" + i, 0) == 1;
		}
	}

	private static int GetNowTime()
	{
		// Whole seconds, the same formula as the garden's time stamps.
		return (int)((System.DateTime.Now.ToFileTime() / 10000000) - 12992832000);
	}
	#endregion

	#region 屏幕
	public static void SetScreenSize()
	{
		// 1 at 960x640.
		iScreenSize = Screen.height / 640f;
	}

	public static void LoadLevel(string name)
	{
		// The Loading scene loads iNextScenes.
		iNextScenes = name;
		Application.LoadLevel("Loading");
	}

	public static void DrawNumber(Texture2D tex, int num, int x, int y, bool isLeft, int width)
	{
		DrawNumberOnSize(tex, num, x, y, isLeft, width, 1f);
	}

	public static void DrawNumberOnSize(Texture2D tex, int num, int x, int y, bool isLeft, int width, float size)
	{
		// tex holds the digits 0..9 side by side. Each digit is drawn width*size wide from (x,y),
		// the number's left edge when isLeft is true and its right edge otherwise.
		string s = num.ToString();
		float w = width * size;
		float scale = w / (tex.width / 10f);
		float h = tex.height * scale;
		float left = isLeft ? x : x - w * s.Length;
		for(int i = 0; i < s.Length; i++)
		{
			int digit = s[i] - '0';
			GUI.BeginGroup(new Rect(left + i * w, y, w, h));
			GUI.DrawTexture(new Rect(-digit * w, 0, tex.width * scale, h), tex);
			GUI.EndGroup();
		}
	}
	#endregion

	#region 成就
	public static void ReportAchievement(int index)
	{
		// Each achievement is reached once; a new one goes to the game center and is queued for
		// GameGUI to show.
		if(index < 0 || index >= iAchievementFin.Length || iAchievementFin[index])
		{
			return;
		}
		iAchievementFin[index] = true;
		PlayerPrefs.SetInt("iAchievementFin" + index, 1);
		GameCenterCore.ReportAchievement(index);

		for(int i = 0; i < iAchievementQueue.Length; i++)
		{
			if(iAchievementQueue[i] == -1)
			{
				iAchievementQueue[i] = index;
				break;
			}
		}
		isGetAchievement = true;
	}

	// The run of blasts in a row that caught a dragon.
	public static void AddHitDragonNum()
	{
		iHitDragonNum++;
	}

	public static void NoHitDragon()
	{
		iHitDragonNum = 0;
	}
	#endregion

	#region 龙院
	public static GardenData GetGardenData()
	{
		if(iGardenData == null)
		{
			iGardenData = new GardenData();
			iGardenData.InitDragon();
		}
		return iGardenData;
	}

	public static void StartGarden(GameObject selStar, GameControl main)
	{
		GetGardenData().StartGround(selStar, main);
	}

	public static void ExitGarden()
	{
		GetGardenData().ExitGround();
	}

	public static Dragon.DRAGON_TYPE AddGroundEgg(int type)
	{
		// A negative type picks a random one; one above the last dragon type (the slot machine's
		// black and gold eggs reach 16) becomes the last one. In the game scene the new egg is
		// shown by GameGUI's reward animation.
		Dragon.DRAGON_TYPE eggType = GetGardenData().AddEgg(System.Math.Min(type, (int)Dragon.DRAGON_TYPE.WU_CHI_YI_LONG));
		GameObject gui = GameObject.FindWithTag("GameGUI");
		if(gui != null)
		{
			gui.GetComponent<GameGUI>().ToGetDragon((int)eggType);
		}
		return eggType;
	}

	public static int AddGroundMoney(int index)
	{
		return GetGardenData().AddDragonMoney(index);
	}

	public static int FeedGroundDragon(int index)
	{
		return GetGardenData().FeedDragon(index);
	}

	public static void SelectGroundDragon(int index)
	{
		GetGardenData().SelectDragon(index);
	}

	public static int SellGroundDragon()
	{
		return GetGardenData().SellDragon();
	}
	#endregion
}
