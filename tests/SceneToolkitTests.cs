/*
 * Runs the loaded game scene with real time between frames to check the sound bundle download and
 * the screenshot writer. The loader tests reset or seed the static clip list before loading. They
 * then wait until the loader destroys itself or an error is logged. The screenshot test finds the
 * new PNG files in the persistent data folder, reads their sizes from the header and deletes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Solrevan;
using UnityEngine;
using Xunit;

/// <summary>The toolkit's jobs that run in the start's scene: downloads and screenshots.</summary>
public class SceneToolkitTests
{
    // Frames with real time between them, so the download has its time; five seconds at the most.
    private static void RunUntil(Func<bool> _done)
    {
        // _done is checked before every frame, so the loop stops on the first pass after it turns
        // true.
        for (int i = 0; i < 500 && !_done(); i++)
        {
            StandIn.Frame(1 / 60f);
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void Loader_FillsTheClipsFromTheServedBundleAndDestroysItself()
    {
        SoundEffectsController.list_sound_effects = new List<AudioClip>();
        GameScene.Load();
        AssetBundleLoader loader = UnityEngine.Object.FindObjectOfType<AssetBundleLoader>();
        List<string> labels = new List<string>();
        RunUntil(() =>
        {
            // Labels are gathered on every frame, so a progress label such as 100 is caught
            // whichever frame shows it.
            labels.AddRange(StandIn.guiLabels);
            return loader == null;
        });
        Assert.Null(UnityEngine.Object.FindObjectOfType<AssetBundleLoader>());
        Assert.Contains("100", labels);
        Assert.Equal(new[] { "Again", "Hello", "Smash" }, SoundEffectsController.list_sound_effects.Select(c => c.name).OrderBy(n => n));
        Assert.All(SoundEffectsController.list_sound_effects, c => Assert.InRange(c.length, 0.5f, 1.5f));
    }

    [Fact]
    public void Loader_ReportsABundleTheServerLacksAndKeepsTheClips()
    {
        SoundEffectsController.list_sound_effects = new List<AudioClip> { AudioClip.Create("Old", 100, 1, 100, false) };
        CultureInfo culture = CultureInfo.CurrentUICulture;
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        // The UI culture is set to fr-FR while the error text is still expected in English below;
        // both it and Console.Out are restored in finally.
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        Console.SetOut(output);
        try
        {
            GameScene.Load();
            RunUntil(() => output.ToString().Contains("had an error"));
        }
        finally
        {
            Console.SetOut(stdout);
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Contains("WWW download had an error: Response status code does not indicate success: 404", output.ToString());
        // A failed download leaves the seeded clip list untouched, and the loader is not
        // destroyed.
        Assert.Equal("Old", SoundEffectsController.list_sound_effects.Single().name);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<AssetBundleLoader>());
    }

    private static string NewPng(DateTime _since, string _pattern)
    {
        // Single fails unless exactly one matching file was written since _since.
        return Directory.GetFiles(Application.persistentDataPath, _pattern).Single(f => File.GetLastWriteTime(f) >= _since);
    }

    private static void AssertPngSize(string _file, int _width, int _height)
    {
        byte[] png = File.ReadAllBytes(_file);
        // The eight PNG signature bytes come first, then the big-endian width and height from the
        // IHDR chunk at offsets 16 and 20.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        Assert.Equal(_width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal(_height, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        File.Delete(_file);
    }

    [Fact]
    public void Screenshots_TakeHiResShotAndLWritePngFiles()
    {
        GameScene.Load();
        HiResScreenShots shots = UnityEngine.Object.FindObjectOfType<HiResScreenShots>();
        shots.resWidth = 64;
        shots.resHeight = 48;
        DateTime since = DateTime.Now.AddSeconds(-1);
        shots.TakeHiResShot();
        StandIn.Frame(1 / 60f);
        AssertPngSize(NewPng(since, "screen_64x48_*.png"), 64, 48);

        StandIn.PressKey(KeyCode.L);
        StandIn.Frame(1 / 60f);
        // The L key writes a date-named shot four times the screen size in each direction.
        AssertPngSize(NewPng(since, "screen_????-*.png"), Screen.width * 4, Screen.height * 4);
    }
}
