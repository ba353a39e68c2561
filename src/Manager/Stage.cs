/*
 * Holds one stage's difficulty values, its three targets and the results recorded during play.
 * GetTarget returns localized text for targets 0 to 2, filled with the matching number, and
 * IsTargetDone checks the matching result; any other index gives empty text and false. Reset
 * clears only the two end flags and leaves the counters alone.
 */
using TeltaNix.Localization;

namespace TeltaNix.Manager
{
    public class Stage
    {
        public int stage;
        public float speedModifier;
        public float spawnInterval;
        public float bombSpawnRate;
        public float speedFactor;
        public float spawnFactor;
        public float bombFactor;

        public int coinTarget;
        public int timeTarget;
        public int coinMissingTarget;

        public int coinCollected;
        public int coinMissing;
        public float timePassed;

        public bool cleared;

        public bool gameOver;

        public virtual string GetTarget(int index)
        {
            if(index == 0)
            {
                return string.Format(LocalizationManager.instance.GetLocalizedValue("TARGET1"), coinTarget);
            }
            else if(index == 1)
            {
                return string.Format(LocalizationManager.instance.GetLocalizedValue("TARGET2"), timeTarget);
            }
            else if(index == 2)
            {
                return LocalizationManager.instance.GetLocalizedValue("TARGET3");
            }

            return string.Empty;
        }

        /// <summary>
        /// The time target needs timePassed strictly below timeTarget. With coinMissingTarget 1,
        /// the third target holds only while coinMissing is 0.
        /// </summary>
        public virtual bool IsTargetDone(int index)
        {
            if(index == 0)
            {
                return coinCollected >= coinTarget;
            }
            else if(index == 1)
            {
                return timePassed < timeTarget;
            }
            else if(index == 2)
            {
                return coinMissing < coinMissingTarget;
            }

            return false;
        }

        /// <summary>
        /// Counters and timers are not reset here.
        /// </summary>
        public void Reset()
        {
            cleared = false;
            gameOver = false;
        }
    }
}
