/*
 * Card kinds are bit flags, so a tile can be, say, Castle and Road at once; directions and
 * rotations are plain sequential values.
 */
using System;

namespace RalleRix.Logic
{
    [Flags]
    public enum CardType
    {
        Empty = 0,
        Castle = 1,
        Road = 2,
        Church = 4,
        River = 8
        
    }
    public enum OpenDirection
    {
        Center = 0,
        Left,
        Top,
        Right,
        Bottom
    }
    public enum RotationDegree
    {
        D0,
        D90,
        D180,
        D270

    }
}
