using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;

namespace KakaSongGame
{
    /// <summary>
    /// Registers this creator under the same name as GlobalConst.GameIdentityName, so the two
    /// strings must stay equal.
    /// </summary>
    [ExportGameCreator(IdentityName = "Carcassonne")]
    public class FENMEVIKGameCreator : IGameCreator
    {
        public OnlineGameLibrary.Contract.GameInfo GetGameInfo()
        {
            return GlobalConst.GetGameInfo();
        }

        public GameBase CreateGame(GameRoom gameroom)
        {
            return new KaKaSongGame1(gameroom);
        }
    }
}
