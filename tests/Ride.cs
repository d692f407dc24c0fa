using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the scene that the example builds, in a fresh data folder, with the seed fixed.
/// </summary>
public sealed class Ride : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "ride-" + Guid.NewGuid().ToString("N"));
	public Host Host { get; private set; }
	public GAME G => Host.Game;
	public motobike Moto => G._moto;

	/// <param name="prefs">saved settings, "key value" a line</param>
	public Ride(string scene = "game", RuntimePlatform platform = RuntimePlatform.Android, string prefs = null)
	{
		Directory.CreateDirectory(Data);
		if (prefs != null) File.WriteAllText(Path.Combine(Data, "prefs.txt"), prefs.Replace(' ', '\t'));
		Launch(scene, platform);
	}

	/// <summary>Starts the program again on the same data folder.</summary>
	public void Launch(string scene = "game", RuntimePlatform platform = RuntimePlatform.Android)
	{
		Host = new Host(scene, platform, Data, 12345);
		Do("wait 0.02");
	}

	/// <summary>All that the ride printed.</summary>
	public readonly List<string> Heard = new List<string>();

	public List<string> Do(params string[] commands)
	{
		List<string> lines = commands.SelectMany(c => Host.Run(c)).ToList();
		Heard.AddRange(lines);
		return lines;
	}

	/// <summary>A field the scripts keep private.</summary>
	public static T Get<T>(object o, string field) =>
		(T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	public static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

	public string Prefs => File.ReadAllText(Path.Combine(Data, "prefs.txt"));

	public GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name);

	/// <summary>Places a clone of a prefab on the ground plane under the bike, as the game spawns decor.</summary>
	public GameObject Put(GameObject prefab, Vector3 at)
	{
		var go = UnityEngine.Object.Instantiate(prefab, at, Quaternion.Euler(-90, 45, 0)) as GameObject;
		go.transform.parent = G.gr_planes[0].transform;
		return go;
	}

	/// <summary>Starts the ride with the lava borders at their widest, and lets the bike reach its speed.</summary>
	public void Go()
	{
		Do("tap");
		G.Set_lava_border = 8.5f;
		G.lava_border = 8.5f;
		Do("wait 1.2");
	}

	/// <summary>Where the riding bike will be after the given time at its normal speed.</summary>
	public Vector3 Ahead(float seconds) => G.player.transform.position
		+ new Vector3(0.9f, 0, -(Moto.move_angle - 90) * 0.02f) * (Moto.NORMALspeed * seconds);

	/// <summary>One frame: a tap when the bike must turn to reach the given z, else a wait.</summary>
	public void SteerTo(float z)
	{
		float bz = G.player.transform.position.z;
		bool tap = (z > bz + 0.3f && Moto.move_to_angle > 90) || (z < bz - 0.3f && Moto.move_to_angle < 90);
		Do(tap ? "tap" : "wait " + Host.Step);
	}

	/// <summary>Waits for the swinging arrow to point where the boss will be, then throws the bomb.</summary>
	public void Throw()
	{
		for (int k = 0; k < 300; k++)
		{
			Vector3 p = G.player.transform.position, b = G.boss.transform.position;
			motobike boss = G.boss.GetComponent<motobike>();
			float flight = (b.x - p.x) / (17 - 0.9f * boss.speed);
			float z = b.z - (boss.move_angle - 90) * 0.02f * boss.speed * flight;
			float need = -Mathf.Atan2(z - p.z, b.x - p.x) * 57.29578f;
			float yaw = G.bomb_arrow.transform.eulerAngles.y;
			if (Mathf.Abs(need - (yaw > 180 ? yaw - 360 : yaw)) < 3)
			{
				Do("tap");
				return;
			}
			Do("wait " + Host.Step);
		}
	}

	/// <summary>The way a transform looks: its forward axis in the world.</summary>
	public static Vector3 Forward(Transform t)
	{
		Vector3 e = t.eulerAngles * Mathf.Deg2Rad;
		return new Vector3(Mathf.Sin(e.y) * Mathf.Cos(e.x), -Mathf.Sin(e.x), Mathf.Cos(e.y) * Mathf.Cos(e.x));
	}

	public void Dispose() => Directory.Delete(Data, true);
}
