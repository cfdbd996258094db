/*
 * Reports whether MergeRegion merged regions; CardMap reads only IsMerged, which defaults to
 * false.
 */
namespace RalleRix.Logic
{
    public class RegionMergeResult
    {
        public bool IsMerged { get; set; } = false;

        public PlayerPuppet RemovedPuppet { get; set; }
    }
}
