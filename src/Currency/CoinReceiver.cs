/*
 * Destroys anything that collides with the receiver, plays the coin sound and releases the counter
 * roll waiting in CurrencyManager.RollCurrency.
 */
using UnityEngine;
using TeltaNix.Audio;
using TeltaNix.Utils;

namespace TeltaNix.Currency {
  public class CoinReceiver : MonoBehaviour {
    public AudioClip coinReceived;

    void OnCollisionEnter2D(Collision2D other) {
      Destroy(other.gameObject);
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX(coinReceived, 1f);
      }
      if(CurrencyManager.instance != null) {
        CurrencyManager.instance.StartRolling();
      }
    }
  }
}
