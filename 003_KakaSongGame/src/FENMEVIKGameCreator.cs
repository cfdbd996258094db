using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;

namespace KakaSongGame
{
    /// <summary>
    /// Registers this creator under GlobalConst.GameIdentityName, the name its GameInfo carries.
    /// </summary>
    [ExportGameCreator(IdentityName = GlobalConst.GameIdentityName)]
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
