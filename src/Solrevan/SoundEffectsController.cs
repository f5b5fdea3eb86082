using System.Collections.Generic;
using UnityEngine;

namespace Solrevan
{
    /// <summary>
    /// The voice clips that AssetBundleLoader loads from the bundle.
    /// </summary>
    public static class SoundEffectsController
    {
        public static List<AudioClip> list_sound_effects = new List<AudioClip>();

        /// <summary>
        /// The first clip whose name begins with the phrase; null when none.
        /// </summary>
        public static AudioClip SelectSingle(string _name)
        {
            foreach (AudioClip clip in list_sound_effects)
            {
                if (clip.name.StartsWith(_name))
                {
                    return clip;
                }
            }
            return null;
        }
    }
}
