// Stand-in for the platform library (Steamworks): the user name, achievements and stats kept in
// memory, and remote storage in a local folder; no sign-in, no network (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName() { return Environment.UserName; }
	}

	public static class SteamUserStats
	{
		static readonly HashSet<string> s_achievements = new HashSet<string>();
		static readonly Dictionary<string, float> s_stats = new Dictionary<string, float>();

		static SteamUserStats()
		{
			Engine.s_onReset += () => { s_achievements.Clear(); s_stats.Clear(); StoreCount = 0; };
		}

		// What has been set (read-only views for tests); cleared by Engine.Reset.
		public static IReadOnlyCollection<string> Achievements { get { return s_achievements; } }
		public static IReadOnlyDictionary<string, float> Stats { get { return s_stats; } }
		public static int StoreCount { get; private set; }

		public static bool SetAchievement(string name)
		{
			s_achievements.Add(name);
			Console.WriteLine("achievement set: " + name);
			return true;
		}

		public static bool SetStat(string name, float data)
		{
			s_stats[name] = data;
			return true;
		}

		public static bool StoreStats()
		{
			StoreCount++;
			return true;
		}
	}

	// Files in persistentDataPath/remote.
	public static class SteamRemoteStorage
	{
		static string PathOf(string name)
		{
			string dir = Path.Combine(Application.persistentDataPath, "remote");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, Path.GetFileName(name));
		}

		public static bool IsCloudEnabledForApp() { return true; }

		public static bool FileWrite(string fileName, byte[] data, int dataSize)
		{
			using (FileStream f = File.Create(PathOf(fileName))) f.Write(data, 0, Math.Min(dataSize, data.Length));
			return true;
		}

		// The bytes read (at most dataSize), 0 when the file is missing.
		public static int FileRead(string fileName, byte[] data, int dataSize)
		{
			string file = PathOf(fileName);
			if (!File.Exists(file)) return 0;
			using (FileStream f = File.OpenRead(file))
			{
				int total = 0, n, max = Math.Min(dataSize, data.Length);
				while (total < max && (n = f.Read(data, total, max - total)) > 0) total += n;
				return total;
			}
		}
	}
}
