/*
 * Prepares the game's scene and its assets before any command runs. Load starts the local bundle
 * server and points the HTTP proxy at it. It then registers the prefabs that scripts later load by
 * path, registers Build under the scene name for later scene loads, and runs Build once. Build
 * creates the camera, empty bird anchor points, the clickable frame, the flowers, the UI canvas
 * and, last, the controller objects. Where an object has children, they are attached before its
 * script component is added.
 */
using UnityEngine;
using UnityEngine.UI;
using Solrevan;

/// <summary>
/// The host's part that Unity would do: registers the prefabs the scripts load from Resources and builds
/// the game's scene, in the order Unity wakes it. Art is a blank placeholder: a SpriteRenderer with no sprite.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";

    public static void Load()
    {
        // The loader's fixed URL reaches the asset server's replacement on this machine through the proxy setting.
        System.Environment.SetEnvironmentVariable("http_proxy", AssetServer.Start());
        StandIn.Reset();
        // Prefabs go in before Build, so scripts woken while the scene is built can already load
        // them from Resources.
        RegisterPrefabs();
        // Per SceneManager.LoadScene, a later load of this name destroys the scene's objects and
        // builds again through Build; the first build is run directly on the next line.
        StandIn.RegisterScene(Name, Build);
        Build();
    }

    /// <summary>
    /// Gives a root object when _parent is null, and the position is in world space. The renderer
    /// has no sprite, yet Program's show lists the object while it lies in the camera's view.
    /// </summary>
    private static GameObject Sprite(string _name, Transform _parent, float _x, float _y)
    {
        GameObject go = new GameObject(_name);
        go.transform.parent = _parent;
        go.transform.position = new Vector3(_x, _y, 0);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Works like Sprite, but on the object StandIn.Prefab returns for the Resources path.
    /// </summary>
    private static GameObject Prefab(string _path, float _x, float _y)
    {
        GameObject go = StandIn.Prefab(_path);
        go.transform.position = new Vector3(_x, _y, 0);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    private static void RegisterPrefabs()
    {
        Prefab("Birds/Crow", 0, 0).AddComponent<Bird>();
        Prefab("Birds/Sparrow", 0, 0).AddComponent<Bird>();
        Prefab("Glass/GlassCrack", 0, 0);
        Prefab("Glass/GlassHole", 0, 0);
        // Holds x, y pairs, one per banner: banner i takes indices 2i and 2i+1. So Banner1 sits at
        // (-0.8, 1.2), Banner2 at (0.8, -1.5) and Banner3 at (0, -0.3).
        float[] bannerPlaces = { -0.8f, 1.2f, 0.8f, -1.5f, 0, -0.3f };
        for (int i = 0; i < 3; i++)
        {
            GameObject banner = Prefab("KwaiBanners/Banner" + (i + 1), bannerPlaces[i * 2], bannerPlaces[i * 2 + 1]);
            // At unit scale the 2 by 1.2 box reaches 1 to each side and 0.6 up and down, so
            // Banner1 takes clicks from x -1.8 to 0.2 and y 0.6 to 1.8.
            banner.AddComponent<BoxCollider2D>().size = new Vector2(2, 1.2f);
            banner.AddComponent<KwaiBanner>();
        }
        Prefab("Hummer", 0, 0);
        // The line prefab gets no SpriteRenderer, and its FirstPoint and SecondPoint children are
        // attached before TwoPointLine is added.
        GameObject line = StandIn.Prefab("TwoPointLine/TwoPointLine");
        new GameObject("FirstPoint").transform.parent = line.transform;
        new GameObject("SecondPoint").transform.parent = line.transform;
        line.AddComponent<TwoPointLine>();
        Prefab("TwoPointLine/Dot", 0, 0);
        Prefab("Effects/EffectsFireworks", 0, 0);
    }

    private static void Build()
    {
        // At z -10, with Camera's default orthographic size 5 and the 480 by 800 screen, the view
        // spans x -3 to 3 and y -5 to 5. So the bird anchors at x ±3.5 lie just outside it.
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
        cam.AddComponent<HiResScreenShots>();

        new GameObject("BirdLeftTop").transform.position = new Vector3(-3.5f, 4.5f, 0);
        new GameObject("BirdLeftBottom").transform.position = new Vector3(-3.5f, 2.8f, 0);
        new GameObject("BirdRightBottom").transform.position = new Vector3(3.5f, 2.8f, 0);
        new GameObject("BirdRightTop").transform.position = new Vector3(3.5f, 4.5f, 0);

        GameObject frame = Sprite("MaskArea", null, 0, -0.2f);
        // The frame's 4.4 by 4.6 box, centred at (0, -0.2), takes clicks from x -2.2 to 2.2 and y
        // -2.5 to 2.1.
        frame.AddComponent<BoxCollider2D>().size = new Vector2(4.4f, 4.6f);

        for (int i = 0; i < 3; i++)
        {
            // Names run Flower, Flower (1), Flower (2), at x -2, 0 and 2 on y -4.2.
            Sprite(i == 0 ? "Flower" : "Flower (" + i + ")", null, -2 + i * 2, -4.2f).AddComponent<Animator>();
        }
        // Flower is added in a second pass over every Animator found, after all three animators
        // exist.
        foreach (Animator anim in Object.FindObjectsOfType<Animator>())
        {
            anim.gameObject.AddComponent<Flower>();
        }

        // Each text and the ButtonAgain object are attached under their panel before the panel's
        // script is added, and UIGameTexts is added to the canvas after both panels.
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject inGame = new GameObject("PanelUIInGame");
        inGame.transform.parent = canvas.transform;
        foreach (string text in new string[] { "TextLifeCounter", "TextBannerCounter", "TextInform" })
        {
            GameObject go = new GameObject(text);
            go.transform.parent = inGame.transform;
            go.AddComponent<Text>();
        }
        inGame.AddComponent<PanelUIInGame>();
        GameObject lose = new GameObject("PanelUI_Loose");
        lose.transform.parent = canvas.transform;
        new GameObject("ButtonAgain").transform.parent = lose.transform;
        lose.AddComponent<PanelUI_Loose>();
        canvas.AddComponent<UIGameTexts>();

        // The controller objects come last, once the camera, flowers and UI are built.
        new GameObject("GameController").AddComponent<GameController>();
        new GameObject("Talker").AddComponent<Talker>();
        new GameObject("AssetBundleLoader").AddComponent<AssetBundleLoader>();
    }
}
