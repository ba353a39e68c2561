/*
 * Serializable window setup: localization keys for the message and both button labels, plus which
 * of four buttons are shown.
 */
using System;

namespace TeltaNix.Window
{
    [Serializable]
    public class CustomWindow
    {
        public string textKey;
        public string confirmKey;
        public string cancelKey;

        public bool confirmActive = true;
        public bool cancelActive = true;

        public bool tapActive = false;
        public bool closeActive = false;
    }
}
