/*
 * Singleton that owns the single CustomWindowController found among its children and forwards
 * three ways to open it. If no controller is found, each overload only logs. Because Destroy is
 * deferred, a duplicate manager still finishes this Awake and hides its own child window.
 */
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Window
{
    public class WindowManager : Singleton<WindowManager>
    {
        CustomWindowController customWindowController;

        protected override void Awake()
        {
            base.Awake();

            // Passing true finds the controller even when it starts inactive, and it is then
            // hidden until one of the overloads opens it.
            customWindowController = GetComponentInChildren<CustomWindowController>(true);

            if (customWindowController != null)
            {
                customWindowController.gameObject.SetActive(false);
            }
        }

        public void Initialize(string text)
        {
            if (customWindowController != null)
            {
                // A plain notice: id -1, no responder, empty labels, and only the tap button
                // shown.
                customWindowController.Initialize(-1, null, text, string.Empty, string.Empty, false, false, true, false);
            }
            else
            {
                Debug.Log("[WindowManager.Initialize] customWindowController is null.");
            }
        }

        public void Initialize(int windowId, IWindowResponse responser, CustomWindow customWindow)
        {
            if (customWindowController != null)
            {
                customWindowController.Initialize(windowId, responser, customWindow);
            }
            else
            {
                Debug.Log("[WindowManager.Initialize] customWindowController is null.");
            }
        }

        /// <summary>
        /// The three strings are shown as given; unlike the CustomWindow overload, no localization
        /// lookup happens here.
        /// </summary>
        public void Initialize(int windowId, IWindowResponse responser, string textKey, string confirmKey, string cancelKey, bool confirmActive = true, bool cancelActive = true, bool tapActive = false, bool closeActive = false)
        {
            if(customWindowController != null)
            {
                customWindowController.Initialize(windowId, responser, textKey, confirmKey, cancelKey, confirmActive, cancelActive, tapActive, closeActive);
            }
            else
            {
                Debug.Log("[WindowManager.Initialize] customWindowController is null.");
            }
        }
    }
}
