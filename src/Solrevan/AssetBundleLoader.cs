/*
 * Loads an asset bundle whose name depends on the system language, from the cache or by download,
 * once the cache is ready. It replaces SoundEffectsController.list_sound_effects with the bundle's
 * AudioClips, unloads the bundle and destroys its own object. OnGUI shows download progress as a
 * percentage.
 */
using System.Collections;
using UnityEngine;

namespace Solrevan
{
    public class AssetBundleLoader : MonoBehaviour
    {
        private WWW www;

        private void Start()
        {
            string url = "http://assets.example/" + Application.systemLanguage;
            url += "_android.unity3d";
            // Cache entries are keyed by URL and version; with version 1 a cached copy is reused
            // instead of downloading again.
            StartCoroutine(load(url, 1));
        }

        private void Update()
        {
        }

        private IEnumerator load(string url, int version)
        {
            while (!Caching.ready)
            {
                yield return null;
            }

            www = WWW.LoadFromCacheOrDownload(url, version);
            yield return www;

            Debug.Log("Loaded ");

            if (www.error != null)
            {
                // The exception ends the coroutine, so the sound list stays unchanged and this
                // object is not destroyed.
                throw new System.Exception("WWW download had an error: " + www.error);
            }

            AssetBundle bundle = www.assetBundle;
            bundle.LoadAllAssets();

            SoundEffectsController.list_sound_effects.Clear();

            foreach (var clip in bundle.LoadAllAssets<AudioClip>())
            {
                SoundEffectsController.list_sound_effects.Add(clip);
            }

            // Unload(false) frees the bundle but keeps the clips already loaded, which the sound
            // list still holds.
            bundle.Unload(false);
            Destroy(gameObject);
        }

        private void OnGUI()
        {
            // No download yet while the cache is getting ready.
            if (www == null)
                return;
            // Progress runs from 0 to 1; 0.42 shows as 42.
            int percent = (int)(www.progress * 100f);
            GUI.Label(new Rect(50, 50, 50, 50), percent.ToString());
        }
    }
}
