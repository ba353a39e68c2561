using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Audio
{
    /// <summary>
    /// Plays sound effects through the AudioSource on its object. Without a clip argument the
    /// click sound plays.
    /// </summary>
    public class AudioPlayer : Singleton<AudioPlayer>
    {
        public AudioClip clickClip;

        private AudioSource audioSource;

        protected override void Awake()
        {
            base.Awake();

            audioSource = GetComponent<AudioSource>();
        }

        public void PlaySFX()
        {
            PlaySFX(clickClip, 1f);
        }

        public void PlaySFX(float volume)
        {
            PlaySFX(clickClip, volume);
        }

        public void PlaySFX(AudioClip clip)
        {
            PlaySFX(clip, 1f);
        }

        public void PlaySFX(AudioClip clip, float volume)
        {
            if (audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip, volume);
            }
        }
    }
}
