/*
 * Exercises the tile rules through a CardMap for two players: how tiles must match to be placed,
 * how regions score and complete, how claims work and merge, how edges rotate and how the card set
 * deals. Put calls SetCard one tile at a time, so each tile must fit what is already on the map.
 * Blank tiles are often placed only to link later tiles to the map. Claims that must come in a
 * fixed order are kept apart by a short sleep, so their claim times differ.
 */
using System;
using System.Collections.Generic;
using RalleRix.Logic;
using Xunit;

namespace LibraryTests
{
    public class TileRulesTests
    {
        // Edge data is packed one byte a side: Left, Top, Right, Bottom from the high byte down.
        static readonly Card Blank = new Card { CardType = CardType.Empty };
        /// <summary>
        /// Road only in the Bottom byte, so a road end leads out of its bottom side; StraightRoad
        /// adds the Top byte and runs from top to bottom.
        /// </summary>
        static readonly Card RoadEnd = new Card { CardType = CardType.Road, RoadData = 0x00000001 };
        static readonly Card StraightRoad = new Card { CardType = CardType.Road, RoadData = 0x00010001 };
        /// <summary>
        /// Castle only on the Left side; turned D180 it faces Right, which the tests use to make
        /// two castle sides meet.
        /// </summary>
        static readonly Card CastleLeft = new Card { CardType = CardType.Castle, CastleData = 0x01000000 };
        static readonly Card CastleLeftRight = new Card { CardType = CardType.Castle, CastleData = 0x01000100 };
        static readonly Card Church = new Card { CardType = CardType.Church };

        readonly GamePlayer p1 = new GamePlayer("p1", "Player 1");
        readonly GamePlayer p2 = new GamePlayer("p2", "Player 2");

        CardMap NewMap(int puppets)
        {
            return new CardMap(new List<GamePlayer> { p1, p2 }, puppets);
        }

        static CardInMap At(Card card, int row, int col, RotationDegree rotation = RotationDegree.D0)
        {
            return new CardInMap { Card = card, Row = row, Column = col, Rotation = rotation };
        }

        static void Put(CardMap map, GamePlayer player, params CardInMap[] cards)
        {
            foreach (var card in cards)
                map.SetCard(card, player);
        }

