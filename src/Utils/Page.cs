/*
 * Base class for full-screen pages. On enable it shows or hides the banner ad and the currency bar
 * according to its two flags, and on disable it always hides both. Because of that, when one page
 * is enabled before the previous page is disabled, the later OnDisable hides what the new page
 * just showed. Subclasses that override Awake must call the base version, or pageAnimator stays
 * null and every animation trigger is silently skipped.
 */
using UnityEngine;
using TeltaNix.Bridge;
using TeltaNix.Currency;

namespace TeltaNix.Utils
{
    public class Page : MonoBehaviour
    {
        public bool displayBanner = true;
        public bool displayCurrencyBar = true;

        public bool leavingAnimate;

        protected Animator pageAnimator;

        const string TRIGGER_LEAVE = "Leave";

        protected virtual void Awake()
        {
            pageAnimator = GetComponent<Animator>();
        }

        protected virtual void OnEnable()
        {
            if(BridgeManager.instance != null)
            {
                if(displayBanner)
                {
                    BridgeManager.instance.ShowBannerAd(null);
                }
                else
                {
                    BridgeManager.instance.HideBannerAd(null);
                }
            }

            if(CurrencyManager.instance != null)
            {
                if(displayCurrencyBar)
                {
                    CurrencyManager.instance.ShowCurrencyBar();
                }
                else
                {
                    CurrencyManager.instance.CloseCurrencyBar();
                }
            }
        }

        protected virtual void OnDisable()
        {
            if(BridgeManager.instance != null)
            {
                BridgeManager.instance.HideBannerAd(null);
            }

            if(CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseCurrencyBar();
            }
        }

        /// <summary>
        /// Fires the Leave trigger only when leavingAnimate is set; otherwise the call does
        /// nothing.
        /// </summary>
        public virtual void Leave()
        {
            if (leavingAnimate && pageAnimator != null)
                pageAnimator.SetTrigger(TRIGGER_LEAVE);
        }
    }
}
