/*
 * Places a Card on the grid at a row and column with a rotation, and reads its sides in that
 * rotation. Castle and road data pack one byte per side, Left in the high byte down to Bottom in
 * the low byte. GetCastleData and GetRoadData rotate those bytes, and GetEdge classifies a side
 * from them, checking castle before road. GetInnerConnectEdges reads the per-side byte values to
 * find which sides of one feature join inside the tile.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalleRix.Logic
{
    public class CardInMap
    {
        /// <summary>
        /// Each mask selects one side's byte in the packed data: Left is the high byte and Bottom
        /// the low byte.
        /// </summary>
        private const uint Left_DirectionMask = 0xFF000000;
        private const uint Top_DirectionMask = 0x00FF0000;
        private const uint Right_DirectionMask = 0x0000FF00;
        private const uint Bottom_DirectionMask = 0x000000FF;


        public Card Card { get; set; }

        public RotationDegree Rotation { get; set; }
        
        public int Row { get; set; }
        public int Column { get; set; }

        /// <summary>
        /// Rotates the castle bytes one side per 90 degrees with an unsigned right shift that wraps
        /// the low bytes to the top. Example: Left-only 0x01000000 becomes 0x00010000, the Top
        /// byte, at D90, and 0x00000001, the Bottom byte, at D270.
        /// </summary>
        internal int GetCastleData()
        {
            int data=0;
            switch (Rotation)
            {
                case RotationDegree.D0:
                    data = this.Card.CastleData;
                    break;

                case RotationDegree.D90:
                    // The uint cast makes the shift unsigned, so a set top bit does not spread
                    // ones into the high bytes.
                    data = (int)((uint)this.Card.CastleData >> 8);
                    data |= ((this.Card.CastleData & 0Xff) << 24);
                    break;

                case RotationDegree.D180:
                    data = (int)((uint)this.Card.CastleData >> 16);
                    data |= ((this.Card.CastleData & 0Xffff) << 16);
                    break;

                case RotationDegree.D270:
                    data = (int)((uint)this.Card.CastleData >> 24);
                    data |= ((this.Card.CastleData & 0Xffffff) << 8);
                    break;

            }
            return data;
        }

        /// <summary>
        /// Applies the same byte rotation to the road data; a rotation outside the four cases
        /// returns 0, which reads as no road on any side.
        /// </summary>
        internal int GetRoadData()
        {
            int data = 0;
            switch (Rotation)
            {
                case RotationDegree.D0:
                    data = this.Card.RoadData;
                    break;

                case RotationDegree.D90:
                    data = (int)((uint)this.Card.RoadData >> 8);
                    data |= ((this.Card.RoadData & 0Xff) << 24);
                    break;

                case RotationDegree.D180:
                    data = (int)((uint)this.Card.RoadData >> 16);
                    data |= ((this.Card.RoadData & 0Xffff) << 16);
                    break;

                case RotationDegree.D270:
                    data = (int)((uint)this.Card.RoadData >> 24);
                    data |= ((this.Card.RoadData & 0Xffffff) << 8);
                    break;

            }
            return data;
        }

        /// <summary>
        /// Castle takes precedence, so a side with both castle and road bits is reported as Castle.
        /// An int masked with a uint widens to long, so a set sign bit in the Left byte still tests
        /// as positive.
        /// </summary>
        public OpenEdge GetEdge(OpenDirection dir)
        {
            var castledata = GetCastleData();
            if ((castledata & GetDirectionMask(dir)) > 0)
            {
                return new OpenEdge { Row = this.Row, Column = this.Column, EdgeCardType = CardType.Castle, OpenDirection = dir };
            }
            var roaddata = GetRoadData();
            if ((roaddata & GetDirectionMask(dir)) > 0)
            {
                return new OpenEdge { Row = this.Row, Column = this.Column, EdgeCardType = CardType.Road, OpenDirection = dir };
            }
            // An Empty edge still carries this tile's row and column.
            return new OpenEdge { OpenDirection = dir, EdgeCardType = CardType.Empty,Column=Column,Row=Row };
        }

        /// <summary>
        /// Byte values act as group labels within one tile: the sides whose byte equals the byte of
        /// dir belong to the same feature. Example: castle data 0x01000100 gives Left 1 and Right
        /// 1, so asking for Left returns the Left and Right edges, dir included.
        /// </summary>
        public List<OpenEdge> GetInnerConnectEdges(OpenDirection dir)
        {
            var result = new List<OpenEdge>();
            var selfedge = GetEdge(dir);
            if (selfedge.EdgeCardType == CardType.Empty)
            {
                // A side with no castle or road has nothing to connect to.
                return result;
            }

             Dictionary<OpenDirection, int> edgedatas=null;
            switch( selfedge.EdgeCardType)
            {
                case CardType.Castle:
                    edgedatas = SeparateInt(GetCastleData());
                    break;

                case CardType.Road:
                    edgedatas = SeparateInt(GetRoadData());
                    break;

                case CardType.Church:

                    break;

                case CardType.River:

                    break;
            }

            // The byte of dir is nonzero here, so sides lacking this feature never match.
            var connectdirections = edgedatas.Where(p => p.Value == edgedatas[dir]).Select(p => p.Key).ToList();

            foreach (var connectdirection in connectdirections)
                result.Add(GetEdge(connectdirection));

            return result;
        }

        /// <summary>
        /// Splits packed data into one 0 to 255 value per side, keyed by direction.
        /// </summary>
        private Dictionary<OpenDirection, int> SeparateInt(int data)
        {
            var result = new Dictionary<OpenDirection, int>();
            // The mask widens the data to a long, so the Left byte is shifted down without a sign.
            result[OpenDirection.Left] = (int)((data & 0xFF000000) >> 24);
            result[OpenDirection.Top] = (data & 0x00FF0000) >> 16;
            result[OpenDirection.Right] = (data & 0x0000FF00) >> 8;
            result[OpenDirection.Bottom] = (data & 0x000000FF);
            return result;
        }

        /// <summary>
        /// A direction outside the four sides, such as Center, maps to 0, so GetEdge reports it as
        /// Empty.
        /// </summary>
        private uint GetDirectionMask(OpenDirection dir)
        {
            uint directionmask = 0;
            switch (dir)
            {
                case OpenDirection.Left:
                    directionmask = Left_DirectionMask;
                    break;

                case OpenDirection.Top:
                    directionmask = Top_DirectionMask;
                    break;

                case OpenDirection.Right:
                    directionmask = Right_DirectionMask;
                    break;

                case OpenDirection.Bottom:
                    directionmask = Bottom_DirectionMask;
                    break;
            }
            return directionmask;
        }
    }
}
