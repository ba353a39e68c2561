/*
 * Chooses Chinese or English from the system language in Awake and starts a coroutine that reads
 * the matching JSON file under StreamingAssets. A path that is a URL is fetched with WWW; any
 * other path is read from disk. The parsed key/value items fill the dictionary that
 * GetLocalizedValue reads, and isReady turns true once loading ends. Callers should wait on
 * IsReady, since lookups made before then find an empty table. Fonts and sizes come from inspector
 * fields, chosen by text type, language and FontSize index.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    /// <summary>
    /// The shape JsonUtility expects: a top-level object whose "items" array holds key/value
    /// objects, e.g. {"items":[{"key":"SERVICE_UNAVAILABLE","value":"..."}]}.
    /// </summary>
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }

    /// <summary>
    /// Loads the string table for the system language, Chinese or else English, from
    /// StreamingAssets, then reports ready.
    /// </summary>
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        public string fileEn = "localization_en.json";
        public string fileCn = "localization_cn.json";

        public Font titleFontEn;
        public Font contentFontEn;
        public Font titleFontCn;
        public Font contentFontCn;

        /// <summary>
        /// Indexed by LocalizedFont.FontSize.
        /// </summary>
        public int[] fontSizes = { 60, 44, 28, 36, 48, 80 };

        /// <summary>
        /// Set only at the end of LoadLocalizedText; until then the dictionary is empty and every
        /// lookup returns its key.
        /// </summary>
        public bool isReady { get; private set; }
        public bool isChinese { get; private set; }

        private Dictionary<string, string> localizedText = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();

            SystemLanguage language = Application.systemLanguage;
            // Both simplified and traditional Chinese share the one Chinese file and fonts; every
            // other language uses English.
            isChinese = language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;

            StartCoroutine(LoadLocalizedText(isChinese ? fileCn : fileEn));
        }

        private IEnumerator LoadLocalizedText(string fileName)
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
            string fileData = string.Empty;

            // A path containing "://" cannot be read with File, so it is downloaded with WWW, and
            // the coroutine resumes only once the download is done.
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

            LocalizationData data = JsonUtility.FromJson<LocalizationData>(fileData);
            if (data != null && data.items != null)
            {
                foreach (LocalizationItem item in data.items)
                {
                    // The indexer assigns rather than adds, so a key repeated in the file keeps
                    // its last value instead of throwing.
                    localizedText[item.key] = item.value;
                }
            }

            // Reached whether or not anything loaded, so ready means the load attempt finished,
            // not that strings exist.
            isReady = true;
        }

        public bool IsReady()
        {
            return isReady;
        }

        public bool IsChinese()
        {
            return isChinese;
        }

        /// <summary>
        /// A key missing from the table comes back as it is; a null key gives an empty string.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            if (key == null)
            {
                return string.Empty;
            }

            string value;
            return localizedText.TryGetValue(key, out value) ? value : key;
        }

        /// <summary>
        /// RELATED follows the system language; EN and CN force one.
        /// </summary>
        public Font GetLocalizedFont(LocalizedFont.TextType textType, LocalizedFont.LocalizedFontType fontType)
        {
            // Any fontType other than CN or RELATED yields the English fonts, as does RELATED on a
            // non-Chinese system.
            bool chinese = fontType == LocalizedFont.LocalizedFontType.CN || (fontType == LocalizedFont.LocalizedFontType.RELATED && isChinese);

            if (textType == LocalizedFont.TextType.TITLE)
            {
                return chinese ? titleFontCn : titleFontEn;
            }

            return chinese ? contentFontCn : contentFontEn;
        }

        public int GetFontSize(LocalizedFont.FontSize fontSize)
        {
            // The enum is cast to its int value; with the default array, value 2 gives 28, and
            // every value must be less than fontSizes.Length.
            return fontSizes[(int)fontSize];
        }
    }
}
