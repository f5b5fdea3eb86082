/*
 * Checks the toolkit's list extensions, object lookup, UI panels and Talker on a scene cleared in
 * the constructor. The Talker tests fill the static clip list with two clips. They log the static
 * start and finish events, so the order of phrases can be compared after simulated time.
 */
using System.Collections.Generic;
using System.Linq;
using Solrevan;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time, each on a cleared scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolkitTests
{
    public ToolkitTests()
    {
        StandIn.Reset();
    }

    [Fact]
    public void Extensions_ShuffleRandomOneClearNullsExcept()
    {
        List<int> list = Enumerable.Range(0, 20).ToList();
        List<int> shuffled = list.Shuffle();
        // Shuffle returns a new list with the same items and leaves the source in its original
        // order.
        Assert.Equal(list, shuffled.OrderBy(i => i));
        Assert.Equal(Enumerable.Range(0, 20), list);
        Assert.Contains(list.RandomOne(), list);

        List<string> withNulls = new List<string> { "a", null, "b" };
        Assert.Equal(new[] { "a", "b" }, withNulls.ClearNulls());
        Assert.Equal(new[] { "a", "b" }, ((IEnumerable<string>)withNulls).ClearNulls());

        // Except drops every copy of the given value and repeated values as well: {1, 2, 3, 3}
        // gives {1, 3}.
        Assert.Equal(new[] { 1, 3 }, new[] { 1, 2, 3, 3 }.Except(2));
    }

    [Fact]
    public void Helpers_FindInactiveObjectsByNameTypeAndPart()
    {
        GameObject star = new GameObject("Star");
        star.AddComponent<SpriteRenderer>();
        new GameObject("StarBig").SetActive(false);

        Assert.Same(star, Helpers.Find("Star"));
        // Find searches inactive objects too; with a type it returns the component, or null when
        // the object lacks it, as StarBig has no SpriteRenderer.
        Assert.Same(star.GetComponent<SpriteRenderer>(), Helpers.Find("Star", typeof(SpriteRenderer)));
        Assert.Null(Helpers.Find("StarBig", typeof(SpriteRenderer)));
        // FindAll returns the active Star and the inactive StarBig.
        Assert.Equal(new[] { "Star", "StarBig" }, Helpers.FindAll("Star").Select(g => g.name).OrderBy(n => n));
        Assert.Null(Helpers.Find("Moon"));
    }

    [Fact]
    public void Panels_SetInstanceShowHideAndAgainRaisesOnAgain()
    {
        PanelUIInGame inGame = new GameObject("InGame").AddComponent<PanelUIInGame>();
        PanelUI_Win win = new GameObject("Win").AddComponent<PanelUI_Win>();
        PanelUI_Loose lose = new GameObject("Lose").AddComponent<PanelUI_Loose>();
        // Adding each panel sets its static instance.
        Assert.Same(inGame, PanelUIInGame.instance);
        Assert.Same(win, PanelUI_Win.instance);
        Assert.Same(lose, PanelUI_Loose.instance);

        lose.ShowHide(false);
        Assert.False(lose.gameObject.activeSelf);
        lose.ShowHide(true);
        Assert.True(lose.gameObject.activeSelf);

        int raised = 0;
        // The handler is removed again because OnAgain is static and outlives this test.
        PanelUIBase.AgainClicked handler = () => raised++;
        PanelUIBase.OnAgain += handler;
        lose.OnAgainClick();
        PanelUIBase.OnAgain -= handler;
        Assert.Equal(1, raised);
    }

    private static Talker NewTalker(List<string> _log)
    {
        // Hello is 22050 samples at 44100 Hz, so 0.5 s; World is 44100 samples, so 1 s.
        SoundEffectsController.list_sound_effects = new List<AudioClip>
        {
            AudioClip.Create("Hello", 22050, 1, 44100, false),
            AudioClip.Create("World", 44100, 1, 44100, false),
        };
        Talker talker = new GameObject("Talker").AddComponent<Talker>();
        Talker.OnTalkStarted += tp => _log.Add("start " + tp.targetName);
        Talker.OnTalkFinished += tp => _log.Add("end " + tp.targetName);
        return talker;
    }

    [Fact]
    public void Talker_PlaysQueuedPhrasesOneAfterAnother()
    {
        List<string> log = new List<string>();
        Talker talker = NewTalker(log);
        talker.TalkQueue(new[] { "Hello", "World" });
        // TalkQueue starts the first phrase at once; at 0.4 s Hello is still playing, and by 0.6 s
        // it has ended and World has begun.
        Assert.Equal(new[] { "start Hello" }, log);
        StandIn.Run(0.4f);
        Assert.True(talker.isTalkingNow);
        StandIn.Run(0.2f);
        Assert.Equal(new[] { "start Hello", "end Hello", "start World" }, log);
        Assert.Equal("World", Object.FindObjectOfType<AudioSource>().clip.name);
        StandIn.Run(1.1f);
        Assert.Equal("end World", log.Last());
        Assert.False(talker.isTalkingNow);
        // Once the queue is empty the AudioSource is gone.
        Assert.Null(Object.FindObjectOfType<AudioSource>());

        // A phrase with no clip ends at once and the next one plays.
        log.Clear();
        talker.TalkQueue(new[] { "Nope", "Hello" });
        Assert.Equal(new[] { "start Nope", "end Nope", "start Hello" }, log);
    }

    [Fact]
    public void Talker_RandomNeverRepeatsUsedCheckAndStop()
    {
        List<string> log = new List<string>();
        Talker talker = NewTalker(log);
        string last = null;
        for (int i = 0; i < 30; i++)
        {
            talker.TalkQueueRandom(new[] { "Hello", "World", "Hel lo" });
            // list_usedPhrases records each pick, and no pick equals the one before it.
            string pick = talker.list_usedPhrases.Last();
            Assert.NotEqual(last, pick);
            last = pick;
        }

        talker.StopTalkingAndClearQueue();
        Assert.False(talker.isTalkingNow);

        // Queued right after the stop: it plays at once, and once, while the stopped track goes.
        log.Clear();
        talker.list_usedPhrases.Clear();
        talker.TalkQueue("World", true);
        talker.TalkQueue("World", true);
        talker.TalkQueueRandom(new[] { "World" }, true);
        // Queuing World twice with true, and then the random call with true, still starts it only
        // once.
        Assert.Equal(new[] { "start World" }, log);
        StandIn.Frame(0.01f);
        // After one short frame a single AudioSource remains, because the stopped track's source
        // has gone.
        Assert.Equal("World", Object.FindObjectsOfType<AudioSource>().Single().clip.name);
        StandIn.Run(1.1f);
        Assert.Equal(new[] { "start World", "end World" }, log);
    }
}
