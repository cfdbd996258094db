/*
 * Tracks one connected region of tiles: its cards, its open edges, who has claimed it and its
 * score. PlayerTakeOwner records a claim, UpdateState decides completion and credits points, and
 * MergeRegion folds in another region of the same kind while reconciling claims. GamePlayer
 * counters are changed directly along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalleRix.Logic
{
    public class RegionInMap
    {
        public override string ToString()
        {
            // Creator must be set before formatting, since its ID is read without a null check.
            return string.Format("Region:{0}\t{1}\nCards:{2}\tEdges:{3}\nScore:{4}\tOwners{5}\nTTime:{6}\nCPlayer:{7}", this.RegionId, this.RegionCardType, this.Cards.Count, this.OpenEdges.Count, this.Score, this.OwnerPuppets.Count, this.TakeOwnerTime,this.Creator.ID);
        }
        internal RegionInMap()
        {
            Cards = new List<CardInMap>();
            OpenEdges = new List<OpenEdge>();
            OwnerPuppets = new List<PlayerPuppet>();
        }
        
        public CardType RegionCardType { get; set; }
        public List<CardInMap> Cards { get; private set; }
        public List<OpenEdge> OpenEdges { get; private set; }
        public string RegionId { get; set; }
        public bool IsComplete { get; set; }
        public int Score { get; set; }
        public List<PlayerPuppet> OwnerPuppets { get; private set; }
        public DateTime TakeOwnerTime { get; set; }
        public GamePlayer Creator { get; set; }




        /// <summary>
        /// The remaining-puppet check applies only when the region already has an owner; otherwise
        /// the claim is recorded without consulting PuppetRemain. Road merges later compare
        /// TakeOwnerTime to decide which claim wins.
        /// </summary>
        internal void PlayerTakeOwner(PlayerPuppet puppet)
        {
            if (OwnerPuppets.Count > 0)
                if (puppet.Player.PuppetRemain < 1)
                    throw new Exception("canot own this region");

            TakeOwnerTime = DateTime.Now;
            OwnerPuppets.Add(puppet);
            puppet.Player.OwnedRegionCount = puppet.Player.OwnedRegionCount+1;
            puppet.Player.PuppetRemain = puppet.Player.PuppetRemain-1;
        }
        internal RegionUpdateResult UpdateState()
        {
            // Completion rules are exact matches on RegionCardType, so a combined value such as
            // Castle | Road meets none of them. A church needs nine cards for 18 points; a castle
            // scores 2 per card and a road 1 per card once no open edges remain.
            if (RegionCardType == CardType.Church && Cards.Count == 9)
            {
                IsComplete = true;
                Score = 18;
            }
            if (RegionCardType == CardType.Castle && OpenEdges.Count == 0)
            {
                IsComplete = true;
                Score = Cards.Count * 2;
            }
            if (RegionCardType == CardType.Road && OpenEdges.Count == 0)
            {
                IsComplete = true;
                Score = Cards.Count * 1;
            }


            RegionUpdateResult reginResult = new RegionUpdateResult();

            // Points are credited on every call that finds IsComplete set, and IsComplete is never
            // reset here.
            if (IsComplete)
            {
                reginResult.IsCompleted = true;
                
                // With no owners, the creator takes the full score; a fresh puppet is built only
                // to key ScoreList and is not added to OwnerPuppets.
                if (OwnerPuppets.Count == 0)
                {
                    Creator.Score += Score;
                    PlayerPuppet newpuppet = new PlayerPuppet() { Player = this.Creator };

                    reginResult.ScoreList[newpuppet] = this.Score;
                }
                else
                {
                    // Integer division drops the remainder: a 7-point region with two owners gives
                    // each owner 3.
                    int puppetscore = this.Score / OwnerPuppets.Count;
                    foreach (PlayerPuppet owner in this.OwnerPuppets)
                    {
                        owner.Player.Score = owner.Player.Score + puppetscore;
                        reginResult.ScoreList[owner] = puppetscore;
                    }
                }
            }

            return reginResult;
        }
        internal RegionMergeResult MergeRegion(RegionInMap regionInMap)
        {
            // Only two regions of the same kind can merge, and only if that kind is Road or
            // Castle.
            if (regionInMap.RegionCardType != this.RegionCardType ||
                (regionInMap.RegionCardType != CardType.Road &&
                regionInMap.RegionCardType != CardType.Castle))
                throw new Exception("cannot merge these two card");

            RegionMergeResult result = new RegionMergeResult();
            result.IsMerged = true;


            foreach (CardInMap card in regionInMap.Cards)
            {
                // Cards that List.Contains already finds are skipped, while the open edges below
                // are appended as they stand, duplicates included.
                if (!this.Cards.Contains(card))
                    this.Cards.Add(card);
            }

            regionInMap.OpenEdges.ForEach(e => this.OpenEdges.Add(e));

            if (regionInMap.OwnerPuppets.Count > 0)
            {
                // Castle: a player who already claims this region gets the incoming puppet back,
                // and that puppet is reported as removed; if this happens several times,
                // RemovedPuppet keeps only the last one. Other players' claims join the owner
                // list.
                if (this.RegionCardType == CardType.Castle)
                {
                    foreach (PlayerPuppet owner in regionInMap.OwnerPuppets)
                    {
                        PlayerPuppet puppet = this.OwnerPuppets.FirstOrDefault(pp => pp.Player == owner.Player);
                        if (puppet != null)
                        {
                            result.RemovedPuppet = owner;
                            puppet.Player.PuppetRemain = puppet.Player.PuppetRemain + 1;
                        }
                        else
                        {
                            this.OwnerPuppets.Add(owner);
                        }
                    }
                }
                else if (this.RegionCardType == CardType.Road)
                {
                    // Road: at most one owner is kept, and an unclaimed side inherits the other
                    // side's owner and claim time.
                    if (OwnerPuppets.Count == 0 && regionInMap.OwnerPuppets.Count > 0)
                    {
                        OwnerPuppets.Add(regionInMap.OwnerPuppets[0]);
                        TakeOwnerTime = regionInMap.TakeOwnerTime;
                    }
                    else if (OwnerPuppets.Count > 0 && regionInMap.OwnerPuppets.Count > 0)
                    {
                        // The earlier claim wins: if this region was claimed later, its owner is
                        // refunded and replaced, along with the claim time.
                        if (TakeOwnerTime > regionInMap.TakeOwnerTime)
                        {
                            TakeOwnerTime = regionInMap.TakeOwnerTime;
                            OwnerPuppets[0].Player.OwnedRegionCount = OwnerPuppets[0].Player.OwnedRegionCount - 1;
                            OwnerPuppets[0].Player.PuppetRemain = OwnerPuppets[0].Player.PuppetRemain + 1;
                            result.RemovedPuppet = OwnerPuppets[0];
                            OwnerPuppets.Clear();
                            OwnerPuppets.Add(regionInMap.OwnerPuppets[0]);
                        }
                        else
                        {
                            // When this region's claim is as old as the other's or older, the
                            // incoming owner is the one refunded.
                            result.RemovedPuppet = regionInMap.OwnerPuppets[0];
                            regionInMap.OwnerPuppets[0].Player.OwnedRegionCount = regionInMap.OwnerPuppets[0].Player.OwnedRegionCount - 1;
                            regionInMap.OwnerPuppets[0].Player.PuppetRemain = regionInMap.OwnerPuppets[0].Player.PuppetRemain + 1;
                        }
                    }
                }
            }
            return result;

        }
    }
}
