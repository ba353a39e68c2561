using UnityEngine;
using TeltaNix.Audio;

namespace TeltaNix.Utils
{
    /// <summary>
    /// Lets animation events play a sound by index into clips; an index past the end is ignored.
    /// </summary>
    public class AnimatorEvent : MonoBehaviour
    {
        public AudioClip[] clips;

        public void OnTrigger(int i)
        {
            if (AudioPlayer.instance != null && i < clips.Length)
            {
                AudioPlayer.instance.PlaySFX(clips[i], 1f);
            }
        }
    }
}
