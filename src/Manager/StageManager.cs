/*
 * Runs the lifecycle of a stage and the panels around it. StartStage launches StageCoroutine,
 * which prepares the game, may wait on the target panel, waits until gameManager reports game
 * over, and then shows the winning or losing panel. Buttons on those panels call OnNextStage,
 * OnDoubleReward or OnRetryStage. The shared playerResponsed flag lets only the first of these
 * through, and each one's coroutine pays the award, may show an ad, and restarts StageCoroutine.
 * OnEnable reads the ad threshold and frequency from localized values.
 */
using System.Collections;
using UnityEngine;

using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.DiffuseX;
using TeltaNix.Localization;
using TeltaNix.JieLong;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class StageManager : Singleton<StageManager>
    {
        public int startStage;
        /// <summary>
        /// The review prompt appears on the win that brings the count since the last enable to this
        /// value.
        /// </summary>
        public int requestReviewStage = 5;

        [Header("Target Panel")]
        public bool showTargetPanel;
        public GameObject targetPanel;

        [Header("Playing Panel")]
        public GameManager gameManager;

        [Header("Pause Panel")]
        public GameObject pausePanel;

        [Header("Winning Panel")]
        public WinningManager winningManager;

        [Header("Losing Panel")]
        public GameObject losingPanel;

        /// <summary>
        /// True except during StagePlaying, and while the pause panel is open.
        /// </summary>
        public bool paused { get; protected set; }
        /// <summary>
        /// Used both to wait for the target panel's confirmation and to accept only one end-panel
        /// button per result.
        /// </summary>
        protected bool playerResponsed;


        private int stage;
        private int stageCleared;
        /// <summary>
        /// Defaults that OnEnable replaces with localized values.
        /// </summary>
        private int minAdsStage = 3;
        private int adsRound = 5;

        private const string MIN_ADS_STAGE = "MIN_ADS_STAGE";
        private const string ADS_SEED = "ADS_SEED";

        protected virtual void Awake()
        {
            base.Awake();

            paused = true;
        }

        protected virtual void OnEnable()
        {
            stageCleared = 0;
            try
            {
                // Without a LocalizationManager the values become 0 and 1, so ads are allowed at
                // every stage and Random.Range(0, 1) always returns 0. If either string fails
                // int.Parse, both fields keep their previous values, because they are assigned
                // only after both parses succeed.
                int stage = 0;
                int seed = 1;
                if (LocalizationManager.instance != null)
                {
                    stage = int.Parse(LocalizationManager.instance.GetLocalizedValue(MIN_ADS_STAGE));
                    seed = int.Parse(LocalizationManager.instance.GetLocalizedValue(ADS_SEED));
                }

                minAdsStage = stage;
                adsRound = seed;
            }
            catch (System.FormatException)
            {

            }
        }

        protected virtual void OnDisable()
        {
            // hide currency bar
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseCurrencyBar();
            }
        }

        public virtual void StartStage(int stage)
        {
            // A nonzero startStage overrides the requested stage on every start.
            this.stage = startStage == 0 ? stage : startStage;
            StartCoroutine(StageCoroutine());
        }

        public virtual void OnStagePaused()
        {
            paused = true;
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            pausePanel.SetActive(true);
        }

        public virtual void OnStageResumed()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            pausePanel.SetActive(false);
            paused = false;
        }

        public virtual void OnTargetConfirmed()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            targetPanel.SetActive(false);
            playerResponsed = true;
        }

        public virtual void OnOpenLeaderboard()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            if (GameServicesManager.instance != null)
            {
                GameServicesManager.instance.ShowLeaderboard(0);
            }
        }

        public virtual void OnShowMoreGame()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            if (DiffuseManager.instance != null)
            {
                DiffuseManager.instance.ShowMoreGame();
            }
        }

        public virtual void OnNextStage()
        {
            // Later presses are ignored until StageEnding clears the flag again.
            if (playerResponsed)
            {
                return;
            }

            playerResponsed = true;

            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            StartCoroutine(NextStageCoroutine());
        }

        public virtual void OnDoubleReward()
        {
            if (playerResponsed)
            {
                return;
            }

            playerResponsed = true;


            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            StartCoroutine(DoubleRewardCoroutine());
        }

        public virtual void OnRetryStage()
        {
            if (playerResponsed)
            {
                return;
            }

            playerResponsed = true;

            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1f);
            }

            StartCoroutine(RetryStageCoroutine());
        }

        public virtual void OnLeaveStage(bool userAct = true)
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            // Stops the stage loop and any award or ad waits running on this component.
            StopAllCoroutines();

            if (FlowManager.instance != null)
            {
                FlowManager.instance.LeaveStage(userAct);
            }

            if(JieLongManager.instance != null)
            {
                JieLongManager.instance.LeaveStage(userAct);
            }
        }

        protected virtual IEnumerator StageCoroutine()
        {
            yield return StartCoroutine(StageStarting());
            yield return StartCoroutine(StagePlaying());
            yield return StartCoroutine(StageEnding());
        }

        protected virtual IEnumerator StageStarting()
        {
            paused = true;

            // When preparation fails, the stage is left, and OnLeaveStage stops this component's
            // coroutines.
            if (!gameManager.PrepareGame(stage))
            {
                OnLeaveStage(false);
                yield return new WaitForEndOfFrame();
            }

            gameManager.gameObject.SetActive(false);

            pausePanel.SetActive(false);
            winningManager.gameObject.SetActive(false);
            losingPanel.SetActive(false);

            if (showTargetPanel)
            {
                playerResponsed = false;
                ShowTargetPanel();
                // OnTargetConfirmed sets the flag that ends this wait.
                while (!playerResponsed)
                {
                    yield return null;
                }
                gameManager.StartGame(stage);
            }
            else
            {
                targetPanel.SetActive(false);
                gameManager.StartGame(stage);
            }
        }

        protected virtual IEnumerator StagePlaying()
        {
            paused = false;
            // Polled once per frame until the game manager reports the game is over.
            while (!gameManager.gameOver)
            {
                yield return null;
            }
        }

        protected virtual IEnumerator StageEnding()
        {
            paused = true;
            // Cleared so that the first end-panel button press is accepted.
            playerResponsed = false;
            if (gameManager.gameWin)
            {
                ShowWinningPanel();

                // Pre-increment: with requestReviewStage 5, only the fifth win since enable shows
                // the prompt, 2 seconds after the winning panel.
                if (++stageCleared == requestReviewStage
                    && DiffuseManager.instance != null)
                {
                    yield return new WaitForSeconds(2f);
                    DiffuseManager.instance.ShowLikeUs(true);
                }
            }
            else // gameOver
            {
                ShowLosingPanel();
            }
        }

        protected virtual void ShowTargetPanel()
        {
            targetPanel.SetActive(true);
        }

        protected virtual void ShowWinningPanel()
        {
            winningManager.Initialize();
        }

        protected virtual void ShowLosingPanel()
        {
            losingPanel.SetActive(true);
        }

        protected IEnumerator NextStageCoroutine()
        {
            yield return StartCoroutine(EarnAward(gameManager.gameData.stageAward));
            gameManager.Leave();
            winningManager.Leave();
            yield return new WaitForSeconds(1f);

            // interstitial ads
            if((minAdsStage > 0 && stage >= minAdsStage)
                || minAdsStage <= 0)
            {
                if (Random.Range(0, adsRound) == 0
                    && BridgeManager.instance != null
                    && BridgeManager.instance.ShowInterstitialAd(null))
                {
                    // The wait happens only when the ad was actually shown.
                    while (!BridgeManager.instance.AdsDismissed())
                    {
                        yield return null;
                    }
                }
            }

            // The stage advances only after the award and any ad have finished.
            stage++;

            StartCoroutine(StageCoroutine());
        }

        protected IEnumerator DoubleRewardCoroutine()
        {
            // A fully watched video doubles the award. A skipped video, or one that could not be
            // shown, pays the normal award.
            if (BridgeManager.instance != null && BridgeManager.instance.ShowRewardedVideoAd(null))
            {
                while (!BridgeManager.instance.AdsDismissed())
                {
                    yield return null;
                }

                // double award
                if (BridgeManager.instance.VideoFinished())
                {
                    yield return StartCoroutine(EarnAward(gameManager.gameData.stageAward * 2));
                }
                else
                {
                    yield return StartCoroutine(EarnAward(gameManager.gameData.stageAward));
                }
            }
            else
            {
                yield return StartCoroutine(EarnAward(gameManager.gameData.stageAward));
            }

            gameManager.Leave();
            winningManager.Leave();
            yield return new WaitForSeconds(1f);
            stage++;

            StartCoroutine(StageCoroutine());
        }

        protected IEnumerator RetryStageCoroutine()
        {
            // Retrying is free when no ad can be shown. If the video is shown but not finished,
            // the losing panel comes back instead. The stage number is unchanged either way.
            if (BridgeManager.instance != null && BridgeManager.instance.ShowRewardedVideoAd(null))
            {
                while (!BridgeManager.instance.AdsDismissed())
                {
                    yield return null;
                }

                if (!BridgeManager.instance.VideoFinished())
                {
                    // The losing panel takes one response again.
                    playerResponsed = false;
                    ShowLosingPanel();
                    yield break;
                }
            }

            StartCoroutine(StageCoroutine());
        }

        private IEnumerator EarnAward(int amount)
        {
            // CollectAward is called even for 0. The currency bar animates only for a positive
            // amount, and the coroutine waits until its rolling stops.
            winningManager.CollectAward(amount);
            if (amount > 0 && CurrencyManager.instance != null)
            {
                CurrencyManager.instance.ShowCurrencyBar();
                CurrencyManager.instance.Earn(amount, true, 15);
                while (!CurrencyManager.instance.stopRolling)
                {
                    yield return null;
                }
            }
        }
    }
}
