/*
 * Carries a player's answer to a puppet request: whether to place a puppet, and on which cell and
 * side.
 */
using System;

using RalleRix.Logic;

namespace KakaSongGame.Contract
{
    public class PuppetOperation
    {
        public bool IsPutPuppet { get; set; }

        public Int32 Row { get; set; }
        public Int32 Column { get; set; }
        public OpenDirection Direction { get; set; }
    }
}
