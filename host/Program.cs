// The host example: runs one level of the game on the engine stand-in, with input read as text
// commands from standard input (wait, click, drag, touch, pause, resume).
using System.Globalization;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Reset empties the level list and sets a fixed random source, so the seed and the level
    /// registration must come after it; the screen size is set before Load so builders and scripts
    /// see it. Load only builds the level: Awake and Start wait for the first Frame.
    /// </summary>
    public static void Start(int level, int width, int height, int seed = 1)
    {
        Engine.Reset();
        Random.seed = seed;
        Screen.width = width;
        Screen.height = height;
        Levels.Register();
        Engine.Load(level);
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Command(string line)
    {
        // A null separator splits on any whitespace; blank lines and lines starting with # do
        // nothing.
        string[] w = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            if (w[0] == "wait" && w.Length == 2)
                Engine.Wait(F(w[1]));
            else if (w[0] == "click" && w.Length == 3)
            {
                var p = new Vector2(F(w[1]), F(w[2]));
                // Press and release go in separate frames; Engine.Frame raycasts for OnMouseDown
                // only on the press.
                Engine.MouseDown(p);
                Engine.Frame();
                Engine.MouseUp(p);
                Engine.Frame();
            }
            else if (w[0] == "drag" && w.Length == 5)
            {
                var a = new Vector2(F(w[1]), F(w[2]));
                var b = new Vector2(F(w[3]), F(w[4]));
                Engine.MouseDown(a);
                Engine.Frame();
                for (int i = 1; i <= 10; i++)
                {
                    // Ten steps to the end point, each in its own frame: from (0,0) to (100,50)
                    // the first is (10,5) and the tenth (100,50).
                    Engine.MouseDrag(new Vector2(a.x + (b.x - a.x) * i / 10f, a.y + (b.y - a.y) * i / 10f));
                    Engine.Frame();
                }
                Engine.MouseUp(b);
                Engine.Frame();
            }
            else if (w[0] == "touch" && w.Length == 3)
            {
                Engine.Touch(new Vector2(F(w[1]), F(w[2])));
                Engine.Frame();
                Engine.Frame();
            }
            else if (w[0] == "pause" && w.Length == 1)
            {
                Engine.Pause(true);
                Engine.Frame();
            }
            else if (w[0] == "resume" && w.Length == 1)
            {
                Engine.Pause(false);
                Engine.Frame();
            }
            else
                System.Console.Error.WriteLine("unknown command: " + line);
        }
        catch (System.FormatException)
        {
            // A number that fails to parse gets the same message as an unknown word.
            System.Console.Error.WriteLine("unknown command: " + line);
        }
    }

    static void Main(string[] args)
    {
        int level = 0, width = 480, height = 320;
        if (args.Length > 0 && !int.TryParse(args[0], out level))
        {
            level = System.Array.IndexOf(Levels.Names, args[0]);
            if (level < 0)
            {
                System.Console.Error.WriteLine("unknown level: " + args[0]);
                return;
            }
        }
        if (args.Length > 1)
        {
            string[] s = args[1].ToLowerInvariant().Split('x');
            // The size is read as WIDTHxHEIGHT without regard to case: 960X640 gives 960 and 640.
            width = int.Parse(s[0], CultureInfo.InvariantCulture);
            height = int.Parse(s[1], CultureInfo.InvariantCulture);
        }
        // the engine seeds its random numbers from the clock at each start; a SEED repeats a run
        int seed = args.Length > 2 ? int.Parse(args[2], CultureInfo.InvariantCulture) : System.Environment.TickCount;
        Start(level, width, height, seed);
        string line;
        // Reads commands until the input ends or Engine.quit is set.
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            Command(line);
    }
}
