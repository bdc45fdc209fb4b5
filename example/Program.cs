// The start: does the engine host's part. It loads scene 0 and plays frames until the game quits.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        SceneZero.Load();
        while (!Player.Frame()) { }
    }
}
