/*
 * Checks services around the game: the in-game log console, Play Games sign-in and achievement
 * tracking, ad creation and display, and GameManager's interstitial timing. Game.Log captures what
 * these print to the console so the tests can match the messages.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

public class ServicesTests
{
    [Fact]
    public void ConsoleShowsTheLogNewestFirstTogglesAndClears()
    {
        Load();
        Frames(1);
        // Console lines appear newest first, each followed by a space, and the sign-in line logged
        // at start is among them. F4 opens the console, Clear empties it, and a second F4 hides
        // it.
        Debug.Log("hello");
        Player.Keys.Add(KeyCode.F4);
        Frames(1);
        Assert.Equal("hello ", Player.Labels[0]);
        Assert.Contains("Signed in ", Player.Labels);
        Player.Click = "Clear";
        Frames(2);
        Assert.Empty(Player.Labels);
        Player.Keys.Add(KeyCode.F4);
        Frames(1);
        Assert.Empty(Player.Labels);
        Debug.Log("hidden");
        // An acceleration of 3 held for 140 frames brings the console back, showing a line that
        // was logged while it was hidden.
        Input.acceleration = new Vector3(3, 0, 0);
        Frames(140);
        Input.acceleration = Vector3.zero;
        Frames(1);
        Assert.Contains("hidden ", Player.Labels);
    }

    [Fact]
    public void ConsoleKeepsTheLast100LinesAndCollapseHidesARepeat()
    {
        Load();
        Player.Keys.Add(KeyCode.F4);
        Frames(1);
        for (var i = 0; i < 150; i++) Debug.Log("line " + i);
        Debug.Log("line 149");
        Frames(1);
        Assert.Equal(100, Player.Labels.Count);
        Assert.Equal("line 51 ", Player.Labels.Last());
        Player.Click = "Collapse";
        Frames(2);
        Assert.Equal(99, Player.Labels.Count);
        Assert.Equal("line 149 ", Player.Labels[0]);
    }

    [Fact]
    public void PlayGamesSignsInAtStartAndShowsAchievementsDeathsAndMatches()
    {
        Load();
        // Sign-in happens during the first frame, not at load.
        Assert.False(Social.localUser.authenticated);
        Frames(1);
        Assert.True(Social.localUser.authenticated);
        PlayGamesServices.RegisterDeath();
        // A lost match advances the finish tier only. The win tier and the one-match-win
        // achievement wait for a match that was won.
        PlayGamesServices.RegisterMatchFinish(false);
        var platform = PlayGamesPlatform.Instance;
        Assert.Equal(1, platform.GetAchievement("ACHIEVEMENT_ID_MATCH_FINISH_4").CurrentSteps);
        Assert.Equal(0, platform.GetAchievement("ACHIEVEMENT_ID_MATCH_WIN_2").CurrentSteps);
        Assert.False(platform.GetAchievement("ACHIEVEMENT_ID_WIN_ONE_MATCH").IsUnlocked);
        PlayGamesServices.RegisterMatchFinish(true);
        Assert.Equal(1, platform.GetAchievement("ACHIEVEMENT_ID_MATCH_WIN_2").CurrentSteps);

        var services = Object.FindObjectOfType<PlayGamesServices>();
        // The two show calls print every achievement with its steps and unlocked state, then a
        // line for the leaderboards.
        var log = Log(() => { services.ShowAchievements(); services.ShowLeaderboards(); });
        Assert.Contains("ACHIEVEMENT_ID_DEATH: 1 steps", log);
        Assert.Contains("ACHIEVEMENT_ID_WIN_ONE_MATCH: 0 steps, unlocked", log);
        Assert.Contains("Leaderboards shown", log);
    }

    [Fact]
    public void AdsAreMadeASecondAfterStartAndShownByTypeIntAndStatically()
    {
        Load();
        // Ads are not ready within 45 frames but are within the next 10, with both the
        // interstitial and the video loaded.
        var log = Log(() => Frames(45));
        Assert.DoesNotContain("End Init unity ADS", log);
        log = Log(() => Frames(10));
        Assert.Contains("-------------End Init unity ADS-------------", log);
        Assert.Contains("Interstitial loaded", log);
        Assert.Contains("Video loaded", log);

        var ads = Object.FindObjectOfType<AdMobShowed>();
        string shown = null;
        log = Log(() =>
        {
            // Ads are shown through the int overload, the type overload and the static call with a
            // result callback. The Unity video finishes within one frame.
            ads.ShowAds(0);
            ads.HideAds(Ads.AdsType.Banner);
            AdMobShowed.ShowAds(Ads.AdsType.Interstitial, (name, result) => shown = name + " " + result);
            ads.ShowAds(Ads.AdsType.VideoUnity);
            Frames(1);
        });
        Assert.Contains("BannerView example-banner shown", log);
        Assert.Contains("BannerView example-banner hidden", log);
        Assert.Contains("InterstitialAd example-interstitial shown", log);
        Assert.Equal("Interstitial Shown", shown);
        Assert.Contains("Interstitial closed", log);
        Assert.Contains("VideoUnity Finished", log);
        // The int 1 and the static HideAdsStatic for the Native type are expected to throw
        // MissingMethodException.
        Assert.Throws<MissingMethodException>(() => ads.ShowAds(1));
        Assert.Throws<MissingMethodException>(() => AdMobShowed.HideAdsStatic(Ads.AdsType.Native));
    }

    [Fact]
    public void GameManagersInterstitialShowsAtMostEvery15SecondsAndShowVideoShowsTheVideo()
    {
        var gm = Load();
        const string Shown = "InterstitialAd YOUR_INTERSTITIAL_AD_UNIT_ID shown";
        // The interstitial shows on the first frame, not again in the next 740 frames, and again
        // within the 20 after those, with the previous ad destroyed first.
        Assert.Contains(Shown, Log(() => Frames(1)));
        var log = Log(() => Frames(740));
        Assert.DoesNotContain(Shown, log);
        log = Log(() => Frames(20));
        Assert.Contains(Shown, log);
        Assert.Contains("InterstitialAd YOUR_INTERSTITIAL_AD_UNIT_ID destroyed", log);
        Assert.Contains("RewardBasedVideoAd example-video shown", Log(gm.ShowVideo));
    }
}
