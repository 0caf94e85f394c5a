/*
 * Plays the game scene through Play's fresh starts, clicks at screen points and timed waits. The
 * tests check team spawning and the weights of the spawn pick, shots and their cost, catching and
 * coin pay, gun levels, the super gun, level and ground timers, pause and the back key, the
 * tutorial order, Android touches, the ad view and the achievement queue. Helpers find the idle
 * dragon nearest the gun and turn world points into clicks. Shot measures a command's cost as the
 * drop in money. Private GUI fields are read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// The gun's world position, used to rank dragons by distance and to lead the super gun's aim.
	/// </summary>
	static readonly Vector3 gun = new Vector3(0, 0, -32);

	static T Field<T>(object o, string name)
	{
		// Reads a private instance field by name; a missing field makes GetField return null, so
		// GetValue throws.
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	static Dragon[] Dragons() { return UnityEngine.Object.FindObjectsOfType<Dragon>(); }

	static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	static void Click(Vector3 world)
	{
		Vector3 s = Screen(world);
		// Screen coordinates are cut to whole pixels for the click command.
		Play.Run("click " + (int)s.x + " " + (int)s.y);
	}

	// The dragon nearest the gun inside the play area.
	static Dragon Target()
	{
		Dragon t = null;
		foreach(Dragon d in Dragons())
		{
			Vector3 s = Screen(d.transform.position);
			// Keeps idle dragons whose screen point lies in the band 100 < y < 640, right of x 0,
			// and outside the rectangle where y ≥ 420 and x ≥ 510.
			if(s.x > 0 && s.y > 100 && s.y < 640 && (s.y < 420 || s.x < 510) && d.GetState() == Dragon.DRAGON_STATE.IDLE)
				if(t == null || (d.transform.position - gun).magnitude < (t.transform.position - gun).magnitude)
					t = d;
		}
		return t;
	}

	static int Shot(string line)
	{
		int before = Common.GetMoney();
		Play.Run(line, "wait 0.1");
		// The money spent by one command plus 0.1 s; a refused shot gives 0.
		return before - Common.GetMoney();
	}

	[Fact]
	public void TeamsSpawnFlyInFormationAndLeave()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("wait 2");
		Dragon[] team = Dragons();
		int type = (int)team[0].GetDragonType();
		// The first dragon's type indexes the bounds for team size in DRAGON_APPEAR_NUM1 and
		// DRAGON_APPEAR_NUM2.
		Assert.InRange(team.Length, Common.DRAGON_APPEAR_NUM1[type], Common.DRAGON_APPEAR_NUM2[type]);
		Vector3 start = team[0].transform.position;
		Play.Run("wait 1");
		foreach(Dragon d in team)
		{
			Assert.Equal(type, (int)d.GetDragonType());
			// A team shares one type, stays within 7 units of its first dragon and holds the same
			// heading.
			Assert.True((d.transform.position - team[0].transform.position).magnitude < 7);
			Assert.True((d.transform.forward - team[0].transform.forward).magnitude < 0.01f);
		}
		Assert.True((team[0].transform.position - start).magnitude > 5);
		HashSet<Dragon> left = new HashSet<Dragon>();
		// Polls for up to 900 × 0.03 s, about 27 s, until every member is inactive.
		for(int i = 0; i < 900 && left.Count < team.Length; i++)
		{
			Play.Run("wait 0.03");
			foreach(Dragon d in team)
				if(!d.gameObject.activeSelf)
					left.Add(d);
		}
		Assert.Equal(team.Length, left.Count);
		Assert.Equal(0, Engine.errors);
	}

	static int[] TeamsByType(float seconds)
	{
		// One count per dragon type, 14 in all.
		int[] teams = new int[14];
		HashSet<Dragon> seen = new HashSet<Dragon>();
		// Steps seconds × 30 frames of 0.03 s, so 200 s is 6000 frames.
		for(int f = 0; f < seconds * 30; f++)
		{
			Play.Run("wait 0.03");
			HashSet<Dragon> now = new HashSet<Dragon>(Dragons());
			foreach(Dragon d in now)
				if(!seen.Contains(d))
				{
					// A dragon absent from the frame before marks a new team. The break counts at
					// most one team per frame, so one team counts once rather than once per
					// member.
					teams[(int)d.GetDragonType()]++;
					break;
				}
			// Only the last frame is kept, so a dragon seen again after a gap would count again.
			seen = now;
		}
		return teams;
	}

	[Fact]
	public void SpawnPickIsWeightedWithinTheGroundsTypes()
	{
		Play.NewStart();
		Play.ToGame();
		int[] teams = TeamsByType(200);
		// On the default ground, types 11 to 13 never spawn and type 10 does. Types 0 to 2 spawn
		// more than twice as often as types 8 to 10.
		Assert.Equal(0, teams[11] + teams[12] + teams[13]);
		Assert.True(teams[10] > 0);
		Assert.True(teams[0] + teams[1] + teams[2] > 2 * (teams[8] + teams[9] + teams[10]));
		Play.NewStart();
		Common.mDoubleMoeny = true;
		Play.ToGame();
		int[] doubled = TeamsByType(200);
		// Doubled money brings types 11 to 13 and over 1.2 times as many teams in the same time.
		Assert.True(doubled[11] + doubled[12] + doubled[13] > 0);
		Assert.True(Sum(doubled) > Sum(teams) * 1.2f);
		Assert.Equal(0, Engine.errors);
	}

	static int Sum(int[] a)
	{
		int s = 0;
		foreach(int i in a)
			s += i;
		return s;
	}

	[Fact]
	public void ShotsBurstCatchAndCoinsPay()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("wait 0.5");
		// A level 0 shot costs 1 coin, and its bullet is gone within 1.2 s.
		Assert.Equal(1, Shot("click 480 300"));
		Assert.Equal(1, Play.Control.GetBulletListCount());
		Play.Run("wait 1.2");
		Assert.Equal(0, Play.Control.GetBulletListCount());
		Play.Run("wait 6");
		Dragon t = Target();
		int type = (int)t.GetDragonType(), caught = Common.iCatchDeagonsNum[type], energy = Common.GetEnergy();
		Assert.True(Common.DRAGON_HIT_RATE[type] > 1);
		for(int i = 1; i <= Common.DRAGON_HIT_RATE[type]; i++)
		{
			Assert.Equal(Dragon.DRAGON_STATE.IDLE, t.GetState());
			// Stopping the target makes every click a hit; each hit adds one to beHitNum until
			// DRAGON_HIT_RATE hits kill it.
			t.SetCurSpeed(0);
			Click(t.transform.position);
			Play.Run("wait 1.4");
			Assert.Equal(i, t.beHitNum);
		}
		Assert.Equal(Dragon.DRAGON_STATE.DEAD, t.GetState());
		Play.Run("wait 1");
		Assert.Equal(caught + 1, Common.iCatchDeagonsNum[type]);
		Assert.True(Common.GetEnergy() >= energy + t.GetEnergy());
		int money = Common.GetMoney();
		Play.Run("wait 3");
		// Coins land some seconds after the catch; the saved iMoney then matches the money held.
		Assert.True(Common.GetMoney() >= money + t.GetMoney());
		Assert.Equal(Common.GetMoney(), PlayerPrefs.GetInt("iMoney"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void DoubleMoneyCoinPaysWhatItCarriesOnce()
	{
		Play.NewStart();
		PlayerPrefs.SetInt("iGameLevel", 5);
		Play.NewStart(true);
		Play.Run("wait 0.1", "press Select", "press AddPage");
		// Level 5 and AddPage open the doubled page, and ToGame starts from its StartScene button.
		Play.ToGame(false, "StartScene");
		Assert.True(Common.mDoubleMoeny);
		Common.AddMoney(1000);
		Play.Run("wait 6");
		Dragon t = Target();
		int money = Common.GetMoney();
		t.ToDead();
		Play.Run("wait 4");
		// With no shot fired, the money rises by exactly twice the dragon's pay.
		Assert.Equal(money + 2 * t.GetMoney(), Common.GetMoney());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GunLevelButtonsSetTheCostAndWrap()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("press GunUp", "wait 1");
		Assert.True(GameObject.Find("GunModel1").activeSelf);
		// GunUp shows gun model 1 and costs GetLevelNeedMoney(1). The 1.5 s waits let each bullet
		// clear before the next shot.
		Assert.Equal(Common.GetLevelNeedMoney(1), Shot("click 480 300"));
		Play.Run("wait 1.5", "press GunDown", "wait 1", "press GunDown", "wait 1");
		// Two GunDowns from level 1 wrap past level 0 to a 7 coin shot, and GunUp wraps back to 1
		// coin; doubled money doubles that to 2.
		Assert.Equal(7, Shot("click 480 300"));
		Play.Run("wait 1.5", "press GunUp", "wait 1");
		Assert.Equal(1, Shot("click 480 300"));
		Play.Run("wait 1.5");
		Common.mDoubleMoeny = true;
		Assert.Equal(2, Shot("click 480 300"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ShortMoneyDowngradesThenNoMoney()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("press GunDown", "wait 1");
		Common.SellMoney(Common.GetMoney() - 3);
		// At 3 coins the 7 coin shot is refused, and the gun drops to model 2, which costs 3.
		// After that shot no money is left, so NoMoney shows and then clears.
		Assert.Equal(0, Shot("click 480 300"));
		Play.Run("wait 1");
		Assert.True(GameObject.Find("GunModel2").activeSelf);
		Assert.Equal(3, Shot("click 480 300"));
		Play.Run("wait 1.5");
		Assert.Equal(0, Shot("click 480 300"));
		Assert.True(GameObject.Find("NoMoney").activeSelf);
		Play.Run("wait 0.5");
		Assert.Null(GameObject.Find("NoMoney"));
	}

	[Fact]
	public void ThreeBulletsAtMost()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("wait 0.5");
		// Four clicks spend only 3 coins: a fourth bullet is not fired while three are alive.
		int spent = Shot("click 480 300") + Shot("click 480 300") + Shot("click 480 300") + Shot("click 480 300");
		Assert.Equal(3, spent);
		Assert.Equal(3, Play.Control.GetBulletListCount());
	}

	[Fact]
	public void FullEnergyGivesOneLightningThatCatchesThenReverts()
	{
		Play.NewStart();
		// 3500 energy starts the game with the super gun.
		Common.SetEnergy(3500);
		Play.ToGame();
		Assert.Equal(Gun.GUN_TYPE.SUPER, Play.Control.GetGun().GetGunType());
		Play.Run("wait 6");
		Dragon t = Target();
		Vector3 aim = t.transform.position;
		for(int i = 0; i < 3; i++)
			aim = t.transform.position + t.transform.forward * t.GetCurSpeed() * (1 + (aim - gun).magnitude / 30);
		Click(aim);
		Transform bolt = GameObject.Find("SuperBullet").transform;
		Vector3 held = bolt.position;
		Play.Run("wait 0.8");
		// The bolt stays in place for at least 0.8 s after the click.
		Assert.Equal(held, bolt.position);
		int caught = Common.iCatchDeagonsTotalNum;
		Play.Run("wait 2.5");
		Assert.Equal(Dragon.DRAGON_STATE.DEAD, t.GetState());
		Assert.Equal(8, Field<int>(Play.Gui, "iAchievementIndex"));
		Assert.True(Field<bool>(Play.Gui, "isGetAchievement"));
		Assert.Equal(Gun.GUN_TYPE.SUPER, Play.Control.GetGun().GetGunType());
		// The next click spends the charge: the gun goes back to normal with 0 energy.
		Play.Run("click 480 300", "wait 3");
		Assert.Equal(Gun.GUN_TYPE.NORMAL, Play.Control.GetGun().GetGunType());
		Assert.Equal(0, Common.GetEnergy());
		Assert.True(Common.iCatchDeagonsTotalNum > caught);
		string shown = Play.Output("press Pause", "press Achievement", "press Leaderboard");
		Assert.Contains("GameCenter: achievements 8" + Environment.NewLine, shown);
		Assert.Contains("GameCenter: leaderboard CatchDragonNumTotal " + Common.iCatchDeagonsTotalNumRecord + Environment.NewLine, shown);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void LevelRisesWithTime()
	{
		Play.NewStart();
		Play.ToGame();
		Assert.Equal("1", Play.Label("Level"));
		// After 60.5 s the stored level is 1 and the label shows 2.
		Play.Run("wait 60.5");
		Assert.Equal(1, Common.GetGameLevel());
		Assert.Equal("2", Play.Label("Level"));
		Assert.Equal("LEVEL UP", Play.Label("LevelUp"));
		Assert.True(Play.Find<UIFilledSprite>("LevelBar").fillAmount < 0.05f);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Explosion>());
		Play.Run("wait 6");
		Assert.Null(GameObject.Find("LevelUp"));
		// Level 4 shows the title sprite call2.
		Common.SetGameLevel(4);
		Play.Run("wait 0.1");
		Assert.Equal("call2", Play.Find<UISprite>("LevelTitle").spriteName);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void FiveCoinsEvery30sUnder200()
	{
		Play.NewStart();
		Common.SellMoney(10);
		Play.ToGame();
		Play.Run("wait 29.5");
		// Selling 10 leaves 190. At 30 s five coins bring 195 and the reward timer restarts at 29;
		// at 200 coins none are paid.
		Assert.Equal(190, Common.GetMoney());
		Play.Run("wait 1");
		Assert.Equal(195, Common.GetMoney());
		Assert.Equal("29", Play.Label("RewardTime"));
		Common.AddMoney(5);
		Play.Run("wait 31");
		Assert.Equal(200, Common.GetMoney());
		Assert.Equal(0, Engine.errors);
	}

	static void BackKeyPausesAndResumes(GameControl gc)
	{
		GameControl.GAME_STATE state = gc.GetGameState();
		Play.Run("key Escape");
		// The first Escape pauses, and the second restores whichever state came before, not always
		// RUN.
		Assert.Equal(GameControl.GAME_STATE.PAUSE, gc.GetGameState());
		Play.Run("key Escape");
		Assert.Equal(state, gc.GetGameState());
	}

	[Fact]
	public void GroundSwitchesAfter300s()
	{
		Play.NewStart();
		GameControl gc = Play.ToGame();
		Play.Run("wait 301");
		Assert.Equal(GameControl.GAME_STATE.CLEAR_GROUND, gc.GetGameState());
		BackKeyPausesAndResumes(gc);
		// Waits up to 300 × 0.03 s for the clear to end in SWITCH_GROUND.
		for(int i = 0; i < 300 && gc.GetGameState() == GameControl.GAME_STATE.CLEAR_GROUND; i++)
			Play.Run("wait 0.03");
		Assert.Equal(GameControl.GAME_STATE.SWITCH_GROUND, gc.GetGameState());
		Assert.Equal(0, Common.iCurGroundIndex);
		BackKeyPausesAndResumes(gc);
		Play.Run("wait 1");
		Assert.Equal(GameControl.GAME_STATE.QUEUE, gc.GetGameState());
		Assert.Equal(1, Common.iCurGroundIndex);
		Assert.Equal(0, GameObject.Find("Ground1").transform.position.x);
		BackKeyPausesAndResumes(gc);
		Play.Run("wait 4");
		Assert.NotEmpty(Dragons());
		Play.Run("wait 120");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void PauseContinueAndBackKey()
	{
		Play.NewStart();
		GameControl gc = Play.ToGame();
		// These clicks open the slot machine and go back, so the level time has passed 2 s.
		Play.Run("wait 3", "click 910 510", "click 480 128");
		float time = Common.GetGameLevelTime();
		Assert.True(time > 2);
		// Level time keeps counting while the shop is open, and Escape returns to RUN.
		Play.Run("wait 1", "press Shop", "key Escape");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.True(Common.GetGameLevelTime() > time + 0.9f);
		Play.Run("press Pause");
		Vector3 p = Dragons()[0].transform.position;
		Play.Run("wait 1");
		Assert.Equal(GameControl.GAME_STATE.PAUSE, gc.GetGameState());
		Assert.Equal(p, Dragons()[0].transform.position);
		Play.Run("press Continue", "wait 1");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.NotEqual(p, Dragons()[0].transform.position);
		Play.Run("key Escape");
		Assert.True(GameObject.Find("PausePanel").activeSelf);
		Play.Run("key Escape");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.Null(GameObject.Find("PausePanel"));
		foreach(string open in new string[] { "Set", "About", "Teach", "PauseShop" })
		{
			// Escape from a panel opened over pause goes straight back to RUN, with the pause
			// panel closed.
			Play.Run("press Pause", "press " + open, "key Escape");
			Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
			Assert.Null(GameObject.Find("PausePanel"));
		}
		Play.Run("press Tujian");
		Assert.Equal(GameControl.GAME_STATE.TUJIAN, gc.GetGameState());
		Play.Run("key Escape");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.Null(GameObject.Find("TujianPanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TutorialTipsComeInOrder()
	{
		Play.NewStart();
		// ToGame(true) leaves the tutorial's helps unseen.
		GameControl gc = Play.ToGame(true);
		List<int> shown = new List<int>();
		for(int i = 0; i < 300 && Common.iHelpIndex < 10; i++)
		{
			Play.Run("click 480 300", "wait 0.5");
			// Records each new help index once, while coins are topped up so the clicks keep
			// firing.
			if(gc.isHaveHelp && (shown.Count == 0 || shown[shown.Count - 1] != gc.iHelpIndex))
			{
				shown.Add(gc.iHelpIndex);
				Assert.True(GameObject.Find("Help" + gc.iHelpIndex).activeSelf);
			}
			if(Common.GetMoney() < 50)
				Common.AddMoney(500);
		}
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, shown);
		Assert.Equal(10, Common.iHelpIndex);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TipEndedJustBeforeTheGameEndsIsPassedOnTheNextStart()
	{
		Play.NewStart();
		GameControl gc = Play.ToGame(true);
		Play.Run("wait 5.5");
		Assert.Equal((int)help_desc.HelpType.FIRST_HELP, gc.iHelpIndex);
		Play.Run("wait 3", "click 480 300");
		Assert.False(gc.isHaveHelp);
		// A restart keeping the save goes on from the next tip; after three shots the third-fire
		// help is showing.
		Play.NewStart(true);
		gc = Play.ToGame(true);
		Play.Run("click 480 300", "wait 0.5", "click 480 300", "wait 0.5", "click 480 300", "wait 1.5");
		Assert.True(gc.isHaveHelp);
		Assert.Equal((int)help_desc.HelpType.THIRD_FIRE, gc.iHelpIndex);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void AndroidTouchesFireAndEndATipAndTheBackKeyLeavesTheMachine()
	{
		Play.NewStart(false, RuntimePlatform.Android);
		GameControl gc = Play.ToGame(true);
		Play.Run("wait 5.5");
		Assert.True(gc.isHaveHelp);
		Play.Run("wait 3", "click 480 300");
		Assert.False(gc.isHaveHelp);
		Play.Run("press GunUp", "wait 1");
		Assert.Equal(Common.GetLevelNeedMoney(1), Shot("click 480 300"));
		// This click costs nothing, so it fires no shot.
		Assert.Equal(0, Shot("click 600 410"));
		Common.AddMoney(1000);
		// Escape does not close the machine before its spin; after the spin it returns to RUN.
		Play.Run("wait 1.5", "click 910 510", "click 710 260", "key Escape");
		Assert.Equal(GameControl.GAME_STATE.SLOT_MACHINE, gc.GetGameState());
		Play.Run("wait 0.5", "click 710 260", "wait 4", "key Escape");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void MenuButtonClosesAdAndLoadsMenu()
	{
		Play.NewStart();
		Play.ToGame();
		// The ad view is on in the game and off once the menu loads, where the menu dragon keeps
		// turning.
		Assert.True(ADBEvent.getAdView());
		Play.Run("press Pause", "press Menu", "wait 0.5");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.False(ADBEvent.getAdView());
		Quaternion r = GameObject.Find("MenuDragon").transform.rotation;
		Play.Run("wait 0.5");
		Assert.NotEqual(r, GameObject.Find("MenuDragon").transform.rotation);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void AchievementsQueueOnceAndShowInTurn()
	{
		Play.NewStart();
		Play.ToGame();
		Common.ReportAchievement(3);
		Common.ReportAchievement(5);
		Common.ReportAchievement(3);
		// The second report of 3 is dropped, and the rest of the queue stays -1.
		Assert.Equal(new int[] { 3, 5, -1 }, Common.iAchievementQueue[0..3]);
		Assert.True(Common.isGetAchievement);
		Play.Run("wait 0.1");
		Assert.False(Common.isGetAchievement);
		Assert.All(Common.iAchievementQueue, i => Assert.Equal(-1, i));
		Assert.Equal(3, Field<int>(Play.Gui, "iAchievementIndex"));
		Play.Run("wait 4");
		// The GUI shows 3 and then, 4 s later, 5; after another 4 s nothing is showing.
		Assert.Equal(5, Field<int>(Play.Gui, "iAchievementIndex"));
		Assert.True(Field<bool>(Play.Gui, "isGetAchievement"));
		Play.Run("wait 4");
		Assert.False(Field<bool>(Play.Gui, "isGetAchievement"));
		Play.NewStart(true);
		Play.ToGame();
		Common.ReportAchievement(5);
		// After a restart, a saved achievement is not queued again.
		Assert.False(Common.isGetAchievement);
		string shown = Play.Output("press Pause", "press Achievement", "press Leaderboard");
		Assert.Contains("GameCenter: achievements", shown);
		Assert.Contains("GameCenter: leaderboard", shown);
		Assert.Equal(0, Engine.errors);
	}
}
