/*
 * Checks StaticParams' static helpers on a cleared scene that holds only a main camera at z = -10
 * and a StaticParams object used to run coroutines. RunToEnd wraps a coroutine in Finish, so a
 * flag is set once the inner one completes, and then steps frames until that flag is set. The
 * tests cover tapping colliders, the scene-changing fade, tweens, sorting layers, colour fades and
 * small helpers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrevan;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StaticParamsTests
{
    private readonly StaticParams runner;

    public StaticParamsTests()
    {
        StandIn.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        runner = new GameObject("Runner").AddComponent<StaticParams>();
    }

    private bool finished;

    private IEnumerator Finish(IEnumerator _routine)
    {
        // Yielding the inner coroutine's StartCoroutine waits for it to complete, so finished is
        // set only after it ends.
        yield return runner.StartCoroutine(_routine);
        finished = true;
    }

    // Runs the coroutine to its end, a minute of frames at the most.
    private void RunToEnd(IEnumerator _routine, System.Action _eachFrame = null)
    {
        // finished is cleared first because the one field is shared by every RunToEnd call in a
        // test; _eachFrame runs after each frame so a caller can sample values mid-run.
        finished = false;
        runner.StartCoroutine(Finish(_routine));
        for (int i = 0; i < 3600 && !finished; i++)
        {
            StandIn.Frame(1 / 60f);
            if (_eachFrame != null) _eachFrame();
        }
        Assert.True(finished);
    }

    [Fact]
    public void InputMethod_NamedColliderTappedTransformAndAnimState()
    {
        GameObject button = new GameObject("Button");
        button.AddComponent<BoxCollider2D>();
        Assert.False(StaticParams.InputMethod("Button"));
        StandIn.PressMouse(Camera.main.WorldToScreenPoint(new Vector3(0.2f, 0.3f, 0)));
        Assert.True(StaticParams.InputMethod("Button"));
        Assert.False(StaticParams.InputMethod("Other"));
        // Without a name the method returns the tapped transform, and null when the press at (2,
        // 2) hits no collider.
        Assert.Same(button.transform, StaticParams.InputMethod());
        StandIn.PressMouse(Camera.main.WorldToScreenPoint(new Vector3(2, 2, 0)));
        Assert.Null(StaticParams.InputMethod());

        Animator anim = button.AddComponent<Animator>();
        anim.Play("Idle");
        Assert.True(StaticParams.CkeckIsThisAnimPlaying(anim, "Idle"));
        Assert.False(StaticParams.CkeckIsThisAnimPlaying(anim, "Run"));
    }

    [Fact]
    public void AutoFade_OpaqueThenLoadsTheSceneAndFadesBackOut()
    {
        Image overlay = null;
        float lastAlpha = -1;
        // The Next scene's loader records the overlay's alpha at the moment of loading and creates
        // a new AutoFade image, which the later fade-out works on.
        StandIn.RegisterScene("Next", () =>
        {
            lastAlpha = overlay.color.a;
            GameObject carried = new GameObject("AutoFade");
            carried.AddComponent<Image>();
        });
        new GameObject("Canvas").AddComponent<Canvas>();
        runner.StartCoroutine(StaticParams.AutoFade("Next", false));
        overlay = GameObject.Find("AutoFade").GetComponent<Image>();
        // The overlay has no Canvas of its own and sits under a canvas sorted at 10000.
        Assert.True(overlay.GetComponentsInChildren<Canvas>().Length == 0 && overlay.transform.parent.GetComponent<Canvas>().sortingOrder == 10000);
        StandIn.Run(1.3f);
        Assert.Equal(1, lastAlpha);
        // Loading the scene destroyed both the overlay and the runner, so the second fade needs a
        // new runner.
        Assert.True(overlay == null && runner == null);

        GameObject next = GameObject.Find("AutoFade");
        new GameObject("Runner").AddComponent<StaticParams>().StartCoroutine(StaticParams.AutoFade());
        StandIn.Run(1.3f);
        // Called with no arguments, AutoFade fades the existing AutoFade image to alpha 0 and then
        // deactivates it.
        Assert.Equal(0, next.GetComponent<Image>().color.a);
        Assert.False(next.activeSelf);
    }

    [Fact]
    public void Tweens_MoveRotateScaleAndAnimScaleEndAtTheirTargets()
    {
        Transform a = new GameObject("A").transform;
        Transform b = new GameObject("B").transform;
        b.position = new Vector3(3, 4, 0);
        b.rotation = Quaternion.Euler(0, 0, 90);
        RunToEnd(StaticParams.MoveToCorrectPlace(a, b));
        // MoveToCorrectPlace is checked to within 0.005 of b, while MoveToCorrectPlaceTowards
        // below is checked for an exact landing.
        Assert.True(Vector2.Distance(a.position, b.position) <= 0.005f);
        RunToEnd(StaticParams.MoveToCorrectPlaceTowards(a, new Vector3(-1, 0, 0), 5));
        Assert.True(a.position == new Vector3(-1, 0, 0));
        RunToEnd(StaticParams.Rotate(a, b, 3));
        Assert.True(a.rotation == b.rotation);
        RunToEnd(StaticParams.Rotate(a, new Vector3(0, 0, 180), 3));
        Assert.True(a.rotation == Quaternion.Euler(0, 0, 180));
        RunToEnd(StaticParams.Scale(a, new Vector3(2, 2, 2)));
        Assert.True(Mathf.Approximately(a.localScale.x, 2));

        float peak = 0;
        // The largest scale seen on any frame is 2.4, which is 1.2 times the starting 2, and the
        // tween ends back at 2.
        RunToEnd(StaticParams.AnimScale(a), () => peak = System.Math.Max(peak, a.localScale.x));
        Assert.Equal(2.4f, peak, 4);
        Assert.True(a.localScale == new Vector3(2, 2, 2));
    }

    [Fact]
    public void LayersColoursAndSmallHelpers()
    {
        GameObject hidden = new GameObject("Hidden");
        hidden.AddComponent<SpriteRenderer>().sortingOrder = 2;
        hidden.SetActive(false);
        StaticParams.SetLayer("Hidden", "UI");
        StaticParams.SetOrderInLayer("Hidden", 5);
        StaticParams.SetOrderInLayer(hidden.transform, 5);
        SpriteRenderer sr = hidden.GetComponent<SpriteRenderer>();
        Assert.Equal("UI", sr.sortingLayerName);
        // Both calls reach the inactive Hidden object, and each order call adds 5 rather than
        // setting it: 2 + 5 + 5 = 12.
        Assert.Equal(12, sr.sortingOrder);

        GameObject panel = new GameObject("Panel");
        panel.AddComponent<Image>();
        GameObject icon = new GameObject("Icon");
        icon.transform.parent = panel.transform;
        icon.AddComponent<Image>();
        icon.AddComponent<SpriteRenderer>();
        Text text = new GameObject("Label").AddComponent<Text>();
        text.transform.parent = panel.transform;
        RunToEnd(StaticParams.LerpColorUI(panel, 0, 4));
        Assert.Equal(0, text.color.a);
        // A name-to-alpha dictionary overrides the target for that child: Icon stops near 0.5
        // while the panel goes to 1.
        RunToEnd(StaticParams.LerpColorUI(panel, 1, 4, new Dictionary<string, float> { { "Icon", 0.5f } }));
        Assert.Equal(1, panel.GetComponent<Image>().color.a);
        Assert.InRange(icon.GetComponent<Image>().color.a, 0.4f, 0.5f);
        RunToEnd(StaticParams.LerpColor(icon, Color.red, 5));
        Assert.True(icon.GetComponent<SpriteRenderer>().color == Color.red);
        StaticParams.SetColor(panel, 0.25f);
        Assert.Equal(new[] { 0.25f, 0.25f, 0.25f }, new[] { text.color.a, icon.GetComponent<SpriteRenderer>().color.a, panel.GetComponent<Image>().color.a });
        // SetColor changes only alpha: the white text keeps its red channel at 1.
        Assert.Equal(1, text.color.r);

        Assert.Equal(Enumerable.Range(0, 10), StaticParams.GenerateRandomMas(10).OrderBy(i => i));
        // The number in brackets is read from a name; a name without one gives 0.
        Assert.Equal(3, StaticParams.GetNumberFromName("Item (3)"));
        Assert.Equal(0, StaticParams.GetNumberFromName("Item"));
        Assert.DoesNotContain(StaticParams.GetDateFormatted(), c => c == ':' || c == '/' || c == ' ');

        GameObject fireworks = StandIn.Prefab("Effects/EffectsFireworks");
        Camera.main.transform.position = new Vector3(2, 1, -10);
        StaticParams.PushEffectFireworks();
        // The fireworks spawn at the main camera's x and y with z set to 0.
        Assert.True(GameObject.Find("EffectsFireworks(Clone)").transform.position == new Vector3(2, 1, 0));
    }
}
