/*
 * Timed banner that reports through static events. SetTimer starts a countdown and raises
 * OnBannerShown. If the timer drops below zero before a click, it raises OnBannerTimeUp and
 * destroys itself. ClickOnBanner stops the countdown, adds a Rigidbody2D with a random impulse and
 * spin so the banner flies off, and raises OnBannerClicked.
 */
using UnityEngine;

public class KwaiBanner : MonoBehaviour
{

    public delegate void BannerClicked();
    /// <summary>
    /// Static events let a listener subscribe once for every banner instance.
    /// </summary>
    public static event BannerClicked OnBannerClicked;
    public static event BannerClicked OnBannerTimeUp;
    public static event BannerClicked OnBannerShown;

    public bool isClicked;

    private bool isTimeSet;
    private float timer;

    public void ClickOnBanner()
    {
        isClicked = true;
        gameObject.AddComponent<Rigidbody2D>();
        Rigidbody2D rig = gameObject.GetComponent<Rigidbody2D>();
        // A normalized random direction gives an impulse of magnitude 1.
        Vector3 rigV = new Vector3(Random.Range(-365, 365), Random.Range(-365, 365), 0).normalized;
        rig.AddForce(rigV, ForceMode2D.Impulse);
        rig.angularVelocity = 20;

        rig.AddTorque(Random.Range(-365, 365), ForceMode2D.Impulse);


        if (OnBannerClicked != null)
        {
            OnBannerClicked();
        }
    }

    public void SetTimer(float _time)
    {
        timer = _time;

        isTimeSet = true;

        if (OnBannerShown != null)
        {
            OnBannerShown();
        }
    }


    private void Update()
    {
        // The countdown starts only after SetTimer. A clicked banner is never destroyed here.
        if (isTimeSet && !isClicked)
        {
            timer -= Time.deltaTime;

            if (timer < 0)
            {
                if (OnBannerTimeUp != null)
                {
                    OnBannerTimeUp();
                }

                Destroy(gameObject);
            }

        }


    }
}
