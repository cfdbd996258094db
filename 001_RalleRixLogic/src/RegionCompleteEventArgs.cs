/*
 * Carries a completed region and its update result to RegionCompleted handlers.
 */
using System;
namespace RalleRix.Logic
{
    public class RegionCompleteEventArgs : EventArgs
    {
        public RegionInMap Region { get; set; }

        public RegionUpdateResult Result { get; set; }
    }
}
