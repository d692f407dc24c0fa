/*
 * Launches with a local best score and a leaderboard entry, then checks that the larger value ends
 * up in the game stat, the prefs and the leaderboard file.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Sign-in at launch on a Play Games platform.</summary>
public class SignInTests
{
	/// <summary>
	/// With 100 local and 500 on the board, 500 is taken; with 900 local, 900 is written back over
	/// 500.
	/// </summary>
	[Theory]
	[InlineData(100, 500, 500)]
	[InlineData(900, 500, 900)]
	public void Sign_in_takes_a_higher_best_from_the_leaderboard_or_reports_the_local_one(int local, int board, int best)
	{
		using var r = new Ride(prefs: "max_score " + local);
		string file = Path.Combine(r.Data, "leaderboard.txt");
		File.WriteAllText(file, "leaderboard01\t" + board + "\n");
		r.Launch();
		r.Do("wait 0.1");
		Assert.Equal(best, Ride.Get<int>(r.G, "stat_max_score"));
		Assert.Contains("max_score\t" + best, r.Prefs);
		Assert.Contains("leaderboard01\t" + best, File.ReadAllText(file));
	}
}
