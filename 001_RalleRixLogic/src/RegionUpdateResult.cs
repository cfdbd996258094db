/*
 * Outcome of RegionInMap.UpdateState: IsCompleted starts false, and ScoreList, created empty by
 * the constructor, maps tokens to integer values.
 */
using System.Collections.Generic;
namespace RalleRix.Logic
{
    public class RegionUpdateResult
    {
        public RegionUpdateResult()
        {
            this.ScoreList = new Dictionary<PlayerPuppet, int>();
        }

        public Dictionary<PlayerPuppet, int> ScoreList { get; private set; }

        public bool IsCompleted { get; set; } = false;
    }
}
