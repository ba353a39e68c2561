/*
 * Shows one notebook entry as a list button. Initialize looks up the idiom id stored at the
 * button's index in JLNoteBook, then loads that idiom's JSON from the chengyu folders in streaming
 * assets in a coroutine and displays its title. A click plays a sound and asks JieLongManager to
 * show the note at the same list index.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;
using TeltaNix.Manager;

namespace TeltaNix.JieLong
{
    public class JLNoteBookButton : ListButton
    {
        public override void Initialize(Category category, int index)
        {
            // Without the notebook, the index is not stored and nothing is loaded.
            if (JLNoteBook.instance == null)
            {
                return;
            }

            this.index = index;
            int id = JLNoteBook.instance.ids[index];
            StartCoroutine(LoadChengYu(id));
        }

        private IEnumerator LoadChengYu(int id)
        {
            // Uses the same hundreds bucketing as the game: id 305 reads chengyu/3/305.json.
            string _fileName = "chengyu" + Path.DirectorySeparatorChar + id / 100 + Path.DirectorySeparatorChar + id + ".json";

            string filePath = Path.Combine(Application.streamingAssetsPath, _fileName);

            if (!File.Exists(filePath))
            {
                Debug.Log("[JLNoteBookButton.LoadChengYu] Can not find ChengYu file " + filePath);
                yield return null;
            }

            string fileData = string.Empty;

            // URL-style streaming asset paths are fetched with WWW; local paths are read directly.
            if (filePath.Contains("://"))
            {
                WWW www = new WWW(filePath);
                yield return www;

                fileData = www.text;
            }
            else if (File.Exists(filePath))
            {
                fileData = File.ReadAllText(filePath);
            }
            else
            {
                Debug.LogError("Cannot find file [" + filePath + "]");
            }

            // The button text is only replaced when the file parsed into an idiom.
            if (fileData != null && !fileData.Equals(string.Empty))
            {
                ChengYu chengyu = JsonUtility.FromJson<ChengYu>(fileData);
                if (chengyu != null)
                {
                    text.text = chengyu.title;
                }
            }
        }

        /// <summary>
        /// Passes the list index, not the idiom id, so the note shown follows the notebook's
        /// newest-first order.
        /// </summary>
        public override void OnClicked()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            if (JieLongManager.instance != null)
            {
                JieLongManager.instance.ShowNote(index);
            }
        }
    }
}
