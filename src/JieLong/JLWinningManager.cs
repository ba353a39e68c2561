/*
 * Runs the win screen after a jielong stage. Initialize shows the award row when the stage paid
 * coins, offers the rewarded video only when the bridge reports an ad ready, and starts
 * LoadDescription. That coroutine looks up the idiom just solved, reads its JSON from
 * StreamingAssets, and builds the same labelled sections as the notebook view. It then reveals the
 * description button with its price. ShowDescription charges that price through CurrencyManager
 * before triggering the page animation.
 */
using System.Collections;
using System.IO;
using TeltaNix.Audio;
using TeltaNix.Currency;
using TeltaNix.Utils;
using TeltaNix.Bridge;
using TeltaNix.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.JieLong {
public class JLWinningManager : WinningManager {
    public Text descriptionTitle;

    public override void Initialize() {
        gameObject.SetActive(true);

        // collected is cleared each time the screen opens.
        collected = false;

        if(StageManager.instance.gameManager.gameData.stageAward > 0) {
            int stageAward = StageManager.instance.gameManager.gameData.stageAward;
            award.SetActive(true);
            awardAmoutText.text = "+" + stageAward;
            // A missing BridgeManager counts as no ad being ready.
            rewardedVideoButton.SetActive(BridgeManager.instance != null && BridgeManager.instance.IsRewardedVideoAdReady());
        } else {
            award.SetActive(false);
            rewardedVideoButton.SetActive(false);
        }

        StartCoroutine(LoadDescription());
    }

    private IEnumerator LoadDescription() {
        if(JLCategoryLibrary.instance == null) {
            Debug.Log("[JLWinningManager.LoadDescription] JLCategoryLibrary.instance is null.");
            // yield break ends the coroutine here, leaving the description button as it was.
            yield break;
        }
        int stage = StageManager.instance.gameManager.stage;
        // playedStage picks the chain and gameManager.stage picks the idiom within it. For
        // example, playedStage 3 and stage 1 give the second id of the fourth chain.
        int quizId = JLCategoryLibrary.instance.jielongSet.quizs[JLCategoryLibrary.instance.playedStage].ids[stage];
        string filePath = Path.Combine(Application.streamingAssetsPath, "chengyu" + Path.DirectorySeparatorChar + quizId / 100 + Path.DirectorySeparatorChar + quizId + ".json");
        if(!File.Exists(filePath)) {
            Debug.Log("[JLWinningManager.LoadDescription] Can not find ChengYu file " + filePath);
            yield return null;
        }

        string fileData = string.Empty;
        // URL-style paths are fetched through WWW and awaited; plain paths are read with File.
        if(filePath.Contains("://")) {
            WWW www = new WWW(filePath);
            yield return www;
            fileData = www.text;
        } else if(File.Exists(filePath)){
            fileData = File.ReadAllText(filePath);
        } else {
            Debug.LogError("Cannot find file [" + filePath + "]");
        }

        if (fileData != null && !fileData.Equals(string.Empty)) {
            ChengYu chengyu = JsonUtility.FromJson<ChengYu>(fileData);

            descriptionTitle.text = chengyu.title;

            string descriptionString = string.Empty;
            if (!chengyu.explain.Equals(string.Empty))
            {
                descriptionString += "【解释】\n" + chengyu.explain + "\n\n";
            }

            if (!chengyu.source.Equals(string.Empty) || !chengyu.sourceAlt.Equals(string.Empty))
            {
                // The longer variant is used and ties go to sourceAlt; the example section below
                // follows the same rule.
                string sourceString = (chengyu.source.Length > chengyu.sourceAlt.Length) ? chengyu.source : chengyu.sourceAlt; 
                descriptionString += "【出处】\n" + sourceString + "\n\n";
            }

            if (!chengyu.sample.Equals(string.Empty) || !chengyu.sampleAlt.Equals(string.Empty))
            {
                string sampleString = (chengyu.sample.Length > chengyu.sampleAlt.Length) ? chengyu.sample : chengyu.sampleAlt;
                descriptionString += "【示例】\n" + sampleString + "\n\n";
            }

            if (!chengyu.synonym.Equals(string.Empty))
            {
                descriptionString += "【同义词】\n" + chengyu.synonym + "\n\n";
            }
            if (!chengyu.antonym.Equals(string.Empty))
            {
                descriptionString += "【反义词】\n" + chengyu.antonym + "\n\n";
            }
            
            descriptionText.text = descriptionString;
            
            descriptionText.transform.localPosition = Vector3.zero;

            // The button appears only after a description was built, with the category's
            // descriptionPrice as its price label.
            descriptionButton.SetActive(true);
            descriptionPriceText.text = JLCategoryLibrary.instance.current.descriptionPrice.ToString();
        }

        yield return null;
    }

    public virtual void ShowDescription() {
        if(CurrencyManager.instance != null && JLCategoryLibrary.instance != null) {
            // When Consume returns false the charge did not go through, so a sound plays and the
            // animation is skipped. When either manager is missing, no charge is made and the
            // description is still shown.
            if(!CurrencyManager.instance.Consume(JLCategoryLibrary.instance.current.descriptionPrice, true)) {
                if(AudioPlayer.instance != null) {
                    AudioPlayer.instance.PlaySFX(1.0f);
                }
                return;
            }
        }
        if(pageAnimator) {
            pageAnimator.SetTrigger(SHOW_DESCRIPTION_ANIM);
        }
    }

    /// <summary>
    /// This overload shows only the explanation field and leaves the title and price untouched.
    /// </summary>
    public IEnumerator LoadDescription(ChengYu chengyu) {
        descriptionText.text = chengyu.explain;
        descriptionButton.SetActive(true);

        yield return null;
    }

}
}
