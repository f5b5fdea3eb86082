// Stand-in for the Unity engine: downloads (WWW) and asset bundles. Not Unity's code. A stand-in bundle is a
// zip archive whose .wav entries are AudioClips named after their files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }

    /// <summary>Downloads over HTTP with .NET's client, which honours the http_proxy setting.</summary>
    public class WWW
    {
        private static HttpClient client;
        private Task<byte[]> download;
        private AssetBundle bundle;

        /// <summary>
        /// _version is ignored and nothing is cached: each call starts a new download through one
        /// shared HttpClient. Unity instead keeps a bundle in its cache by URL and version and
        /// loads it from there.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string _url, int _version)
        {
            if (client == null)
            {
                client = new HttpClient();
            }
            WWW www = new WWW();
            www.download = client.GetByteArrayAsync(_url);
            return www;
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public float progress
        {
            // Gives only 0 or 1, unlike Unity, which reports the fraction downloaded so far.
            get { return isDone ? 1 : 0; }
        }

        public string error
        {
            get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && download.Status == TaskStatus.RanToCompletion)
                {
                    bundle = new AssetBundle(download.Result);
                }
                return bundle;
            }
        }
    }

    public class AssetBundle : Object
    {
        private List<Object> assets = new List<Object>();

        internal AssetBundle(byte[] _data)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(_data)))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.Name.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                    {
                        MemoryStream wav = new MemoryStream();
                        using (Stream s = entry.Open())
                        {
                            s.CopyTo(wav);
                        }
                        AudioClip clip = new AudioClip();
                        clip.name = Path.GetFileNameWithoutExtension(entry.Name);
                        clip.length = WavLength(wav.ToArray());
                        assets.Add(clip);
                    }
                }
            }
        }

        // Seconds: the data chunk's size over the byte rate of the fmt chunk.
        private static float WavLength(byte[] _wav)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= _wav.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(_wav, at, 4);
                int size = BitConverter.ToInt32(_wav, at + 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(_wav, at + 16);
                }
                else if (id == "data")
                {
                    size = Math.Min(size < 0 ? int.MaxValue : size, _wav.Length - at - 8);
                    return byteRate > 0 ? (float)size / byteRate : 0;
                }
                at += 8 + size + (size & 1);
            }
            return 0;
        }

        public Object[] LoadAllAssets()
        {
            return assets.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in assets)
            {
                if (o is T)
                {
                    result.Add((T)o);
                }
            }
            return result.ToArray();
        }

        public void Unload(bool _unloadAllLoadedObjects)
        {
            if (_unloadAllLoadedObjects)
            {
                foreach (Object o in assets)
                {
                    o.destroyed = true;
                }
            }
            destroyed = true;
        }
    }
}
