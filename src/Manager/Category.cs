using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    /// <summary>
    /// One list of stages. progress holds one character per stage cleared, saved under prefKey.
    /// </summary>
    [System.Serializable]
    public class Category
    {
        public string name;
        public string prefKey;
        public int itemCount;
        public int itemPerPage;
        public GameObject listButtonPrefab;
        public string configFile;
        public int stageAward;
        public int descriptionPrice;
        public int purchasePrice;

        /// <summary>
        /// Stages that must first be bought with purchasePrice coins, in ascending order.
        /// </summary>
        public int[] purchaseStages = new int[0];

        [HideInInspector]
        public string progress = string.Empty;

        private int purchaseProgress;

        /// <summary>
        /// Loads what is saved; the bought count is kept under prefKey + "_PURCHASE".
        /// </summary>
        public void Initialize()
        {
            if (PlayerPrefsManager.instance != null)
            {
                progress = PlayerPrefsManager.instance.GetString(prefKey, string.Empty);
                purchaseProgress = PlayerPrefsManager.instance.GetInt(prefKey + "_PURCHASE", 0);
            }
        }

        /// <summary>
        /// Records stage index as cleared once: replays add nothing.
        /// </summary>
        public virtual void UpdateProgress(int index, int subIndex = 1)
        {
            if (index == progress.Length)
            {
                progress += "1";

                if (PlayerPrefsManager.instance != null)
                {
                    PlayerPrefsManager.instance.SetString(prefKey, progress);
                }
            }
        }

        /// <summary>
        /// The first purchaseProgress entries of purchaseStages are bought already.
        /// </summary>
        public bool IsPurchaseStage(int index)
        {
            int order = System.Array.IndexOf(purchaseStages, index);
            return order >= purchaseProgress;
        }

        public void UpdatePurchaseProgress()
        {
            purchaseProgress++;

            if (PlayerPrefsManager.instance != null)
            {
                PlayerPrefsManager.instance.SetInt(prefKey + "_PURCHASE", purchaseProgress);
            }
        }
    }
}
