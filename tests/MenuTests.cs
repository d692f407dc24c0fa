/*
 * Covers the screens around a ride: the game-over summary with its save and checkpoint offer, the
 * crash photo and its share, pause, the main menu, the ad-paid revive and the quit prompt. Tests
 * read the printed text, sound, log and intent lines, the prefs.txt kept by Ride, and
 * Time.timeScale.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Game over, the photo, pause, the main menu, the revive offer, quitting.</summary>
public class MenuTests
{
	[Fact]
	public void Game_over_sums_up_saves_and_reports_the_best_offers_the_checkpoint_and_restarts()
	{
		using var r = new Ride(prefs: "checkpoint_zone 3\ncheckpoint_type 1");
		r.G.god_on = true;
		// A tap at x 100 falls in the left half, which with a saved checkpoint starts from the
		// first zone.
		r.Do("tap 100 640");
		for (int i = 0; r.G.stat_cur_zones < 1 && i < 100; i++) r.Do("wait 1");
		r.G.god_on = false;
		r.G.stat_cur_score = 15;
		r.Do("wait 0.02");
		r.Moto.kill(new Vector3(0, 0, 0));
		var o = r.Do("wait 2");
		Assert.Contains(o, l => l.StartsWith("text stat_go_stat: Achieved | ZONE 1 |") && l.EndsWith("bosses: 0"));
		Assert.Contains("text stat_go_score: 15", o);
		Assert.Contains("text stat_go_new_score: NEW BEST", o);
		// A score of 15 beats the empty saved best, so it is written to prefs.txt as max_score and
		// to leaderboard.txt under leaderboard01.
		Assert.Contains("max_score\t15", r.Prefs);
		Assert.Contains("leaderboard01\t15", File.ReadAllText(Path.Combine(r.Data, "leaderboard.txt")));
		Assert.Contains("text checkpoint_note: at zone 3?", o);
		// Accepting the offer saves the zone reached, 1, as the checkpoint in place of 3.
		Assert.Contains("sound take_bomb", r.Do("tap btn_checkpoint"));
		Assert.Equal(1, r.G.checkpoint_zone);
		Assert.Contains("checkpoint_zone\t1", r.Prefs);
		o = r.Do("tap", "wait 2");
		Assert.Contains("text btn_play_checkpoint: TAP TO PLAY | ZONE 1", o);
		// After the restart the bike waits at zone 1 and has not yet started.
		Assert.True(r.Moto.rides && r.Moto.stay);
		Assert.Equal(1, r.G.stat_cur_zones);
	}

	[Fact]
	public void A_crash_on_the_track_takes_a_photo_that_opens_and_is_shared_as_a_png_intent()
	{
		using var r = new Ride();
		r.Go();
		r.Moto.kill(new Vector3(0, 0, 0));
		var o = r.Do("wait 2");
		Assert.Contains("log SHOT!", o);
		Assert.Contains("log SCORE!", o);
		Assert.True(r.G.FB_shot.active);
		r.Do("tap FB_shot", "wait 0.5");
		Assert.True(r.G.FB_watch_shot);
		o = r.Do("tap FB_share");
		string png = Path.Combine(r.Data, "screen_X.png");
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
		// Sharing writes screen_X.png into the data folder and prints an image/png SEND intent
		// whose stream is that file.
		Assert.Contains("intent android.intent.action.SEND type=image/png stream=file://" + png, o);
		Assert.Contains("log SHOT!", r.Do("rtap", "wait 0.1"));
	}

	[Fact]
	public void Pause_stops_time_shows_the_scores_toggles_sound_and_a_tap_elsewhere_resumes()
	{
		using var r = new Ride(prefs: "max_score 40");
		r.Go();
		Assert.Contains("text pause_text: SCORE: 0 | BEST: 40", r.Do("tap btn_pause"));
		Assert.Equal(0, Time.timeScale);
		Vector3 p = r.G.player.transform.position;
		r.Do("wait 1", "tap btn_P_sound", "wait 0.5");
		// With timeScale at 0, a one-second wait leaves the bike in place, while the sound can
		// still be toggled.
		Assert.Equal(p, r.G.player.transform.position);
		Assert.False(r.G.sound_on);
		Assert.Contains("sound\toff", r.Prefs);
		Assert.Contains(r.Do("look"), l => l.StartsWith("button btn_P_nosound"));
		r.Do("tap", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(p, r.G.player.transform.position);
	}

	[Fact]
	public void The_main_menu_opens_help_the_leaderboard_and_toggles_sound()
	{
		using var r = new Ride();
		Assert.Contains("text help: HELP", r.Do("tap btn_help", "wait 0.5"));
		// The tap at 360, 100 is the same one ShopTests uses to leave the shop; here it closes
		// help.
		r.Do("tap 360 100", "wait 0.5");
		Assert.Equal(0, r.G.menu3.transform.localPosition.x);
		Assert.Contains(r.Do("tap btn_rating"), l => l.StartsWith("leaderboard"));
		r.Do("tap btn_sound");
		Assert.False(r.G.sound_on);
		Assert.True(r.G.btns.btn_nosound.active);
		Assert.False(r.Moto.rides && !r.Moto.stay);
	}

	[Fact]
	public void After_a_good_run_with_no_hearts_a_ready_ad_offers_a_revive()
	{
		using var r = new Ride();
		// Makes the ad report ready, with a Finished result, for this test.
		Advertisement.AnswerForTest(true, ShowResult.Finished);
		r.Go();
		r.G.stat_cur_score = 30;
		r.Moto.kill(new Vector3(0, 0, 0));
		r.Do("wait 0.7");
		Assert.True(r.G.life4late_GO.active);
		r.Do("wait 0.6");
		// By 1.3 s after the crash, the offer's second child has scaled up to about 1.
		Assert.InRange(r.G.life4late_GO.transform.GetChild(1).localScale.x, 0.99f, 1);
		Assert.Contains("sound s_use_heart", r.Do("tap life4late_yes"));
		Assert.True(r.Moto.rides);
		Assert.Equal(1, r.G.life4late_ad);
	}

	[Fact]
	public void Escape_opens_the_quit_prompt_that_stops_time_and_quits()
	{
		using var r = new Ride();
		r.Do("key Escape");
		Assert.True(r.G.Queting.active);
		Assert.Equal(0, Time.timeScale);
		r.Do("tap", "wait 0.1");
		Assert.False(r.G.Queting.active);
		Assert.Equal(1, Time.timeScale);
		// The Menu key opens the prompt as Escape does; tapping quit_yes prints quit and sets
		// Host.Quit.
		Assert.Contains("quit", r.Do("key Menu", "tap quit_yes"));
		Assert.True(r.Host.Quit);
	}
}
