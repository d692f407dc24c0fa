/*
 * Spawns prefabs or nudges scene objects, then checks small per-object behaviours over short
 * waits: facing the camera, text that rises and fades, buttons easing back, decor pushed off the
 * path, shadows and the bomb marker, bobbing and wobbling parts, and the rinchi rider's flip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The small scripts on scene objects.</summary>
public class ScriptTests
{
	/// <summary>
	/// Spawns at zero rotation, unlike Ride.Put, so any turn seen later comes from the object's own
	/// script.
	/// </summary>
	static GameObject Spawn(GameObject prefab, Vector3 at) => Object.Instantiate(prefab, at, Quaternion.Euler(0, 0, 0)) as GameObject;

	[Fact]
	public void Billboards_face_the_camera_and_a_boss_score_rises_fades_and_goes()
	{
		using var r = new Ride();
		Transform cam = Camera.main.transform;
		GameObject heart = Spawn(r.G.player_heart_src, new Vector3(3, 1, 0));
		GameObject score = Spawn(r.G.boss_score, new Vector3(3, 1, 0));
		r.Do("wait 0.5");
		Vector3 toCam = (cam.position - heart.transform.position).normalized;
		// Ride.Forward rebuilds the forward axis from the Euler angles, so matching the direction
		// to the camera within 0.01 means the heart looks straight at it.
		Assert.True((Ride.Forward(heart.transform) - toCam).magnitude < 0.01f);
		Assert.Equal(cam.eulerAngles.ToString(), score.transform.eulerAngles.ToString());
		// In 0.5 s the score text is expected to rise from y 1 to about 2.5 and fade to about half
		// alpha, then be gone 0.6 s later.
		Assert.InRange(score.transform.position.y, 2.4f, 2.6f);
		Assert.InRange(score.GetComponent<TextMesh>().color.a, 0.45f, 0.55f);
		r.Do("wait 0.6");
		Assert.False(score);
	}

	[Fact]
	public void Pushed_buttons_ease_back_and_texts_breathe()
	{
		using var r = new Ride();
		Vector3 rest = r.G.shop.get_new_hero.transform.localPosition;
		r.G.shop.get_new_hero.transform.localPosition += new Vector3(2, 0, 0);
		Vector3 text = r.G.btns.btn_play_checkpoint.transform.localScale;
		r.Do("wait 0.15");
		Assert.NotEqual(text, r.G.btns.btn_play_checkpoint.transform.localScale);
		r.Do("wait 0.85");
		Assert.True((r.G.shop.get_new_hero.transform.localPosition - rest).magnitude < 0.01f);
	}

	[Fact]
	public void Decor_on_the_path_is_pushed_off_it_for_one_second()
	{
		using var r = new Ride();
		Transform node = r.G.transform.Cast<Transform>().First(t => t.position.x > -50 && t.position.z > 0.5f);
		GameObject rock = r.Put(r.G.universal_decor[1], node.position);
		r.Do("wait 1.1");
		// After 1.1 s the rock must sit at least 0.5 further in z than the node, and its
		// decor2path component is expected to be gone.
		Assert.True(rock.transform.position.z >= node.position.z + 0.5f);
		Assert.Null(rock.GetComponent<decor2path>());
	}

	[Fact]
	public void Shadows_follow_and_the_marker_shows_a_loose_bomb()
	{
		using var r = new Ride();
		r.Go();
		Transform shadow = r.G.player.transform.Find("shadow");
		Assert.Equal(r.G.player.transform.position.x, shadow.position.x, 3);
		// The shadow keeps the bike's x and stays at a height of 0.05.
		Assert.Equal(0.05f, shadow.position.y, 3);
		GameObject bomb = r.Put(r.G.bomb_source, r.Ahead(3));
		r.Do("wait 0.5");
		Transform marker = r.Find("bomb_marker").transform;
		Assert.Equal(bomb.transform.position.x, marker.position.x, 3);
		Assert.True(marker.localScale.x > 1);
	}

	[Fact]
	public void The_shop_bomb_bobs_and_the_boss_head_wobbles()
	{
		using var r = new Ride();
		r.Do("tap btn_awards", "wait 0.3");
		Transform bomb = r.G.shop.special.transform.GetChild(2);
		Transform head = Spawn(r.G.boss_source, new Vector3(0, 0, -30)).GetComponent<motobike>().rider.transform.GetChild(1);
		Vector3 y0 = bomb.localPosition, h0 = head.localEulerAngles;
		r.Do("wait 0.2");
		Assert.NotEqual(y0.y, bomb.localPosition.y);
		Assert.NotEqual(h0, head.localEulerAngles);
	}

	[Fact]
	public void The_rinchi_rider_flips_back_toward_the_path()
	{
		// Selects hero 2, rinchi, and marks it owned, so the bike carries a rider_ridja rider.
		using var r = new Ride(prefs: "shop.cur_player 2\nshop.player_on2 1");
		r.Go();
		r.Moto.kill(new Vector3(0, 0, 0));
		r.Do("wait 0.05");
		rider_ridja flip = r.Moto.rider.GetComponent<rider_ridja>();
		Assert.True(flip.jump_timer > 0);
		Assert.True(r.Moto.rider.GetComponent<Rigidbody>().isKinematic);
		r.Do("wait 0.5");
		Transform rider = r.Moto.rider.transform;
		// After 0.5 s the rider has landed at a height of 0.523, with its z on the path at its x.
		Assert.Equal(0.523f, rider.position.y, 2);
		Assert.Equal(r.G.find_z_path(rider.position.x), rider.position.z, 1);
	}
}
