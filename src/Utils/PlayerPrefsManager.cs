/*
 * Singleton wrapper over PlayerPrefs. Each setter calls Save immediately, so every write is
 * flushed to storage right away. Each getter returns the supplied default when the key is absent.
 * Callers reach it through instance, which stays null until an object carrying this component has
 * run Awake.
 */
using UnityEngine;

namespace TeltaNix.Utils
{
    public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
    {
        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
    }
}
