/*
 * Shows or hides flag in response to the static Notify event. Each enabled Notifier subscribes, so
 * one Notify call updates all of them, and every flag starts hidden.
 */
using UnityEngine;

namespace TeltaNix.Currency {
  public class Notifier : MonoBehaviour {
    /// <summary>
    /// Null when no Notifier is enabled, so callers check it before invoking.
    /// </summary>
    public static System.Action<bool> Notify;
    public GameObject flag;

    void Awake() {
      if(flag != null) {
        flag.SetActive(false);
      }
    }

    void OnNotify(bool status) {
      if(flag != null) {
        flag.SetActive(status);
      }
    }

    void OnEnable() {
      Notify += OnNotify;
    }

    void OnDisable() {
      Notify -= OnNotify;
    }
  }
}
