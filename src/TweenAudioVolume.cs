/*
 * Fades the volume of the AudioSource on the same GameObject between two levels, driven by the
 * shared tween factor.
 */
using UnityEngine;

namespace Core
{
    [AddComponentMenu("NGUI/Tween/Audio Volume")]
    public class TweenAudioVolume : UITweener
    {
        /// <summary>
        /// Both ends default to 1, so a component that is added and enabled without setting them
        /// holds the volume at 1.
        /// </summary>
        public float from = 1f;
        public float to = 1f;

        AudioSource mSource;

        public AudioSource cachedSource { get { if (mSource == null) mSource = GetComponent<AudioSource>(); return mSource; } }

        protected override void OnUpdate(float factor, bool isFinished) { cachedSource.volume = from * (1f - factor) + to * factor; }

        static public TweenAudioVolume Begin(GameObject go, float duration, float from, float to, OnFinished onFinished)
        {
            TweenAudioVolume comp = Begin<TweenAudioVolume>(go, duration);
            comp.from = from;
            comp.to = to;
            comp.onFinished = onFinished;

            // A zero or negative duration applies the final volume at once, and onFinished is not
            // called.
            if (duration <= 0)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }
    }
}
