using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeltaNix.Localization;

namespace Example
{
    /// <summary>
    /// Small helpers that make scene objects as the editor would: a node, a text, a button.
    /// </summary>
    public static class Build
    {
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.SetActive(active);
            go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Node(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// A text; with a key, a LocalizedText fills it once localization is ready.
        /// </summary>
        public static Text Label(string name, Transform parent, string text, string key = null)
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            if (key != null)
                label.gameObject.AddComponent<LocalizedText>().key = key;
            return label;
        }

        /// <summary>
        /// A button whose label is a localized text.
        /// </summary>
        public static Button Button(string name, Transform parent, string key, UnityAction onClick)
        {
            Button button = Add<Button>(name, parent);
            Label("Label", button.transform, string.Empty, key);
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// A flag: an object that shows one localized word while active.
        /// </summary>
        public static GameObject Flag(string name, Transform parent, string key)
        {
            GameObject flag = Node(name, parent);
            Label("Label", flag.transform, string.Empty, key);
            return flag;
        }

        public static GameObject Panel(string name, Transform parent, string key, bool active = false)
        {
            GameObject panel = Node(name, parent, active);
            Label("Text", panel.transform, string.Empty, key);
            return panel;
        }
    }
}
