/*
 * Drives the loaded game scene with frames and mouse presses, then checks its UI texts, panels and
 * spawned objects. Each test starts from a newly loaded scene that has run one 1/60 s frame.
 * Helpers turn a world point into a screen press followed by a frame, wait for a banner to appear,
 * or miss four times to lose the round.
 */
using System.Linq;
using Solrevan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's jobs, through the start's own scene and prefabs.</summary>
public class GameTests
{
    public GameTests()
    {
        GameScene.Load();
        StandIn.Frame(1 / 60f);
    }

    private static Text Text(string _name)
    {
        return GameObject.Find(_name).GetComponent<Text>();
    }

    private static void Click(Vector2 _world)
    {
        // The press is given in screen coordinates from the main camera, and the frame after it
        // lets the game react before the caller asserts.
        StandIn.PressMouse(Camera.main.WorldToScreenPoint(_world));
        StandIn.Frame(1 / 60f);
    }

    private static KwaiBanner WaitForBanner()
    {
        // At most 160 frames, about 2.7 s at 60 per second; returns null if no banner has appeared
        // by then.
        for (int i = 0; i < 160 && Object.FindObjectOfType<KwaiBanner>() == null; i++)
        {
            StandIn.Frame(1 / 60f);
        }
        return Object.FindObjectOfType<KwaiBanner>();
    }

    // A spot of MaskArea that no banner covers.
    private static readonly Vector2 bareGlass = new Vector2(-1.5f, -2.2f);

    private static void LoseRound()
    {
        // Four misses take the lives from 4 to 0, which the miss test shows is the point where the
        // lose panel appears.
        for (int i = 0; i < 4; i++)
        {
            Click(bareGlass);
        }
    }

    [Fact]
    public void RoundStart_ShowsInGamePanelAndFreshTexts()
    {
        Assert.True(PanelUIInGame.instance.gameObject.activeInHierarchy);
        Assert.False(PanelUI_Loose.instance.gameObject.activeSelf);
        Assert.Equal("Kwai's smashed: 0", Text("TextBannerCounter").text);
        Assert.Equal("Lifes: 4", Text("TextLifeCounter").text);
        Assert.Equal("Wait...", Text("TextInform").text);
        Assert.True(Text("TextInform").color == Color.white);
    }

    [Fact]
    public void Banner_AppearsWithSmashAndTimesOutToWait()
    {
        KwaiBanner banner = WaitForBanner();
        Assert.NotNull(banner);
        Assert.StartsWith("Banner", banner.name);
        Assert.Equal("SMASH!!!", Text("TextInform").text);
        Assert.True(Text("TextInform").color == Color.red);
        // 63 frames are about 1.05 s; the loop stops early once the destroyed banner compares
        // equal to null.
        for (int i = 0; i < 63 && banner != null; i++)
        {
            StandIn.Frame(1 / 60f);
        }
        Assert.True(banner == null);
        Assert.Equal("Wait...", Text("TextInform").text);
    }

    [Fact]
    public void Smash_CountsBannerShowsHammerAndKnocksItAway()
    {
        KwaiBanner banner = WaitForBanner();
        Vector2 at = banner.transform.position;
        Click(at);
        Assert.Equal("Kwai's smashed: 1", Text("TextBannerCounter").text);
        Assert.Equal("Wait...", Text("TextInform").text);
        GameObject hammer = GameObject.Find("Hummer(Clone)");
        Assert.True(hammer.transform.position == (Vector3)at);
        Assert.NotNull(banner.GetComponent<Rigidbody2D>());
        // After 1.05 s the hammer is destroyed, while the banner still exists and has dropped more
        // than one unit below where it was hit.
        StandIn.Run(1.05f);
        Assert.True(hammer == null);
        Assert.True(banner != null);
        Assert.True(banner.transform.position.y < at.y - 1);
    }

