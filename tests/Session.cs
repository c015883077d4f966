// Test helper: a fresh run of the player, driven by its own commands, with what it printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "rigby-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    public readonly List<string> Log = new List<string>();

    public Session(string savedPrefs = null)
    {
        ResetStatics();
        if (savedPrefs != null) File.WriteAllText(m_Prefs, savedPrefs.Replace(";", "\n"));
        Engine.Output = Log.Add;
        Player.Boot(m_Prefs);
        Do("frames 2");
    }

    static Dictionary<FieldInfo, object> s_Initial;

    /// <summary>The game's statics start over, as they do when the program starts: their first
    /// values are kept before any run and put back before each.</summary>
    static void ResetStatics()
    {
        if (s_Initial == null)
        {
            s_Initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(Main).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = f.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> kv in s_Initial)
        {
            Array array = kv.Value as Array;
            kv.Key.SetValue(null, array != null ? array.Clone() : kv.Value);
        }
    }

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Player.Execute(c);
    }

    /// <summary>Plays as a player would: a jump over each low obstacle, a double jump over each
    /// tall one, ducking through tunnels (left half held), for the given frames.</summary>
    public void Autoplay(int frames, Func<bool> until = null)
    {
        Transform held = null;
        for (int f = 0; f < frames && (until == null || !until()); f++)
        {
            Transform next = NextObstacle();
            string name = next == null ? "" : next.name;
            float x = next == null ? 9999 : next.position.x;
            if (held != null && held.position.x + 350 < -520) { Do("release"); held = null; continue; }
            if (held == null && name.Contains("tunnel") && x - HalfLength(next) < -300) { Do("hold 200 300"); held = next; continue; }
            if (held == null && (name.StartsWith("crate") || name.StartsWith("propane")) && x < 0 && !Jumped(next))
            {
                Do("tap 1000 300", "frames 3", "tap 1000 300");
                f += 4;
                continue;
            }
            if (held == null && !name.StartsWith("golf") && !name.Contains("tunnel") && x < -170 && !Jumped(next))
            {
                Do("tap 1000 300");
                f += 1;
                continue;
            }
            Do("frames 1");
        }
        if (held != null) Do("release");
    }

    readonly HashSet<Transform> m_Jumped = new HashSet<Transform>();

    bool Jumped(Transform obstacle) { return !m_Jumped.Add(obstacle); }

    static Transform NextObstacle()
    {
        Transform best = null;
        if (ObstacleSpawner.m_pszISpawnedObstacleList == null) return null;
        foreach (Transform t in ObstacleSpawner.m_pszISpawnedObstacleList)
        {
            if (t == null) continue;
            if (t.position.x + HalfLength(t) < -490) continue;
            if (best == null || t.position.x < best.position.x) best = t;
        }
        return best;
    }

    static float HalfLength(Transform obstacle)
    {
        return obstacle.name.StartsWith("tunnel") ? 350 : obstacle.name.StartsWith("shorttunnel") ? 150 : 60;
    }

    /// <summary>From the main menu into a mile (tile 1 goes through the instructions first), with
    /// the saved progress of a player who has opened it.</summary>
    public void StartLevel(int tile)
    {
        if (PlayerPrefs.GetInt("currentLevel") < tile - 1) PlayerPrefs.SetInt("currentLevel", tile - 1);
        Do("click btn_Start", "click btn_Challenge", "click tex_Level" + tile);
        if (tile == 1) Do("click btn_Play");
        Do("frames 70");
    }

    public void StartEndless() { Do("click btn_Start", "click btn_Endless", "click btn_Play", "frames 70"); }

    /// <summary>Runs frames, with no input, until the condition holds (at most the given frames).</summary>
    public bool RunUntil(Func<bool> condition, int frames = 3000)
    {
        for (int i = 0; i < frames && !condition(); i++) Do("frames 1");
        return condition();
    }

    public static Rigby CurrentRigby { get { return UnityEngine.Object.FindObjectOfType<Rigby>(); } }

    /// <summary>The energy bar once it has settled, in percent.</summary>
    public int Energy()
    {
        Do("frames 40");
        return (int)Math.Round(Find("EnergyFill").GetComponent<UISprite>().fillAmount * 100);
    }

    /// <summary>Cans put where Rigby is, one a frame: he takes them.</summary>
    public void TakeCans(int count, string colour = "Green")
    {
        for (int i = 0; i < count; i++)
        {
            GameObject can = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/EnergyCans/" + colour + "EnergyCan"));
            can.transform.position = CurrentRigby.transform.position;
            Do("frames 1");
        }
    }

    public int Printed(string text) { return Log.FindAll(l => l.Contains(text)).Count; }

    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
    public static bool Shown(string name) { return Find(name) != null; }
    public static int StarsRevealed()
    {
        int n = 0;
        for (int k = 1; k <= 3; k++) if (Find("stars_" + k).transform.Find("starsenable").GetComponent<UISprite>().enabled) n++;
        return n;
    }

    public void Dispose()
    {
        Engine.Output = Console.WriteLine;
        if (File.Exists(m_Prefs)) File.Delete(m_Prefs);
    }
}
