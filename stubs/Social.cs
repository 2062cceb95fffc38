// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (platform sign-in, achievements, leaderboards): no player is signed in on this machine (a sign-in fails); requests are recorded and reports fail.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class NobodySignedIn : ILocalUser
        {
            public bool authenticated { get { return false; } }

            /// <summary>Nobody can sign in here: the callback gets false.</summary>
            public void Authenticate(Action<bool> callback)
            {
                Requests.Add("Authenticate");
                callback(false);
            }
        }

        /// <summary>Each request made, in order: "Authenticate", "ShowLeaderboardUI", "ShowAchievementsUI", "ReportProgress &lt;id&gt; &lt;progress&gt;".</summary>
        public static readonly List<string> Requests = new List<string>();

        public static ILocalUser localUser { get; } = new NobodySignedIn();

        public static void ShowLeaderboardUI()
        {
            Requests.Add("ShowLeaderboardUI");
        }

        public static void ShowAchievementsUI()
        {
            Requests.Add("ShowAchievementsUI");
        }

        /// <summary>No one is signed in, so the report fails: the callback gets false.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Requests.Add("ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
            callback?.Invoke(false);
        }
    }
}
