/*
 * Holds a SIZE by SIZE grid of placed tiles, the regions they form and each player's remaining
 * tokens. SetCard checks a tile with TestSetCard and stores it, then RegionUpdate grows church
 * regions around it, opens a church region for a church tile, and links each internal edge group
 * of the tile to regions with matching open edges, merging several into one or starting a new
 * region. Each touched region goes through RegionUpdateState, which returns tokens and raises
 * RegionCompleted on completion. GetRegion locates the region at a cell and side, which
 * TestSetOwner and SetOwner use to place a token.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalleRix.Logic
{
    public class CardMap
    {
        /// <summary>
        /// Shared by every map: the constructor sizes the grid from it and every bounds check
        /// rereads it, so changing it after a map exists makes the checks disagree with the array.
        /// </summary>
        public static int SIZE = 25;

        /// <summary>
        /// Counts placed tiles; only TestSetCard reads it, to let the first tile stand without
        /// neighbours.
        /// </summary>
        int SetCardCount = 0;

        /// <summary>
        /// Indexed as [row, column]; a null cell is empty.
        /// </summary>
        private CardInMap[,] Cards { get; set; }

        /// <summary>
        /// Every live region; a region merged into another is removed from this list.
        /// </summary>
        public List<RegionInMap> Regions { get; private set; }

        public IList<GamePlayer> Players { get; private set; }

        /// <summary>
        /// Every player starts with puppetnumber tokens, overwriting any earlier count.
        /// </summary>
        public CardMap(IList<GamePlayer> players,int puppetnumber)
        {
            this.Players = players;
            foreach (var player in this.Players)
            {
                player.PuppetRemain = puppetnumber;
            }
            Regions = new List<RegionInMap>();
            Cards = new CardInMap[SIZE, SIZE];
        }

        /// <summary>
        /// A region can be claimed only by a player with a token left and only while it is not
        /// complete and nobody holds a token in it.
        /// </summary>
        public bool TestSetOwner(RegionInMap region, GamePlayer player)
        {
            // Zero or negative remaining tokens fail before the region is examined.
            if (player.PuppetRemain <= 0)
            {
                return false;
            }
            if (region.OwnerPuppets.Count == 0 && !region.IsComplete)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// No region at that cell and side, such as an empty cell or an Empty edge, gives false.
        /// </summary>
        public bool TestSetOwner(int row, int col, OpenDirection dir, GamePlayer player)
        {
            var region = GetRegion(row, col, dir);
            if(region!=null)
            {
                return TestSetOwner(region, player);
            }
            return false;
        }

        public void SetOwner(int row, int col, OpenDirection dir, GamePlayer player)
        {
            var region = GetRegion(row, col, dir);
            if(!TestSetOwner(region, player))
            {
                throw new Exception("cannot take owner on this region.");
            }
            // The token records the exact cell and side it was placed on.
            region.PlayerTakeOwner(new PlayerPuppet() { Player=player,Position=new OpenEdge() { Row=row,Column=col,OpenDirection=dir} });
        }

        /// <summary>
        /// Center finds only a church: its region is the one whose first card is this tile, since
        /// church regions put their own tile at index 0. Other sides choose among the non-church
        /// regions holding this tile: the one that also holds the neighbour on that side, or, with
        /// no neighbour, the one whose open edges include this edge.
        /// </summary>
        public RegionInMap GetRegion(int row, int column, OpenDirection dir)
        {

            var cardim = GetCard(row, column);
            if(cardim==null)
            {
                return null;
            }
            if(dir==OpenDirection.Center)
            {
                if (cardim.Card.CardType == CardType.Church)
                {
                    // Equals here is reference equality, as CardInMap does not override it.
                    return Regions.Where(region => region.Cards.First().Equals(cardim) && region.RegionCardType == CardType.Church).First();
                }
                else
                {
                    return null;
                }
            }
            var curedge = cardim.GetEdge(dir);
            if (curedge.EdgeCardType==CardType.Church || curedge.EdgeCardType == CardType.Empty)
            {
                return null;
            }
            var result = Regions.Where(region => region.Cards.Contains(cardim) && !(region.RegionCardType == CardType.Church)).ToList();
            if(result.Count==0)
            {
                return null;
            }
           
                // A tile can lie in several regions, such as a castle and a road, so the neighbour
                // on the given side decides which one.
                var sidecardim = GetSideCard(cardim, dir);
                if (sidecardim != null)
                {
                    return result.Where(region => region.Cards.Contains(sidecardim)).First();
                }
                else
                {
                    return result.Where(region => region.OpenEdges.Any(e => e.IsEquals(curedge))).First();
                }
           
        }

        /// <summary>
        /// Rows grow downward: Top is row - 1 and Bottom is row + 1. Off-grid neighbours come back
        /// null from GetCard; Center or any other value throws.
        /// </summary>
        public CardInMap GetSideCard(CardInMap cardim, OpenDirection dir)
        {
            switch (dir)
            {
                case OpenDirection.Left:
                    return GetCard(cardim.Row, cardim.Column - 1);

                case OpenDirection.Top:
                    return GetCard(cardim.Row - 1, cardim.Column);

                case OpenDirection.Right:
                    return GetCard(cardim.Row, cardim.Column + 1);

                case OpenDirection.Bottom:
                    return GetCard(cardim.Row + 1, cardim.Column);

            }
            throw new Exception("shouldn't be called");
        }

        /// <summary>
        /// Collects the placed tiles of the 3 by 3 block around the tile, fewer at the grid border,
        /// then drops the tile itself, which SetCard has already stored when this runs.
        /// </summary>
        private List<CardInMap> GetAroundCards(CardInMap cardim)
        {
            var allaroundcards = new List<CardInMap>();
            for (int r = cardim.Row - 1; r <= cardim.Row + 1; r++)
            {
                for (int c = cardim.Column - 1; c <= cardim.Column + 1; c++)
                {
                    var card = GetCard(r, c);
                    if (card != null)
                    {
                        allaroundcards.Add(card);
                    }
                }
            }
            allaroundcards.Remove(cardim);

            return allaroundcards;
        }

        /// <summary>
        /// A tile fits only on an empty cell of the grid, with every placed neighbour's facing edge
        /// connectable, and, after the first tile, at least one neighbour.
        /// </summary>
        public bool TestSetCard(CardInMap cardim)
        {
            var cardinmap = GetCard(cardim.Row, cardim.Column);
            // An occupied or off-grid cell fails at once.
            if (cardinmap != null || cardim.Row < 0 || cardim.Column < 0 || cardim.Row >= SIZE || cardim.Column >= SIZE)
            {
                return false;
            }
            bool hassidecard = false;
            // Each placed neighbour's facing side must pass IsConnectable against the new tile's
            // side, checked left, top, right, bottom, returning at the first mismatch.
            cardinmap = GetSideCard(cardim, OpenDirection.Left);
            if (cardinmap != null)
            {
                hassidecard = true;
                if (!cardim.GetEdge(OpenDirection.Left).IsConnectable(cardinmap.GetEdge(OpenDirection.Right)))
                {
                    return false;
                }
            }

            cardinmap = GetSideCard(cardim, OpenDirection.Top);
            if (cardinmap != null)
            {
                hassidecard = true;
                if (!cardim.GetEdge(OpenDirection.Top).IsConnectable(cardinmap.GetEdge(OpenDirection.Bottom)))
                {
                    return false;
                }
            }

            cardinmap = GetSideCard(cardim, OpenDirection.Right);
            if (cardinmap != null)
            {
                hassidecard = true;
                if (!cardim.GetEdge(OpenDirection.Right).IsConnectable(cardinmap.GetEdge(OpenDirection.Left)))
                {
                    return false;
                }
            }

            cardinmap = GetSideCard(cardim, OpenDirection.Bottom);
            if (cardinmap != null)
            {
                hassidecard = true;
                if (!cardim.GetEdge(OpenDirection.Bottom).IsConnectable(cardinmap.GetEdge(OpenDirection.Top)))
                {
                    return false;
                }
            }

            // Only the very first tile, while SetCardCount is 0, may be placed with no neighbour.
            if (!hassidecard && SetCardCount > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The tile is stored and counted before RegionUpdate so side and 3 by 3 lookups already
        /// see it; an invalid placement throws before anything changes. player becomes Creator of
        /// any region started here.
        /// </summary>
        public void SetCard(CardInMap cardim, GamePlayer player)
        {
            int r = cardim.Row, c = cardim.Column;
            if (TestSetCard(cardim))
            {
                SetCardCount++;
                Cards[r, c] = cardim;
            }
            else
            {
                throw new Exception("Cannot put card here.");
            }
            RegionUpdate(cardim,player);
        }

        /// <summary>
        /// Returns null both for empty cells and for positions off the grid, so callers need no
        /// separate range check.
        /// </summary>
        public CardInMap GetCard(int row, int column)
        {
            if (row < 0 || column < 0 || row >= SIZE || column >= SIZE)
            {
                return null;
            }
            return Cards[row, column];
        }

        public event EventHandler<RegionCompleteEventArgs> RegionCompleted;

        /// <summary>
        /// On completion every token in the region returns one token to its player before
        /// RegionCompleted is raised.
        /// </summary>
        private void RegionUpdateState(RegionInMap region)
        {
            var result = region.UpdateState();
            if(result.IsCompleted)
            {
                foreach(var puppet in region.OwnerPuppets)
                {
                    puppet.Player.PuppetRemain += 1;
                }
                if (RegionCompleted != null)
                {
                    RegionCompleted(this, new RegionCompleteEventArgs { Region = region, Result = result });
                }
            }
        }

        public event EventHandler<RegionMergeEventArgs> RegionMerged;

        /// <summary>
        /// Merges regionb into regiona through MergeRegion; RegionMerged is raised only when the
        /// result reports IsMerged.
        /// </summary>
        private void RegionMerge(RegionInMap regiona, RegionInMap regionb)
        {
            var result = regiona.MergeRegion(regionb);
            if(result.IsMerged)
            {
                if (RegionMerged != null)
                {
                    RegionMerged(this, new RegionMergeEventArgs { Result = result });
                }
            }
        }

        /// <summary>
        /// Runs in three steps: widen nearby church regions, start a church region for a church
        /// tile, then link each internal edge group of the tile to regions with matching open
        /// edges.
        /// </summary>
        private void RegionUpdate(CardInMap curcardim,GamePlayer player)
        {
            if(curcardim==null)
            {
                return;
            }
            int r = curcardim.Row, c = curcardim.Column;
            // A church region's first card is its church; a new tile inside the 3 by 3 block
            // around it joins the region once, and the region's state is rechecked.
            foreach (var region in Regions.Where(rg => rg.RegionCardType == CardType.Church))
            {
                var firstcardinregion = region.Cards.First();
                if (r >= firstcardinregion.Row - 1
                        && r <= firstcardinregion.Row + 1
                        && c >= firstcardinregion.Column - 1
                        && c <= firstcardinregion.Column + 1
                        && !region.Cards.Contains(curcardim))
                {
                    region.Cards.Add(curcardim);
                    RegionUpdateState(region);
                }
            }
            if (curcardim.Card.CardType == CardType.Church)
            {
                var newregion = new RegionInMap() { RegionCardType = CardType.Church };
                GetAroundCards(curcardim).ForEach(card => newregion.Cards.Add(card));
                // The church tile goes to index 0 after its neighbours are added, because
                // GetRegion and the church loop above find the church through Cards.First().
                newregion.Cards.Insert(0, curcardim);
                newregion.Creator = player;
                RegionUpdateState(newregion);
                Regions.Add(newregion);
            }

            var directions = new OpenDirection[] { OpenDirection.Left, OpenDirection.Top, OpenDirection.Right, OpenDirection.Bottom };


            // Sides already covered by an earlier internal group are skipped. Example: a castle
            // whose Left and Right bytes match is handled as one group at Left, and Right is then
            // skipped.
            var handleddirection = new List<OpenDirection>();

            var insertedregions = new Dictionary<OpenDirection, RegionInMap>();

            foreach (var d in directions)
            {
                if (handleddirection.Contains(d))
                {
                    continue;
                }
                var edge = curcardim.GetEdge(d);
                if (edge.EdgeCardType == CardType.Empty)
                {
                    continue;
                }

                var connectedges = curcardim.GetInnerConnectEdges(d);

                // connectedgeheaders[k] is the GetMatchedEdge form of connectedges[k]; the two
                // lists stay index-aligned, so a match removes the same k from both.
                var connectedgeheaders = connectedges.Select(e => e.GetMatchedEdge()).ToList();


                connectedges.ForEach(e => handleddirection.Add(e.OpenDirection));

                var matchregions = new List<RegionInMap>();


                // Open edges are scanned backward so RemoveAt(i) does not skip the next one. A
                // match closes that open edge, takes this tile's edge out of the pending lists,
                // adds the tile to the region once and records the region, which can be recorded
                // more than once.
                foreach (var region in Regions) {
                    for (int i = region.OpenEdges.Count - 1; i >= 0; i--)
                    {
                        for (int k = connectedgeheaders.Count - 1; k >= 0; k--)
                        {
                            var eachconnectedgeheaderinregion = region.OpenEdges[i];
                            var eachconnectedgeheader = connectedgeheaders[k];
                            if (eachconnectedgeheaderinregion.IsEquals(eachconnectedgeheader))
                            {
                                region.OpenEdges.RemoveAt(i);
                                connectedgeheaders.RemoveAt(k);
                                connectedges.RemoveAt(k);
                                if (!region.Cards.Contains(curcardim)) region.Cards.Add(curcardim);
                                matchregions.Add(region);
                                break;
                            }
                        }
                    }
                }
                // Example: a road tile whose Left and Right share one byte, meeting road A on its
                // left and road B on its right, matches both; B is merged into A and removed from
                // Regions, and A is rechecked.
                if (matchregions.Count > 0)
                {
                    if (matchregions.Count > 1)
                    {
                        var firstregion = matchregions[0];
                        for(int i = matchregions.Count-1; i >= 1; i--)
                        {
                            // A region matched through several edges is merged once, and the first
                            // region is never merged with itself.
                            if(matchregions.IndexOf(matchregions[i]) < i)
                            {
                                continue;
                            }
                            RegionMerge(firstregion, matchregions[i]);
                            Regions.Remove(matchregions[i]);
                        }
                    } 
                    // Sides of this group that met no open edge become new open edges of the
                    // surviving first region.
                    connectedges.ForEach(e => matchregions[0].OpenEdges.Add(e));
                    RegionUpdateState(matchregions[0]);
                } else {
                    // No region faced this group, so it starts a new region of the edge's type
                    // with all of the group's sides open.
                    var newregion = new RegionInMap();
                    newregion.RegionCardType = edge.EdgeCardType;
                    newregion.Cards.Add(curcardim);
                    newregion.Creator = player;
                    connectedges.ForEach(e => newregion.OpenEdges.Add(e));
                    Regions.Add(newregion);
                    insertedregions[d] = newregion;
                    RegionUpdateState(newregion);
                }

            }

        }
    }
}
