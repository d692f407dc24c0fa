/*
 * Places hazard prefabs with Ride.Put at points from Ride.Ahead, which is where the riding bike
 * will be after a given time. It then advances time and reads the sounds heard, the bike's rides
 * flag and private fields read by reflection.
 */
using UnityEngine;
using Xunit;

/// <summary>Oil, ice, meteor, rolling stone and the obstacles on a plane.</summary>
public class HazardTests
{
	[Fact]
	public void Oil_makes_the_bike_skid_round()
	{
		using var r = new Ride();
		r.Go();
		r.Put(r.G.OIL, r.Ahead(0.2f));
		Assert.Contains("sound oil", r.Do("wait 0.3"));
		Assert.True(Ride.Get<float>(r.Moto, "oil_twist") > 0);
		// The target heading is captured before the skid, so the turn the oil causes can be
		// measured against it.
		float heading = r.Moto.move_to_angle;
		r.Do("wait 0.3");
		Assert.True(Mathf.Abs(r.G.player.transform.eulerAngles.y - heading) > 20);
		Assert.True(r.Moto.rides);
	}

	[Fact]
	public void An_ice_spike_rises_and_crashes_the_bike_it_touches()
	{
		using var r = new Ride();
		r.Go();
		GameObject spike = r.Put(r.G.zone[1].decor[0], r.Ahead(0.8f));
		Assert.Contains("sound s_ice_up", r.Do("wait 0.1"));
		Assert.Contains("sound s_crash", r.Do("wait 1"));
		Assert.Equal(0, spike.transform.position.y);
		Assert.False(r.Moto.rides);
	}

	[Fact]
	public void A_meteor_falls_and_crashes_the_bike_at_its_landing_point()
	{
		using var r = new Ride();
		r.Go();
		Vector3 p = r.G.player.transform.position;
		GameObject meteor = r.Put(r.G.zone[2].decor[0], new Vector3(p.x + 9.9f, 0, p.z));
		// For up to 140 frames, each a tap or a one-step wait chosen by SteerTo, the bike is held
		// near its starting z until the meteor lands or the bike stops riding.
		for (int i = 0; i < 140 && r.Moto.rides; i++) r.SteerTo(p.z);
		Assert.Contains("sound s_meteorit", r.Heard);
		Assert.False(r.Moto.rides);
		Assert.True((meteor.transform.position - r.Ahead(0)).magnitude < 3);
	}

	[Fact]
	public void A_rolling_stone_shoves_the_bike_aside_and_slows_it()
	{
		using var r = new Ride();
		r.Go();
		rstone stone = r.Put(r.G.zone[0].decor[2], r.Ahead(0.05f) + new Vector3(0, 0.7f, 0)).GetComponent<rstone>();
		r.Do("wait 0.05");
		Assert.True(Ride.Get<bool>(stone, "hit"));
		Assert.True(r.Moto.speed < r.Moto.NORMALspeed * 0.7f);
		// At heading 135 the expected z velocity is 3, otherwise it is -3, compared to one decimal
		// place.
		Assert.Equal(r.Moto.move_to_angle == 135 ? 3 : -3, Ride.Get<Vector3>(stone, "veloc").z, 1);
		Assert.True(r.Moto.rides);
	}

	[Fact]
	public void A_tree_crashes_the_bike_and_falls_over_in_its_heading()
	{
		using var r = new Ride();
		r.Go();
		GameObject tree = r.Put(r.G.zone[0].decor[0], r.Ahead(0.3f));
		Assert.Contains("sound s_crash", r.Do("wait 0.4"));
		float heading = r.G.player.transform.eulerAngles.y;
		r.Do("wait 2");
		float tilt = tree.transform.eulerAngles.x;
		// Euler x comes back in 0 to 360, so 358 is read as -2 before the range check.
		Assert.InRange(tilt > 180 ? tilt - 360 : tilt, -2, 2);
		Assert.InRange(tree.transform.eulerAngles.y, heading - 2, heading + 2);
	}
}
