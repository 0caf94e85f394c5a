/*
 * Drives the main menu through Play's fresh starts and scripted commands, then reads the game's
 * statics, labels and sprites. It covers the offline coin award, the save read back after a
 * restart, the gift shown on a local HTTP answer, the sound toggles, scene select, the dragon
 * book, the back key and the loading scene. Several tests write one PlayerPrefs key and restart
 * keeping that save. Most end by asserting Engine.errors is zero, so any error logged along the
 * way fails them.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static bool On(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// The menu music is the first AudioSource on MainMenu; GameMusic below reads the last one on
	/// the game controller's object.
	/// </summary>
	static bool MenuMusic { get { return GameObject.Find("MainMenu").GetComponents<AudioSource>()[0].isPlaying; } }

	static bool GameMusic { get { AudioSource[] a = Play.Control.gameObject.GetComponents<AudioSource>(); return a[a.Length - 1].isPlaying; } }

	/// <summary>
	/// Gives whole seconds of file time less a fixed offset. The tests use only differences, so
	/// Now() - 600 is a save time ten minutes old.
	/// </summary>
	static int Now() { return (int)((DateTime.Now.ToFileTime() / 10000000) - 12992832000); }

	/// <summary>
	/// The restart keeps the save so it reads the key just written; the 0.1 s wait lets the menu
	/// finish starting.
	/// </summary>
	static void NewStartWith(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		Play.NewStart(true);
		Play.Run("wait 0.1");
	}

	[Fact]
	public void MenuOpensWithSaveMusicGiftAndAward()
	{
		Play.NewStart();
		Play.Run("wait 0.2");
		// A fresh save has no offline award: no coins and the award button disabled.
		Assert.False(On("Gift"));
		Assert.True(MenuMusic);
		Assert.Equal(0, Common.iOffMoney);
		Assert.False(Play.Find<UIButton>("OffAward").isEnabled);
		PlayerPrefs.SetInt("iMoney", 300);
		// A save time 600 s ago gives 600 / 60 = 10 coins, which are added to the 300 stored coins
		// when claimed.
		NewStartWith("iSaveTime", Now() - 600);
		Assert.Equal(10, Common.iOffMoney);
		Assert.Equal("10", Play.Label("OffAwardNum"));
		Play.Run("press OffAward", "wait 0.1");
		Assert.Equal(310, Common.GetMoney());
		Assert.False(Play.Find<UIButton>("OffAward").isEnabled);
		// A restart after the claim finds no award and still 310 coins, so the claim was saved.
		Play.NewStart(true);
		Assert.Equal(0, Common.iOffMoney);
		Assert.Equal(310, Common.GetMoney());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void OffAwardCountsWholeMinutesUpTo500()
	{
		Play.NewStart();
		// 119 s is one whole minute, so 1 coin; 60 * 1000 s is 1000 minutes, capped at 500; a save
		// time in the future gives 0.
		NewStartWith("iSaveTime", Now() - 119);
		Assert.Equal(1, Common.iOffMoney);
		NewStartWith("iSaveTime", Now() - 60 * 1000);
		Assert.Equal(500, Common.iOffMoney);
		NewStartWith("iSaveTime", Now() + 600);
		Assert.Equal(0, Common.iOffMoney);
	}

	[Fact]
	public void SaveIsReadBackAfterNewStart()
	{
		Play.NewStart();
		Play.ToGame();
		Common.AddMoney(50);
		Common.SetGameLevel(3);
		Common.iCatchDeagonsNum[4] = 6;
		// Leaving through Pause and Menu writes the save. The restart then reads back 200 + 50
		// coins, the level, the catch count and the helps that ToGame marked.
		Play.Run("press Pause", "press Menu", "wait 0.2");
		Play.NewStart(true);
		Assert.Equal(250, Common.GetMoney());
		Assert.Equal(3, Common.GetGameLevel());
		Assert.Equal(6, Common.iCatchDeagonsNum[4]);
		Assert.True(Common.iHelpFin[0]);
	}

	[Fact]
	public void GiftShowsWhenTheGiftServerAnswers0()
	{
		// Binding to port 0 lets the system choose a free port, which is released at once so
		// GiftServer can take it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		IWebProxy proxy = HttpClient.DefaultProxy;
		// The game's HTTP requests go through a proxy on that port, so GiftServer answers them.
		// The old proxy is restored in finally even if an assert throws.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		try
		{
			foreach(int answer in new int[] { 0, 1 })
			{
				// The server is disposed after the wait, so the gift has already been decided:
				// answer 0 shows it, 1 does not.
				using(WebApplication server = GiftServer.Start(port, answer))
				{
					Play.NewStart();
					Play.Run("wait 0.2");
				}
				Assert.Equal(answer == 0, On("Gift"));
			}
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
		}
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void MusicAndSoundTogglesAreKept()
	{
		Play.NewStart();
		// Turning off both toggles stops the menu music, and the next restart reads both flags
		// back as off.
		Play.Run("wait 0.1", "press Set", "press Music", "press SoundEffect");
		Assert.False(MenuMusic);
		Assert.Equal("yxan", Play.Find<UISprite>("Music").spriteName);
		Play.NewStart(true);
		Play.Run("wait 0.1");
		Assert.False(Common.iMusicOpen || Common.iMusicEffectOpen);
		Assert.False(MenuMusic);
		Play.ToGame();
		Assert.False(GameMusic);
		// Turning them on again from the pause panel is saved too.
		Play.Run("press Pause", "press PauseMusic", "press PauseSound", "press Menu", "wait 0.2");
		Assert.True(MenuMusic);
		Play.NewStart(true);
		Assert.True(Common.iMusicOpen && Common.iMusicEffectOpen);
		Play.ToGame();
		Play.Run("press Pause", "press Set", "press Music", "press SetBack", "wait 0.1");
		Assert.False(GameMusic);
		Play.NewStart(true);
		Assert.False(Common.iMusicOpen);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SceneSelectLocksPagesAndStartsTheSavedGround()
	{
		Play.NewStart();
		Play.Run("wait 0.1", "press Select");
		Assert.True(On("StartScene"));
		// The next page is the doubled-money ground; at level 0 it is locked and has no start
		// button.
		Play.Run("press AddPage");
		Assert.Equal("double", Play.Find<UISprite>("SceneLevel").spriteName);
		Assert.True(On("Lock"));
		Assert.False(On("StartScene"));
		Play.Run("press DecPage");
		Assert.True(On("StartScene"));
		// With level 5 saved, this page starts doubled money on ground 1 through the Loading
		// scene, and the ground is kept across a restart.
		NewStartWith("iGameLevel", 5);
		Play.Run("press Select", "press DecPage", "press StartScene");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play.Run("wait 0.2");
		Assert.Equal("gameScenes", Application.loadedLevelName);
		Assert.True(Common.mDoubleMoeny);
		Assert.Equal(1, Common.iCurGroundIndex);
		Play.Run("press Pause", "press Menu", "wait 0.2");
		Play.NewStart(true);
		Play.ToGame();
		Assert.Equal(1, Common.iCurGroundIndex);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TujianPagesThe14Dragons()
	{
		Play.NewStart();
		// The type 2 catch count appears on page 3, so page n shows type n - 1. Left from page 1
		// wraps to 14, and three Rights from 14 reach 3.
		NewStartWith("iCatchDeagonsNum2", 7);
		Play.Run("press Tujian");
		Assert.Equal("1/14", Play.Label("TujianPage"));
		Play.Run("press Left");
		Assert.Equal("14/14", Play.Label("TujianPage"));
		Assert.Equal("100", Play.Label("TujianPrice"));
		Play.Run("press Right", "press Right", "press Right");
		Assert.Equal("3/14", Play.Label("TujianPage"));
		Assert.Equal("7", Play.Label("TujianNum"));
		Assert.Equal("4", Play.Label("TujianPrice"));
		Assert.Equal("tujianDragon3", Play.Find<UISprite>("TujianIcon").spriteName);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void BackKeyExitAndLinks()
	{
		Play.NewStart();
		Play.Run("wait 0.1");
		Assert.False(On("AskExit"));
		// Escape closes each panel. With no panel open it asks whether to exit, and a second
		// Escape cancels that.
		foreach(string panel in new string[] { "Select", "Tujian", "Set", "About", "Teach" })
		{
			Play.Run("press " + panel);
			Assert.True(On(panel + "Panel"));
			Play.Run("key Escape");
			Assert.False(On(panel + "Panel"));
		}
		Play.Run("key Escape");
		Assert.True(On("AskExit"));
		Play.Run("key Escape");
		Assert.False(On("AskExit"));
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Play.Run("press MoreGame", "press Exit", "press ExitYes");
		Console.SetOut(console);
		Assert.Contains("OpenURL http://games.example/more.html", output.ToString());
		Assert.True(Engine.quit);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void LoadingLoadsTheAskedScene()
	{
		Play.NewStart();
		// Both directions pass through the Loading scene, which loads the requested scene after
		// the next wait.
		Play.Run("press StartGame");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play.Run("wait 0.1");
		Assert.Equal("gameScenes", Application.loadedLevelName);
		Play.Run("press Pause", "press Menu");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play.Run("wait 0.1");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void HudAndPanelScriptsFollowTheSave()
	{
		Play.NewStart();
		PlayerPrefs.SetInt("iMoney", 2500);
		// With level 11 saved, scene select shows the game lock, and in the game the level label
		// reads 12.
		NewStartWith("iGameLevel", 11);
		Play.Run("press Select");
		Assert.True(On("GameLock"));
		Transform dragon = GameObject.Find("MenuDragon").transform;
		float turn = dragon.eulerAngles.y;
		Play.Run("press SelectBack", "wait 1");
		// Over the one second wait the menu dragon turns about 31 degrees around y.
		Assert.InRange(dragon.eulerAngles.y - turn, 30.9f, 31.1f);
		Play.ToGame();
		Play.Run("wait 0.1");
		Assert.Equal("12", Play.Label("Level"));
		Assert.Equal("call3", Play.Find<UISprite>("LevelTitle").spriteName);
		Assert.Equal("2500", Play.Label("Money"));
		Play.Run("press Garden", "wait 2");
		Assert.False(On("UpgradePanel"));
		Play.Run("press Upgrade");
		Assert.True(On("UpgradePanel"));
		Assert.Equal(0, Engine.errors);
	}
}
