/*
 * Ties a player to the tile edge where one of their tokens sits.
 */
namespace RalleRix.Logic
{
    public class PlayerPuppet
    {
        public GamePlayer Player { get; set; }

        public OpenEdge Position { get; set; }
    }
}
