/*
 * Every frame, mirrors CurrencyManager's free-coin state into the bar. The bar is hidden when no
 * coin is collectable, shows a countdown while the timer is positive and shows the collect object
 * once it reaches zero. Clicking the bar opens the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Currency {
  public class CurrencyBarController : MonoBehaviour {
    public GameObject freeCoinObject;
    public GameObject nextFreeObject;
    public Text freeCoinCollectTimer;

    void Update() {
      UpdateFreeCoinDisplay();
    }

    private void UpdateFreeCoinDisplay() {
      if(CurrencyManager.instance != null) {
        if(CurrencyManager.instance.freeCoinCollectable) {
          // This branch is reached only after a rewarded video was reported ready and the collect
          // cycle has run out.
          if(CurrencyManager.instance.freeCoinCollectTimer <= 0f) {
            freeCoinObject.SetActive(true);
            nextFreeObject.SetActive(false);
          } else {
            freeCoinObject.SetActive(false);
            nextFreeObject.SetActive(true);
            // The cast applies before the division: 125.7 becomes 125, giving 2 minutes and 5
            // seconds, shown as " 2: 05".
            int minutes = (int)CurrencyManager.instance.freeCoinCollectTimer / 60;
            int seconds = (int)CurrencyManager.instance.freeCoinCollectTimer % 60;
            freeCoinCollectTimer.text = string.Format(" {0:D1}: {1:D2}", minutes, seconds);
          }
        } else {
          freeCoinObject.SetActive(false);
          nextFreeObject.SetActive(false);
        }
      }
    }

    public void OnClicked() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      if(CurrencyManager.instance != null) {
        CurrencyManager.instance.ShowShop();
      }
    }
  }
}
