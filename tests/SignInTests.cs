using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 15: sign-in at launch on a Play Games platform.</summary>
public class SignInTests
{
	[Fact]
	public void Sign_in_takes_a_higher_best_score_from_the_leaderboard()
	{
		using var r = new Ride(prefs: "max_score 100");
		File.WriteAllText(Path.Combine(r.Data, "leaderboard.txt"), "leaderboard01\t500\n");
		r.Launch();
		r.Do("wait 0.1");
		Assert.Equal(500, Ride.Get<int>(r.G, "stat_max_score"));
		Assert.Equal("500", r.G.stat_go_max_score2.GetComponent<TextMesh>().text);
		Assert.Contains("max_score\t500", r.Prefs);
	}
}