    [Fact]
    public void Miss_DropsGlassCostsLifeAndFourLoseTheRound()
    {
        Click(bareGlass);
        Assert.Equal("Lifes: 3", Text("TextLifeCounter").text);
        Assert.True(GameObject.Find("Hummer(Clone)").transform.position == (Vector3)bareGlass);
        GameObject glass = Object.FindObjectsOfType<SpriteRenderer>().Single(s => s.name.StartsWith("Glass")).gameObject;
        Assert.True(glass.transform.position == (Vector3)bareGlass);

        Click(bareGlass);
        Click(bareGlass);
        Assert.False(PanelUI_Loose.instance.gameObject.activeSelf);
        Click(bareGlass);
        Assert.Equal("Lifes: 0", Text("TextLifeCounter").text);
        Assert.True(PanelUI_Loose.instance.gameObject.activeSelf);

        // A press after the round is lost changes nothing: lives stay at 0 and no fifth glass is
        // added.
        Click(bareGlass);
        Assert.Equal("Lifes: 0", Text("TextLifeCounter").text);
        Assert.Equal(4, Object.FindObjectsOfType<SpriteRenderer>().Count(s => s.name.StartsWith("Glass")));
    }

    [Fact]
    public void Again_RestartsTheRoundWithTheGlassGone()
    {
        LoseRound();
        PanelUI_Loose.instance.OnAgainClick();
        // One frame after the Again click is enough for the glass to be cleared, lives reset to 4
        // and the panels swapped.
        StandIn.Frame(1 / 60f);
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), s => s.name.StartsWith("Glass"));
        Assert.Equal("Lifes: 4", Text("TextLifeCounter").text);
        Assert.False(PanelUI_Loose.instance.gameObject.activeSelf);
        Assert.True(PanelUIInGame.instance.gameObject.activeSelf);
        Click(bareGlass);
        Assert.Equal("Lifes: 3", Text("TextLifeCounter").text);
    }

    // Runs frames until the bird is destroyed; returns where it was last seen.
    private static Vector2 FlyOut(Bird _bird)
    {
        // last is taken before each frame, so after the loop it holds the position from the bird's
        // final living frame; 60 * 30 frames cap the wait at 30 s.
        Vector2 last = _bird.transform.position;
        for (int i = 0; i < 60 * 30 && _bird != null; i++)
        {
            last = _bird.transform.position;
            StandIn.Frame(1 / 60f);
        }
        Assert.True(_bird == null);
        return last;
    }

    [Fact]
    public void Birds_CrossToEndPosOrEndPosHitAndAreDestroyed()
    {
        Bird bird = Object.FindObjectOfType<Bird>();
        float startX = bird.transform.position.x;
        // A bird starts 3.45 to 3.5 units from the centre and heads for x = -3.5 on the far side,
        // e.g. a start at x = 3.48 gives endPos.x = -3.5.
        Assert.InRange(System.Math.Abs(startX), 3.45f, 3.5f);
        Assert.Equal(-3.5f * System.Math.Sign(startX), bird.endPos.x, 3);
        Assert.InRange(Vector2.Distance(FlyOut(bird), bird.endPos), 0f, 0.005f);

        Bird hit = Object.FindObjectsOfType<Bird>().Last();
        // The last bird is given a hit end point at y = -3, and after DoHitMove it must end there
        // instead of at endPos.
        hit.endPosHit = new Vector2(hit.endPos.x, -3);
        hit.DoHitMove();
        Assert.InRange(Vector2.Distance(FlyOut(hit), hit.endPosHit), 0f, 0.005f);
    }

    [Fact]
    public void Flowers_GetRandomOffsetAndSpeed()
    {
        Animator[] anims = Object.FindObjectsOfType<Flower>().Select(f => f.GetComponent<Animator>()).ToArray();
        Assert.Equal(3, anims.Length);
        foreach (Animator anim in anims)
        {
            Assert.InRange(anim.GetFloat("offset"), 0f, 1f);
            Assert.InRange(anim.speed, 0.5f, 1.5f);
        }
        // More than one distinct speed shows the speeds are drawn per flower, not shared.
        Assert.True(anims.Select(a => a.speed).Distinct().Count() > 1);
    }
}
