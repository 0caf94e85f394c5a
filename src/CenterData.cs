using UnityEngine;

/// <summary>
/// The game center's leaderboards.
/// </summary>
public class CenterData
{
	public enum BoardType
	{
		CatchDragonNumTotal,
	};
}
