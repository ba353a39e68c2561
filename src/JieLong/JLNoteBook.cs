/*
 * Keeps the list of idiom ids saved to the notebook, most recent first, and stores it in player
 * prefs under prefKey as a comma-separated string. Start rebuilds the list, and UpdateNoteBook
 * rewrites the whole string after each new id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;
using TeltaNix.Manager;

namespace TeltaNix.JieLong
{
    public class JLNoteBook : Singleton<JLNoteBook>
    {
        public string prefKey;
        public int itemPerPage = 16;

        [HideInInspector]
        public List<int> ids;

        void Start()
        {
            ids = new List<int>();

            if (PlayerPrefsManager.instance != null)
            {
                string items = PlayerPrefsManager.instance.GetString(prefKey, string.Empty);
                // Saved strings end with a comma, so the last piece is empty and is skipped:
                // "12,7," gives 12 and 7.
                string[] temp = items.Split(new char[]{','});
                foreach (var item in temp)
                {
                    if (!item.Equals(string.Empty))
                    {
                        ids.Add(int.Parse(item));
                    }
                }
            }
        }

        /// <summary>
        /// An id that is already present is ignored; a new id is inserted at the front and the full
        /// list is saved again.
        /// </summary>
        public void UpdateNoteBook(int id)
        {
            if (!ids.Contains(id))
            {
                ids.Insert(0, id);

                string str = string.Empty;

                foreach (var item in ids)
                {
                    str += item + ",";
                }

                if (PlayerPrefsManager.instance != null)
                {
                    PlayerPrefsManager.instance.SetString(prefKey, str);
                }
            }
        }
    }
}
