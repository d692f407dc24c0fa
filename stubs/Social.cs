// Stand-in for the sign-in and leaderboard service (GooglePlayGames with UnityEngine.Social): one
// local user signs in; each board keeps the user's best score in a file under persistentDataPath.
// Answers come on the next frame, as a service's do.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
		long value { get; }
		DateTime date { get; }
	}

	public interface ILeaderboard
	{
		string id { set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	// motobike only imports the namespace; a namespace needs a type to exist in an assembly.
	internal class SceneManager { }
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Activate() => new PlayGamesPlatform();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public string id => "local";

			/// <summary>
			/// Sign-in always succeeds in this stub, unlike the real service, which reports false
			/// when the user cannot sign in.
			/// </summary>
			public void Authenticate(Action<bool> callback) => Engine.callbacks.Add(() => callback(true));
		}

		class Score : IScore
		{
			public string userID { get; set; }
			public string formattedValue { get; set; }
			public long value { get; set; }
			public DateTime date { get; set; }
			public override string ToString() => userID + " " + formattedValue;
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
			public IScore[] scores { get; private set; } = new IScore[0];

			public void LoadScores(Action<bool> callback)
			{
				scores = Scores(id);
				Engine.callbacks.Add(() => callback(true));
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		static string File => Path.Combine(Application.persistentDataPath, "leaderboard.txt");


		static Dictionary<string, long> Boards()
		{
			var boards = new Dictionary<string, long>();
			if (System.IO.File.Exists(File))
				foreach (string line in System.IO.File.ReadAllLines(File))
				{
					string[] f = line.Split('\t');
					boards[f[0]] = long.Parse(f[1]);
				}
			return boards;
		}

		static IScore[] Scores(string board) =>
			Boards().TryGetValue(board ?? "", out long best)
				? new IScore[] { new Score { userID = localUser.id, formattedValue = best.ToString(), value = best, date = DateTime.Now } }
				: new IScore[0];

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Dictionary<string, long> boards = Boards();
			if (!boards.TryGetValue(board, out long best) || score > best)
			{
				boards[board] = score;
				Directory.CreateDirectory(Application.persistentDataPath);
				var lines = new List<string>();
				foreach (var b in boards) lines.Add(b.Key + "\t" + b.Value);
				System.IO.File.WriteAllLines(File, lines);
			}
			Engine.callbacks.Add(() => callback(true));
		}

		/// <summary>
		/// Progress is dropped in this stub, unlike the real service, which records it.
		/// </summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
			Engine.callbacks.Add(() => callback(true));

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			IScore[] s = Scores(leaderboardID);
			Engine.callbacks.Add(() => callback(s));
		}

		public static ILeaderboard CreateLeaderboard() => new Leaderboard();

		public static void ShowLeaderboardUI()
		{
			var lines = new List<string>();
			foreach (var b in Boards()) lines.Add(b.Key + ": " + localUser.id + " " + b.Value);
			Engine.Say("leaderboard " + (lines.Count == 0 ? "(empty)" : string.Join("; ", lines)));
		}
	}
}
