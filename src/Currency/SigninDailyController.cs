using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Currency {
  /// <summary>
  /// One day of the sign-in panel: its number, its award and one flag for its status.
  /// </summary>
  public class SigninDailyController : MonoBehaviour {
    public int award;
    public Text dayText;
    public Text awardText;
    public GameObject claimedFlag;
    public GameObject activeFlag;
    public GameObject deactiveFlag;

    public void Initialize(int index, SigninDailyStatus status) {
      if(dayText != null) {
        dayText.text = (index + 1).ToString();
      }
      if(awardText != null) {
        awardText.text = "+" + award;
      }
      claimedFlag.SetActive(status == SigninDailyStatus.CLAIMED);
      activeFlag.SetActive(status == SigninDailyStatus.ACTIVE);
      deactiveFlag.SetActive(status == SigninDailyStatus.DEACTIVE);
    }
  }
}
