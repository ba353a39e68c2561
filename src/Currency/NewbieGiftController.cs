/*
 * Drives the newbie gift panel. Enabling it shows the claim panel with the tutorials hidden. An
 * entered code is checked against CurrencyManager's gift code and can be claimed once.
 * Language-specific tutorials explain how to get a code, the Chinese one in two steps. Results
 * appear as localized windows keyed by the constants below. The claimed state lives in
 * CurrencyManager, so this panel only reads it and asks it to record a claim.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.Utils;
using TeltaNix.Window;

namespace TeltaNix.Currency {
  public class NewbieGiftController : MonoBehaviour {
    [Header("Newbie Gift")]
    public GameObject claimPanel;
    public InputField giftCodeInputField;

    public GameObject tutorialPanelCn;
    public GameObject tutorialPanelEn;
    public GameObject tutorialCnStep1;
    public GameObject tutorialCnStep2;

    /// <summary>
    /// Localization keys for the result messages.
    /// </summary>
    private const string GIFT_CLAIM_SUCCEED = "GIFT_CLAIM_SUCCEED";
    private const string GIFT_HAS_BEEN_CLAIMED = "GIFT_HAS_BEEN_CLAIMED";
    private const string GIFT_CODE_ERROR = "GIFT_CODE_ERROR";

    void OnEnable() {
      if(claimPanel != null) {
        claimPanel.SetActive(true);
      }

      if(tutorialPanelCn != null) {
        tutorialPanelCn.SetActive(false);
      }

      if(tutorialPanelEn != null) {
        tutorialPanelEn.SetActive(false);
      }

      // Reopening the panel after a claim shows the already-claimed message straight away, over
      // the claim panel.
      if(CurrencyManager.instance != null && CurrencyManager.instance.newbieGiftClaimed) {
        PromptWindow(GIFT_HAS_BEEN_CLAIMED);
      }
    }

    private void PromptWindow(string key) {
      if(WindowManager.instance != null) {
        // The key is looked up in LocalizationManager, and the text is shown as a window.
        WindowManager.instance.Initialize(LocalizationManager.instance.GetLocalizedValue(key));
      }
    }

    public void OnCloseNewbieGift() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX(0.7f);
      }
      if(claimPanel != null) {
        claimPanel.SetActive(false);
      }
      if(CurrencyManager.instance != null) {
        // CurrencyManager then deactivates this whole object.
        CurrencyManager.instance.CloseNewbieGift();
      }
    }

    public void OnClaimButtonClicked() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      // Nothing happens without the input field or CurrencyManager.
      if(giftCodeInputField != null && CurrencyManager.instance != null) {
        if(CurrencyManager.instance.newbieGiftClaimed) {
          PromptWindow(GIFT_HAS_BEEN_CLAIMED);
          return;
        }
        // Only the input is upper-cased, so the stored code matches only if it is written in
        // capitals; typing "abc12" matches "ABC12".
        if(giftCodeInputField.text.ToUpper().Equals(CurrencyManager.instance.newbieGiftCode)) {
          // The claim is recorded and credited before the panel closes, and then the success
          // message shows.
          CurrencyManager.instance.SetNewbieGiftClaimed();
          CurrencyManager.instance.CloseNewbieGift();
          PromptWindow(GIFT_CLAIM_SUCCEED);
        } else {
          PromptWindow(GIFT_CODE_ERROR);
        }
      }
    }

    public void OnGetCode() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      // The Chinese tutorial opens at step 1; any other language, or no localization manager, gets
      // the English panel.
      if(LocalizationManager.instance != null && LocalizationManager.instance.isChinese) {
        if(tutorialPanelCn != null) {
          tutorialPanelCn.SetActive(true);
        }
        if(tutorialCnStep1 != null) {
          tutorialCnStep1.SetActive(true);
        }
        if(tutorialCnStep2 != null) {
          tutorialCnStep2.SetActive(false);
        }
      } else {
        if(tutorialPanelEn != null) {
          tutorialPanelEn.SetActive(true);
        }
      }
    }

    public void OnCloseTutorial() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX(0.7f);
      }
      // Closes whichever tutorial is open and leaves the claim panel showing.
      if(tutorialPanelCn != null) {
        tutorialPanelCn.SetActive(false);
      }
      if(tutorialPanelEn != null) {
        tutorialPanelEn.SetActive(false);
      }
    }

    /// <summary>
    /// The step buttons toggle between the two Chinese pages.
    /// </summary>
    public void OnTutorialCnNextStep() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      if(tutorialCnStep1 != null) {
        tutorialCnStep1.SetActive(false);
      }
      if(tutorialCnStep2 != null) {
        tutorialCnStep2.SetActive(true);
      }
    }

    public void OnTutorialCnPrevStep() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      if(tutorialCnStep1 != null) {
        tutorialCnStep1.SetActive(true);
      }
      if(tutorialCnStep2 != null) {
        tutorialCnStep2.SetActive(false);
      }
    }

    public void OnGotoFacebookPage() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      if(GameServicesManager.instance != null && CurrencyManager.instance != null) {
        // The link comes from CurrencyManager's inspector field.
        GameServicesManager.instance.OpenURL(CurrencyManager.instance.newbieGiftFacebookUrl);
      }
    }
  }
}
