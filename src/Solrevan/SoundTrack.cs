using UnityEngine;

namespace Solrevan
{
    /// <summary>
    /// One playing sound. When its source has stopped, at the clip's end or by Stop(), the track destroys its
    /// object and calls destroy_action.
    /// </summary>
    public class SoundTrack : MonoBehaviour
    {
        public AudioSource AudioSrc;
        public DestroySound destroy_action;
        private float startTime;

        public static SoundTrack PlaySound(AudioClip _clip)
        {
            GameObject go = new GameObject("Sound " + _clip.name);
            SoundTrack track = go.AddComponent<SoundTrack>();
            track.AudioSrc = go.AddComponent<AudioSource>();
            track.AudioSrc.clip = _clip;
            track.AudioSrc.Play();
            track.startTime = Time.time;
            return track;
        }

        private void Update()
        {
            if (!AudioSrc.isPlaying)
            {
                // time_offset: how far past the clip's end the stop was seen; negative when stopped early.
                float played = Time.time - startTime;
                Destroy(gameObject);
                if (destroy_action != null)
                {
                    destroy_action(this, played >= AudioSrc.clip.length, played - AudioSrc.clip.length, AudioSrc.clip);
                }
            }
        }
    }
}
