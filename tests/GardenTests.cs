/*
 * These xUnit tests drive the garden through Play's scripted presses, clicks and waits, then check
 * money, pet counts, garden level, pet states and saved data after each step. Pets and icons are
 * found in the scene and tapped at their screen points, so the helpers depend on Camera.main's
 * projection. Each test starts from Play.NewStart, directly or through Hatched, and three of the
 * four end by checking that Engine logged no errors.
 */
using UnityEngine;
using Xunit;

public class GardenTests
{
	/// <summary>
	/// Returns the screen point of the pet with this index while it is in the ground, or
	/// Vector3.zero if there is none, in which case a tap lands on the screen corner.
	/// </summary>
	static Vector3 Pet(int index)
	{
		foreach(Dragon d in Object.FindObjectsOfType<Dragon>())
			if(d.GetState() == Dragon.DRAGON_STATE.IN_GROUND && d.GetIndex() == index)
				return Camera.main.WorldToScreenPoint(d.transform.position);
		return Vector3.zero;
	}

	static Vector3 Icon(string tag)
	{
		foreach(GardenIconBtn icon in Object.FindObjectsOfType<GardenIconBtn>())
			if(icon.CompareTag(tag))
				return Camera.main.WorldToScreenPoint(icon.transform.position);
		return Vector3.zero;
	}

	/// <summary>
	/// The cast truncates toward zero, so the click lands within a pixel of the projected point.
	/// </summary>
	static void Tap(Vector3 p) { Play.Run("click " + (int)p.x + " " + (int)p.y); }

	/// <summary>
	/// Leaves and reopens the garden, so the returned state reflects times the test has just
	/// changed.
	/// </summary>
	static GardenDragon.GARDEN_STATE Reenter(GardenDragon d)
	{
		Play.Run("press GardenBack", "press Garden", "wait 0.1");
		return d.GetDragonState();
	}

	/// <summary>
	/// Adds the given egg types to the one egg that the first test shows a new start already has,
	/// then opens the garden and hatches one egg.
	/// </summary>
	static GardenData Hatched(params int[] eggs)
	{
		Play.NewStart();
		Play.ToGame();
		foreach(int egg in eggs)
			Common.GetGardenData().AddEgg(egg);
		Play.Run("press Garden", "press Egg", "wait 0.1");
		return Common.GetGardenData();
	}

