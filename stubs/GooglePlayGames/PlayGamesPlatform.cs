// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the local user signs in
// at once; achievements keep their steps and unlocked state here, and every call answers true.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static PlayGamesPlatform Instance { get; private set; }
        public ILocalUser localUser { get; } = new PlayGamesLocalUser();

        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance = new PlayGamesPlatform());

        public Achievement GetAchievement(string achievementId) =>
            achievements.TryGetValue(achievementId, out var a) ? a : achievements[achievementId] = new Achievement { Id = achievementId };

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            // Steps only add up with no total kept, so incrementing never unlocks here.
            GetAchievement(achievementId).CurrentSteps += steps;
            callback?.Invoke(true);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            GetAchievement(achievementId).IsUnlocked = true;
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            foreach (var a in achievements.Values) Debug.Log($"{a.Id}: {a.CurrentSteps} steps{(a.IsUnlocked ? ", unlocked" : "")}");
        }

        public void ShowLeaderboardUI() => Debug.Log("Leaderboards shown");
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName => "Player";
        public string id => "local";
        public bool underage => false;
        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in succeeds at once with the callback run inside the call, unlike Google Play
        /// Games, which signs in asynchronously and can fail.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            callback(true, "Signed in");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id;
        public int CurrentSteps;
        public bool IsUnlocked;
    }
}
