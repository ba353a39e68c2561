/*
 * Owns the coin balance, which is saved under currencyPrefsKey on every change. displayCurrency is
 * rolled toward the balance in tenths by RollCurrency, sometimes after SpawnCoin's coins fly to
 * the receiver and CoinReceiver calls StartRolling. startRolling and stopRolling are the shared
 * state: stopRolling true means idle, and a roll coroutine waits until startRolling is set. The
 * class also polls rewarded-video readiness for the free-coin countdown, opens the shop, prompt,
 * newbie-gift and sign-in panels, and fetches the server date for sign-in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Http;
using TeltaNix.Localization;
using TeltaNix.Utils;
using TeltaNix.Window;

namespace TeltaNix.Currency {
  public class CurrencyManager : Singleton<CurrencyManager>, IWindowResponse, IWWWResponse {
    [Header("Currency Data")]
    public string currencyPrefsKey;
    /// <summary>
    /// The true amount, updated and saved as soon as an earn or spend is made; it can lead
    /// displayCurrency during a roll.
    /// </summary>
    public float balance { get; private set; }
    /// <summary>
    /// The value the counter shows, stepped toward balance by RollCurrency.
    /// </summary>
    public float displayCurrency { get; private set; }
    public int currencyInitial = 500;

    [Header("Currency Title")]
    public GameObject titleBar;
    public GameObject currencyIcon;
    public Text currencyText;

    [Header("Shop Panel")]
    public GameObject shopPanel;
    public CustomWindow promptWindow;

    [Header("Newbie Gift")]
    public NewbieGiftController newbieGiftController;
    public string newbieGiftFacebookUrl;
    public string newbieGiftCode;
    public int newbieGiftCoin;
    private const string NEWBIE_GIFT_CLAIM_KEY = "NEWBIE_GIFT_KEY";
    private const int NEWBIE_GIFT_CLAIMED = 1;
    private const int NEWBIE_GIFT_NOT_CLAIMED = 0;
    /// <summary>
    /// Loaded in Start from player prefs, where a stored 1 means claimed.
    /// </summary>
    public bool newbieGiftClaimed { get; private set; }

    [Header("Free Coin")]
    public int freeCoinAmount = 100;
    [HideInInspector]
    public bool freeCoinCollectable = false;
    /// <summary>
    /// Counts down in FixedUpdate. It starts at float.MaxValue, so it cannot reach zero before a
    /// collect cycle is assigned.
    /// </summary>
    public float freeCoinCollectTimer { get; private set; }
    public float freeCoinCollectCycle;
    public float freeCoinCheckCycle;
    private float freeCoinCheckTimer;

    [Header("Sign in")]
    public SigninPanelController signinPanel;
    public string serverDateUrlCn;
    public string serverDateUrlEn;
    private string today;

    [Header("Spawn Objects")]
    public GameObject coinPrefab;
    public GameObject spawnPoint;
    public GameObject receiver;
    public Camera offsetCamera;

    [Header("Audio Clips")]
    public AudioClip coinBurstClip;
    public AudioClip coinRollingClip;
    public AudioClip coinSpendClip;

    public float spawnInterval = 0.01f;
    public float rollingInterval = 0.02f;
    /// <summary>
    /// The amount added to displayCurrency on each tick: a tenth of the last earn or spend,
    /// negative for spends.
    /// </summary>
    private float step;

    public bool startRolling { get; private set; }
    public bool stopRolling { get; private set; }

    private float timeElapsed;

    void Start() {
      balance = PlayerPrefsManager.instance.GetFloat(currencyPrefsKey, currencyInitial);
      displayCurrency = balance;
      currencyText.text = balance.ToString();
      // Maps the UI icon's screen position into world space relative to the main camera, then
      // re-bases it on offsetCamera, so coins fly toward where the icon appears.
      receiver.transform.position = (Camera.main.ScreenToWorldPoint(currencyIcon.transform.position) - Camera.main.transform.position) + offsetCamera.transform.position;
      freeCoinCollectable = false;
      freeCoinCollectTimer = float.MaxValue;
      // The first readiness check happens one full cycle after start.
      freeCoinCheckTimer = freeCoinCheckCycle;

      startRolling = false;
      // Idle state: Earn and Consume start a roll only when stopRolling is true.
      stopRolling = true;

      if(PlayerPrefsManager.instance != null) {
        newbieGiftClaimed = PlayerPrefsManager.instance.GetInt(NEWBIE_GIFT_CLAIM_KEY, NEWBIE_GIFT_NOT_CLAIMED) == NEWBIE_GIFT_CLAIMED;
      } else {
        newbieGiftClaimed = false;
      }

      // All panels begin hidden.
      CloseCurrencyBar();
      CloseShop();
      CloseNewbieGift();
      CloseSignin();
      // Stays empty until SyncDate's response arrives.
      today = string.Empty;
    }

    void Update() {
      UpdateFreeCoinStatus();
    }

    private void UpdateFreeCoinStatus() {
      // Once a coin is collectable, no further polling happens.
      if(freeCoinCollectable) return;
      if(freeCoinCheckTimer <= 0f) {
        if(BridgeManager.instance != null) {
          // The timer is reset only when the bridge exists; otherwise it stays at or below zero
          // and the check repeats every frame.
          freeCoinCheckTimer = freeCoinCheckCycle;
          freeCoinCollectable = BridgeManager.instance.IsRewardedVideoAdReady();
          if(freeCoinCollectable) {
            freeCoinCollectTimer = freeCoinCollectCycle;
          }
        }
      }
    }

    void FixedUpdate() {
      // Both timers keep falling while a coin is collectable, so freeCoinCheckTimer is usually
      // already negative when polling resumes, giving an immediate check.
      freeCoinCollectTimer -= Time.fixedDeltaTime;
      freeCoinCheckTimer -= Time.fixedDeltaTime;
    }

    /// <summary>
    /// Saves the new balance at once. Example: with balance 500, Earn(100) sets step to 10, and the
    /// display starts at 500 and reaches 600 after ten ticks of rollingInterval.
    /// </summary>
    public void Earn(int amount, bool spawn = true, int count = 15) {
      // The display jumps to the pre-earn balance before rolling.
      displayCurrency = balance;
      step = (amount / 10f);
      balance += amount;
      PlayerPrefsManager.instance.SetFloat(currencyPrefsKey, balance);

      // While a roll is running, only balance, display and step change, and the running coroutine
      // carries on toward the new balance.
      if(!stopRolling) {
        return;
      }
      if(spawn) {
        // With coins, the roll waits until a coin hits the receiver and StartRolling is called.
        stopRolling = false;
        startRolling = false;
        StartCoroutine(SpawnCoin(count));
        StartCoroutine(RollCurrency());
      } else {
        stopRolling = false;
        startRolling = true;
        StartCoroutine(RollCurrency());
      }
    }

    public bool Consume(int amount, bool showPrompt = false) {
      // A spend the balance cannot cover changes nothing and returns false, optionally showing the
      // prompt.
      if(balance < amount) {
        if(showPrompt) ShowPrompt();
        return false;
      }

      displayCurrency = balance;
      // The cast keeps the division in floating point; spending 50 gives a step of -5.
      step = -(float)amount / 10f;
      balance -= amount; 
      PlayerPrefsManager.instance.SetFloat(currencyPrefsKey, balance);

      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX(coinSpendClip);
      }

      // Spending skips the coin animation and starts rolling at once when idle.
      if(stopRolling) {
        stopRolling = false;
        startRolling = true;
        StartCoroutine(RollCurrency());
      }

      return true;
    }

    IEnumerator SpawnCoin(int count) {
      if(AudioPlayer.instance != null) {
        AudioPlayer.instance.PlaySFX(coinBurstClip);
      }
      for(int i = 0; i < count; ++i) {
        // Parented to spawnPoint with worldPositionStays false, so the prefab's local placement is
        // taken relative to spawnPoint.
        GameObject coin = GameObject.Instantiate(coinPrefab, spawnPoint.transform, false);
        CoinManager coinManager = coin.GetComponent<CoinManager>();
        coinManager.Initialize(receiver.transform.position);
        // With the defaults, 15 coins are spread over about 0.15 s.
        yield return new WaitForSeconds(spawnInterval);
      }
    }

    /// <summary>
    /// Called by CoinReceiver when a coin arrives; releases the waiting RollCurrency.
    /// </summary>
    public void StartRolling() { startRolling = true; }

    IEnumerator RollCurrency() {
      // Checks once per frame until the coins or the caller release it.
      while(!startRolling) {
        yield return new WaitForEndOfFrame();
      }

      // The counter text is enlarged while it rolls and reset afterwards.
      currencyText.transform.localScale = Vector3.one * 1.5f;

      while(!stopRolling) {
        // The rolling sound plays only on rising ticks.
        if(step > 0 && AudioPlayer.instance != null) {
          AudioPlayer.instance.PlaySFX(coinRollingClip);
        }
        float currencyToDisplay = displayCurrency + step;
        // Overshoot is clamped: the tick that reaches or passes balance shows balance exactly and
        // returns both flags to idle.
        if((step > 0f && currencyToDisplay >= balance) ||
            (step < 0f && currencyToDisplay <= balance)) {
          currencyToDisplay = balance;
          stopRolling = true;
          startRolling = false;
        }
        displayCurrency = currencyToDisplay;
        // Fractional steps are truncated for display.
        currencyText.text = ((int)currencyToDisplay).ToString();
        yield return new WaitForSeconds(rollingInterval);
      }
      currencyText.transform.localScale = Vector3.one;
    }

    public void ShowCurrencyBar() {
      titleBar.SetActive(true);
    }

    public void CloseCurrencyBar() {
      titleBar.SetActive(false);
    }

    public void ShowPrompt() {
      if(WindowManager.instance != null) {
        // Uses window id 0; OnWindowResponse ignores the id and opens the shop on YES.
        WindowManager.instance.Initialize(0, this, promptWindow);
      }
    }

    public void OnWindowResponse(int windowId, ResponseCode response) {
      if(response == ResponseCode.YES) {
        ShowShop();
      }
    }

    public void ShowShop() {
      if(shopPanel != null) {
        shopPanel.SetActive(true);
      }
    }

    public void CloseShop() {
      if(shopPanel != null) {
        shopPanel.SetActive(false);
      }
    }

    public void ShowNewbieGift() {
      if(newbieGiftController != null) {
        newbieGiftController.gameObject.SetActive(true);
      }
    }

    public void CloseNewbieGift() {
      if(newbieGiftController != null) {
        newbieGiftController.gameObject.SetActive(false);
      }
    }

    public void SetNewbieGiftClaimed() {
      newbieGiftClaimed = true;
      // Credits the coins without the coin animation, so the counter rolls at once.
      Earn(newbieGiftCoin, false);
      if(PlayerPrefsManager.instance != null) {
        PlayerPrefsManager.instance.SetInt(NEWBIE_GIFT_CLAIM_KEY, NEWBIE_GIFT_CLAIMED);
      }
    }

    public void ShowSignin() {
      if(signinPanel != null) {
        // Passes the date from the last SyncDate response, or an empty string before one arrives.
        signinPanel.Initialize(today);
      }
    }

    public void CloseSignin() {
      if(signinPanel != null) {
        signinPanel.gameObject.SetActive(false);
      }
    }

    public void SyncDate() {
      if(WWWManager.instance != null) {
        // The response comes back to OnWWWResponse as text.
        WWWRequest request = new WWWRequest();
        request.response = this;
        request.contentType = WWWRequestContentType.Text;
        request.requestTime = 5;
        // Picks the server date source by language, using the English one when localization is
        // absent.
        if(LocalizationManager.instance != null && LocalizationManager.instance.isChinese) {
          request.url = serverDateUrlCn;
        } else {
          request.url = serverDateUrlEn;
        }
        WWWManager.instance.AddRequest(request);
      }
    }

    /// <summary>
    /// Stores the date text and signals Notifier listeners when sign-in is possible; a null
    /// response also signals.
    /// </summary>
    public void OnWWWResponse(WWWRequest request, WWW www) {
      if(www != null) {
        today = www.text;
        if(signinPanel.CanSign(today)) {
          // Notify is null when no Notifier is enabled.
          if(Notifier.Notify != null) {
            Notifier.Notify(true);
          }
        }
      } else {
        if(Notifier.Notify != null) {
          Notifier.Notify(true);
        }
      }
    }
  }
}
