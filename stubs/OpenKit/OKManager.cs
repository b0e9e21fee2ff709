// Stands in for OpenKit's leaderboards: ShowLeaderboard prints the board it would open.
using System;

namespace OpenKit
{
	public static class OKManager
	{
		public static void ShowLeaderboard(int leaderboardId)
		{
			Console.WriteLine("[leaderboard] " + leaderboardId);
		}
	}
}
