/*
 * Builds Stage objects from inspector ranges and keeps the latest one in the stage field. A story
 * stage interpolates by stage / maxStage: speed and bomb rate rise from their minimums to their
 * maximums, the spawn interval falls from its maximum to its minimum, and the targets come from
 * the stage number. The challenge stage starts at the easiest values and carries per-step factors
 * instead.
 */
using UnityEngine;

using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    public class StageLibrary : Singleton<StageLibrary>
    {
        public int maxStage;
        public float minSpeedModifier;
        public float maxSpeedModifier;
        public float minSpawnInterval;
        public float maxSpawnInterval;
        public float minBombSpawnRate;
        public float maxBombSpawnRate;

        [HideInInspector]
        public Stage stage;

        public Stage LoadChallengeStage()
        {
            stage = new Stage();
            stage.stage = 0;
            stage.speedModifier = minSpeedModifier;
            stage.spawnInterval = maxSpawnInterval;
            stage.bombSpawnRate = minBombSpawnRate;
            // Splits the speed and spawn ranges into 100 equal steps and the bomb range into 50.
            stage.speedFactor = (maxSpeedModifier - minSpeedModifier) / 100f;
            stage.spawnFactor = (maxSpawnInterval - minSpawnInterval) / 100f;
            stage.bombFactor = (maxBombSpawnRate - minBombSpawnRate) / 50f;
            stage.coinTarget = 0;
            stage.coinCollected = 0;
            stage.coinMissing = 0;
            stage.timePassed = 0f;
            stage.cleared = false;
            stage.gameOver = false;
            return stage;
        }

        public Stage LoadStoryStage(int stage)
        {
            this.stage = new Stage();
            this.stage.stage = stage;
            // Mathf.Lerp clamps t to 0..1, so stages beyond maxStage use the end values. Example:
            // maxStage 20 and stage 5 give t = 0.25.
            this.stage.speedModifier = Mathf.Lerp(minSpeedModifier, maxSpeedModifier, (float)stage / (float)maxStage);
            this.stage.spawnInterval = Mathf.Lerp(maxSpawnInterval, minSpawnInterval, (float)stage / (float)maxStage);
            this.stage.bombSpawnRate = Mathf.Lerp(minBombSpawnRate, maxBombSpawnRate, (float)stage / (float)maxStage);
            
            this.stage.speedFactor = 0f;
            this.stage.spawnFactor = 0f;
            this.stage.bombFactor = 0f;
            // Example: stage 3 gives coinTarget 12 and timeTarget 60, with at most zero coins
            // missed allowed.
            this.stage.coinTarget = stage + 9;
            this.stage.timeTarget = this.stage.coinTarget * 5;
            this.stage.coinMissingTarget = 1;

            this.stage.coinCollected = 0;
            this.stage.coinMissing = 0;
            this.stage.timePassed = 0f;
            this.stage.cleared = false;
            this.stage.gameOver = false;

            return this.stage;
        }
    }
}
