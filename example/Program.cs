using System;
using UnityEngine;

// dotnet run --project example -- [game|biker] [--platform NAME] [--data DIR] [--seed N]
string scene = "game", data = "data";
var platform = RuntimePlatform.Android;
int seed = 12345;
for (int i = 0; i < args.Length; i++)
{
	switch (args[i])
	{
		case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
		case "--data": data = args[++i]; break;
		case "--seed": seed = int.Parse(args[++i]); break;
		default: scene = args[i]; break;
	}
}
var host = new Host(scene, platform, data, seed);
foreach (string line in host.Run("wait " + Host.Step)) Console.WriteLine(line);
string command;
while (!host.Quit && (command = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + command);
	foreach (string line in host.Run(command)) Console.WriteLine("  " + line);
}
// The device closes the game at the end of the input: the engine writes PlayerPrefs then.
PlayerPrefs.Save();
