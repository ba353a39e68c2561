/*
 * Loads one stage button's label and state from the first idiom of its chain in the jielong set.
 * Initialize only starts LoadStageButton. That coroutine waits for JLCategoryLibrary to be ready
 * and reads the idiom's JSON from StreamingAssets. It then shows the title in full for a finished
 * stage, or only the first character followed by question marks otherwise, and sets the done,
 * doing, lock and purchase flags from the button type. OnClicked plays a sound and asks
 * JieLongManager to start the stage with this button's index.
 */
using TeltaNix.Utils;
using TeltaNix.Bridge;
using TeltaNix.Manager;
using TeltaNix.Audio;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.JieLong {
public class JLStageButton : ListButton {
    public Text progressText;

    protected virtual void Awake() {
        button = GetComponentInChildren<Button>();
    }

    protected override void Initialize(Category category, int index, ButtonType type, bool purchase = false) {
        StartCoroutine(LoadStageButton(category, index, type, purchase));
    }

    private IEnumerator LoadStageButton(Category category, int index, ButtonType type, bool purchase) {
        // Wait for category library ready
        while(!JLCategoryLibrary.instance.isReady || JLCategoryLibrary.instance.jielongSet == null) {
            yield return null;
        }

        // index selects a chain in jielongSet.quizs, and ids[0] is the idiom used for the label.
        // The folder is id / 100, so id 507 gives chengyu/5/507.json.
        int quizId = JLCategoryLibrary.instance.jielongSet.quizs[index].ids[0];
        string filePath = Path.Combine(Application.streamingAssetsPath, "chengyu" + Path.DirectorySeparatorChar + quizId / 100 + Path.DirectorySeparatorChar + quizId + ".json");
        string fileData = string.Empty;
        // URL-style paths are read through WWW; other paths are read through File.
        if(filePath.Contains("://")) {
            WWW www = new WWW(filePath);
            yield return www;
            fileData = www.text;
        } else if(File.Exists(filePath)){
            fileData = File.ReadAllText(filePath);
        } else {
            Debug.Log("[JLStageButton.LoadStageButton] Can not find ChengYu file " + filePath);
            yield return null;
        }

        ChengYu chengyu = null;
        if (fileData != null && !fileData.Equals(string.Empty)) {
            chengyu = JsonUtility.FromJson<ChengYu>(fileData);
        }
        if(chengyu == null) {
            Debug.Log("[JLStageButton.LoadStageButton] ChengYu format error. " + fileData);
            yield return null;
        }

        // Stages that are not done hide all but the first character; a four-character title shows
        // its first character plus three full-width question marks.
        if(text != null && chengyu != null) {
            if(type == ButtonType.Done) {
                text.text = chengyu.title;
            } else {
                text.text = chengyu.title.Substring(0, 1) + "？？？";
            }
        }

        // category must be a JLCategory or the cast throws. doneProgress counts the finished
        // idioms in this chain and is compared with the chain length below.
        int doneProgress = ((JLCategory)category).GetSubProgress(index);
        progressText.text = doneProgress + "/" + JLCategoryLibrary.instance.jielongSet.quizs[index].ids.Length;

        switch(type) {
        case ButtonType.Done:
            // Done shows the done flag only when every idiom in the chain is finished. The
            // progress text is hidden in each of the three cases.
            if(doneProgress == JLCategoryLibrary.instance.jielongSet.quizs[index].ids.Length) {
                doneFlag.SetActive(true);
                progressText.gameObject.SetActive(false);
            } else {
                doneFlag.SetActive(false);
                progressText.gameObject.SetActive(false);
            }
            doingFlag.SetActive(false);
            lockFlag.SetActive(false);
            purchaseFlag.SetActive(false);
            break;
        case ButtonType.Doing:
            doneFlag.SetActive(false);
            progressText.gameObject.SetActive(false);
            doingFlag.SetActive(true);
            lockFlag.SetActive(false);
            // For a stage in progress, the purchase flag simply follows the purchase argument.
            purchaseFlag.SetActive(purchase);
            break;
        case ButtonType.Lock:
            doneFlag.SetActive(false);
            progressText.gameObject.SetActive(false);
            doingFlag.SetActive(false);
            // A locked stage shows either the purchase flag or the lock, never both, and its
            // button stops responding to clicks.
            if(purchase) {
                purchaseFlag.SetActive(true);
                lockFlag.SetActive(false);
            } else {
                purchaseFlag.SetActive(false);
                lockFlag.SetActive(true);
            }
            
            if(button != null) {
                button.interactable = false;
            }
            break;
        }
    }

    public override void OnClicked() {
        if(AudioPlayer.instance != null) {
            AudioPlayer.instance.PlaySFX(1.0f);
        }
        if(JieLongManager.instance != null) {
            JieLongManager.instance.StartStage(index);
        }
    }
}
}
