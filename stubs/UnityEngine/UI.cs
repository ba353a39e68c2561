// Stand-in for the Unity engine: the UI types and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MonoBehaviour
    {
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The host's tap: as in Unity, nothing happens on a button that is inactive in the
        /// hierarchy or not interactable; an exception in a handler is printed and play goes on.
        /// </summary>
        public bool Tap()
        {
            if (!interactable || !isActiveAndEnabled)
                return false;
            try
            {
                onClick.Invoke();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }
}
