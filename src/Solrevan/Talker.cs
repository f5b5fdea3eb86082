using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Solrevan
{
    /// <summary>
    /// Plays queued voice phrases one at a time; the head of the queue is the phrase currently
    /// playing.
    /// </summary>
    public class Talker : MonoBehaviour
    {
        [HideInInspector]
        public static Talker instance;
        public List<string> list_usedPhrases = new List<string>();
        private List<TalkParams> list_TalkQueue = new List<TalkParams>();
        private string lastRandomPhrase;
        public bool isTalkingNow = false;


        public class TalkParams
        {
            public string targetName;
            public SoundTrack track;
        }

        public delegate void TalkEvent(TalkParams _tp);
        public static event TalkEvent OnTalkStarted;
        public static event TalkEvent OnTalkFinished;


        void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                StopTalkingAndClearQueue();
            }
        }

        /// <summary>
        /// Raises OnTalkFinished for every queued phrase that has a track, even ones not yet
        /// started, then empties the queue; a stopped track no longer advances it.
        /// </summary>
        public void StopTalkingAndClearQueue()
        {
            foreach (var tp in list_TalkQueue)
            {
                if (tp.track != null)
                {
                    if (OnTalkFinished!=null)
                    {
                        OnTalkFinished(tp);
                    }
                    tp.track.destroy_action -= new DestroySound(soundDestroyEvent);
                    tp.track.AudioSrc.Stop();
                }
            }
            list_TalkQueue.Clear();
            isTalkingNow = false;
        }


        /// <summary>
        /// Сыграть в очередь несколько консоль фраз
        /// </summary>
        /// <param name="_name">Консоль фразы</param>
        public void TalkQueue(string[] _name)
        {
            // Adds the names before queuing them, and they are added again inside
            // TalkQueue(string), so each name ends up in the used list twice.
            list_usedPhrases.AddRange(_name);
            foreach (var name in _name)
            {
                TalkQueue(name);
            }
        }

        /// <summary>
        /// Сыграть в очередь консоль фразу
        /// </summary>
        /// <param name="_name">Консоль фраза</param>
        public void TalkQueue(string _name, bool _checkIsPhraseUsed = false)
        {
            // Если фразу требуется проверить на неиспользование и она однако уже использована
            if (_checkIsPhraseUsed && list_usedPhrases.Contains(_name))
            {
                return;
            }
            else
            {
                list_usedPhrases.Add(_name);
            }

            TalkParams _tp = new TalkParams();
            _tp.targetName = _name;
            // Added even when it starts playing right away, so the playing phrase stays at index
            // 0 until its track ends.
            list_TalkQueue.Add(_tp);
            // Only starts playback when nothing is playing; otherwise the phrase waits until the
            // current track is destroyed.
            if (!isTalkingNow)
            {
                isTalkingNow = true;
                DoTalk(_tp);
            }
        }

        /// <summary>
        /// Сыграть в очередь случайную консоль фразу
        /// </summary>
        public void TalkQueueRandom(string[] _name, bool _checkIsPhraseUsed = false)
        {
            // Shuffles the indexes and takes the first, falling back to the second if it matches
            // the last random pick, so two calls in a row never give the same phrase when there
            // are at least two.
            if (_name.Length > 1)
            {
                System.Random rnd = new System.Random();
                int[] arrayRandomSort
                    = Enumerable.Range(0, _name.Length).OrderBy(n => rnd.Next()).ToArray();

                if (lastRandomPhrase == _name[arrayRandomSort[0]])
                {
                    lastRandomPhrase = _name[arrayRandomSort[1]];
                }
                else
                {
                    lastRandomPhrase = _name[arrayRandomSort[0]];
                }
            }
            else
            {
                // With a single entry the same phrase can repeat; an empty array throws here.
                lastRandomPhrase = _name[0];
            }

            // Если фразу требуется проверить на неиспользование и она однако уже использована
            if (_checkIsPhraseUsed && list_usedPhrases.Contains(lastRandomPhrase))
            {
                Debug.Log("Фраза была использована ранее!");
                return;
            }

            TalkParams _tp = new TalkParams();
            _tp.targetName = lastRandomPhrase;
            list_usedPhrases.Add(lastRandomPhrase);
            list_TalkQueue.Add(_tp);
            if (!isTalkingNow)
            {
                isTalkingNow = true;
                DoTalk(_tp);
            }
        }

        /// <summary>
        /// Сыграть консоль фразу, передав её параметры
        /// </summary>
        /// <param name="_tp">Параметры консоль фразы</param>
        private void DoTalk(TalkParams _tp)
        {
            // Spaces are removed so the name can match a clip name.
            _tp.targetName = _tp.targetName.Replace(" ", string.Empty);
            AudioClip clip = SoundEffectsController.SelectSingle(_tp.targetName);
            // An exact name match in list_sound_effects overrides the clip from SelectSingle; the
            // last match wins.
            foreach (var e in SoundEffectsController.list_sound_effects)
            {
                if (e.name==_tp.targetName)
                {
                    clip = e;
                }
            }
            if (StaticParams.isSound && clip)
            {
                SoundTrack track = SoundTrack.PlaySound(clip);
                track.destroy_action += new DestroySound(soundDestroyEvent);
                _tp.track = track;
            }

            if (OnTalkStarted!=null)
            {
                OnTalkStarted(_tp);
            }
            // Without sound or a clip no track is attached: the phrase, the head of the queue, ends at once.
            if (_tp.track == null)
            {
                soundDestroyEvent(null, false, 0, clip);
            }
        }

        /// <summary>
        /// Called when a track is destroyed: removes the finished phrase and starts the next one at
        /// index 0.
        /// </summary>
        void soundDestroyEvent(SoundTrack track, bool atEndOfSound, float time_offset, AudioClip _clip)
        {
            foreach (var tp in list_TalkQueue)
            {
                if (tp.track==track)
                {
                    if (OnTalkFinished!=null)
                    {
                        OnTalkFinished(tp);
                    }
                    // Breaking right after Remove keeps the foreach from continuing over a changed
                    // list.
                    list_TalkQueue.Remove(tp);
                    break;
                }
            }
            if (list_TalkQueue.Count > 0)
            {
                DoTalk(list_TalkQueue[0]);
            }
            else
            {
                isTalkingNow = false;
            }
        }

        void OnDestroy()
        {
            StopTalkingAndClearQueue();
        }
    }
}
