/*
 * Wraps Google Play Games sign-in and achievement reporting. Awake activates the platform into a
 * static field, Start signs the player in, and the static Register methods push progress through
 * that field, so they need an instance to have woken first. ShowAchievements and ShowLeaderboards
 * open the platform UIs, signing in first when needed.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;

public class PlayGamesServices : MonoBehaviour
{
	#region Achievements
	// Kill achievements
	private static readonly List<string> _killAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_KILL_1",
		"ACHIEVEMENT_ID_KILL_2",
		"ACHIEVEMENT_ID_KILL_3",
		"ACHIEVEMENT_ID_KILL_4",
		"ACHIEVEMENT_ID_KILL_5"
	};

	// Pistol kill achievements
	private static readonly List<string> _pistolKillAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_PISTOL_KILL_1",
		"ACHIEVEMENT_ID_PISTOL_KILL_2",
		"ACHIEVEMENT_ID_PISTOL_KILL_3"
	};

	// Rifle kill achievements
	private static readonly List<string> _rifleKillAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_RIFLE_KILL_1",
		"ACHIEVEMENT_ID_RIFLE_KILL_2",
		"ACHIEVEMENT_ID_RIFLE_KILL_3"
	};

	// Shotgun kill achievements
	private static readonly List<string> _shotgunKillAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_SHOTGUN_KILL_1",
		"ACHIEVEMENT_ID_SHOTGUN_KILL_2",
		"ACHIEVEMENT_ID_SHOTGUN_KILL_3"
	};

	// Match end achievements
	private static readonly List<string> _matchFinishAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_MATCH_FINISH_1",
		"ACHIEVEMENT_ID_MATCH_FINISH_2",
		"ACHIEVEMENT_ID_MATCH_FINISH_3",
		"ACHIEVEMENT_ID_MATCH_FINISH_4"
	};

	// Match win achievements
	private static readonly List<string> _matchWinAchievements = new List<string>
	{
		"ACHIEVEMENT_ID_MATCH_WIN_1",
		"ACHIEVEMENT_ID_MATCH_WIN_2"
	};

	// One match win achievement
	private const string _winOneMatchAchievement = "ACHIEVEMENT_ID_WIN_ONE_MATCH";

	// Death achievement
	private const string _deathAchievement = "ACHIEVEMENT_ID_DEATH";

	// First on leaderboards achievement
	private const string _firstOnLeaderboardsAchievement = "LEADERBOARD_ID_KILLS";

	#endregion Achievements
	private static PlayGamesPlatform _playGamesPlatform;
	private static ILeaderboard _leaderboard;

	private const string _killsLeaderboard = "LEADERBOARD_ID_KILLS";
	private static Action _showAchievementsAction;
	private static Action _showLeaderboardsAction;

	private void Awake()
	{
		_playGamesPlatform = PlayGamesPlatform.Activate();
	}

	private void Start()
	{
		AuthenticateAndExecute();
	}

	/// <summary>
	/// Runs action at once if the user is already signed in; otherwise it starts sign-in and runs
	/// action from the callback only on success. On failure the message is logged and action is
	/// dropped, so the caller must try again. Start passes null just to sign in.
	/// </summary>
	public void AuthenticateAndExecute(Action action = null)
	{
		if (Social.localUser.authenticated)
		{
			if (action != null)
			{
				action();
			}

			return;
		}

		Social.localUser.Authenticate((bool success, string message) =>
		{
			if (success)
			{
				Debug.Log(message);
				string log = $"Username: {Social.localUser.userName}\n" +
							   $"User ID: {Social.localUser.id}\n" +
							   $"IsUnderage: {Social.localUser.underage}";

				Debug.Log(log);

				if (action != null)
				{
					action();
				}
			}
			else
			{
				Debug.Log(message);
			}
		});
	}

	public void ShowAchievements()
	{
		// The method group becomes a delegate once and is cached in a static field, so later calls
		// reuse it.
		if (_showAchievementsAction == null) _showAchievementsAction = Social.ShowAchievementsUI;
		AuthenticateAndExecute(_showAchievementsAction);
	}

	public void ShowLeaderboards()
	{
		if (_showLeaderboardsAction == null) _showLeaderboardsAction = Social.ShowLeaderboardUI;
		AuthenticateAndExecute(_showLeaderboardsAction);
	}

	#region Registers
	/// <summary>
	/// Each tier in a list is incremented by one per kill, so all tiers advance together: one
	/// pistol kill adds a step to all five kill achievements and all three pistol ones.
	/// </summary>
	public static void RegisterKill(string weaponName = "")
	{
		// Kill achievements
		foreach (string id in _killAchievements)
		{
			_playGamesPlatform.IncrementAchievement(id, 1, null);
		}

		// Only null stops here; the empty string passed for an unarmed kill falls to default, so
		// only the general kill tiers advance.
		if (weaponName is null)
		{
			return;
		}

		// Weapon type kill achievements
		switch (weaponName)
		{
			case "Pistol":
				foreach (string id in _pistolKillAchievements)
				{
					_playGamesPlatform.IncrementAchievement(id, 1, null);
				}
				break;
			case "AK47":
				foreach (string id in _rifleKillAchievements)
				{
					_playGamesPlatform.IncrementAchievement(id, 1, null);
				}
				break;
			case "ShotGun":
				foreach (string id in _shotgunKillAchievements)
				{
					_playGamesPlatform.IncrementAchievement(id, 1, null);
				}
				break;
			default:
				break;
		}
	}

	public static void RegisterDeath()
	{
		_playGamesPlatform.IncrementAchievement(_deathAchievement, 1, null);
	}

	/// <summary>
	/// Every finished match advances the finish tiers; a win also unlocks the single-win
	/// achievement and advances the win tiers.
	/// </summary>
	public static void RegisterMatchFinish(bool won)
	{
		// Match end achievements
		foreach (string id in _matchFinishAchievements)
		{
			_playGamesPlatform.IncrementAchievement(id, 1, null);
		}

		if (won)
		{
			// Unlock win one match achievement
			_playGamesPlatform.UnlockAchievement(_winOneMatchAchievement, null);

			// Match win achievements
			foreach (string id in _matchWinAchievements)
			{
				_playGamesPlatform.IncrementAchievement(id, 1, null);
			}
		}
	}
	#endregion
}
