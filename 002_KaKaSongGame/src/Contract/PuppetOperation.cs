/*
 * Message payload for placing or removing a puppet at a board Row, Column and Direction.
 */
using RalleRix.Logic;

namespace KakaSongGame.Contract
{
    public class PuppetOperation
    {
        /// <summary>
        /// true:摆放小人，false：从场内移除小人
        /// </summary>
        public bool IsPutPuppet { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public OpenDirection Direction { get; set; }
    }
}
