// Stand-ins for the ad, billing and game-center plug-ins. The ad view is a flag; a purchase always
// answers unpaid (the pending purchase ends and the failure flag is set), and only a test's own call
// sets a success; the game center keeps what it is sent and prints it.
using System.Collections.Generic;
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

// Keeps the reached achievements and each board's best score, and shows them as a line.
public static class GameCenterCore
{
	static SortedSet<int> achievements = new SortedSet<int>();
	static SortedDictionary<string, int> scores = new SortedDictionary<string, int>();

	public static void ReportAchievement(int index) { achievements.Add(index); }

	public static void ReportScore(string board, int score)
	{
		if(!scores.ContainsKey(board) || scores[board] < score)
			scores[board] = score;
	}

	public static void ShowAchievements() { Debug.Log("GameCenter: achievements " + string.Join(" ", achievements)); }

	public static void ShowLeaderboard()
	{
		List<string> boards = new List<string>();
		foreach(KeyValuePair<string, int> p in scores)
			boards.Add(p.Key + " " + p.Value);
		Debug.Log("GameCenter: leaderboard " + string.Join(", ", boards));
	}
}
