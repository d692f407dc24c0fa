/*
 * Plays the main jobs of the game scene end to end: launching from saved settings, starting and
 * steering the ride, the track moving ahead, skeleton kills, hearts and revival, and the boss
 * fight. Each test builds a fresh Ride, drives it with text commands through Do and checks printed
 * lines and game state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the scene as the example builds it.</summary>
public class JobTests
{
	[Fact]
	public void Launch_loads_saved_settings_lays_the_path_and_plays_music()
	{
		// Ride replaces each space with a tab when it writes these settings to prefs.txt, so each
		// line becomes a tab-separated key and value.
		using var r = new Ride(prefs: "shop.cur_player 1\nshop.player_on1 1\nSpe_lifes 2\nSpe_megabomb 1\ncheckpoint_zone 4\ncheckpoint_type 2\nsound off\nmusic on\nmax_score 77");
		Assert.Equal("chopper(Clone)", r.G.player.name);
		Assert.Equal(2, r.G.Spe.lifes);
		Assert.True(r.G.Spe.megabomb);
		Assert.False(r.G.sound_on);
		Assert.Equal(77, Ride.Get<int>(r.G, "stat_max_score"));
		// Counts the direct children of G's transform named path(Clone); the launch is expected to
		// lay 40 of them.
		Assert.Equal(40, r.G.transform.Cast<Transform>().Count(t => t.gameObject.name == "path(Clone)"));
		Assert.Contains("text btn_play_checkpoint: TAP TO PLAY | ZONE 4", r.Do("look"));
		Assert.Contains("sound music2", r.Do("wait 10"));
	}

	[Fact]
	public void A_tap_starts_the_ride_each_tap_turns_by_90_and_the_lava_crashes()
	{
		using var r = new Ride();
		Assert.Contains("sound s_start_game", r.Do("tap"));
		Assert.True(r.Moto.rides && !r.Moto.stay);
		Assert.Equal(135, r.Moto.move_to_angle);
		r.Do("wait 0.3", "tap", "wait 0.7");
		Assert.Equal(45, r.Moto.move_angle);
		Assert.InRange(r.G.player.transform.eulerAngles.y, 40, 50);
		Assert.Contains("sound s_crash", r.Do("wait 2"));
		Assert.False(r.Moto.rides);
		// Left at heading 45, the bike is expected to crash with its z past lava_border.
		Assert.True(r.G.player.transform.position.z > r.G.lava_border);
	}

	[Fact]
	public void The_track_leapfrogs_ahead_with_zones_path_decor_and_a_camera_turn()
	{
		using var r = new Ride();
		r.G.god_on = true;
		r.Do("tap", "wait 24");
		Assert.Equal("ZONE 1", r.G.gr_number.GetComponent<TextMesh>().text);
		Assert.Equal(1, r.G.stat_cur_zones);
		float x = r.G.player.transform.position.x;
		Assert.All(r.G.gr_planes, p => Assert.InRange(p.transform.position.x, x - 17, x + 40));
		Assert.Contains(r.G.gr_planes, p => p.transform.Cast<Transform>().Any());
		// A point 3 ahead of the bike must lie within the lava borders and off the centre line,
		// since find_z_path gives 0 where no node matches.
		Assert.InRange(r.G.find_z_path(x + 3), -r.G.lava_border, r.G.lava_border);
		Assert.NotEqual(0, r.G.find_z_path(x + 3));
		Assert.Contains(r.G.Set_lava_border, new[] { 2.4f, 4.2f, 6f });
		Assert.InRange(r.G.cam.transform.position.x - x, 2.2f, 3.2f);
		Assert.Equal(180, r.G.cam2ang);
		Assert.True(r.G.sign_alarm.active);
		// A tap answers the turn alarm, which resets turn_timer and hides sign_alarm.
		r.Do("tap");
		Assert.Equal(0, r.G.turn_timer);
		Assert.False(r.G.sign_alarm.active);
	}

	[Fact]
	public void Skeletons_ridden_through_fall_and_five_quick_kills_give_a_combo()
	{
		using var r = new Ride();
		r.Go();
		for (int i = 1; i <= 5; i++) r.Put(r.G.skelet, r.Ahead(0.1f * i) + new Vector3(0, 0.55f, 0));
		var o = r.Do("wait 0.7");
		Assert.Equal(5, o.Count(l => l == "sound hit_skelet"));
		Assert.Contains("sound combo", o);
		// Five kills score 5 and the combo adds 5, which gives 10.
		Assert.Equal(10, r.G.stat_cur_score);
		Assert.Contains("text score: 10", o);
	}

	[Fact]
	public void Hearts_are_picked_up_to_the_lives_bought_and_one_revives_the_crashed_bike()
	{
		using var r = new Ride();
		r.Go();
		r.Put(r.G.player_heart_src, r.Ahead(0.2f) + new Vector3(0, 0.75f, 0));
		r.Put(r.G.player_heart_src, r.Ahead(0.6f) + new Vector3(0, 0.75f, 0));
		Assert.Contains("sound s_take_heart", r.Do("wait 1"));
		// Two hearts lie ahead but only one is kept, matching the single life owned without
		// upgrades.
		Assert.Single(r.G.player_hearts);
		Assert.InRange((r.G.player_hearts[0].transform.position - r.G.player.transform.position).magnitude, 0, 3);
		r.Moto.kill(new Vector3(0, 0, 0));
		r.Do("wait 1.1");
		int x = (int)r.G.player.transform.position.x;
		GameObject near = r.Put(r.G.universal_decor[2], new Vector3(x + 2, 0, r.G.find_z_path(x)));
		Assert.Contains("sound s_use_heart", r.Do("tap"));
		Assert.True(r.Moto.rides);
		Assert.Empty(r.G.player_hearts);
		// Unity's bool conversion of a destroyed object is false, so this checks that the decor
		// put near the restart spot was removed by the revive.
		Assert.False(near);
	}

	[Fact]
	public void The_boss_bombs_the_rider_whose_thrown_bombs_knock_it_down_and_passing_it_scores()
	{
		using var r = new Ride();
		r.G.god_on = true;
		r.Do("tap");
		for (int i = 0; !r.G.boss && i < 1000; i++) r.Do("wait 0.05");
		Assert.Equal(2, r.G.stat_cur_zones);
		motobike boss = r.G.boss.GetComponent<motobike>();
		GameObject flag = r.G.boss.transform.Find("flag").gameObject;
		// For up to 6000 steps: while the bike carries a bomb, Throw is called once
		// player_take_bomb reaches 1, otherwise the bike waits. With no bomb it steers to a loose
		// one, meaning a tagged bomb with no hit_npc that still has a parent.
		for (int i = 0; boss.rides && i < 6000; i++)
		{
			if (r.Moto.bomb)
			{
				if (Ride.Get<float>(r.G, "player_take_bomb") >= 1) r.Throw();
				else r.Do("wait " + Host.Step);
				continue;
			}
			var loose = GameObject.FindGameObjectsWithTag("bomb").FirstOrDefault(b => !b.GetComponent<bomb>().hit_npc && b.transform.parent);
			if (loose) r.SteerTo(loose.transform.position.z);
			else r.Do("wait " + Host.Step);
		}
		Assert.Contains("sound drop_bomb", r.Heard);
		Assert.Contains("sound take_bomb", r.Heard);
		Assert.False(boss.rides);
		Assert.NotEqual(r.G.boss.transform, flag.transform.parent);
		int score = r.G.stat_cur_score;
		// Waits up to 600 steps for the downed boss to be passed and removed, which should add at
		// least 20 to the score.
		for (int i = 0; r.G.boss && i < 600; i++) r.Do("wait " + Host.Step);
		Assert.False(r.G.boss);
		Assert.Equal(1, r.G.stat_cur_boss);
		Assert.True(r.G.stat_cur_score >= score + 20);
	}
}
