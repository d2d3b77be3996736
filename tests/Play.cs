using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host's levels from a known state: the game's static data anew, PlayerPrefs in a
/// temporary file, the engine reset by Host.Start.
/// </summary>
public abstract class Play : IDisposable
{
    // the game's static data as it stands before any test
    static readonly System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> starts =
        typeof(_GlobalData).GetFields().Where(f => !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play()
    {
        foreach (var start in starts) start.Key.SetValue(null, start.Value is Array a ? a.Clone() : start.Value);
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Engine.output = System.Environment.GetEnvironmentVariable("TESTLOG") == null ? null : new StreamWriter(System.Environment.GetEnvironmentVariable("TESTLOG"), true) { AutoFlush = true };
    }

    public void Dispose() => File.Delete(prefs);

    protected static void Start(int level, int width = 480, int height = 320) => Host.Start(level, width, height);

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static bool Saw(string line) => Engine.log.Any(l => l.Contains(line));

    protected static int Count(string line) => Engine.log.Count(l => l.Contains(line));

    protected static bool Showed(string picture) =>
        Engine.objects.Any(g => g.name == "UIFaceTexture(Clone)" && g.guiTexture.texture.name == picture);

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // the menu bricks and buttons at 480x320: the front face, and the back face seen from behind
    protected const string TUTORIAL = "click 176 217", PLAY = "click 176 179", OPTIONS = "click 176 141", OPENFEINT = "click 176 103",
        EASY_MUSIC = "click 304 217", NORMAL_SOUND = "click 304 179", MENU = "click 304 141", RESET = "click 50 30", QUIT = "click 440 290";

    /// <summary>From the ready menu into a tutorial round.</summary>
    protected static void StartTutorial()
    {
        Start(0);
        Do("wait 3", TUTORIAL, "wait 1.6");
    }

    /// <summary>
    /// Plays as a player does: presses the fitting button once for each wall, when its hint plane
    /// comes under the player.
    /// </summary>
    protected static void Hit(float seconds, int walls = int.MaxValue)
    {
        Transform last = null;
        for (int frames = (int)(seconds / Engine.step); frames > 0 && walls > 0; frames--)
        {
            Transform wall = _GlobalData.nearlyWall;
            Transform plane = wall ? wall.Find("plane") : null;
            if (wall != last && plane && plane.gameObject.active && plane.position.x < 0.2f && _GlobalData.gameState == _GlobalData.GS_PLAY)
            {
                last = wall;
                walls--;
                Do(wall.tag == "brickwall_4" ? "click 60 60" : "click 420 60");
            }
            else Engine.Frame();
        }
        Do("wait 0.4");
    }
}
