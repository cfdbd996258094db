/*
 * Describes a tile by its type and its integer castle, road and river data; IsEqual counts two
 * cards equal only when all four values match.
 */
namespace RalleRix.Logic
{
    public class Card
    {
        public CardType CardType { get; set; }

        public int CastleData { get; set; }

        public int RoadData { get; set; }

        public int RiverData { get; set; }

        public bool IsEqual(Card cardb)
        {
            return this.CardType == cardb.CardType
                && this.CastleData == cardb.CastleData
                && this.RoadData == cardb.RoadData
                && this.RiverData == cardb.RiverData;
        }

    }
}
