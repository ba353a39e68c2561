/*
 * Base page for an in-game scene. It tracks the stage number, the win and lose flags and a
 * GameData record, and its virtual PrepareGame and StartGame can be overridden by subclasses.
 */
using TeltaNix.Utils;
using UnityEngine;

namespace TeltaNix.Manager {

    /// <summary>
    /// GameManager component.
    /// The game manager is the base component for in game scene.
    /// </summary>
    public class GameManager : Page {
        public GameData gameData {get; protected set;}
        public int stage {get; protected set;}
        public bool gameOver {get; protected set;}
        public bool gameWin {get; protected set;}

        public virtual bool PrepareGame(int stage) {
            this.stage = stage;
            this.gameOver = false;
            this.gameWin = false;

            // An existing GameData is reset and reused rather than replaced.
            if(this.gameData != null)
                this.gameData.Reset();
            else
                this.gameData = new GameData();
            // The base version always succeeds; an override can return false to report failure.
            return true;
        }

        /// <summary>
        /// The base version only activates the page.
        /// </summary>
        public virtual void StartGame(int stage) {
            this.gameObject.SetActive(true);
        }
    }

}
