/*
 * Holds the character list and a cursor into it. Start restores the cursor from the saved
 * "CHARACTER_SELECTED" value, defaulting to 0. NextCharacter and PrevCharacter move it with
 * wraparound and keep currentCharacter in step.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Manager {

    /// <summary>
    /// CharacterLibrary component.
    /// In charge of the characters and the current selection.
    /// </summary>
    public class CharacterLibrary : Singleton<CharacterLibrary> {
        public Character[] characters;

        /// <summary>
        /// Set from currentIndex rather than from the Inspector.
        /// </summary>
        [HideInInspector]
        public Character currentCharacter;
        public int currentIndex {get; private set;}
        public bool isReady {get; private set;}

        private const string characterSelected = "CHARACTER_SELECTED";

        void Start () {
            this.currentIndex = 0;

            if(PlayerPrefsManager.instance != null) {
                // The stored index is used directly as an array index, so it must lie within
                // characters' bounds.
                this.currentIndex = PlayerPrefsManager.instance.GetInt(characterSelected, 0);
            }

            this.currentCharacter = this.characters[this.currentIndex];
        }

        public Character GetCharacter() {
            return this.currentCharacter;
        }

        public int Count() {
            return this.characters.Length;
        }

        /// <summary>
        /// Wraps past the end: with 3 characters, index 2 goes to 0.
        /// </summary>
        public void NextCharacter() {
            this.currentIndex ++;
            if(this.currentIndex >= this.characters.Length) {
                this.currentIndex = 0;
            }
            this.currentCharacter = this.characters[this.currentIndex];
        }

        /// <summary>
        /// Wraps before the start: with 3 characters, index 0 goes to 2.
        /// </summary>
        public void PrevCharacter() {
            this.currentIndex --;
            if(this.currentIndex < 0) {
                this.currentIndex = this.characters.Length - 1;
            }
            this.currentCharacter = this.characters[this.currentIndex];
        }

        public bool IsFirstCharacter() {
            return this.currentIndex == 0;
        }

        /// <summary>
        /// With a single character, IsFirstCharacter and IsLastCharacter are both true.
        /// </summary>
        public bool IsLastCharacter() {
            return this.currentIndex == this.characters.Length - 1;
        }

    }
}
