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

	public List<string> Do(params string[] commands) => commands.SelectMany(c => Host.Run(c)).ToList();

	/// <summary>A field the scripts keep private.</summary>
	public static T Get<T>(object o, string field) =>
		(T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	public static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

	public string Prefs => File.ReadAllText(Path.Combine(Data, "prefs.txt"));

	public GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name);

	/// <summary>Places a clone of a prefab on the ground plane under the bike, as the game spawns decor.</summary>
	public GameObject Put(GameObject prefab, float dx, float dz)
	{
		Vector3 p = G.player.transform.position;
		var go = UnityEngine.Object.Instantiate(prefab, new Vector3(p.x + dx, 0, p.z + dz), Quaternion.Euler(-90, 45, 0)) as GameObject;
		go.transform.parent = G.gr_planes[0].transform;
		return go;
	}

	public void Dispose() => Directory.Delete(Data, true);
}
