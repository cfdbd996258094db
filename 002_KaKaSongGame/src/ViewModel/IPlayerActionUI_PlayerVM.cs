/*
 * Defines the per-player turn states and the UI callbacks the game client uses to show candidates,
 * placements, owners and timeouts.
 */
using RalleRix.Logic;

namespace KaKaSongGame.ViewModel
{
    public enum PlayerVMState
    {
        Waiting,
        PutCard,
        PutCardComplete,
        PutPuppet,
        PutPuppetComplete,
        Timeout,
        Leave
    }

    public interface IPlayerActionUI
    {
        void SetOwner(int row, int col, OpenDirection dir, GamePlayer player);
        void SetCard(CardInMap cardim, GamePlayer player);

        void SetCardCandidate(Card card, GamePlayer player);
        void SetPuppetCandidate( GamePlayer player);

        void PlayerActionTimeout(GamePlayer player);
    }
}
