/*
 * Drives the stage-cleared page. Initialize must run first: it resets the one-shot collect flag,
 * shows the stage award and a rewarded-video button, and offers the current quiz's answer
 * description with its price. CollectAward then animates the award text counting down to zero, and
 * ShowDescription charges the description price through the currency manager before playing the
 * reveal animation. HideDescription only plays a sound and the hide animation. The animator comes
 * from the Page base, so its Awake must have run.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Currency;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class WinningManager : Page
    {
        public GameObject award;
        public GameObject rewardedVideoButton;
        public GameObject descriptionButton;

        public Text awardAmoutText;
        public Text descriptionText;
        public Text descriptionPriceText;

        public float collectInterval = 0.05f;

        public ParticleSystem particle;

        public AudioClip winningClip;

        /// <summary>
        /// Guards CollectAward so the countdown starts at most once per Initialize; Initialize
        /// clears it again.
        /// </summary>
        protected bool collected;

        protected const string SHOW_DESCRIPTION_ANIM = "ShowDescription";
        protected const string HIDE_DESCRIPTION_ANIM = "HideDescription";

        public virtual void Initialize()
        {
            gameObject.SetActive(true);
            collected = false;

            // A zero or negative award hides both the award display and the rewarded-video button.
            if (StageManager.instance.gameManager.gameData.stageAward > 0)
            {
                int amount = StageManager.instance.gameManager.gameData.stageAward;

                award.SetActive(true);
                awardAmoutText.text = "+" + amount;

                // The button appears only when a bridge exists and reports a rewarded video ready
                // at the moment this page is initialized; it is not rechecked later.
                rewardedVideoButton.SetActive(BridgeManager.instance != null && BridgeManager.instance.IsRewardedVideoAdReady(null));
            }
            else
            {
                award.SetActive(false);
                rewardedVideoButton.SetActive(false);
            }

            // Indexes the quiz list by the current stage number, so the stage must be a valid
            // index into quizs or this throws.
            TeltaNix.Quiz.Quiz quiz = CategoryLibrary.instance.quizSet.quizs[StageManager.instance.gameManager.stage];

            // A null or empty description hides the button, so there is nothing to buy.
            if(quiz.answer_description != null && !quiz.answer_description.Equals(string.Empty))
            {
                descriptionButton.SetActive(true);
                descriptionText.text = quiz.answer_description;
                descriptionPriceText.text = CategoryLibrary.instance.current.descriptionPrice.ToString();
            }
            else
            {
                descriptionButton.SetActive(false);
            }
        }

        public void ParticleBurst()
        {
            if (particle != null)
                particle.Play();

            if(AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(winningClip, 1f);
            }
        }

        public void CollectAward(int amount)
        {
            // Repeated taps after the first are ignored until the page is initialized again.
            if (collected)
                return;

            collected = true;
            StartCoroutine(Collect(amount));
        }

        /// <summary>
        /// Counts the displayed amount down in ten equal steps. For example, 50 gives a step of 5
        /// and shows +50, +45, and so on down to +5, then +0. An amount of zero or less skips the
        /// loop and shows +0 at once.
        /// </summary>
        IEnumerator Collect(int amount)
        {
            float displayAmount = amount;
            float step = displayAmount / 10;

            // The text is enlarged during the countdown and restored to normal scale afterwards.
            awardAmoutText.transform.localScale = Vector3.one * 1.5f;

            while (displayAmount > 0)
            {
                awardAmoutText.text = "+" + ((int)displayAmount);
                displayAmount -= step;
                // Realtime waits keep the countdown running even when the time scale is zero.
                yield return new WaitForSecondsRealtime(collectInterval);
            }

            awardAmoutText.transform.localScale = Vector3.one;

            // Forced to +0 because the loop's last displayed value is one step above zero.
            awardAmoutText.text = "+0";

            yield return new WaitForEndOfFrame();
        }

        public virtual void ShowDescription()
        {
            // Consume returning false aborts with a sound and no animation. If either manager is
            // absent, no charge is attempted and the description is shown.
            if(CurrencyManager.instance != null && CategoryLibrary.instance != null && !CurrencyManager.instance.Consume(CategoryLibrary.instance.current.descriptionPrice, true))
            {
                if (AudioPlayer.instance != null)
                {
                    AudioPlayer.instance.PlaySFX(1f);
                }
                return;
            }

            if (pageAnimator != null)
                pageAnimator.SetTrigger(SHOW_DESCRIPTION_ANIM);
        }

        public void HideDescription()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            if (pageAnimator != null)
                pageAnimator.SetTrigger(HIDE_DESCRIPTION_ANIM);
        }
    }
}
