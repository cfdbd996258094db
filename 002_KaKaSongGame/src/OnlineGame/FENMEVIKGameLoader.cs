/*
 * Game loader exported under GlobalConst.GameIdentityName. It builds a KakaSongGame1 for a room,
 * the current player and a duplex channel, and it also supplies the welcome screen.
 */
using System.Windows;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.Game;
using KakaSongGame;

namespace KaKaSongGame.OnlineGame
{
    [OnlineGameLibrary.Game.ExportGameLoaderAttribute(IdentityName = GlobalConst.GameIdentityName)]
    public class FENMEVIKGameLoader:IGameLoader
    {
        public OnlineGameLibrary.Game.GameBase CreateGame(GameRoom gameroom, Player curplayer, OnlineGameLibrary.Game.IPlayerDuplexChannel channel)
        {
            return new KakaSongGame1(gameroom, curplayer, channel);
        }

        public UIElement CreateWelcomeScreen()
        {
            return new WelcomeScreen();
        }
    }

}
