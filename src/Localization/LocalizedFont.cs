/*
 * Applies a localized font and size to UI Text once, when the component starts. The font comes
 * from LocalizationManager by textType and localizeFontType, and the size by mapping the fontSize
 * category. Nothing in this component applies them again later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Localization {

    /// <summary>
    /// LocalizedFont component.
    /// Support Text component.
    /// </summary>
    public class LocalizedFont : MonoBehaviour {

        public enum LocalizedFontType {
            RELATED = 0,
            EN = 1,
            CN = 2
        }

        public enum TextType {
            TITLE = 0,
            CONTENT = 1
        }

        public enum FontSize {
            TITLE,
            BUTTON,
            TEXT_SMALL,
            TEXT_NORMAL,
            TEXT_BIG,
            SUPER
        }

        public bool affectChildren;
        public LocalizedFontType localizeFontType;
        public TextType textType;
        public FontSize fontSize = FontSize.TEXT_NORMAL;

        // Use this for initialization
        void Start () {
            // The font is fetched once and shared by every Text updated below.
            Font font = LocalizationManager.instance.GetLocalizedFont(textType, localizeFontType);
            if(affectChildren) {
                // Passing true also includes inactive children; Unity's GetComponentsInChildren
                // returns this object's own Text too.
                Text[] texts = this.gameObject.GetComponentsInChildren<Text>(true);
                for(int i = 0; i < texts.Length; i++) {
                    texts[i].font = font;
                    texts[i].fontSize = LocalizationManager.instance.GetFontSize(fontSize);
                }
            } else {
                Text text = this.GetComponent<Text>();
                // Without a Text on this object, and with affectChildren off, the component does
                // nothing.
                if(text != null) {
                    text.font = font;
                    text.fontSize = LocalizationManager.instance.GetFontSize(fontSize);
                }
            }
        }

    }

}