	[Fact]
	public void OpenHatchSelectFeedHarvestSellLeave()
	{
		Play.NewStart();
		GameControl gc = Play.ToGame();
		GardenData g = Common.GetGardenData();
		Play.Run("press Garden", "wait 0.1");
		Assert.Equal(GameControl.GAME_STATE.GARDEN, gc.GetGameState());
		Assert.Equal(1, g.GetEggCount());
		Play.Run("press Egg", "wait 0.1");
		Assert.Equal(1, g.GetDragonCount());
		Assert.Equal(0, g.GetEggCount());
		Assert.Equal("1/2", Play.Label("GardenPopulation"));
		Vector3 p = Pet(0);
		// The pet is expected to move on its own within half a second.
		Play.Run("wait 0.5");
		Assert.NotEqual(p, Pet(0));
		// This is a click on open ground, which leaves no pet selected and hides the select star.
		Play.Run("click 480 500");
		Assert.Null(g.GetDragon(-1));
		Assert.False(gc.mSelectStar.activeInHierarchy);
		Tap(Pet(0));
		Assert.True(gc.mSelectStar.activeInHierarchy);
		Play.Run("press Feed", "wait 1");
		// Feeding costs 1 from the starting 200.
		Assert.Equal(199, Common.GetMoney());
		Assert.Equal("199", Play.Label("GardenMoney"));
		GardenDragon d = g.GetDragon(0);
		// Moving the bonus time 1000 back makes re-entering the garden give BONUS.
		d.mBonusTime -= 1000;
		Assert.Equal(GardenDragon.GARDEN_STATE.BONUS, Reenter(d));
		Assert.False(gc.mSelectStar.activeInHierarchy);
		Tap(Pet(0));
		Assert.True(gc.mSelectStar.activeInHierarchy);
		Play.Run("press Harvest", "wait 1");
		// Harvesting adds 10 (199 to 209), and selling adds 50 (209 to 259).
		Assert.Equal(209, Common.GetMoney());
		Assert.Equal("209", Play.Label("GardenMoney"));
		Play.Run("press Sell", "wait 0.1");
		Assert.Equal(259, Common.GetMoney());
		Assert.Equal(0, g.GetDragonCount());
		Play.Run("press GardenBack", "wait 0.1");
		Assert.Equal(GameControl.GAME_STATE.RUN, gc.GetGameState());
		Assert.Null(GameObject.Find("GardenPanel"));
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void HungerAndBonusByTimeAndTheirIcons()
	{
		GardenData g = Hatched();
		GardenDragon d = g.GetDragon(0);
		int t = d.mBirthTime;
		Assert.Equal(GardenDragon.GARDEN_STATE.COMMON, d.GetDragonState());
		// The icon that shows first depends on these times: with bonus 1000 and food 800 back,
		// hunger comes first; with 2000 and 1000 back, the bonus does.
		d.mBonusTime = t - 1000;
		d.mLastFoodTime = t - 800;
		Assert.Equal(GardenDragon.GARDEN_STATE.HUNGERUY, Reenter(d));
		Play.Run("click 480 500");
		Tap(Icon("HungerBtn"));
		Assert.Equal(199, Common.GetMoney());
		Assert.Equal(GardenDragon.GARDEN_STATE.BONUS, d.GetDragonState());
		Tap(Icon("MoneyBtn"));
		Assert.Equal(209, Common.GetMoney());
		Assert.Equal(GardenDragon.GARDEN_STATE.COMMON, d.GetDragonState());
		d.mBonusTime = t - 2000;
		d.mLastFoodTime = t - 1000;
		Assert.Equal(GardenDragon.GARDEN_STATE.BONUS, Reenter(d));
		Tap(Icon("MoneyBtn"));
		Assert.Equal(219, Common.GetMoney());
		Assert.Equal(GardenDragon.GARDEN_STATE.HUNGERUY, d.GetDragonState());
		Tap(Icon("HungerBtn"));
		Assert.Equal(218, Common.GetMoney());
		Assert.Equal(GardenDragon.GARDEN_STATE.COMMON, d.GetDragonState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void RoomByLevelUpgradeCostAndTop()
	{
		GardenData g = Hatched(1, 2, 3, 4);
		// With room for two at level 1 (the "1/2" label), only one of these presses hatches, and
		// the other opens the upgrade panel and pauses the game.
		Play.Run("press Egg", "press Egg", "wait 0.1");
		Assert.Equal(2, g.GetDragonCount());
		Assert.Equal(3, g.GetEggCount());
		Assert.Equal(GameControl.GAME_STATE.PAUSE, Play.Control.GetGameState());
		Assert.NotNull(GameObject.Find("UpgradePanel"));
		Assert.Null(GameObject.Find("Sell"));
		Play.Run("press UpgradeYes");
		Assert.NotNull(GameObject.Find("NoEnough"));
		Play.Run("press NoEnoughOk");
		Assert.Equal(GameControl.GAME_STATE.GARDEN, Play.Control.GetGameState());
		Assert.Equal(1, g.GetLevel());
		// 200 is too little for the upgrade; after 2100 more (2300 in all), upgrading leaves 300,
		// so it costs 2000.
		Assert.Equal(200, Common.GetMoney());
		Common.AddMoney(2100);
		Play.Run("press Upgrade", "press UpgradeYes", "wait 0.1");
		Assert.Equal(GameControl.GAME_STATE.GARDEN, Play.Control.GetGameState());
		Assert.Equal(300, Common.GetMoney());
		Assert.Equal(2, g.GetLevel());
		// Three presses end with 4 pets and no panel, and the asserts below expect level 2 to be
		// the top, with Upgrade gone and the Max sprite shown.
		Play.Run("press Egg", "press Egg", "press Egg", "wait 0.1");
		Assert.Equal(4, g.GetDragonCount());
		Assert.Equal(GameControl.GAME_STATE.GARDEN, Play.Control.GetGameState());
		Assert.Null(GameObject.Find("UpgradePanel"));
		Play.Run("click 480 500");
		Assert.Null(GameObject.Find("Upgrade"));
		Assert.True(Play.Find<UISprite>("Max").enabled);
		Assert.Equal(300, Common.GetMoney());
	}

	[Fact]
	public void PetsTimesAndLevelReadBackAfterSales()
	{
		GardenData g = Hatched(3);
		Common.AddMoney(1800);
		// Hatches the second egg, then upgrades with exactly 2000 (200 plus 1800), leaving 0, so
		// the sale below brings the money to 50.
		Play.Run("press Egg", "click 480 500", "press Upgrade", "press UpgradeYes", "wait 0.1");
		Tap(Pet(0));
		Play.Run("press Sell", "wait 0.1");
		Assert.Equal(50, Common.GetMoney());
		GardenDragon d = g.GetDragon(0);
		// Passing true is expected to keep the saved game, since the counts below read it back.
		Play.NewStart(true);
		Play.ToGame();
		g = Common.GetGardenData();
		Assert.Equal(1, g.GetDragonCount());
		Assert.Equal(2, g.GetLevel());
		GardenDragon e = g.GetDragon(0);
		// The pet left is the one from egg 3, now at index 0, and its type and three times must
		// survive the reload.
		Assert.Equal(new int[] { 3, d.mBirthTime, d.mLastFoodTime, d.mBonusTime }, new int[] { e.mType, e.mBirthTime, e.mLastFoodTime, e.mBonusTime });
		Play.Run("press Garden", "wait 0.1");
		Tap(Pet(0));
		Play.Run("press Sell", "wait 0.1");
		Assert.Equal(100, Common.GetMoney());
		Play.NewStart(true);
		Play.ToGame();
		Assert.Equal(0, Common.GetGardenData().GetDragonCount());
		Assert.Equal(0, Engine.errors);
	}
}
