/*
 * Checks the rules under the job tests one at a time, mostly by setting state directly and reading
 * private fields by reflection. LayPath rewrites the path node buffer so lookups and restarts can
 * be traced on known points. Volley spawns a boss and records its counter and timer right after
 * each bomb it drops.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>Parks every path node, then lays the given (x, z) nodes from slot 0 on.</summary>
	static void LayPath(Ride r, params (float x, float z)[] nodes)
	{
		// The node objects sit in GAME's private paths array, read by reflection; nodes past the
		// given list are parked at x -100.
		GameObject[] paths = Ride.Get<GameObject[]>(r.G, "paths");
		for (int i = 0; i < paths.Length; i++)
			paths[i].transform.position = i < nodes.Length ? new Vector3(nodes[i].x, 0, nodes[i].z) : new Vector3(-100, 0, 0);
	}

	[Fact]
	public void Path_lookups_take_the_first_node_in_buffer_order_and_blend_between_nodes()
	{
		using var r = new Ride();
		LayPath(r, (10.8f, 5), (10, 1), (11, 2));
		// The node at 10.8 comes first in the buffer and is returned for x 10.3, even though the
		// node at 10 lies nearer. x 30 matches no node and gives 0.
		Assert.Equal(5, r.G.find_z_path(10.3f));
		Assert.Equal(0, r.G.find_z_path(30));
		LayPath(r, (10, 1), (11, 2));
		// Between (10, 1) and (11, 2), x 10.3 blends to 1 + 0.3 × (2 − 1) = 1.3.
		Assert.Equal(1.3f, r.G.find_z_path_spline(10.3f), 4);
	}

	/// <summary>
	/// Worked cases: 1/60 × 6 = 0.1 passes through, 0.25 × 5 = 1.25 is clamped to 1, and 0.0001 × 5
	/// = 0.0005 is raised to 0.001.
	/// </summary>
	[Theory]
	[InlineData(1 / 60f, 6, 0.1f)]
	[InlineData(0.25f, 5, 1)]
	[InlineData(0.0001f, 5, 0.001f)]
	public void Line_cof_is_the_rate_times_the_frame_clamped_to_a_thousandth_and_one(float dt, float rate, float expected)
	{
		using var r = new Ride();
		Engine.Frame(dt);
		Assert.Equal(expected, r.G.line_cof(rate), 4);
	}

	/// <summary>Puts the boss 5 ahead of a bike that rides on its own, and records each bomb it drops.</summary>
	static (int count, float timer, bomb bomb)[] Volley(Ride r, int bosses, int drops)
	{
		r.G.god_on = true;
		r.Do("tap", "wait 1.2");
		r.G.stat_cur_boss = bosses;
		r.G.boss = Object.Instantiate(r.G.boss_source, r.G.player.transform.position + new Vector3(5, 0, 0), Quaternion.Euler(0, 90, 0)) as GameObject;
		var seen = new System.Collections.Generic.List<(int, float, bomb)>();
		for (int i = 0; seen.Count < drops && i < 2000; i++)
		{
			// Bombs are found by their tag before and after each step. Any new one is recorded
			// together with boss_b_count and boss_b_timer as they stand right after the drop.
			var before = GameObject.FindGameObjectsWithTag("bomb");
			r.Do("wait " + Host.Step);
			foreach (GameObject b in GameObject.FindGameObjectsWithTag("bomb").Except(before))
				seen.Add((Ride.Get<int>(r.G, "boss_b_count"), Ride.Get<float>(r.G, "boss_b_timer"), b.GetComponent<bomb>()));
		}
		return seen.ToArray();
	}

	[Fact]
	public void The_boss_drops_volleys_of_three_with_a_longer_last_gap_and_a_loose_bomb_then_a_pause()
	{
		using var r = new Ride();
		var drops = Volley(r, 0, 3);
		// With no bosses beaten, the count runs 2, 1, then back to 3. The gap after each drop is
		// 0.8, then 1.25 before the last bomb, then a 2 s pause.
		Assert.Equal((2, 0.8f), (drops[0].count, drops[0].timer));
		Assert.Equal((1, 1.25f), (drops[1].count, drops[1].timer));
		Assert.Equal((3, 2f), (drops[2].count, drops[2].timer));
		Assert.Equal(r.G.player, drops[0].bomb.hit_npc);
		Assert.Null(drops[2].bomb.hit_npc);
		Assert.DoesNotContain(drops, d => d.bomb.megabomb);
	}

	[Fact]
	public void Nineteen_bosses_beaten_make_every_aimed_bomb_a_megabomb_and_cap_the_volley_at_ten()
	{
		using var r = new Ride();
		var drops = Volley(r, 19, 3);
		// With 19 bosses beaten, both aimed drops are expected to have a gap of 1.35 − 19 × 0.04 =
		// 0.59.
		Assert.Equal(1.35f - 19 * 0.04f, drops[0].timer, 4);
		Assert.Equal(1.35f - 19 * 0.04f, drops[1].timer, 4);
		Assert.True(drops[0].bomb.megabomb && drops[1].bomb.megabomb);
		Assert.Equal(10, drops[2].count);
	}

	[Theory]
	[InlineData(0, 20)]
	[InlineData(20, 300)]
	public void Passing_a_downed_boss_scores_20_a_boss_up_to_300(int bosses, int score)
	{
		using var r = new Ride();
		r.Go();
		r.G.stat_cur_boss = bosses;
		// The boss is set 3 ahead and 2 aside and marked as neither riding nor waiting, so a
		// single step is expected to pass it.
		r.G.boss = Object.Instantiate(r.G.boss_source, r.G.player.transform.position + new Vector3(3, 0, 2), Quaternion.Euler(0, 90, 0)) as GameObject;
		r.G.boss.GetComponent<motobike>().stay = false;
		r.G.boss.GetComponent<motobike>().rides = false;
		int before = r.G.stat_cur_score;
		r.Do("wait " + Host.Step);
		// Expected gains are 20 with no bosses beaten and 300 with 20; either way stat_cur_boss
		// rises by one and G.boss is cleared.
		Assert.Equal(before + score, r.G.stat_cur_score);
		Assert.Equal(bosses + 1, r.G.stat_cur_boss);
		Assert.Null(r.G.boss);
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(50, 200)]
	public void A_thrown_rider_of_another_bike_scores_5_a_boss_up_to_200(int bosses, int score)
	{
		using var r = new Ride();
		r.Go();
		r.G.stat_cur_boss = bosses;
		var other = (Object.Instantiate(r.G.boss_source, r.Ahead(2) + new Vector3(0, 0, 3), Quaternion.Euler(0, 90, 0)) as GameObject).GetComponent<motobike>();
		r.Do("wait " + Host.Step);
		other.kill(new Vector3(0, 0, 0));
		// The thrown rider is first held 10 ahead for one step, and the score is read only after
		// that, so only the step where it is moved onto the bike counts.
		other.rider.transform.position = r.G.player.transform.position + new Vector3(10, 0, 0);
		r.Do("wait " + Host.Step);
		int before = r.G.stat_cur_score;
		other.rider.transform.position = r.G.player.transform.position;
		r.Do("wait " + Host.Step);
		Assert.Equal(before + score, r.G.stat_cur_score);
		Assert.False(other.rider.activeSelf);
	}

	[Theory]
	[InlineData(4, 4, 0)]
	[InlineData(5, 10, 1)]
	[InlineData(10, 20, 2)]
	public void Each_run_of_five_quick_kills_adds_a_combo_of_5(int kills, int score, int combos)
	{
		using var r = new Ride();
		r.Go();
		// Skeletons are stacked at one point 0.02 s ahead. 4 kills score 4, 5 kills score 5 plus a
		// combo of 5, and 10 kills score 10 plus two combos.
		for (int i = 0; i < kills; i++) r.Put(r.G.skelet, r.Ahead(0.02f) + new Vector3(0, 0.55f, 0));
		r.Do("wait 0.1");
		Assert.Equal(score, r.G.stat_cur_score);
		Assert.Equal(combos, Ride.Get<int>(r.G, "stat_cur_combo"));
	}

	[Theory]
	[InlineData(6, 2, "ZONE 6")]
	[InlineData(7, 1, "ZONE 7")]
	[InlineData(8, 0, "ZONE 8 | BOSS 3")]
	[InlineData(30, 2, "ZONE 30")]
	public void A_checkpoint_credits_a_boss_every_three_zones_and_counts_down_to_the_next(int zone, int toBoss, string sign)
	{
		using var r = new Ride(prefs: $"checkpoint_zone {zone}\ncheckpoint_type 1");
		// Zone 8 traced: 8 / 3 = 2 bosses are credited, boss_b_count is min(10, 3 + 2) = 5,
		// to_boss is 0 and the sign adds BOSS 3. Zone 30 gives 10 bosses and a count capped at 10.
		Assert.Equal(toBoss, Ride.Get<int>(r.G, "to_boss"));
		Assert.Equal(zone / 3, r.G.stat_cur_boss);
		Assert.Equal(System.Math.Min(10, 3 + zone / 3), Ride.Get<int>(r.G, "boss_b_count"));
		Assert.Equal(sign, r.G.gr_number.GetComponent<TextMesh>().text.Replace("\n", " | "));
	}

	[Theory]
	[InlineData(100, 0, 4)]
	[InlineData(600, 4, 4)]
	public void With_a_checkpoint_a_tap_on_the_left_half_starts_from_the_first_zone(int x, int zones, int checkpoint)
	{
		using var r = new Ride(prefs: "checkpoint_zone 4\ncheckpoint_type 2");
		// A tap at x 100 falls in the left half and starts from the first zone, 0, while x 600
		// starts at the saved zone 4; the checkpoint stays 4 in both cases.
		r.Do($"tap {x} 640");
		Assert.Equal(zones, r.G.stat_cur_zones);
		Assert.Equal(checkpoint, r.G.checkpoint_zone);
		Assert.True(r.Moto.rides && !r.Moto.stay);
	}

	[Theory]
	[InlineData("Spe_lifes -2", 1)]
	[InlineData("Spe_lifes 3", 3)]
	public void Saved_lives_below_one_are_read_as_one(string prefs, int lives)
	{
		using var r = new Ride(prefs: prefs);
		Assert.Equal(lives, r.G.Spe.lifes);
	}

	[Theory]
	[InlineData(true, false, true)]
	[InlineData(false, true, true)]
	[InlineData(false, false, false)]
	public void Kill_spares_a_god_bike_and_one_carrying_a_bomb(bool god, bool carries, bool rides)
	{
		using var r = new Ride();
		r.Go();
		r.Moto.god = god;
		if (carries) r.Moto.bomb = r.Put(r.G.bomb_source, r.Ahead(0));
		r.Moto.kill(new Vector3(0, 0, 0));
		Assert.Equal(rides, r.Moto.rides);
	}

	[Fact]
	public void Restart_steps_forward_to_where_the_path_lies_inside_the_lava_and_faces_its_way()
	{
		using var r = new Ride();
		r.Go();
		int x = (int)r.G.player.transform.position.x;
		// Nodes at z 5 and -5 lie outside the 4.2 border set next. Restart is expected to land on
		// the node at x + 3, z 2, facing 134.
		LayPath(r, (x, 5), (x + 1, -5), (x + 2, 3.9f), (x + 3, 2), (x + 4, 1));
		r.G.lava_border = 4.2f;
		r.Moto.kill(new Vector3(0, 0, 0));
		r.Moto.restart();
		Assert.Equal(new Vector3(x + 3, 0, 2).ToString(), r.G.player.transform.position.ToString());
		Assert.Equal(134, r.Moto.move_to_angle);
		Assert.True(r.Moto.rides);
	}

	[Theory]
	[InlineData("", "5", "2 extra lives", "Mega Bomb")]
	[InlineData("Spe_lifes 3\nshop.player_on1 1", "2", "Mega Bomb", "")]
	[InlineData("Spe_lifes 3\nSpe_megabomb 1\nshop.player_on1 1\nshop.player_on2 1", null, "", "")]
	public void The_badge_counts_what_is_left_and_upgrade_buttons_fill_in_order(string prefs, string badge, string first, string second)
	{
		using var r = new Ride(prefs: prefs);
		r.Do("tap btn_awards", "wait 0.3");
		GameObject awards = r.G.btns.btn_awards.transform.GetChild(1).gameObject;
		Assert.Equal(badge, awards.activeSelf ? awards.GetComponent<TextMesh>().text : null);
		string Label(int i) => r.G.shop.spec_buttons[i].activeSelf ? r.G.shop.spec_buttons[i].transform.GetChild(0).GetComponent<TextMesh>().text : "";
		// Upgrade buttons fill in order: 2 extra lives, then Mega Bomb. With 3 lives only Mega
		// Bomb is left, and with both owned no button shows.
		Assert.Equal((first, second), (Label(0), Label(1)));
	}

	[Theory]
	[InlineData(30, 0, true, 0, false, true)]
	[InlineData(20, 0, true, 0, false, false)]
	[InlineData(30, 70, true, 0, false, false)]
	[InlineData(30, 0, false, 0, false, false)]
	[InlineData(30, 0, true, -1, false, false)]
	[InlineData(30, 0, true, 0, true, false)]
	public void The_revive_offer_needs_a_good_score_no_hearts_an_unused_offer_and_a_ready_ad(int score, int best, bool ad, int used, bool heart, bool offered)
	{
		using var r = new Ride(prefs: $"max_score {best}");
		Advertisement.AnswerForTest(ad, ShowResult.Finished);
		r.Go();
		if (heart) r.G.player_hearts.Add(r.Put(r.G.player_heart_src, r.Ahead(5)));
		r.G.stat_cur_score = score;
		r.G.life4late_ad = used;
		Assert.False(r.G.life4late_ad_able());
		r.Moto.kill(new Vector3(0, 0, 0));
		// Only the first case gets the offer: a score of 30 over a best of 0, an ad ready,
		// life4late_ad at 0 and no heart. Each other case changes one of these.
		Assert.Equal(offered, r.G.life4late_ad_able());
	}

	[Fact]
	public void A_second_escape_closes_the_quit_prompt()
	{
		using var r = new Ride();
		r.Do("key Escape", "key Escape", "wait 0.1");
		Assert.False(r.G.Queting.active);
		Assert.Equal(1, Time.timeScale);
		Assert.False(r.Host.Quit);
	}

	[Fact]
	public void Reset_wipes_the_best_score_checkpoint_heroes_and_upgrades_and_shows_only_off_play_games()
	{
		using var r = new Ride(prefs: "max_score 90\ncheckpoint_zone 5\ncheckpoint_type 2\nshop.player_on1 1\nshop.cur_player 1\nSpe_lifes 3\nSpe_megabomb 1");
		// On Android the reset button is reported not active, so the test relaunches as a Windows
		// player on the same data folder.
		Assert.Contains("no active btn_reset_score", r.Do("tap btn_reset_score"));
		r.Launch(platform: RuntimePlatform.WindowsPlayer);
		r.Do("tap btn_reset_score", "wait 0.1");
		Assert.True(r.Moto.stay);
		foreach (string wiped in new[] { "max_score", "checkpoint_zone", "shop.player_on1", "shop.cur_player", "Spe_megabomb" })
			Assert.Equal(0, PlayerPrefs.GetInt(wiped));
		Assert.Equal((3, 1), (PlayerPrefs.GetInt("checkpoint_type"), PlayerPrefs.GetInt("Spe_lifes")));
		Assert.Equal("0", r.G.stat_go_max_score2.GetComponent<TextMesh>().text);
		r.Do("tap 600 600", "wait 1");
		Assert.False(r.Moto.stay);
		Assert.Equal(0, r.G.stat_cur_zones);
		Assert.False((bool)r.G.boss);
		PlayerPrefs.Save(); // as the engine does when the app closes
		r.Launch(platform: RuntimePlatform.WindowsPlayer);
		var screen = r.Do("look");
		foreach (string shown in new[] { "TAP TO PLAY | FIRST ZONE", "stat_go_max_score2: 0", "awards_badge: 5", "bike moto(Clone)" })
			Assert.Contains(screen, l => l.Contains(shown));
	}

	[Theory]
	[InlineData(11, "Take 001", 4)]
	[InlineData(10, "none", 0)]
	public void The_rating_prompt_plays_at_the_game_over_that_runs_its_countdown_out_with_a_score_over_10(int score, string state, int countdown)
	{
		using var r = new Ride();
		Animator rate = r.G.btns.btn_rateme.GetComponent<Animator>();
		// show_game_rate is the countdown to the prompt; starting it at 1 makes this game over the
		// one where it runs out.
		Ride.Set(r.G, "show_game_rate", 1);
		r.Do("tap", "wait 0.1");
		r.G.stat_cur_score = score;
		r.Moto.kill(new Vector3(0, 0, 0));
		r.Do("wait 2");
		Assert.Equal(state, Ride.Get<string>(rate, "state"));
		// A score of 11 plays the Take 001 state and resets the countdown to 4; a score of 10
		// plays nothing and leaves 0.
		Assert.Equal(countdown, Ride.Get<int>(r.G, "show_game_rate"));
		Assert.Contains("open market://details?id=YOUR_APP_ID", r.Do("tap rateme"));
		Assert.Equal(1, PlayerPrefs.GetInt("game_rated2"));
	}
}
