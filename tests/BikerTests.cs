/*
 * Runs the biker scene through Ride and checks three things: the blocks start 5 to 31 units from
 * the bike, each tap swaps its heading between about 90 and 0 degrees, and a block set half a unit
 * ahead leaves the bike's Rigidbody non-kinematic until a later tap.
 */
using UnityEngine;
using Xunit;

/// <summary>The small ride of biker.cs.</summary>
public class BikerTests
{
	[Fact]
	public void A_tap_switches_the_heading_blocks_move_ahead_and_one_crashes_the_bike_until_a_tap()
	{
		using var r = new Ride("biker");
		Transform bike = r.Host.Biker.transform;
		foreach (GameObject block in GameObject.FindGameObjectsWithTag("block"))
			Assert.InRange((block.transform.position - bike.position).magnitude, 5, 31);
		r.Do("tap", "wait 1");
		Assert.InRange(bike.eulerAngles.y, 85, 95);
		r.Do("tap", "wait 1");
		Assert.InRange(bike.eulerAngles.y > 180 ? bike.eulerAngles.y - 360 : bike.eulerAngles.y, -5, 5);
		GameObject.FindGameObjectsWithTag("block")[0].transform.position = bike.position + new Vector3(0, 0, 0.5f);
		r.Do("wait 0.1");
		Assert.False(bike.GetComponent<Rigidbody>().isKinematic);
		r.Do("wait 0.6", "tap", "wait 0.05");
		Assert.True(bike.GetComponent<Rigidbody>().isKinematic);
		Assert.True(bike.position.magnitude < 0.2f);
	}
}
