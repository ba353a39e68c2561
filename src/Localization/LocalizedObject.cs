using UnityEngine;

namespace TeltaNix.Localization {

    /// <summary>
    /// LocalizedObject component.
    /// To active different gameObject by system language.
    /// </summary>
    public class LocalizedObject : MonoBehaviour {

        public GameObject enObject;
        public GameObject cnObject;

        // Use this for initialization
        void Start () {
            // Exactly one of the two objects ends up active. Both must be assigned, because each
            // branch touches both.
            if(LocalizationManager.instance.IsChinese()) {
                cnObject.SetActive(true);
                this.enObject.SetActive(false);
            } else {
                cnObject.SetActive(false);
                this.enObject.SetActive(true);
            }
        }

    }

}
