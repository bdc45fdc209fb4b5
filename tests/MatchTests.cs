/*
 * Checks the match flow through the Game host: saving scores and the nickname, the loading screen,
 * spawning fighters, the intro that enables them, the win and loss screens with their scores, and
 * reloading scene 0. These tests use Load where the match must not have started yet and Match
 * where it must be under way.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MatchTests
{
    [Fact]
    public void StartQuitsAfterTheFirstFrameAndSavesScoresAndNickName()
    {
        // The first frame after loading returns true. By then the scores and nickname set before
        // it must already be in PlayerPrefs.
        var gm = Load();
        gm.PlayerScores = 42;
        GameManager.NickName = "Neo";
        Assert.True(Player.Frame());
        Assert.Equal(42, PlayerPrefs.GetInt("Scores"));
        Assert.Equal("Neo", PlayerPrefs.GetString("NickName"));
    }

    [Fact]
    public void LoadingScreenWalksItsQueueThenStartsTheMatch()
    {
        var gm = Load();
        var loader = Object.FindObjectOfType<FakeLoader>();
        // The loading bar must show progress between 0.01 and 0.29 after five frames with no
        // fighters yet. After forty more frames it reads Ready and four fighters exist.
        loader.FakeStart();
        Assert.Equal("Loading fighters", loader.textState.text);
        Frames(5);
        Assert.InRange(loader.image.fillAmount, 0.01f, 0.29f);
        Assert.Empty(gm.enemys);
        Frames(40);
        Assert.Equal("Ready", loader.textState.text);
        Assert.Equal(4, gm.enemys.Count);
    }

    [Fact]
    public void MatchStartSpawnsFourFightersWithOneHumanAndTheIntroEnablesThem()
    {
        var gm = Load();
        Frames(1);
        gm.SetNickName("Neo");
        gm.StartGame();
        var first = gm.enemys[0];
        var level = GameManager.LevelIndex;
        // A second StartGame destroys the first match's fighters and moves the level index on
        // modulo 4. For example, level 3 wraps to 0.
        gm.StartGame();
        Assert.False(first);
        Assert.Equal((level + 1) % 4, GameManager.LevelIndex);
        Assert.Equal(4, gm.enemys.Count);
        // Fighters stand at the spawn points' x positions in order and have four distinct names.
        // Exactly one has no AI control: the human, named from the nickname and drawn with a green
        // channel of 1.
        Assert.Equal(gm.spawnPlayers.Select(s => s.position.x), gm.enemys.Select(e => e.transform.position.x));
        Assert.Equal(4, gm.enemys.Select(e => e.GetComponent<PlayerControl>().tMesh.text).Distinct().Count());
        Assert.Single(gm.enemys, e => !e.GetComponent<PlayerControl>().AIControl);
        Assert.Equal("Neo", gm._player.tMesh.text);
        Assert.Equal(1f, gm._player.mRender.material.color.g);
        var ai = gm.Opponents()[0];
        Assert.Equal(gm.ColorPlayers[gm.enemys.IndexOf(ai.gameObject)].g, ai.mRender.material.color.g);
        // The match clock starts at 60 with every fighter disabled. Only the PlayerReady intro's
        // OnEndAnimation message marks the match played and enables them.
        Assert.Equal(60f, gm.time);
        Assert.All(gm.enemys, e => Assert.False(e.GetComponent<PlayerControl>().enabled));
        Object.FindObjectOfType<PlayerReady>().gameObject.SendMessage("OnEndAnimation");
        Assert.True(gm.isPlayed);
        Assert.All(gm.enemys, e => Assert.True(e.GetComponent<PlayerControl>().enabled));
    }

    [Fact]
    public void EndWithOneFighterLeftShowsTheWinAndScore()
    {
        var gm = Match();
        Frames(50);
        Assert.Equal("59", gm.TimerText.text);
        // When the human kills every AI, the next frame shows the win, a score of 35 and the
        // unlocked win achievement, and the human is disabled and the match stopped.
        foreach (var ai in gm.Opponents()) ai.TakeDamage(3, gm._player);
        Frames(1);
        Assert.Equal("You WIN", gm.textEnd.text);
        Assert.Equal("YOU GOT:35", gm.textScoreEnd.text);
        Assert.Equal(35, gm.PlayerScores);
        Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_ID_WIN_ONE_MATCH").IsUnlocked);
        Assert.False(gm._player.enabled);
        Assert.False(gm.isPlayed);
    }

    [Fact]
    public void TimeUpWithTheHumanDeadIsALoss()
    {
        var gm = Match();
        // With the human dead and almost no time left, two frames end the match as a loss with 2
        // points, counted once in loseCounter.
        gm._player.TakeDamage(3, gm.Opponents()[0]);
        gm.time = 0.01f;
        Frames(2);
        Assert.Equal("You LOSE", gm.textEnd.text);
        Assert.Equal("YOU GOT:2", gm.textScoreEnd.text);
        Assert.Equal(1, gm.loseCounter);
    }

    [Fact]
    public void NickNameAndScoresAreSavedAndLoaded()
    {
        var gm = Load();
        gm.SetNickName("Neo");
        Assert.Equal("Neo", PlayerPrefs.GetString("NickName"));
        gm.PlayerScores = 7;
        // Pausing the app saves the scores, and losing focus saves them again. The reload must
        // then show the saved nickname and the latest scores.
        gm.gameObject.SendMessage("OnApplicationPause", true);
        Assert.Equal(7, PlayerPrefs.GetInt("Scores"));
        gm.PlayerScores = 8;
        gm.gameObject.SendMessage("OnApplicationFocus", false);
        SceneZero.Load();
        Assert.Equal("Neo", GameManager.Inst.inputField.text);
        Assert.Equal(8, GameManager.Inst.PlayerScores);
    }

    [Fact]
    public void ReloadLoadsSceneZeroAgain()
    {
        var gm = Match();
        // Reload destroys the current manager and loads scene 0 again, so a new manager exists and
        // no fighter is left.
        gm.Reload();
        Assert.False(gm);
        Assert.True(GameManager.Inst);
        Assert.Empty(Object.FindObjectsOfType<PlayerControl>());
    }
}