        [Fact]
        public void FirstTileGoesAnywhereLaterOnesNeedAMatchingNeighbour()
        {
            var map = NewMap(3);
            Assert.True(map.TestSetCard(At(RoadEnd, 20, 3)));
            Put(map, p1, At(RoadEnd, 5, 5));

            Assert.False(map.TestSetCard(At(RoadEnd, 5, 5)));
            Assert.False(map.TestSetCard(At(Blank, 10, 10)));
            // Below the road end, a vertical road fits; turned a quarter it faces the road with an
            // empty side.
            Assert.True(map.TestSetCard(At(StraightRoad, 6, 5)));
            Assert.False(map.TestSetCard(At(StraightRoad, 6, 5, RotationDegree.D90)));
            // Above it, a road end fits only turned half a turn, its road away from the empty side.
            Assert.False(map.TestSetCard(At(RoadEnd, 4, 5)));
            Assert.True(map.TestSetCard(At(RoadEnd, 4, 5, RotationDegree.D180)));
            // SetCard refuses a tile that doesn't fit by throwing, where TestSetCard only returns
            // false.
            Assert.Throws<Exception>(() => map.SetCard(At(Blank, 10, 10), p1));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClosedCastleScoresTwoACardToItsOwnerOrCreator(bool claimed)
        {
            var map = NewMap(3);
            var completed = new List<RegionCompleteEventArgs>();
            map.RegionCompleted += (s, e) => completed.Add(e);

            // D180 turns the castle towards 5,6, where the second CastleLeft, not turned, meets it
            // with its Left side.
            Put(map, p1, At(CastleLeft, 5, 5, RotationDegree.D180));
            var region = map.GetRegion(5, 5, OpenDirection.Right);
            Assert.Equal(CardType.Castle, region.RegionCardType);
            if (claimed)
            {
                map.SetOwner(5, 5, OpenDirection.Right, p2);
                Assert.Equal(2, p2.PuppetRemain);
            }
            Put(map, p2, At(CastleLeft, 5, 6));

            var done = Assert.Single(completed);
            Assert.Same(region, done.Region);
            Assert.True(region.IsComplete);
            // Two cards at two points each make 4. With no claim the points go to p1, who placed
            // the castle's first tile, even though p2 closed it.
            Assert.Equal(claimed ? 0 : 4, p1.Score);
            Assert.Equal(claimed ? 4 : 0, p2.Score);
            // The claiming token comes back when the castle completes: 3, down to 2 after the
            // claim, then back to 3.
            Assert.Equal(3, p2.PuppetRemain);
        }

        [Fact]
        public void ChurchCountsItsBlockAndCompletesAtNineCards()
        {
            var map = NewMap(3);
            var completed = new List<RegionCompleteEventArgs>();
            map.RegionCompleted += (s, e) => completed.Add(e);

            Put(map, p2, At(Blank, 5, 4), At(Blank, 4, 4), At(Blank, 4, 5));
            Put(map, p1, At(Church, 5, 5));
            var church = map.GetRegion(5, 5, OpenDirection.Center);
            // The church counts the cards of the 3 by 3 block around it: itself and the Blanks at
            // 5,4, 4,4 and 4,5.
            Assert.Equal(4, church.Cards.Count);

            Put(map, p2, At(Blank, 5, 3), At(Blank, 4, 6), At(Blank, 5, 6), At(Blank, 6, 6), At(Blank, 6, 5));
            // Only four of these five tiles lie in the block; 5,3 is two columns away, so the
            // count goes from 4 to 8, not 9.
            Assert.Equal(8, church.Cards.Count);
            Assert.Empty(completed);

            Put(map, p2, At(Blank, 6, 4));
            Assert.Same(church, Assert.Single(completed).Region);
            // Nine cards at two points each make 18, credited to p1, who placed the unclaimed
            // church.
            Assert.Equal(18, church.Score);
            Assert.Equal(18, p1.Score);
            Assert.Null(map.GetRegion(5, 4, OpenDirection.Center));
        }

        [Fact]
        public void JoinedRoadKeepsTheEarlierClaim()
        {
            var map = NewMap(3);
            var merged = new List<RegionMergeResult>();
            map.RegionMerged += (s, e) => merged.Add(e.Result);

            // The Blanks down column 4 link row 5 to row 7, so the road end at 7,5, turned to lead
            // up, has a neighbour when it is placed.
            Put(map, p1, At(RoadEnd, 5, 5), At(Blank, 5, 4), At(Blank, 6, 4), At(Blank, 7, 4),
                At(RoadEnd, 7, 5, RotationDegree.D180));
            map.SetOwner(5, 5, OpenDirection.Bottom, p1);
            System.Threading.Thread.Sleep(20);
            map.SetOwner(7, 5, OpenDirection.Top, p2);
            Assert.NotSame(map.GetRegion(5, 5, OpenDirection.Bottom), map.GetRegion(7, 5, OpenDirection.Top));

            Put(map, p2, At(StraightRoad, 6, 5));

            // The middle road joins both claimed halves. The later claim, p2's, is dropped and its
            // token comes back, which leaves p1 sole owner of a 3-card road at 1 point a card.
            var result = Assert.Single(merged);
            Assert.Same(p2, result.RemovedPuppet.Player);
            var road = map.GetRegion(6, 5, OpenDirection.Top);
            Assert.Same(road, map.GetRegion(7, 5, OpenDirection.Top));
            Assert.Equal(3, road.Cards.Count);
            Assert.Equal(3, p1.Score);
            Assert.Equal(0, p2.Score);
            Assert.Equal(3, p2.PuppetRemain);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void JoinedRoadTakesOverTheClaimTimeOfItsOwner(bool middleclaimed)
        {
            // A straight road between two road ends, joined by a straight road on each side; p1's
            // claim is always the earliest.
            var map = NewMap(3);
            // The road ends at 5,0 (D270, road to the right) and at 5,4 (D90, road to the left)
            // face the middle road at 5,2, which D90 turns to run left and right; the Blanks in
            // row 4 link all of them.
            Put(map, p1, At(StraightRoad, 5, 2, RotationDegree.D90), At(Blank, 4, 2), At(Blank, 4, 1), At(Blank, 4, 0),
                At(Blank, 4, 3), At(Blank, 4, 4), At(RoadEnd, 5, 0, RotationDegree.D270), At(RoadEnd, 5, 4, RotationDegree.D90));
            map.SetOwner(5, middleclaimed ? 0 : 4, middleclaimed ? OpenDirection.Right : OpenDirection.Left, p1);
            System.Threading.Thread.Sleep(20);
            map.SetOwner(5, middleclaimed ? 4 : 0, middleclaimed ? OpenDirection.Left : OpenDirection.Right, p2);
            if (middleclaimed)
            {
                System.Threading.Thread.Sleep(20);
                // In this case p2 also claims the middle piece, last of all, so after 5,1 joins it
                // to p1's end the merged road must still rank from p1's claim.
                map.SetOwner(5, 2, OpenDirection.Left, p2);
            }

            // 5,1 first joins the road end at 5,0 to the middle road, then 5,3 adds the road end
            // at 5,4. Without a middle claim, the first merge puts p2's claim on the middle, and
            // the second merge must still rank p1's claim as earlier. Either way the 5-card road
            // scores 5 for p1 alone.
            Put(map, p2, At(StraightRoad, 5, 1, RotationDegree.D90), At(StraightRoad, 5, 3, RotationDegree.D90));

            var road = map.GetRegion(5, 2, OpenDirection.Left);
            Assert.True(road.IsComplete);
            Assert.Same(p1, Assert.Single(road.OwnerPuppets).Player);
            Assert.Equal(5, p1.Score);
            Assert.Equal(0, p2.Score);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void JoinedCastleKeepsEveryOwnerOnceAndGivesBackTheSecondToken(bool sameplayer)
        {
            var map = NewMap(3);
            var merged = new List<RegionMergeResult>();
            map.RegionMerged += (s, e) => merged.Add(e.Result);
            var second = sameplayer ? p1 : p2;

            // The castle at 5,5 is turned to face Right and the one at 5,7 faces Left; the Blanks
            // in row 4 let 5,7 be placed before the gap at 5,6 is filled.
            Put(map, p1, At(CastleLeft, 5, 5, RotationDegree.D180), At(Blank, 4, 5), At(Blank, 4, 6), At(Blank, 4, 7),
                At(CastleLeft, 5, 7));
            map.SetOwner(5, 5, OpenDirection.Right, p1);
            map.SetOwner(5, 7, OpenDirection.Left, second);

            Put(map, p2, At(CastleLeftRight, 5, 6));

            var result = Assert.Single(merged);
            var castle = map.GetRegion(5, 6, OpenDirection.Left);
            Assert.True(castle.IsComplete);
            if (sameplayer)
            {
                Assert.Same(p1, result.RemovedPuppet.Player);
                Assert.Single(castle.OwnerPuppets);
                // Two tokens of the same player collapse into one owner, who takes all 6 points of
                // the 3-card castle.
                Assert.Equal(6, p1.Score);
            }
            else
            {
                Assert.Null(result.RemovedPuppet);
                Assert.Equal(2, castle.OwnerPuppets.Count);
                Assert.Equal(3, p1.Score);
                Assert.Equal(3, p2.Score);
            }
            // All of p1's tokens are back, whether one was returned at the merge or all at
            // completion.
            Assert.Equal(3, p1.PuppetRemain);
        }

        [Fact]
        public void TileJoiningARegionThroughTwoEdgesMergesItOnce()
        {
            var map = NewMap(3);
            var merged = new List<RegionMergeResult>();
            map.RegionMerged += (s, e) => merged.Add(e.Result);

            // A castle on the left, listed first, and a castle bending round above and to the
            // right of the gap at 5,5.
            Put(map, p1, At(CastleLeft, 5, 4, RotationDegree.D180), At(Blank, 4, 4),
                At(new Card { CardType = CardType.Castle, CastleData = 0x00000101 }, 4, 5),
                At(new Card { CardType = CardType.Castle, CastleData = 0x01000001 }, 4, 6),
                At(new Card { CardType = CardType.Castle, CastleData = 0x01010000 }, 5, 6));
            map.SetOwner(5, 4, OpenDirection.Right, p1);
            map.SetOwner(4, 5, OpenDirection.Bottom, p2);

            // The new tile has castle on its Left, Top and Right sides. Left joins the castle at
            // 5,4, while Top and Right both reach the bent castle through 4,5 and 5,6, yet only
            // one merge may be reported.
            Put(map, p1, At(new Card { CardType = CardType.Castle, CastleData = 0x01010100 }, 5, 5));

            Assert.Null(Assert.Single(merged).RemovedPuppet);
            var castle = map.GetRegion(5, 5, OpenDirection.Left);
            Assert.True(castle.IsComplete);
            Assert.Equal(2, castle.OwnerPuppets.Count);
            // The finished castle spans 5,4, 4,5, 4,6, 5,6 and 5,5, five cards worth 10 in all; p2
            // shares it with p1 and is credited 5.
            Assert.Equal(5, p2.Score);
            Assert.Equal(3, p2.PuppetRemain);
        }

        [Fact]
        public void RotationMovesEveryEdgeByteWhateverItsValue()
        {
            // 0x80800000 sets the Left and Top bytes to 0x80. The value is above int.MaxValue,
            // hence unchecked, so these checks show that a byte with its high bit set still
            // rotates like any other.
            var castle = new Card { CardType = CardType.Castle, CastleData = unchecked((int)0x80800000) };
            var road = new Card { CardType = CardType.Road, RoadData = unchecked((int)0x80000000) };

            Assert.Equal(2, At(castle, 0, 0).GetInnerConnectEdges(OpenDirection.Left).Count);
            // D90 moves Left to Top and Top to Right, D180 moves them to Right and Bottom, so the
            // Left side is empty both times; D270 below moves the road from Left to Bottom.
            Assert.Equal(CardType.Empty, At(castle, 0, 0, RotationDegree.D90).GetEdge(OpenDirection.Left).EdgeCardType);
            Assert.Equal(CardType.Empty, At(castle, 0, 0, RotationDegree.D180).GetEdge(OpenDirection.Left).EdgeCardType);
            Assert.Equal(CardType.Empty, At(road, 0, 0, RotationDegree.D270).GetEdge(OpenDirection.Top).EdgeCardType);
            Assert.Equal(CardType.Road, At(road, 0, 0, RotationDegree.D270).GetEdge(OpenDirection.Bottom).EdgeCardType);
        }

        [Fact]
        public void ClaimIsRefusedWithoutATokenOrOnAClaimedOrCompletedRegion()
        {
            var map = NewMap(1);
            // One token each, so p1's claim on the castle leaves p1 with none; the castle faces
            // away from the road end at 5,4, whose road leads down.
            Put(map, p1, At(CastleLeft, 5, 5, RotationDegree.D180), At(RoadEnd, 5, 4));
            map.SetOwner(5, 5, OpenDirection.Right, p1);

            Assert.False(map.TestSetOwner(5, 5, OpenDirection.Right, p2));
            Assert.Throws<Exception>(() => map.SetOwner(5, 5, OpenDirection.Right, p2));
            Assert.False(map.TestSetOwner(5, 4, OpenDirection.Bottom, p1));
            Assert.Throws<Exception>(() => map.SetOwner(5, 4, OpenDirection.Bottom, p1));
            Assert.True(map.TestSetOwner(5, 4, OpenDirection.Bottom, p2));
            // The Left side of the road end is empty, so there is no region there to claim.
            Assert.False(map.TestSetOwner(5, 4, OpenDirection.Left, p2));

            // Turned D180, the road end at 6,4 leads up into 5,4's road and closes a 2-card road.
            Put(map, p1, At(RoadEnd, 6, 4, RotationDegree.D180));
            Assert.True(map.GetRegion(6, 4, OpenDirection.Top).IsComplete);
            Assert.False(map.TestSetOwner(6, 4, OpenDirection.Top, p2));
        }

        [Fact]
        public void CardSetDealsTheFirstCardFirstAndEndsWithNull()
        {
            var set = new CardSet();
            int count = set.Count;
            var first = set.GetCard();
            // The first card dealt has no castle and has road only in the Bottom byte, the same
            // edges as RoadEnd.
            Assert.Equal(0, first.CastleData);
            Assert.Equal(1, first.RoadData);
            for (int i = 1; i < count; i++)
                Assert.NotNull(set.GetCard());
            Assert.Equal(0, set.Count);
            Assert.Null(set.GetCard());
        }
    }
}
