/*
 * Runs a tapping game. Two endless coroutines spawn birds that fly across between four corner
 * markers, and timed banners. Tapping a banner smashes it, raises the score and shortens later
 * banner lifetimes. Tapping MaskArea while no banner is up drops a glass prefab and costs a life;
 * at zero lives the loss panel shows and input stops. Restart resets the counters and clears the
 * glasses, and it runs at Start and on the PanelUIBase.OnAgain event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {
    public bool isGame;

    private List<Bird> list_srcBirds;

    private List<GameObject> list_CurGlass = new List<GameObject>();
    private List<GameObject> list_srcGlass;

    private Transform BirdLeftTop;
    private Transform BirdLeftBottom;
    private Transform BirdRightBottom;
    private Transform BirdRightTop;

    private Transform birdHolder;


    



    /// <summary>
    /// Bounds for a new banner's lifetime. Each smashed banner lowers both by 0.05, and Banner
    /// clamps them before use.
    /// </summary>
    private float maxDelay = 1f;
    private float minDelay = 0.5f;

    public bool isBannerNow;
    private List<GameObject> list_srcBanners;
    public int bannerCounter;
    public int lifeCounter = 4;




    private GameObject srcHummer;



    private void Awake()
    {
        list_srcBirds = new List<Bird>(Resources.LoadAll<Bird>("Birds"));
        // The scene must contain objects with these four names; GameObject.Find returns null
        // otherwise.
        BirdLeftTop = GameObject.Find("BirdLeftTop").transform;
        BirdLeftBottom = GameObject.Find("BirdLeftBottom").transform;
        BirdRightBottom = GameObject.Find("BirdRightBottom").transform;
        BirdRightTop = GameObject.Find("BirdRightTop").transform;
        // Empty parent object for every spawned bird.
        birdHolder = new GameObject("Holder").transform;

        list_srcGlass = new List<GameObject>(Resources.LoadAll<GameObject>("Glass"));


        list_srcBanners = new List<GameObject>(Resources.LoadAll<GameObject>("KwaiBanners"));

        srcHummer = Resources.Load<GameObject>("Hummer");

    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable. Removing a freshly built delegate works because
        // delegates compare equal by target and method.
        KwaiBanner.OnBannerClicked += new KwaiBanner.BannerClicked(KwaiBanner_OnBannerClicked);
        KwaiBanner.OnBannerTimeUp += new KwaiBanner.BannerClicked(KwaiBanner_OnBannerTimeUp);
        KwaiBanner.OnBannerShown += new KwaiBanner.BannerClicked(KwaiBanner_OnBannerShown);
        Solrevan.PanelUIBase.OnAgain += PanelUI_Loose_OnAgain;
    }



    private void OnDisable()
    {
        KwaiBanner.OnBannerClicked -= new KwaiBanner.BannerClicked(KwaiBanner_OnBannerClicked);
        KwaiBanner.OnBannerTimeUp -= new KwaiBanner.BannerClicked(KwaiBanner_OnBannerTimeUp);
        KwaiBanner.OnBannerShown -= new KwaiBanner.BannerClicked(KwaiBanner_OnBannerShown);
        Solrevan.PanelUIBase.OnAgain -= PanelUI_Loose_OnAgain;
    }

    private void PanelUI_Loose_OnAgain()
    {
       
        Restart();
    }

    private void KwaiBanner_OnBannerShown()
    {
        UIGameTexts.instance.SetTextInform("SMASH!!!", Color.red);
    }

    private void KwaiBanner_OnBannerTimeUp()
    {
        UIGameTexts.instance.SetTextInform("Wait...", Color.white);
        // With the banner gone, MaskArea taps can cost lives again.
        isBannerNow = false;
    }

    private void KwaiBanner_OnBannerClicked()
    {
        isBannerNow = false;
        // After 4 smashes the bounds are 0.8 and 0.3, so the lifetime falls in [0.3, 0.8]. After
        // 10 smashes they are 0.5 and 0.0, and the clamp in Banner lifts 0.0 to 0.15.
        maxDelay -= 0.05f;
        minDelay -= 0.05f;

        bannerCounter++;
        UIGameTexts.instance.SetTextBannerCounter("Kwai's smashed: " + bannerCounter);
        UIGameTexts.instance.SetTextInform("Wait...", Color.white);

    }



    private void Start()
    {
        // State is reset before the endless spawners start. Later restarts leave those coroutines
        // running.
        Restart();
        StartCoroutine(BirdDropper());
        StartCoroutine(Banner());
    }



    private void Restart()
    {
        maxDelay = 1f;
        minDelay = 0.5f;

        foreach (var item in list_CurGlass)
        {
            Destroy(item.gameObject);
        }
        list_CurGlass.Clear();

        bannerCounter = 0;
        // A fresh game allows four misses: 4, 3, 2, 1, then 0 ends it.
        lifeCounter = 4;
        Solrevan.PanelUIInGame.instance.ShowHide(true);
        UIGameTexts.instance.SetTextBannerCounter("Kwai's smashed: 0");
        UIGameTexts.instance.SetTextLifeCounter("Lifes: " + lifeCounter);
        UIGameTexts.instance.SetTextInform("Wait...", Color.white);
        Solrevan.PanelUI_Loose.instance.ShowHide(false);

        isGame = true;
    }


    private void Update()
    {
        if (isGame && Input.GetMouseButtonDown(0))
        {

            // The tap point is passed on as a 2D point. A raycast with a zero direction acts as a
            // point test for colliders under the tap.
            var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            var hit = Physics2D.RaycastAll(pos, Vector2.zero);

            if (hit != null)
            {

                // The banner branch breaks out of the loop, so at most one banner is smashed per
                // tap. The MaskArea branch does not break. isBannerNow blocks life loss while a
                // banner is up.
                foreach (var item in hit)
                {
                    if (item.collider.GetComponent<KwaiBanner>())
                    {
                        Debug.Log("KwaiBanner");
                        DoHummer(pos);
                        item.collider.GetComponent<KwaiBanner>().ClickOnBanner();
                        break;
                    }
                    else if (!isBannerNow && item.collider.name == "MaskArea")
                    {
                        DoHummer(pos);
                        Debug.Log("DropGlass");
                        DropGlass(pos);

                        lifeCounter--;

                        if (lifeCounter < 1)
                        {
                            Solrevan.PanelUI_Loose.instance.ShowHide(true);
                            isGame = false;
                        }

                        UIGameTexts.instance.SetTextLifeCounter("Lifes: " + lifeCounter);

                    }
                    



                }

            }
        }

    }

    private void DoHummer(Vector2 _pos)
    {
        var Hum = Instantiate(srcHummer);
        Hum.transform.position = _pos;

        Destroy(Hum, 1);
    }

    private void DropGlass(Vector2 _pos)
    {
        var go = Instantiate(list_srcGlass.RandomOne());
        go.transform.position = _pos;
        // Glasses are tracked so Restart can destroy them.
        list_CurGlass.Add(go);
    }


    private IEnumerator Banner()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1f, 2.5f));

            if (isGame)
            {
                var ban = Instantiate(list_srcBanners.RandomOne());

                // At the start the clamps leave 0.5 and 1, so the first banners last between 0.5
                // and 1 second.
                float time = Random.Range(Mathf.Clamp(minDelay, 0.15f, 0.5f), Mathf.Clamp(maxDelay, 0.2f, 1f));
                var kw = ban.GetComponent<KwaiBanner>();
                // Set before SetTimer, which raises OnBannerShown right away.
                isBannerNow = true;
                kw.SetTimer(time);

            }



        }


    }

    private IEnumerator BirdDropper()
    {

        while (true)
        {

            StartCoroutine(DropBird());
            // Random.Range(1, 2.5f) resolves to the float overload, so spawn gaps are fractional.
            yield return new WaitForSeconds(Random.Range(1, 2.5f));

        }

    }


    private IEnumerator DropBird()
    {
        GameObject go = Instantiate(list_srcBirds.RandomOne().gameObject);
        go.transform.parent = birdHolder;
        Bird bird = go.GetComponent<Bird>();
        Vector2 startPos = Vector2.zero;
        Vector2 finishPos = Vector2.zero;

        float rot = 0;

        // On a coin flip the bird either starts at the left x and ends at the right x, or the
        // reverse. Each y is random within that side's bottom-to-top marker range.
        if (Random.value <= 0.5f)
        {
            startPos = new Vector2(BirdLeftTop.position.x, Random.Range(BirdLeftBottom.position.y, BirdLeftTop.position.y));
            bird.endPos = new Vector2(BirdRightBottom.position.x, Random.Range(BirdRightBottom.position.y, BirdRightTop.position.y));
            bird.endPosHit = new Vector2(BirdRightBottom.position.x, Random.Range(BirdRightBottom.position.y, BirdRightTop.position.y));
            // A 180 degree turn around Y mirrors the bird for left-to-right flight.
            rot = 180;
        }
        else
        {
            startPos = new Vector2(BirdRightBottom.position.x, Random.Range(BirdRightBottom.position.y, BirdRightTop.position.y));
            bird.endPos = new Vector2(BirdLeftTop.position.x, Random.Range(BirdLeftBottom.position.y, BirdLeftTop.position.y));
            bird.endPosHit = new Vector2(BirdLeftTop.position.x, Random.Range(BirdLeftBottom.position.y, BirdLeftTop.position.y));
        }

        go.transform.localRotation = Quaternion.Euler(new Vector3(0, rot, 0));
        go.transform.position = startPos;

        bird.DoSimpleMove();

        // Ends the coroutine after one frame; the bird's own coroutines do the moving.
        yield return null;
    }
}
