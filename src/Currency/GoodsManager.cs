/*
 * Handles one shop item. On enable it shows the store's price for productId, and a click starts a
 * purchase with itself as the callback. A successful response for the same product credits amount
 * coins and rolls the counter without the coin animation.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Utils;

namespace TeltaNix.Currency {
  public class GoodsManager : MonoBehaviour, IAPResponse {
    public Text priceText;
    public string productId;
    public int amount;

    void OnEnable() {
      if(priceText != null && productId != null) {
        if(StoreManager.instance != null) {
          IAPProduct product = StoreManager.instance.GetProduct(productId);
          if(product != null) {
            priceText.text = product.price;
          }
        }
      }
    }

    public void OnPurchased() {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX();
      }
      if(StoreManager.instance != null) {
        StoreManager.instance.Buy(productId, this);
      }
    }

    public void OnIAPResponse(string product, bool flag) {
      // Responses for other products or failed purchases are ignored.
      if(flag && productId.Equals(product)) {
        if(CurrencyManager.instance != null) {
          CurrencyManager.instance.Earn(amount, false);
        }
      }
    }
  }
}
