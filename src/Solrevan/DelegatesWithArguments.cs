/*
 * Declares callback signatures taking a SoundTrack, one of which Talker subscribes to track
 * destruction, plus a four-value walk-direction enum.
 */
using UnityEngine;

namespace Solrevan
{
    public delegate void DestroySound(SoundTrack track, bool atEndOfSound, float time_offset, AudioClip _clip);
    public delegate void ProcessingSound(SoundTrack track);
    public delegate void CompleteSound(SoundTrack track, float time_offset);
    public enum WalkDirection { left, right, none, inverse};
}
