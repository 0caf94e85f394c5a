// Stand-ins for the ad, billing and game-center plug-ins. The ad view is a flag; a purchase always
// answers unpaid (the pending purchase ends and the failure flag is set), and only a test's own call
// sets a success; the game center prints what it would show.
using UnityEngine;

public static class ADBEvent
{
	static bool adView;
	public static void addAdView() { adView = true; }
	public static void exitAdView() { adView = false; }
	public static bool getAdView() { return adView; }

	public static void Pay(string productId, string fee)
	{
		Debug.Log("Pay " + productId + " " + fee + ": unpaid");
		StoreKitEventListener.isBuying = false;
		StoreKitEventListener.isBuyMoneyFailed = true;
	}
}

public static class AliPay
{
	public static string ALYPAY_FIRST_PASS = "dragons.";
	public static string[] ALYPAY_SECOND_PASS = { "coin300", "coin1000", "coin2000", "coin4000", "coin9000", "coin18000" };
	public static string[] ALYPAY_TOTAL_FEE = { "1", "3", "6", "12", "25", "50" };
}

public class StoreKitEventListener : MonoBehaviour
{
	public static bool isBuying;
	public static int buyMoneySuccess = -1;
	public static bool isBuyMoneyFailed;
	public static bool isBuyMoneyCancelled;
}

public static class GameCenterCore
{
	public static void ShowAchievements() { Debug.Log("GameCenter: achievements"); }
	public static void ShowLeaderboard() { Debug.Log("GameCenter: leaderboard"); }
}
