/*
 * Describes one unclaimed side of a placed card by grid cell, side and card type, and checks
 * whether two such sides meet. GetMatchedEdge mirrors an edge onto the neighbouring cell, and
 * IsConnectable compares that mirror with a given edge through IsEquals.
 */
namespace RalleRix.Logic
{
    public class OpenEdge
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public CardType EdgeCardType { get; set; }
        public OpenDirection OpenDirection { get; set; }
        /// <summary>
        /// Example: a Right edge at row 2, column 3 maps to a Left edge at row 2, column 4 with the
        /// same type, and Top lowers the row by one. Center matches no case and yields a Top edge
        /// at row 0, column 0.
        /// </summary>
        public OpenEdge GetMatchedEdge()
        {
            OpenDirection otherDirection = OpenDirection.Top;
            int r = 0;
            int c = 0;
            switch (this.OpenDirection)
            {
                case OpenDirection.Left:
                    otherDirection = OpenDirection.Right;
                    r = this.Row;
                    c = this.Column - 1;
                    break;
                case OpenDirection.Top:
                    otherDirection = OpenDirection.Bottom;
                    r = this.Row - 1;
                    c = this.Column;
                    break;
                case OpenDirection.Right:
                    otherDirection = OpenDirection.Left;
                    r = this.Row;
                    c = this.Column + 1;
                    break;
                case OpenDirection.Bottom:
                    otherDirection = OpenDirection.Top;
                    r = this.Row + 1;
                    c = this.Column;
                    break;
            }

            return new OpenEdge() { Row = r, Column = c, OpenDirection = otherDirection,EdgeCardType=this.EdgeCardType};
        }
        public bool IsConnectable(OpenEdge bedge)
        {
            OpenEdge edge = GetMatchedEdge();
            return edge.IsEquals(bedge);
        }


        /// <summary>
        /// Compares all four fields by value and returns false for null or for any argument that is
        /// not an OpenEdge.
        /// </summary>
        public bool IsEquals(object obj)
        {
            OpenEdge oEdge = obj as OpenEdge;
            if (oEdge !=null && this.Row == oEdge.Row && this.Column == oEdge.Column && this.OpenDirection == oEdge.OpenDirection
                &&this.EdgeCardType==oEdge.EdgeCardType)
                return true;
            return false;


        }
    }
}
