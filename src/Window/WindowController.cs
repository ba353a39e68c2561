/*
 * Base for modal windows. Initialize stores an id and an optional responder and activates the
 * object. Confirm and Cancel each play a sound, with argument 1 or 0.7, and report YES or NO.
 */
using UnityEngine;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Window
{
    public class WindowController : MonoBehaviour
    {
        int windowId;
        IWindowResponse responser;

        public virtual void Initialize(int windowId = 0, IWindowResponse responser = null)
        {
            this.windowId = windowId;
            this.responser = responser;

            gameObject.SetActive(true);
        }

        public void Confirm()
        {
            if(AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            Response(ResponseCode.YES);
        }

        public void Cancel()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            Response(ResponseCode.NO);
        }

        /// <summary>
        /// Deactivates before notifying, so a responder that reopens this window through Initialize
        /// is not hidden again afterwards. A null responder means no callback.
        /// </summary>
        protected virtual void Response(ResponseCode responseCode)
        {
            gameObject.SetActive(false);
            if (responser != null)
                responser.OnWindowResponse(windowId, responseCode);
        }
    }
}
