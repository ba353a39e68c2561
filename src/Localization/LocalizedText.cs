using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Localization {

    /// <summary>
    /// LocalizedText component.
    /// To inject the localized value of the key into the Text component.
    /// </summary>
    public class LocalizedText : MonoBehaviour {

        public string key;

        // Use this for initialization
        IEnumerator Start () {
            // The component is fetched before the wait. The text keeps its current value until the
            // manager is ready.
            Text text = GetComponent<Text>();

            while(!LocalizationManager.instance.isReady) {
                yield return new WaitForEndOfFrame();
            }
            // A null or empty key leaves the text as it is.
            if(text != null && key != null && !key.Equals(string.Empty)) {
                text.text = LocalizationManager.instance.GetLocalizedValue(key);
            }
        }
    }

}
