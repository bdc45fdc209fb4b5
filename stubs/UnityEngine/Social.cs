// Stand-in for Unity's Social API: it hands on to the active platform.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// This is null until the host sets it, so the members below throw until then, unlike
        /// Unity, which supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        string userName { get; }
        string id { get; }
        bool underage { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface ILeaderboard { }
}
