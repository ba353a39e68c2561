/*
 * Drives the app's screen flow. The main panel leads to the category screen, then to the slider
 * list, then to a stage, and each step can lead back. Start hides the secondary panels and waits
 * for localization. It then shows the main panel and initializes the bridge, store and game
 * services managers, skipping any manager that is absent. The public On* handlers play a sound
 * effect and hand off to the optional managers. The navigation methods toggle the active state of
 * the panel objects, so each step assumes the screen before it is the one showing.
 */
using System.Collections;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.DiffuseX;
using TeltaNix.Localization;
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Manager {

    /// <summary>
    /// FlowManager component.
    /// The logic of app is here.
    /// </summary>
    public class FlowManager : Singleton<FlowManager> {

        public GameObject mainPanel;
        public GameObject settingPanel;

        public CategoryManager categoryManager;
        public SliderManager sliderManager;
        public StageManager stageManager;

        private int displayCounter;

        /// <summary>
        /// Must match a trigger parameter on the main panel's Animator.
        /// </summary>
        private const string LEAVE_TRIGGER = "Leave";

        private IEnumerator Start () {
            // The panels are hidden before the wait so they never show while localization loads.
            this.settingPanel.SetActive(false);
            this.categoryManager.gameObject.SetActive(false);
            this.sliderManager.gameObject.SetActive(false);
            this.stageManager.gameObject.SetActive(false);

            // Polls once per frame; nothing below runs until localization is ready.
            while(!LocalizationManager.instance.IsReady()) {
                yield return null;
            }
            this.ShowMain();

            // initialize connection between native and unity
            if(BridgeManager.instance != null) {
                BridgeManager.instance.Initialize();
            }
            // initialize store
            if(StoreManager.instance != null) {
                StoreManager.instance.Initialize();
            }
            // initialize game services
            if(GameServicesManager.instance != null) {
                GameServicesManager.instance.Initialize();
            }
        }

        /// <summary>
        /// Runs the exit-then-category sequence as a coroutine, so the handler returns at once.
        /// </summary>
        public virtual void OnStartGame() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            StartCoroutine(LeaveMainAndShowCategory());
        }

        /// <summary>
        /// Empty virtual hook for subclasses to override; the same holds for OnLeaveTutorial.
        /// </summary>
        public virtual void OnShowTutorial() {

        }

        public virtual void OnLeaveTutorial() {

        }

        public virtual void OnShowSetting() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            this.settingPanel.SetActive(true);
        }

        public virtual void OnLeaveSetting() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(0.7f);
            }
            this.settingPanel.SetActive(false);
        }

        public virtual void OnShowMoreGame() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            if(DiffuseManager.instance != null) {
                DiffuseManager.instance.ShowMoreGame();
            }
        }

        /// <summary>
        /// For the leaderboard button, this calls CurrencyManager.ShowSignin.
        /// </summary>
        public virtual void OnShowLeaderboard() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            if(CurrencyManager.instance != null) {
                CurrencyManager.instance.ShowSignin();
            }
        }

        public virtual void OnShowLikeUs() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            if(DiffuseManager.instance != null) {
                DiffuseManager.instance.ShowLikeUs(false);
            }
        }

        public virtual void OnShowAboutUs() {
            if(AudioPlayer.instance != null) {
                AudioPlayer.instance.PlaySFX(1);
            }
            if(DiffuseManager.instance != null) {
                DiffuseManager.instance.ShowAboutUs();
            }
        }

        /// <summary>
        /// The main panel is deactivated by LeaveMain only when it has an Animator; ShowMain
        /// reactivates it either way.
        /// </summary>
        public void LeaveCategory() {
            this.categoryManager.gameObject.SetActive(false);
            this.ShowMain();
        }

        /// <summary>
        /// Hides the category screen; unlike StartStage, this method does not activate the slider
        /// object itself.
        /// </summary>
        public void ShowList() {
            this.categoryManager.gameObject.SetActive(false);
            this.sliderManager.FillContent();
        }

        public void LeaveList() {
            this.sliderManager.gameObject.SetActive(false);
            this.categoryManager.gameObject.SetActive(true);
        }

        /// <summary>
        /// The stage object is activated before StartStage is called, so it is active when the
        /// stage begins.
        /// </summary>
        public void StartStage(int index) {
            this.sliderManager.gameObject.SetActive(false);
            this.stageManager.gameObject.SetActive(true);
            this.stageManager.StartStage(index);
        }

        public void LeaveStage(bool userAct) {
            this.stageManager.gameObject.SetActive(false);
            this.sliderManager.FillContent();

            // The level-map interstitial is shown only when userAct is true; otherwise the list is
            // simply refilled.
            if(userAct && DiffuseManager.instance != null) {
                DiffuseManager.instance.Diffuse((int)DiffuseManager.DiffusePosition.INTERSTITIAL_LEVELMAP);
            }
        }

        /// <summary>
        /// Also calls SyncDate each time the main panel is shown, including on return from the
        /// category screen.
        /// </summary>
        private void ShowMain() {
            this.mainPanel.SetActive(true);
            if(CurrencyManager.instance != null) {
                CurrencyManager.instance.SyncDate();
            }
        }

        /// <summary>
        /// Yielding on each nested coroutine makes the category screen appear only after LeaveMain
        /// has finished.
        /// </summary>
        private IEnumerator LeaveMainAndShowCategory() {
            yield return StartCoroutine(LeaveMain());
            yield return StartCoroutine(ShowCategory());
        }

        /// <summary>
        /// With no Animator, there is no wait and the main panel stays active.
        /// </summary>
        private IEnumerator LeaveMain() {
            Animator animator = this.mainPanel.GetComponent<Animator>();
            if(animator != null) {
                animator.SetTrigger(LEAVE_TRIGGER);
                // The fixed 0.6 s delay has to cover the Leave animation before the panel is
                // deactivated.
                yield return new WaitForSeconds(0.6f);
                this.mainPanel.SetActive(false);
            }
        }

        private IEnumerator ShowCategory() {
            if(CategoryLibrary.instance != null) {
                // The CategoryButton type is passed along to ShowCategory; with no
                // CategoryLibrary, nothing is shown.
                this.categoryManager.ShowCategory(CategoryLibrary.instance.categories, typeof(CategoryButton));
            }
            yield return null;
        }
    }

}
