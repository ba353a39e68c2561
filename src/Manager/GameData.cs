/*
 * Per-stage time and award counters, zeroed both on construction and by Reset.
 */
namespace TeltaNix.Manager {
    
    public class GameData {
        public float timeElasped;
        public int stageAward;

        public GameData() {
            this.Reset();
        }

        public void Reset() {
            this.timeElasped = 0;
            this.stageAward = 0;
        }
    }

}
