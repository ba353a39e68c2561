/*
 * Holds the inspector's categories and the chosen one. ChooseCategory loads that category's saved
 * progress, clears quizSet and starts a coroutine that reads the category's config file and parses
 * it into a QuizSet. quizSet stays null until the read finishes, and QuizManager.PrepareGame
 * refuses to start a stage while it is null.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using TeltaNix.Quiz;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class CategoryLibrary : Singleton<CategoryLibrary>
    {
        public Category[] categories;

        [HideInInspector]
        public Category current;

        [HideInInspector]
        public QuizSet quizSet;

        public void ChooseCategory(int index)
        {
            // An index at or past categories.Length leaves current and quizSet as they were.
            if (categories.Length > index)
            {
                current = categories[index];

                current.Initialize();

                // Cleared before the load so that no one plays the previous category's quizzes
                // while the new file is read.
                quizSet = null;

                StartCoroutine(LoadCategory());
            }
        }

        /// <summary>
        /// Reads current.configFile under StreamingAssets, as JLCategoryLibrary reads its set.
        /// </summary>
        protected IEnumerator LoadCategory()
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, current.configFile);
            string fileData = string.Empty;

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

            quizSet = JsonUtility.FromJson<QuizSet>(fileData);
        }
    }
}
