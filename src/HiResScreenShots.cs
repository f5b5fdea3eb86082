/*
 * Saves screenshots in two ways. L captures the screen at four times its resolution with
 * ScreenCapture. K or TakeHiResShot renders cam into an offscreen RenderTexture of resWidth by
 * resHeight. That render is read into a Texture2D, encoded as PNG and written under
 * persistentDataPath with a timestamped name.
 */
using System.IO;
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
    public int resWidth = 2550;
    public int resHeight = 3300;


    private bool takeHiResShot;
    private Camera cam;

    private void Awake()
    {
        // cam is set only when a Camera sits on this same object; the hi-res path renders through
        // it.
        if (GetComponent<Camera>())
        {
            cam = GetComponent<Camera>();
        }
    }

    public static string ScreenShotName(int width, int height)
    {
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
                             Application.persistentDataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public static string OnlyScreenShotName(int width, int height)
    {
        return string.Format("screen_{0}.png", System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log("Application.CaptureScreenshot");
            ScreenCapture.CaptureScreenshot(OnlyScreenShotName(1, 1), 4);
        }


        // The |= keeps a request from TakeHiResShot pending until the next LateUpdate handles it.
        takeHiResShot |= Input.GetKeyDown("k");


        if (takeHiResShot)
        {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            cam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            cam.Render();
            // ReadPixels reads from RenderTexture.active, so rt must be active at this point. Both
            // the target and active texture are cleared before rt is destroyed.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            cam.targetTexture = null;
            RenderTexture.active = null; // added to avoid errors
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);
            File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
        }
    }
}
