/*
 * Checks that RegisterKill advances both kill tiers for any weapon name, and a weapon tier only
 * for its own weapon: an AK47 kill counts toward the rifle tier, while an empty name counts toward
 * no weapon tier.
 */
using GooglePlayGames;
using Xunit;

public class PlayGamesTests
{
    static int Steps(string id) => PlayGamesPlatform.Instance.GetAchievement(id).CurrentSteps;

    [Fact]
    public void RegisterKillAdvancesKillTiersAndTheWeaponsTiers()
    {
        SceneZero.Load();
        PlayGamesServices.RegisterKill("AK47");
        PlayGamesServices.RegisterKill("");
        Assert.Equal(2, Steps("ACHIEVEMENT_ID_KILL_1"));
        Assert.Equal(2, Steps("ACHIEVEMENT_ID_KILL_5"));
        Assert.Equal(1, Steps("ACHIEVEMENT_ID_RIFLE_KILL_3"));
        Assert.Equal(0, Steps("ACHIEVEMENT_ID_PISTOL_KILL_1"));
    }
}
