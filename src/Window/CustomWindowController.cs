/*
 * Fills a message window with text and button labels, toggles the confirm, cancel, tap and close
 * buttons, and then hands the id and responder to the base controller, which activates the window.
 * The key-based overload resolves each key through LocalizationManager first. Without a
 * localization manager it returns without showing anything.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Localization;

namespace TeltaNix.Window
{
    public class CustomWindowController : WindowController
    {
        public Text messageText;
        public Text confirmButtonText;
        public Text cancelButtonText;

        public GameObject confirmButton;
        public GameObject cancelButton;
        public GameObject tapButton;
        public GameObject closeButton;

        public void Initialize(int windowId, IWindowResponse responser, CustomWindow customWindow)
        {
            if (LocalizationManager.instance == null)
                return;

            Initialize(windowId, responser, LocalizationManager.instance.GetLocalizedValue(customWindow.textKey), LocalizationManager.instance.GetLocalizedValue(customWindow.confirmKey), LocalizationManager.instance.GetLocalizedValue(customWindow.cancelKey), customWindow.confirmActive, customWindow.cancelActive, customWindow.tapActive, customWindow.closeActive);
        }

        /// <summary>
        /// The base Initialize runs last, so the window becomes active only after its text and
        /// buttons are set.
        /// </summary>
        public void Initialize(int windowId, IWindowResponse responser, string text, string confirm, string cancel, bool confirmActive = true, bool cancelActive = true, bool tapActive = false, bool closeActive = false)
        {
            messageText.text = text;

            confirmButtonText.text = confirm;
            cancelButtonText.text = cancel;

            confirmButton.SetActive(confirmActive);
            cancelButton.SetActive(cancelActive);
            tapButton.SetActive(tapActive);
            closeButton.SetActive(closeActive);

            base.Initialize(windowId, responser);
        }
    }
}
