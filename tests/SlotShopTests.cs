/*
 * Tests the slot machine and the shop in the game scene. Spin opens the machine, starts the reels
 * and sets Unity's random seed just before the stop click, so the seed decides the result. The
 * tests check the coins or garden eggs paid, the refusal when money runs short, hatching in the
 * garden, and the purchase flow driven by StoreKitEventListener.buyMoneySuccess and the logged Pay
 * lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SlotShopTests
{
	// Opens the machine and spins; the stop pull draws the three reels from the given seed.
	static void Spin(int seed)
	{
		Play.ToGame();
		Play.Run("click 910 510", "click 710 260", "wait 0.5");
		UnityEngine.Random.seed = seed;
		Play.Run("click 710 260", "wait 3");
	}

	[Fact]
	public void SlotMachineOpensSpinsPaysAndGoesBack()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("click 910 510");
		Assert.Equal(GameControl.GAME_STATE.SLOT_MACHINE, Play.Control.GetGameState());
		Assert.True(Play.Gui.mRollMask.activeSelf);
		Play.Run("click 710 260", "wait 0.5");
		// Starting a spin takes all 200 starting coins; the seed then pays 1000.
		Assert.Equal(0, Common.GetMoney());
		UnityEngine.Random.seed = 62;
		Play.Run("click 710 260", "wait 3");
		Assert.Equal(1000, Common.GetMoney());
		Play.Run("wait 1", "click 480 128");
		Assert.Equal(GameControl.GAME_STATE.RUN, Play.Control.GetGameState());
		Assert.False(Play.Gui.mRollMask.activeSelf);
		Common.SetEnergy(3499);
		Common.iHelpFin[(int)help_desc.HelpType.SUPER_GUN] = false;
		// With energy one short and the super gun help unseen, killing a dragon fills the energy.
		// The gun turns super with no help tip showing.
		Play.Run("wait 2");
		UnityEngine.Object.FindObjectsOfType<Dragon>()[0].ToDead();
		Play.Run("click 910 510", "wait 3");
		Assert.Equal(Gun.GUN_TYPE.SUPER, Play.Control.GetGun().GetGunType());
		Assert.False(Play.Control.isHaveHelp);
		Assert.Equal(0, Engine.errors);
	}

	[Theory]
	[InlineData(5, 100, 1)]
	[InlineData(6, 0, 2)]
	[InlineData(1, 0, 1)]
	public void PairPaysCoinsOrAboveThreeAnEggNoneNothingAndShortMoneyIsRefused(int seed, int money, int eggs)
	{
		Play.NewStart();
		Spin(seed);
		Assert.Equal(money, Common.GetMoney());
		// The garden holds one egg to begin with; only an egg prize adds a second egg and sets
		// isGetDragon.
		Assert.Equal(eggs, Common.GetGardenData().GetEggCount());
		Assert.Equal(eggs > 1, Play.Gui.isGetDragon);
		// A second spin with too little money changes nothing, and the machine returns to RUN.
		Play.Run("wait 2", "click 710 260", "wait 3", "click 480 128");
		Assert.Equal(money, Common.GetMoney());
		Assert.Equal(GameControl.GAME_STATE.RUN, Play.Control.GetGameState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void GoldEggOfThreeFivesHatchesInTheGarden()
	{
		Play.NewStart();
		Spin(79);
		Assert.Equal(0, Common.GetMoney());
		Assert.Equal(2, Common.GetGardenData().GetEggCount());
		Assert.True(Play.Gui.isGetDragon);
		// Each Egg press hatches one egg, and the prize egg hatches into the WU_CHI_YI_LONG dragon
		// at garden index 1.
		Play.Run("wait 2", "click 480 128", "press Garden", "wait 0.2", "press Egg", "press Egg");
		Assert.Equal(2, Common.GetGardenData().GetDragonCount());
		Assert.Equal((int)Dragon.DRAGON_TYPE.WU_CHI_YI_LONG, Common.GetGardenData().GetDragon(1).mType);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void ShopPurchaseFailsUnpaidAndRefusesUntilReset()
	{
		Play.NewStart();
		Play.ToGame();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Play.Run("press Shop", "press buy300", "press buy1000");
			Assert.Contains("Pay dragons.coin300_DL 1: unpaid", log.ToString());
			// A second buy is ignored while the failed result is showing; after BuyResultOk it
			// goes through, and money stays 200.
			Assert.DoesNotContain("coin1000", log.ToString());
			Assert.True(Play.Gui.showResult.activeSelf);
			Assert.Equal("fail", Play.Gui.buyedTips.spriteName);
			Assert.Equal(200, Common.GetMoney());
			Play.Run("press BuyResultOk", "press buy1000");
			Assert.Contains("Pay dragons.coin1000_DL 3: unpaid", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}
		Play.Run("press BuyResultOk", "press ShopBack");
		Assert.Equal(GameControl.GAME_STATE.RUN, Play.Control.GetGameState());
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void SuccessCreditsItsPack()
	{
		Play.NewStart();
		Play.ToGame();
		Play.Run("press Shop");
		int[] packs = { 300, 1000, 2000, 4000, 9000, 18000 };
		for(int i = 0; i < packs.Length; i++)
		{
			int before = Common.GetMoney();
			// Setting a pack index credits that pack within one frame, shows the success sprite
			// and resets the index to -1.
			StoreKitEventListener.buyMoneySuccess = i;
			Play.Run("wait 0.1");
			Assert.Equal(before + packs[i], Common.GetMoney());
			Assert.Equal("sucess", Play.Gui.buyedTips.spriteName);
			Assert.Equal(-1, StoreKitEventListener.buyMoneySuccess);
			Play.Run("press BuyResultOk");
		}
		Assert.Equal(0, Engine.errors);
	}
}
