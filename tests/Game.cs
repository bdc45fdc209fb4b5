using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The tests' host: loads scene 0 through the example's build and plays frames.</summary>
static class Game
{
    public static GameManager Load()
    {
        PlayerPrefs.DeleteAll();
        SceneZero.Load();
        return GameManager.Inst;
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Player.Frame();
    }

    /// <summary>Scene 0 after its first frame, with a match started and the intro over.</summary>
    public static GameManager Match()
    {
        var gm = Load();
        Frames(1);
        gm.StartGame();
        gm.EventStart();
        Frames(1);
        return gm;
    }

    public static PlayerControl Fighter(this GameManager gm, int index) => gm.enemys[index].GetComponent<PlayerControl>();

    public static PlayerControl[] Opponents(this GameManager gm) =>
        gm.enemys.Select(e => e.GetComponent<PlayerControl>()).Where(p => p != gm._player).ToArray();

    public static Item_Gun Gun(this GameManager gm, string name) => (Item_Gun)gm.ItemSpawned.First(i => i.Name == name);

    public static void Place(this Component c, float x, float y = 0.5f) => c.transform.position = new Vector3(x, y, 0);

    /// <summary>Puts every fighter but the given ones far out of reach.</summary>
    public static void ParkAllBut(this GameManager gm, params PlayerControl[] keep)
    {
        foreach (var p in gm.enemys.Select(e => e.GetComponent<PlayerControl>()).Except(keep)) p.Place(0, 100);
    }

    public static void Touch(Component receiver, Collider2D other) => receiver.gameObject.SendMessage("OnTriggerEnter2D", other);

    public static string Log(Action action)
    {
        var output = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try { action(); } finally { System.Console.SetOut(output); }
        return log.ToString();
    }
}
