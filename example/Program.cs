/*
 * Runs the game scene as a console program driven by text commands. After GameScene.Load builds
 * the scene, each input line is split on spaces and dispatched by its first word. Any exception a
 * command throws is printed after a question mark, and the loop goes on until standard input ends.
 * Click, key, again and talk act and then advance exactly one 1/60 s frame, so scripts see the
 * input in that frame. Wait advances many frames kept to the wall clock, and show prints the state
 * without advancing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Solrevan;

/// <summary>
/// The start: loads the game's scene, then reads commands, one a line, until standard input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Makes the invariant culture the default for threads that take the default, so numbers in
        // the output use '.' for decimals.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        GameScene.Load();
        Console.WriteLine("Scene loaded. Commands: wait S | click X Y | key K|L|Q | again | talk WORD... | show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces do not shift arguments, and a blank line
            // gives no arguments and is skipped.
            string[] args = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (args.Length > 0)
                {
                    Command(args);
                }
            }
            catch (Exception e)
            {
                // A missing argument, an unparsable number or key name, or a null instance ends
                // only this command.
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    private static float Number(string _s)
    {
        return float.Parse(_s, CultureInfo.InvariantCulture);
    }

    private static void Command(string[] _args)
    {
        switch (_args[0])
        {
            case "wait":
                // Frames keep to the clock, as the engine's do, so downloads have their time.
                Stopwatch clock = Stopwatch.StartNew();
                // wait S runs Round(S × 60) frames of 1/60 s: wait 1.5 gives 90 frames, and zero
                // or negative S gives none.
                for (int i = 1; i <= Math.Round(Number(_args[1]) * 60); i++)
                {
                    StandIn.Frame(1 / 60f);
                    // Measures how many milliseconds the frames are ahead of real time. After
                    // frame 30 the target is 500 ms, so at 420 ms elapsed it sleeps 80. When
                    // behind, it runs on without sleeping.
                    int ahead = (int)(i * 1000 / 60f - clock.ElapsedMilliseconds);
                    if (ahead > 0)
                    {
                        Thread.Sleep(ahead);
                    }
                }
                break;
            case "click":
                // X and Y are world units, turned into a screen point by the main camera. With the
                // camera at the origin, click 0 0 presses at (240, 400).
                StandIn.PressMouse(Camera.main.WorldToScreenPoint(new Vector3(Number(_args[1]), Number(_args[2]), 0)));
                StandIn.Frame(1 / 60f);
                break;
            case "key":
                // Key names match regardless of case, so k and K both give KeyCode.K.
                StandIn.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), _args[1], true));
                StandIn.Frame(1 / 60f);
                break;
            case "again":
                // Raises the same event the Again button would, through PanelUIBase.OnAgainClick.
                PanelUI_Loose.instance.OnAgainClick();
                StandIn.Frame(1 / 60f);
                break;
            case "talk":
                Talker.instance.TalkQueue(_args.Skip(1).ToArray());
                StandIn.Frame(1 / 60f);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("? wait S | click X Y | key K|L|Q | again | talk WORD... | show");
                break;
        }
    }

    private static string ColorName(Color _c)
    {
        // Red and white are named when equal within Color's tolerance; any other colour prints as
        // RGBA text.
        return _c == Color.red ? "red" : (_c == Color.white ? "white" : _c.ToString());
    }

    /// <summary>What the screen shows: texts, panels, the sprites in the camera's view, GUI labels and sounds.</summary>
    private static void Show()
    {
        Console.WriteLine("time " + Time.time.ToString("F2") + " s");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("  text  " + t.name + ": \"" + t.text + "\" (" + ColorName(t.color) + ")");
        }
        foreach (PanelUIBase p in UnityEngine.Object.FindObjectsOfType<PanelUIBase>())
        {
            Console.WriteLine("  panel " + p.name + " shown");
        }
        Camera cam = Camera.main;
        foreach (SpriteRenderer sr in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            Vector3 s = cam.WorldToScreenPoint(sr.transform.position);
            // Only the object's position is tested, edges included. With the scene's camera, the
            // flower at (2, -4.2) maps to screen (400, 64), so it is listed.
            if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height)
            {
                Console.WriteLine("  sprite " + sr.name + " at " + (Vector2)sr.transform.position);
            }
        }
        foreach (string label in StandIn.guiLabels)
        {
            Console.WriteLine("  label \"" + label + "\"");
        }
        foreach (AudioSource src in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            // Only sources still within their clip's length are listed, so finished sounds drop
            // out.
            if (src.isPlaying)
            {
                Console.WriteLine("  sound " + src.clip.name);
            }
        }
    }
}
