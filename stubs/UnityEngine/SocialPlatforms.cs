// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as backed by
// Play Games: sign-in always succeeds (for this run of the program); reported scores (best per
// leaderboard) and achievement progress (highest) are kept for the player in a file under
// Application.persistentDataPath, and the Show calls print them as lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in");
                // The callback runs before Authenticate returns, whereas a Play Games sign-in
                // answers later.
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }

        static readonly LocalUser _localUser = new LocalUser();

        public static ILocalUser localUser { get { return _localUser; } }

        // Records "score <leaderboard>" and "achievement <id>" -> value, one "key\tvalue" a line.
        static string RecordPath { get { return Path.Combine(Application.persistentDataPath, "social.txt"); } }

        static Dictionary<string, double> Load()
        {
            if (!File.Exists(RecordPath)) return new Dictionary<string, double>();
            return File.ReadAllLines(RecordPath).Select(line => line.Split('\t'))
                .ToDictionary(parts => parts[0], parts => double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        // Keeps the higher of the stored and the reported value.
        static void Report(string key, double value, Action<bool> callback)
        {
            if (!_localUser.authenticated)
            {
                callback(false);
                return;
            }
            Dictionary<string, double> records = Load();
            records[key] = records.TryGetValue(key, out double old) ? Math.Max(old, value) : value;
            Directory.CreateDirectory(Path.GetDirectoryName(RecordPath));
            File.WriteAllLines(RecordPath, records.Select(r => r.Key + "\t" + r.Value.ToString(CultureInfo.InvariantCulture)));
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score " + board, score, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("achievement " + achievementID, progress, callback);
        }

        /// <summary>
        /// Only achievements reported at least once appear, while Play Games lists every
        /// achievement the game defines, unreported ones at zero.
        /// </summary>
        static IAchievement[] Achievements()
        {
            return Load().Where(r => r.Key.StartsWith("achievement ")).Select(r => (IAchievement)new Achievement
            {
                id = r.Key.Substring("achievement ".Length),
                percentCompleted = r.Value
            }).ToArray();
        }

        // Signed out: no achievements.
        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(_localUser.authenticated ? Achievements() : new IAchievement[0]);
        }

        public static void ShowAchievementsUI()
        {
            if (!_localUser.authenticated) return;
            Console.WriteLine("Achievements:");
            foreach (IAchievement a in Achievements())
            {
                Console.WriteLine("  " + a.id + " " + a.percentCompleted.ToString(CultureInfo.InvariantCulture) + "%");
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (!_localUser.authenticated) return;
            Console.WriteLine("Leaderboards:");
            foreach (var r in Load().Where(r => r.Key.StartsWith("score ")))
            {
                Console.WriteLine("  " + r.Key.Substring("score ".Length) + " " + r.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
