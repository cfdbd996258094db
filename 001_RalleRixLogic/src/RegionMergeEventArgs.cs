/*
 * Carries a merge result to RegionMerged handlers, raised only when IsMerged holds.
 */
using System;
namespace RalleRix.Logic
{
    public class RegionMergeEventArgs : EventArgs
    {
        public RegionMergeResult Result { get; set; }
    }
}
