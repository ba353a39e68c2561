/*
 * A serializable character entry whose active flag is stored as an int through PlayerPrefsManager.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Manager {

    [System.Serializable]
    public class Character {
        public string characterName;
        public string characterPrefKey;

        public bool IsActive() {
            // For characterPrefKey "HERO" the key is "HERO_ACTIVE"; any nonzero stored value reads
            // as active, and with no manager the result is false.
            string key = string.Format("{0:G}_ACTIVE", characterPrefKey);
            if(PlayerPrefsManager.instance != null)
                return PlayerPrefsManager.instance.GetInt(key, 0) != 0;
            return false;
        }

        public void SetActive(bool active) {
            string key = string.Format("{0:G}_ACTIVE", characterPrefKey);
            // With no manager present the write is silently dropped.
            if(PlayerPrefsManager.instance != null)
                PlayerPrefsManager.instance.SetInt(key, active ? 1 : 0);
        }
    }

}
