/*
 * Picks a nickname at random from a fixed list of sixteen.
 */
using UnityEngine;

public static class NickNameList
{
    private static readonly string[] _nickNames =
    {
        "Rex", "Blaze", "Viper", "Ghost", "Hawk", "Raven", "Tank", "Spike",
        "Shadow", "Bolt", "Fang", "Storm", "Ace", "Nova", "Jinx", "Duke"
    };

    public static string GetRandomNickName()
    {
        // The int Range excludes its maximum, giving indexes 0 to 15.
        return _nickNames[Random.Range(0, _nickNames.Length)];
    }
}
